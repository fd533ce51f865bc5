/*
 * Holds the MSBuild 2003 project XML namespace as a single constant for reuse.
 */
namespace TeamFoundationExtensions
{
    public class Namespace
    {
        public const string MSBUILD = "http://schemas.microsoft.com/developer/msbuild/2003";
    }
}
