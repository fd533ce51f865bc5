/*
 * Gives ASP.NET a SpecificResourceProvider for both global and local resources, so lookups route
 * through ResourceUtil. It can also open a type's embedded .resources stream by a lowercase-name
 * convention.
 */
using System.Web.Compilation;
using System.Resources;
using System;

namespace Automaton.Web.Providers.Resources
{
    public class GlobalResourceFactory : ResourceProviderFactory 
    {

        public const string PathFormat = "resources.{0}.resources";

        /// <summary>
        /// For a type named Strings, this opens the manifest resource resources.strings.resources
        /// in that type's assembly. A null type yields null.
        /// </summary>
        public static IResourceReader GetResourceReader(Type type) 
        {
            if (type == null)
                return null;

            return new ResourceReader(
                    type.Assembly
                            .GetManifestResourceStream(
                                string.Format(PathFormat, type.Name.ToLower())
                            ));
        }

        public override IResourceProvider CreateGlobalResourceProvider(string classKey)
        {
            return new SpecificResourceProvider();
        }

        public override IResourceProvider CreateLocalResourceProvider(string virtualPath)
        {
            return new SpecificResourceProvider();
        }
    }
}
