/*
 * Resource provider that answers each key lookup through ResourceUtil, using whichever resource
 * manager was set there.
 */
using System;
using System.Text;
using System.Web.Compilation;
using System.Globalization;
using System.Resources;
using Automaton.Web.Resources;

namespace Automaton.Web.Providers.Resources
{
    public class SpecificResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Passes the requested culture through. A null key gives an empty string.
        /// </summary>
        public object GetObject(string resourceKey, CultureInfo culture) 
        {
            return ResourceUtil.GetString(resourceKey, culture);
        }

        public IResourceReader ResourceReader 
        {
            get 
            {
                throw new NotImplementedException("Not imemented");
            }
        }
    }
}
