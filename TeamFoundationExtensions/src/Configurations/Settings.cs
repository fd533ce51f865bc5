/*
 * Configuration element with a single viewSource boolean, stored in the base ConfigurationElement
 * indexer under the "viewSource" key.
 */
using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    public class Settings : ConfigurationElement
    {
        [ConfigurationProperty("viewSource")]
        public bool ViewSource
        {
            get { return (bool)this["viewSource"]; }
            set { this["viewSource"] = value; }
        }
    }
}
