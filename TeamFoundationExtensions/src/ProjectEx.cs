/*
 * Extends the build Project type so an MSBuild project file can be read with XmlSerializer. The
 * root name "Project" and the MSBuild 2003 namespace make a project file's root element map onto
 * this class. Two extra arrays collect SolutionToBuild items, one from ItemGroup and one from a
 * separately named element.
 */
using System;
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Build.Common;

namespace TeamFoundationExtensions
{
    [Serializable]
    [XmlRootAttribute("Project", Namespace = "http://schemas.microsoft.com/developer/msbuild/2003", IsNullable = false)]
    [XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/developer/msbuild/2003")]
    public class ProjectEx: Project
    {
        private ProjectSolutionToBuild[] _solutions;
        private ProjectSolutionToBuild[] _solution;

        public ProjectEx() { }

        /// <summary>
        /// Both arrays read "SolutionToBuild" items; this one reads them from the ItemGroup of an
        /// MSBuild project.
        /// </summary>
        [XmlArray("ItemGroup")]
        [XmlArrayItem("SolutionToBuild", IsNullable = false)]
        public ProjectSolutionToBuild[] Solutions
        {
            get { return _solutions; }
            set { _solutions = value; }
        }

        /// <summary>
        /// Without an XmlArray attribute, this array maps to an element named after the property,
        /// ItemGroup2, not to ItemGroup. Each of its children must be a SolutionToBuild element.
        /// </summary>
        [XmlArrayItem("SolutionToBuild", IsNullable = false)]
        public ProjectSolutionToBuild[] ItemGroup2
        {
            get { return _solution; }
            set { _solution = value; }
        }
    }
}
