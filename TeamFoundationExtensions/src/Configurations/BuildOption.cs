using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    public class BuildOption : ConfigurationElement
    {
        /// <summary>
        /// Only start a build if code changed is available
        /// </summary>
        /// <remarks>
        /// If value is false, we won't start a build if only a solution item changed
        /// </remarks>
        [ConfigurationProperty("buildOnSolutionItems")]
        public bool BuildOnSolutionItems
        {
            // Reads as false when the attribute is missing, so by default solution-item-only
            // changes do not start a build.
            get { return (bool)this["buildOnSolutionItems"]; }
            set { this["buildOnSolutionItems"] = value; }
        }

        [ConfigurationProperty("archiveLevel")]
        public string ArchiveLevel
        {
            // Returns null when the attribute is absent.
            get { return (string)this["archiveLevel"]; }
            set { this["archiveLevel"] = value; }
        }
    }
}
