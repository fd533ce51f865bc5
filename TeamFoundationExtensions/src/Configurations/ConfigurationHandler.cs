/*
 * Defines a configuration section holding four child elements (server, settings, build and
 * messenger), each stored in the section's property bag under its attribute name and cast to its
 * element type on read. ToXml turns the whole section back into XML under the root name automaton.
 */
using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    public class ConfigurationHandler : ConfigurationSection
    {
        public ConfigurationHandler()
        {
        }

        [ConfigurationProperty("server")]
        public Server Server
        {
            get { return (Server)this["server"]; }
            set { this["server"] = value; }
        }

        [ConfigurationProperty("settings")]
        public Settings Settings
        {
            get { return (Settings)this["settings"]; }
            set { this["settings"] = value; }
        }

        [ConfigurationProperty("build")]
        public Build Build
        {
            get { return (Build)this["build"]; }
            set { this["build"] = value; }
        }

        [ConfigurationProperty("messenger")]
        public Messenger Messenger
        {
            get { return (Messenger)this["messenger"]; }
            set { this["messenger"] = value; }
        }

        /// <summary>
        /// The section as XML, with every element and attribute.
        /// </summary>
        public string ToXml()
        {
            // With no parent element there is nothing to compare against, so the full save mode
            // writes every property, including those still at their defaults.
            return SerializeSection(null, "automaton", ConfigurationSaveMode.Full);
        }
    }
}
