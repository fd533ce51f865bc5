/*
 * Serializable list of TeamBuild entries with a linear lookup by build type server path.
 */
using System;
using System.Collections.Generic;

namespace TeamFoundationExtensions
{
    [Serializable]
    public class TeamBuildCollection : List<TeamBuild>
    {

        /// <summary>
        /// Returns the first entry whose BuildType.ServerPath equals serverPath exactly, with case
        /// counting. Entries without a BuildType are skipped, and null is returned when nothing
        /// matches.
        /// </summary>
        public TeamBuild GetTeamBuild(string serverPath)
        {
            foreach (TeamBuild teamBuild in this)
            {
                if (teamBuild.BuildType != null && teamBuild.BuildType.ServerPath == serverPath)
                    return teamBuild;
            }
            return null;
        }
    }
}
