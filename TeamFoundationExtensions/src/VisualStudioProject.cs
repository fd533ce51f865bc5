/*
 * Describes one project file by folder, file name, display name, path and relative folder path,
 * and classifies its kind from the file extension.
 */
using System;

namespace TeamFoundationExtensions
{
    public class VisualStudioProject
    {
        private string _folder;

        private string _fileName;

        public string Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private string _path;

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        private string _relativeFolderPath;

        public string RelativeFolderPath
        {
            get { return _relativeFolderPath; }
            set { _relativeFolderPath = value; }
        }

        /// <summary>
        /// Computed on each read from FileName, so changing FileName changes the result, and a null
        /// FileName throws here.
        /// </summary>
        public VisualStudioProjectType ProjectType
        {
            get
            {
                return ParseProjectType(FileName);
            }
        }
        
        /// <summary>
        /// Suffix tests are case-sensitive: App.csproj gives VisualCSharp and build.proj gives
        /// MSBuild, but APP.CSPROJ or App.sln gives Unknown. A .csproj name cannot match .proj,
        /// because a dot must come directly before proj.
        /// </summary>
        private VisualStudioProjectType ParseProjectType(string fileName)
        {
            if( fileName.EndsWith(".csproj") )
            {
                return VisualStudioProjectType.VisualCSharp;
            }

            if (fileName.EndsWith(".vbproj"))
            {
                return VisualStudioProjectType.VisualBasic;
            }            
            
            if (fileName.EndsWith(".proj"))
            {
                return VisualStudioProjectType.MSBuild;
            }

            return VisualStudioProjectType.Unknown;            
        }
    }

    public enum VisualStudioProjectType
    {
        VisualCSharp,

        VisualBasic,

        MSBuild,

        Unknown
    }
}
