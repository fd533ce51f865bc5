/*
 * Builds a folder tree for a TFS server under TFS_STANDIN, which is created in the temp folder and
 * set for the process if it is unset. Create writes one TFSBuild.proj per build type from the
 * Project template, plus a server.xml, and then points Configuration.Current.Server at the new
 * host. WaitFor polls a condition. Test parallelization is disabled because tests share this
 * environment variable and the static configuration.
 */
using System;
using System.IO;
using TeamFoundationExtensions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Lays out a stand-in server in a temporary folder and points the configuration at it.
    /// </summary>
    public static class StandIn
    {
        /// <summary>
        /// {0} takes the build type's name and {1} takes SkipWorkItemCreation, which Create always
        /// sets to "false".
        /// </summary>
        public const string Project = "<Project xmlns=\"http://schemas.microsoft.com/developer/msbuild/2003\"><PropertyGroup><Description>{0} build</Description><BuildMachine>buildbox</BuildMachine><BuildDirectoryPath>/build/{0}</BuildDirectoryPath><DropLocation>\\\\drops\\{0}</DropLocation><SkipWorkItemCreation>{1}</SkipWorkItemCreation></PropertyGroup><ItemGroup><SolutionToBuild Include=\"{0}.sln\" /><SolutionToBuild Include=\"Tools.sln\" /></ItemGroup></Project>";

        /// <summary>
        /// Creates server HOST under TFS_STANDIN with build types given as "project/name" and the
        /// given server.xml, and connects the build manager to it.
        /// </summary>
        public static string Create(string serverXml, params string[] buildTypes)
        {
            // Reusing an existing root puts every host from a run side by side, and each call
            // still gets its own new host folder.
            string root = Environment.GetEnvironmentVariable("TFS_STANDIN");
            if (root == null)
            {
                root = Path.Combine(Path.GetTempPath(), "standin" + Guid.NewGuid().ToString("N"));
                Environment.SetEnvironmentVariable("TFS_STANDIN", root);
            }
            // Takes the first 8 hex digits of a new GUID, giving a name such as "tfs1a2b3c4d".
            string host = "tfs" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = Path.Combine(root, host);

            foreach (string type in buildTypes)
            {
                // "Proj/Nightly" becomes folder/$/Proj/TeamBuildTypes/Nightly.
                string typeFolder = Path.Combine(folder, "$/" + type.Replace("/", "/TeamBuildTypes/"));
                Directory.CreateDirectory(typeFolder);
                // The text after the first '/' gives "Nightly". A type with no slash has IndexOf
                // -1, so the whole string is used.
                File.WriteAllText(Path.Combine(typeFolder, "TFSBuild.proj"), String.Format(Project, type.Substring(type.IndexOf('/') + 1), "false"));
            }
            // Makes sure the $ folder exists even when no build types are given.
            Directory.CreateDirectory(Path.Combine(folder, "$"));
            File.WriteAllText(Path.Combine(folder, "server.xml"), "<Server>" + serverXml + "</Server>");

            Configuration.Current.Server.Name = host;
            Configuration.Current.Server.UserName = "builder";
            Configuration.Current.Server.Domain = "CORP";
            return folder;
        }

        public static void WaitFor(Func<bool> condition)
        {
            // Checks every 200 ms for up to 20 seconds. The final Assert evaluates the condition
            // once more, so a condition that turns true at the deadline still passes.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!condition() && DateTime.Now < end)
                System.Threading.Thread.Sleep(200);
            Assert.True(condition());
        }
    }
}
