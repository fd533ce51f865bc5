// Stand-in for the Team Foundation Server 2005 build services (Microsoft.TeamFoundation.Build.*):
// builds live in the stand-in's server.xml and run for its BuildSeconds; no build machine is driven.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Build.Client;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace Microsoft.TeamFoundation.Build.Client
{
    /// <summary>
    /// The status codes a build passes through, and the text shown for each.
    /// </summary>
    public static class BuildStatus
    {
        public const int InProgress = 0;

        public const int Succeeded = 100;

        public const int Failed = 200;

        public const int Stopped = 300;

        public static string GetText(int statusId)
        {
            switch (statusId)
            {
                case InProgress:
                    return "In Progress";
                case Succeeded:
                    return "Succeeded";
                case Failed:
                    return "Failed";
                case Stopped:
                    return "Stopped";
                default:
                    return "Unknown";
            }
        }
    }
}

namespace Microsoft.TeamFoundation.Build.Common
{
    public class Project
    {
    }

    public class ProjectSolutionToBuild
    {
    }
}

namespace Microsoft.TeamFoundation.Build.Proxy
{

    public class BuildParameters
    {
        private string _teamFoundationServer;

        private string _teamProject;

        private string _buildType;

        private string _buildMachine;

        private string _buildDirectory;

        public string TeamFoundationServer
        {
            get { return _teamFoundationServer; }
            set { _teamFoundationServer = value; }
        }

        public string TeamProject
        {
            get { return _teamProject; }
            set { _teamProject = value; }
        }

        public string BuildType
        {
            get { return _buildType; }
            set { _buildType = value; }
        }

        public string BuildMachine
        {
            get { return _buildMachine; }
            set { _buildMachine = value; }
        }

        public string BuildDirectory
        {
            get { return _buildDirectory; }
            set { _buildDirectory = value; }
        }
    }

    public class BuildData
    {
        private string _buildUri;

        private string _buildNumber;

        private string _teamProject;

        private string _buildType;

        private int _buildStatusId;

        private string _buildStatus;

        private string _buildQuality;

        private string _buildMachine;

        private string _requestedBy;

        private DateTime _startTime;

        private DateTime _finishTime;

        private string _dropLocation;

        private string _logLocation;

        public string BuildUri
        {
            get { return _buildUri; }
            set { _buildUri = value; }
        }

        public string BuildNumber
        {
            get { return _buildNumber; }
            set { _buildNumber = value; }
        }

        public string TeamProject
        {
            get { return _teamProject; }
            set { _teamProject = value; }
        }

        public string BuildType
        {
            get { return _buildType; }
            set { _buildType = value; }
        }

        public int BuildStatusId
        {
            get { return _buildStatusId; }
            set { _buildStatusId = value; }
        }

        public string BuildStatus
        {
            get { return _buildStatus; }
            set { _buildStatus = value; }
        }

        public string BuildQuality
        {
            get { return _buildQuality; }
            set { _buildQuality = value; }
        }

        public string BuildMachine
        {
            get { return _buildMachine; }
            set { _buildMachine = value; }
        }

        public string RequestedBy
        {
            get { return _requestedBy; }
            set { _requestedBy = value; }
        }

        public DateTime StartTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }

        public DateTime FinishTime
        {
            get { return _finishTime; }
            set { _finishTime = value; }
        }

        public string DropLocation
        {
            get { return _dropLocation; }
            set { _dropLocation = value; }
        }

