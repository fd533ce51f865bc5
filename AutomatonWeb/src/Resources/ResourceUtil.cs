using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace Automaton.Web.Resources
{
    public static class ResourceUtil
    {
        static ResourceManager _resourceManager;

        /// <summary>
        /// With a typed object you can automaticaly get base name and current culture
        /// </summary>
        /// <param name="resourceManager">Resource object</param>
        public static void SetCurrentResourceManager(ResourceManager resourceManager)
        {
            if ((_resourceManager = resourceManager) == null)
                throw new ArgumentNullException("resourceManager");
        }

        public static void SetCurrentResourceManager(string baseName, Assembly assembly)
        {
            SetCurrentResourceManager(new ResourceManager(baseName, assembly));
        }

        public static string GetString(object key)
        {
            return GetString(key, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the string and converts it to the type of the property it is bound to
        /// </summary>
        /// <param name="key">Resource key</param>
        /// <param name="objType">Type that declares the property</param>
        /// <param name="propName">Name of the property</param>
        public static object GetString(object key, Type objType, string propName)
        {
            return TypeDescriptor.GetProperties(objType)[propName].Converter.ConvertFromString(GetString(key));
        }

        public static string GetString(object key, CultureInfo info)
        {
            if (key == null)
                return string.Empty;

            string strKey = key.ToString();
            
            try
            {
                return _resourceManager.GetString(strKey, info);
            }
            catch
            {
                return string.Format("[{0}]", strKey);
            }
        }
    }
}
