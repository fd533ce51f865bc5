/*
 * Configuration element that reads and writes the server, directory and options attributes through
 * the ConfigurationElement indexer. Values come from the config section and can be written back to
 * it. Options returns a nested BuildOption element, which carries the buildOnSolutionItems and
 * archiveLevel settings.
 */
using System.Configuration;

using TeamFoundationExtensions;

namespace TeamFoundationExtensions.Configurations
{
    public class Build : ConfigurationElement
    {
        /// <summary>
        /// Server name
        /// </summary>
        [ConfigurationProperty("server")]
        public string Server
        {
            get { return (string)this["server"]; }
            set { this["server"] = value; }
        }

        /// <summary>
        /// Build directory
        /// </summary>
        [ConfigurationProperty("directory")]
        public string Directory
        {
            get { return (string)this["directory"]; }
            set { this["directory"] = value; }
        }

        /// <summary>
        /// Build options
        /// </summary>
        [ConfigurationProperty("options")]
        public BuildOption Options
        {
            get { return (BuildOption)this["options"]; }
            set { this["options"] = value; }
        }

    }
}
