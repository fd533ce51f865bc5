using System;
using System.Configuration;

namespace TeamFoundationExtensions.Configurations
{
    public class BuildOptionCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The key is the BuildOnSolutionItems bool, so elements with the same flag share one key.
        /// Only two distinct keys, true and false, are possible.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((BuildOption)element).BuildOnSolutionItems;
        }
    }
}
