/*
 * Holds the messenger on/off flag and the names of team projects to ignore. The list starts empty
 * rather than null.
 */
using System.Collections.Generic;

namespace TeamFoundationExtensions
{
    public class BuildManagerState
    {
        public bool MessengerEnabled;
        public List<string> IgnoredTeamProjects = new List<string>();
    }
}
