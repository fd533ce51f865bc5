using TeamFoundationExtensions.Configurations;
using System.Configuration;
using System.Xml;
using System.Web;
using System.Web.Configuration;

namespace TeamFoundationExtensions
{
    /// <summary>
    /// Provides access to application configuration information.
    /// </summary>
    public class Configuration
    {
        private static ConfigurationHandler _current;

        private static System.Configuration.Configuration _config;

        private static readonly object _lock = new object();

        /// <summary>
        /// Gets the <see cref="ConfigurationHandler"/> object.
        /// </summary>
        /// <returns>The current <see cref="ConfigurationHandler"/> object.</returns>
        public static ConfigurationHandler Current
        {
            get
            {
                lock (_lock)
                {
                    // Lazy initialization under a lock, so concurrent first calls open the
                    // configuration once and the handler comes from the same open as _config.
                    if (_current == null)
                    {
                        // Are we running on the web or in a console application?

                        if (HttpContext.Current != null)
                        {
                            _config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                        }
                        else
                        {
                            // Outside a web request, this fixed virtual path decides which web.config
                            // is read and later saved.
                            _config = WebConfigurationManager.OpenWebConfiguration("/Automaton");
                        }

                        ConfigurationSection section = _config.Sections.Get("automaton");

                        // Do we need to add the configuration section?

                        if (section == null)
                        {
                            ConfigurationHandler config = new ConfigurationHandler();

                            _config.Sections.Add("automaton", config);

                            _current = config;
                        }
                        else
                        {
                            _current = (ConfigurationHandler)section;
                        }
                    }

                    return _current;
                }
            }
        }

        /// <summary>
        /// Reading Current first makes sure _config is opened; otherwise _config.FilePath would fail
        /// with a null reference.
        /// </summary>
        /// <remarks>
        /// Mono's Configuration.Save rewrites every section the application has loaded and drops the
        /// elements that were not changed, so only this section is written back into the file.
        /// </remarks>
        public static void Save()
        {
            string serverName = Configuration.Current.Server.Name;

            XmlDocument document = new XmlDocument();
            document.PreserveWhitespace = true;
            document.Load(_config.FilePath);

            XmlDocumentFragment section = document.CreateDocumentFragment();
            section.InnerXml = _current.ToXml();
            document.DocumentElement.ReplaceChild(section, document.DocumentElement.SelectSingleNode("automaton"));

            document.Save(_config.FilePath);
        }

        /// <summary>
        /// Gets the value of the configuration key.
        /// </summary>
        /// <param name="key">The configuration key whose value is to be retrieved.</param>
        /// <returns>The configuration key value.</returns>
        private static string GetConfig(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