        public string LogLocation
        {
            get { return _logLocation; }
            set { _logLocation = value; }
        }
    }

    public class ChangeSetData
    {
        private int _changeSetId;

        private string _checkedInBy;

        private string _comment;

        public int ChangeSetId
        {
            get { return _changeSetId; }
            set { _changeSetId = value; }
        }

        public string CheckedInBy
        {
            get { return _checkedInBy; }
            set { _checkedInBy = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }
    }

    public class WorkItemData
    {
        private int _workItemId;

        private string _type;

        private string _title;

        private string _status;

        public int WorkItemId
        {
            get { return _workItemId; }
            set { _workItemId = value; }
        }

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }

    public class PlatformFlavorData
    {
        private string _platformName;

        private string _flavorName;

        public string PlatformName
        {
            get { return _platformName; }
            set { _platformName = value; }
        }

        public string FlavorName
        {
            get { return _flavorName; }
            set { _flavorName = value; }
        }
    }

    public class TestResultData
    {
        private string _runId;

        private int _totalTests;

        private int _passedTests;

        public string RunId
        {
            get { return _runId; }
            set { _runId = value; }
        }

        public int TotalTests
        {
            get { return _totalTests; }
            set { _totalTests = value; }
        }

        public int PassedTests
        {
            get { return _passedTests; }
            set { _passedTests = value; }
        }
    }

    public class CodeCoverageData
    {
        private string _name;

        private int _blocksCovered;

        private int _blocksNotCovered;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public int BlocksCovered
        {
            get { return _blocksCovered; }
            set { _blocksCovered = value; }
        }

        public int BlocksNotCovered
        {
            get { return _blocksNotCovered; }
            set { _blocksNotCovered = value; }
        }
    }

    /// <summary>
    /// A build as server.xml keeps it, with its changesets, work items, test results and coverage.
    /// </summary>
    public class StoredBuild : BuildData
    {
        private int[] _changesetIds = new int[0];

        private int[] _workItemIds = new int[0];

        private StoredPlatform[] _platforms = new StoredPlatform[0];

        public int[] ChangesetIds
        {
            get { return _changesetIds; }
            set { _changesetIds = value; }
        }

        public int[] WorkItemIds
        {
            get { return _workItemIds; }
            set { _workItemIds = value; }
        }

        [XmlArrayItem("Platform")]
        public StoredPlatform[] Platforms
        {
            get { return _platforms; }
            set { _platforms = value; }
        }

        internal void Finish(int statusId, DateTime finishTime)
        {
            BuildStatusId = statusId;
            BuildStatus = Build.Client.BuildStatus.GetText(statusId);
            FinishTime = finishTime;
        }
    }

    public class StoredPlatform : PlatformFlavorData
    {
        private TestResultData[] _testResults = new TestResultData[0];

        private CodeCoverageData[] _codeCoverage = new CodeCoverageData[0];

        public TestResultData[] TestResults
        {
            get { return _testResults; }
            set { _testResults = value; }
        }

        public CodeCoverageData[] CodeCoverage
        {
            get { return _codeCoverage; }
            set { _codeCoverage = value; }
        }
    }

    public class BuildStore
    {
        private TeamFoundationServer _server;

        public BuildStore(TeamFoundationServer server)
        {
            _server = server;
        }

        public BuildData[] GetListOfBuilds(string teamProject, string buildType)
        {
            return ServerData.Use(_server, false, delegate(ServerData data)
            {
                return data.Builds.FindAll(delegate(StoredBuild b) { return b.TeamProject == teamProject && b.BuildType == buildType; }).ToArray();
            });
        }

        public BuildData GetBuildDetails(string buildUri)
        {
            return ServerData.Use(_server, false, delegate(ServerData data) { return Find(data, buildUri); });
        }

        public ChangeSetData[] GetChangeSetsForBuild(string buildUri)
        {
            return ServerData.Use(_server, false, delegate(ServerData data)
            {
                List<ChangeSetData> result = new List<ChangeSetData>();
                foreach (int id in Find(data, buildUri).ChangesetIds)
                {
                    Changeset changeset = data.GetChangeset(id);
                    ChangeSetData item = new ChangeSetData();
                    item.ChangeSetId = id;
                    item.CheckedInBy = changeset.Owner;
                    item.Comment = changeset.Comment;
                    result.Add(item);
                }
                return result.ToArray();
            });
        }

        public WorkItemData[] GetWorkItemsForBuild(string buildUri)
        {
            return ServerData.Use(_server, false, delegate(ServerData data)
            {
                List<WorkItemData> result = new List<WorkItemData>();
                foreach (int id in Find(data, buildUri).WorkItemIds)
                {
                    WorkItemTracking.Client.WorkItem workItem = data.WorkItems.Find(delegate(WorkItemTracking.Client.WorkItem w) { return w.Id == id; });
                    WorkItemData item = new WorkItemData();
                    item.WorkItemId = id;
                    item.Type = workItem.Type.Name;
                    item.Title = workItem.Title;
                    item.Status = workItem.State;
                    result.Add(item);
                }
                return result.ToArray();
            });
        }

        public PlatformFlavorData[] GetPlatformFlavorsForBuild(string buildUri)
        {
            StoredBuild build = (StoredBuild)GetBuildDetails(buildUri);
            return build == null ? new PlatformFlavorData[0] : build.Platforms;
        }

        public TestResultData[] GetTestResultsForBuild(string buildUri, string platform, string flavor)
        {
            return FindPlatform(buildUri, platform, flavor).TestResults;
        }

        public CodeCoverageData[] GetCodeCoverageForBuild(string buildUri, string platform, string flavor)
        {
            return FindPlatform(buildUri, platform, flavor).CodeCoverage;
        }

        private StoredPlatform FindPlatform(string buildUri, string platform, string flavor)
        {
            foreach (StoredPlatform item in GetPlatformFlavorsForBuild(buildUri))
            {
                if (item.PlatformName == platform && item.FlavorName == flavor)
                    return item;
            }
            return new StoredPlatform();
        }

        internal static StoredBuild Find(ServerData data, string buildUri)
        {
            return data.Builds.Find(delegate(StoredBuild b) { return b.BuildUri == buildUri; });
        }
    }

    public class BuildController
    {
        private TeamFoundationServer _server;

        public BuildController(TeamFoundationServer server)
        {
            _server = server;
        }

        /// <summary>
        /// Records a running build of the type, with the project's changesets since its previous build.
        /// </summary>
        /// <returns>The new build's URI</returns>
        public string StartBuild(BuildParameters parameters)
        {
            // The Team Foundation build controller runs the build on parameters.BuildMachine in
            // parameters.BuildDirectory. This stub only records the build: it stores BuildMachine,
            // ignores BuildDirectory and TeamFoundationServer, and takes the requester from its
            // own server.
            return ServerData.Use(_server, true, delegate(ServerData data)
            {
                StoredBuild build = new StoredBuild();
                build.BuildUri = "vstfs:///Build/Build/" + Guid.NewGuid().ToString("N");
                build.TeamProject = parameters.TeamProject;
                build.BuildType = parameters.BuildType;
                build.BuildMachine = parameters.BuildMachine;
                build.RequestedBy = _server.AuthenticatedUserName;
                build.StartTime = DateTime.Now;
                build.Finish(BuildStatus.InProgress, DateTime.MinValue);

                string prefix = String.Format("{0}_{1:yyyyMMdd}.", build.BuildType, build.StartTime);
                int number = 1;
                DateTime since = DateTime.MinValue;
                foreach (StoredBuild other in data.Builds)
                {
                    if (other.TeamProject != build.TeamProject || other.BuildType != build.BuildType)
                        continue;
                    if (other.StartTime > since)
                        since = other.StartTime;
                    if (other.BuildNumber.StartsWith(prefix))
                        number++;
                }
                build.BuildNumber = prefix + number;

                List<int> changesets = new List<int>();
                List<int> workItems = new List<int>();
                foreach (Changeset changeset in data.Changesets)
                {
                    if (changeset.CreationDate <= since || !Array.Exists(changeset.Changes, delegate(Change c) { return c.Item.ServerItem.StartsWith("$/" + build.TeamProject + "/"); }))
                        continue;
                    changesets.Add(changeset.ChangesetId);
                    foreach (int id in changeset.WorkItemIds)
                    {
                        if (!workItems.Contains(id))
                            workItems.Add(id);
                    }
                }
                build.ChangesetIds = changesets.ToArray();
                build.WorkItemIds = workItems.ToArray();

                data.Builds.Add(build);
                return build.BuildUri;
            });
        }

        public void StopBuild(string buildUri)
        {
            // Unlike the real controller, which asks the build machine to end a running build,
            // this stub only marks the stored record Stopped. An unknown or finished build is left
            // as it is, without an error.
            ServerData.Use(_server, true, delegate(ServerData data)
            {
                StoredBuild build = BuildStore.Find(data, buildUri);
                if (build != null && build.BuildStatusId == BuildStatus.InProgress)
                    build.Finish(BuildStatus.Stopped, DateTime.Now);
                return build;
            });
        }

        public void DeleteBuild(string buildUri, out string failures)
        {
            failures = ServerData.Use(_server, true, delegate(ServerData data)
            {
                return data.Builds.RemoveAll(delegate(StoredBuild b) { return b.BuildUri == buildUri; }) == 0 ? "No such build: " + buildUri : null;
            });
        }
    }
}
