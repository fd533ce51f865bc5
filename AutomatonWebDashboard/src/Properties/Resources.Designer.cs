using System.Globalization;
using System.Resources;

namespace Automaton.Web.Dashboard.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager _resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (_resourceManager == null)
                    _resourceManager = new ResourceManager("Automaton.Web.Dashboard.Properties.Resources", typeof(Resources).Assembly);

                return _resourceManager;
            }
        }

        /// <summary>
        /// Looks up the warning shown instead of a file while view source is disabled.
        /// </summary>
        internal static string ViewSourceDisabledWarning
        {
            get { return ResourceManager.GetString("ViewSourceDisabledWarning", CultureInfo.CurrentUICulture); }
        }
    }
}
