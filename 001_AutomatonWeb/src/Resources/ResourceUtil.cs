using System;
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
