/*
 * Holds the state of one team build: its build type, server, owner, label, start and finish times,
 * a build-again flag, a result state and an activity. The class is a plain serializable property
 * bag. BuildStatusId mirrors BuildStatus as an integer, and the two enums below give the possible
 * states and activities.
 */
using System;

namespace TeamFoundationExtensions
{
    [Serializable]
    public class TeamBuild
    {
        private TeamBuildType _buildType;

        private TeamBuildActivity _buildActivity;

        private string _teamFoundationServer;

        private string _ownerName;

        private TeamBuildState _buildStatus;

        private DateTime _buildStart;

        private DateTime _buildFinish;

        private string _label;

        private bool _buildAgain;

        public TeamBuildType BuildType
        {
            get { return _buildType; }
            set { _buildType = value; }
        }

        /// <summary>
        /// Leaves BuildType null, and the details renderer reads BuildType members, so it must be
        /// set before a build is rendered.
        /// </summary>
        public TeamBuild()
        {

        }

        public TeamBuild(TeamBuildType teamBuildType)
        {
            _buildType = teamBuildType;
        }

        public string TeamFoundationServer
        {
            get { return _teamFoundationServer; }
            set { _teamFoundationServer = value; }
        }

        public string OwnerName
        {
            get { return _ownerName; }
            set { _ownerName = value; }
        }

        public bool BuildAgain
        {
            get { return _buildAgain; }
            set { _buildAgain = value; }
        }

        public TeamBuildActivity BuildActivity
        {
            get { return _buildActivity; }
            set { _buildActivity = value; }
        }

        public TeamBuildState BuildStatus
        {
            get { return _buildStatus; }
            set { _buildStatus = value; }
        }

        /// <summary>
        /// Both accessors cast without checking: Failed reads as 200 and setting 200 gives Failed,
        /// while an undefined value such as 150 is stored as is.
        /// </summary>
        public int BuildStatusId
        {
            get { return (int)BuildStatus; }
            set { BuildStatus = (TeamBuildState)value; }
        }

        public DateTime BuildStart
        {
            get { return _buildStart; }
            set { _buildStart = value; }
        }

        public DateTime BuildFinish
        {
            get { return _buildFinish; }
            set { _buildFinish = value; }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }
    }

    /// <summary>
    /// Declaration order differs from numeric order: Stopped is 300 while Failed is 200.
    /// </summary>
    public enum TeamBuildState
    {
        Unknown = 0,

        Succeeded = 100, // As this is hard coded in the Team Foundation Server DLL the values are no random, must instead be defined as such..

        Stopped = 300,

        Failed = 200
    }

    public enum TeamBuildActivity
    {
        Idle,

        Running,

        Scheduled,

        Stopped,

        Disabled
    }
}
