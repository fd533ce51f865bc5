/*
 * Holds one team build type's settings, parsed from a local copy of its TFSBuild.proj, and writes
 * one of them back. Load takes the team project and type name from the server path's segments. It
 * reads the rest from the MSBuild PropertyGroup and SolutionToBuild elements, found through an msb
 * namespace prefix. Save changes only the SkipWorkItemCreation property of a file and leaves its
 * other content as it was. BuildManager calls Load while reloading its list, and the task handler
 * calls Save on a downloaded copy before checking it in.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace TeamFoundationExtensions
{
    /// <summary>
    /// A team build type, read from its TFSBuild.proj at $/&lt;project&gt;/TeamBuildTypes/&lt;name&gt;/TFSBuild.proj.
    /// </summary>
    [Serializable]
    public class TeamBuildType
    {
        private string _teamProject;

        private string _name;

        private string _serverPath;

        private string _description;

        private string _buildMachine;

        private string _buildDirectoryPath;

        private string _dropLocation;

        /// <summary>
        /// One entry per SolutionToBuild Include value, and an empty array when the file has none.
        /// </summary>
        private string[] _projectSolution;

        private bool _skipWorkItemCreation;

        public string TeamProject
        {
            get { return _teamProject; }
            set { _teamProject = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Server path of the type's TFSBuild.proj
        /// </summary>
        public string ServerPath
        {
            get { return _serverPath; }
            set { _serverPath = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string BuildMachine
        {
            get { return _buildMachine; }
            set { _buildMachine = value; }
        }

        public string BuildDirectoryPath
        {
            get { return _buildDirectoryPath; }
            set { _buildDirectoryPath = value; }
        }

        public string DropLocation
        {
            get { return _dropLocation; }
            set { _dropLocation = value; }
        }

        /// <summary>
        /// The solutions the type builds, as its SolutionToBuild items include them.
        /// </summary>
        public string[] ProjectSolution
        {
            get { return _projectSolution; }
            set { _projectSolution = value; }
        }

        public bool SkipWorkItemCreation
        {
            get { return _skipWorkItemCreation; }
            set { _skipWorkItemCreation = value; }
        }

        /// <summary>
        /// Reads a build type from a downloaded copy of its TFSBuild.proj.
        /// </summary>
        /// <param name="serverPath">Server path of the TFSBuild.proj</param>
        /// <param name="fileName">Local copy of the TFSBuild.proj</param>
        public static TeamBuildType Load(string serverPath, string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);

            XmlNamespaceManager manager = CreateNamespaceManager(document);
            // "$/Proj/TeamBuildTypes/Nightly/TFSBuild.proj" gives parts[1] "Proj" and parts[3]
            // "Nightly". A path with fewer than four segments makes the indexing throw.
            string[] parts = serverPath.Split('/');

            TeamBuildType type = new TeamBuildType();
            type.ServerPath = serverPath;
            type.TeamProject = parts[1];
            type.Name = parts[3];
            // A property missing from the file leaves its value null.
            type.Description = GetProperty(document, manager, "Description");
            type.BuildMachine = GetProperty(document, manager, "BuildMachine");
            type.BuildDirectoryPath = GetProperty(document, manager, "BuildDirectoryPath");
            type.DropLocation = GetProperty(document, manager, "DropLocation");
            // Only "true" in any letter case counts: "TRUE" gives true, while a missing value, an
            // empty one or "1" gives false.
            type.SkipWorkItemCreation = String.Equals(GetProperty(document, manager, "SkipWorkItemCreation"), "true", StringComparison.OrdinalIgnoreCase);

            List<string> solutions = new List<string>();
            // Only SolutionToBuild elements directly under a root-level ItemGroup in the MSBuild
            // namespace are found. One without Include adds an empty string.
            foreach (XmlElement solution in document.SelectNodes("/msb:Project/msb:ItemGroup/msb:SolutionToBuild", manager))
            {
                solutions.Add(solution.GetAttribute("Include"));
            }
            type.ProjectSolution = solutions.ToArray();

            return type;
        }

        /// <summary>
        /// Writes SkipWorkItemCreation, the setting the dashboard changes, into a copy of the
        /// type's TFSBuild.proj.
        /// </summary>
        public void Save(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);

            XmlNamespaceManager manager = CreateNamespaceManager(document);
            // SelectSingleNode takes the first match in document order across all PropertyGroups.
            // That is the same element GetProperty reads in Load.
            XmlNode node = document.SelectSingleNode("/msb:Project/msb:PropertyGroup/msb:SkipWorkItemCreation", manager);

            if (node == null)
            {
                // A missing property is added, in the MSBuild namespace, to the first
                // PropertyGroup so that Load finds it afterwards. A file with no PropertyGroup
                // makes SelectSingleNode return null, and AppendChild then throws.
                node = document.SelectSingleNode("/msb:Project/msb:PropertyGroup", manager).AppendChild(document.CreateElement("SkipWorkItemCreation", Namespace.MSBUILD));
            }

            // The lowercase words match what Load accepts as true.
            node.InnerText = SkipWorkItemCreation ? "true" : "false";
            document.Save(fileName);
        }

        private static XmlNamespaceManager CreateNamespaceManager(XmlDocument document)
        {
            // XPath 1.0 has no default namespace, so unprefixed names would match only elements in
            // no namespace. MSBuild files put all their elements in their namespace, which needs
            // the msb prefix.
            XmlNamespaceManager manager = new XmlNamespaceManager(document.NameTable);
            manager.AddNamespace("msb", Namespace.MSBUILD);
            return manager;
        }

        private static string GetProperty(XmlDocument document, XmlNamespaceManager manager, string name)
        {
            // For example, "<Description>Nightly</Description>" gives "Nightly". An empty element
            // gives "", and a missing one gives null.
            XmlNode node = document.SelectSingleNode("/msb:Project/msb:PropertyGroup/msb:" + name, manager);
            return node == null ? null : node.InnerText;
        }
    }
}
