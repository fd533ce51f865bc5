/*
 * Keeps one shared connection to the Team Foundation Server named in Configuration, with a cached
 * list of its build types and each type's latest build result. The Server getter reconnects and
 * reloads that list whenever the configured name changes, and the service properties and the
 * operations reach the server through it. A started build is watched by a background thread that
 * polls BuildStore until the build leaves the Unknown state. A check-in event starts the matching
 * project's build types, or marks a running one to build again. The ignore list and the messenger
 * switch live in BuildManagerState, read from an XML file in the temp folder at construction and
 * written back by SaveManagerState.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Build.Proxy;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Client;

namespace TeamFoundationExtensions
{
    /// <summary>
    /// Holds the connection to the configured Team Foundation Server and its build types, and
    /// starts, waits on and stops their builds.
    /// </summary>
    public class BuildManager
    {
        /// <summary>
        /// The single shared instance. Its constructor loads the saved state before any caller can
        /// reach it.
        /// </summary>
        private static readonly BuildManager _instance = new BuildManager();

        /// <summary>
        /// Guards the connect-and-reload step in Server. ReloadBuilds replaces _builds whole, so a
        /// reader sees either the old collection or the new one.
        /// </summary>
        private readonly object _lock = new object();

        private TeamFoundationServer _server;

        /// <summary>
        /// The configured name of the last successful connection. Server compares it with the
        /// configuration to decide whether to reconnect.
        /// </summary>
        private string _serverName;

        private TeamBuildCollection _builds = new TeamBuildCollection();

        private BuildManagerState _managerState;

        private Messenger _messenger;

        private BuildManager()
        {
            _managerState = LoadManagerState();
            _messenger = new Messenger(this);
        }

        public static BuildManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The configured server; connects when the configured name differs from the one held.
        /// Null while no server is configured or reachable.
        /// </summary>
        public TeamFoundationServer Server
        {
            get
            {
                Configurations.Server config = Configuration.Current.Server;

                lock (_lock)
                {
                    // This reconnects when nothing is held yet or the configured name changed, for
                    // example from A to B, and only when a name is set. After a failed attempt
                    // _server stays null, so each later read tries again and logs again.
                    if ((_server == null || _serverName != config.Name) && !String.IsNullOrEmpty(config.Name))
                    {
                        _server = null;
                        // The build list is emptied before connecting, so a failed connection
                        // never leaves the previous server's build types in place.
                        _builds = new TeamBuildCollection();

                        try
                        {
                            _server = Factory.CreateServer(config.Name, new NetworkCredential(config.UserName, config.Password, config.Domain));
                            // The name must be set before ReloadBuilds. That method reads Server
                            // again on this thread, re-entering the lock, and finds _server and
                            // _serverName matching, so it does not start a second reconnect.
                            _serverName = config.Name;
                            ReloadBuilds();
                        }
                        catch (Exception x)
                        {
                            Log.Write(String.Format("Unable to connect to {0}: {1}", config.Name, x.Message));
                        }
                    }

                    // With an empty name the result is null even while an earlier connection is
                    // still held.
                    return String.IsNullOrEmpty(config.Name) ? null : _server;
                }
            }
        }

        public BuildStore BuildStore
        {
            // Each service getter calls through Server, so it needs a configured, reachable
            // server. Otherwise Server is null and the call fails.
            get { return (BuildStore)Server.GetService(typeof(BuildStore)); }
        }

        public BuildController BuildController
        {
            get { return (BuildController)Server.GetService(typeof(BuildController)); }
        }

        public VersionControlServer VersionControl
        {
            get { return (VersionControlServer)Server.GetService(typeof(VersionControlServer)); }
        }

        /// <summary>
        /// The server's build types, empty without a server.
        /// </summary>
        public TeamBuildCollection Builds
        {
            // Reading Server here can connect and reload. Without a server a fresh empty
            // collection is returned each time, so adding to it leaves the cache unchanged.
            get { return Server == null ? new TeamBuildCollection() : _builds; }
        }

        public BuildManagerState ManagerState
        {
            get { return _managerState; }
        }

        public Messenger Messenger
        {
            get { return _messenger; }
        }

        /// <summary>
        /// Reads every $/&lt;project&gt;/TeamBuildTypes/&lt;name&gt;/TFSBuild.proj, each with its newest build.
        /// </summary>
        public void ReloadBuilds()
        {
            TeamBuildCollection builds = new TeamBuildCollection();
            VersionControlServer versionControl = VersionControl;
            BuildStore buildStore = BuildStore;
            string serverName = Server.Name;

            foreach (Item item in versionControl.GetItems("$/", RecursionType.Full).Items)
            {
                string[] parts = item.ServerItem.Split('/');

                // Only paths with exactly five segments match, and the check is case-sensitive.
                // "$/Proj/TeamBuildTypes/Nightly/TFSBuild.proj" splits into "$", "Proj",
                // "TeamBuildTypes", "Nightly", "TFSBuild.proj"; deeper paths or other names are
                // skipped.
                if (parts.Length != 5 || parts[2] != "TeamBuildTypes" || parts[4] != "TFSBuild.proj")
                {
                    continue;
                }

                string file = Path.GetTempFileName();
                versionControl.DownloadFile(item.ServerItem, file);
                TeamBuild build = new TeamBuild(TeamBuildType.Load(item.ServerItem, file));
                File.Delete(file);

                build.TeamFoundationServer = serverName;

                BuildData[] history = buildStore.GetListOfBuilds(build.BuildType.TeamProject, build.BuildType.Name);

                // A type with no builds yet keeps TeamBuild's default status fields.
                if (history.Length > 0)
                {
                    Array.Sort(history, new BuildDataComparer(true));
                    Fill(build, history[0]);
                }

                builds.Add(build);
            }

            // The finished list replaces the old one in a single assignment.
            _builds = builds;
        }

        public TeamBuild GetBuild(string serverPath)
        {
            return Builds.GetTeamBuild(serverPath);
        }

        /// <summary>
        /// Starts a build of the type; a thread waits for its end, and builds once more when
        /// BuildAgain was set meanwhile.
        /// </summary>
        public void StartBuildAsync(TeamBuild build)
        {
            Configurations.Build config = Configuration.Current.Build;

            BuildParameters parameters = new BuildParameters();
            parameters.TeamFoundationServer = Server.Name;
            parameters.TeamProject = build.BuildType.TeamProject;
            parameters.BuildType = build.BuildType.Name;
            // A configured build server or directory overrides the one in the type's
            // TFSBuild.proj. An empty setting keeps the type's own value.
            parameters.BuildMachine = String.IsNullOrEmpty(config.Server) ? build.BuildType.BuildMachine : config.Server;
            parameters.BuildDirectory = String.IsNullOrEmpty(config.Directory) ? build.BuildType.BuildDirectoryPath : config.Directory;

            string buildUri = BuildController.StartBuild(parameters);

            // These are set before the waiting thread starts. From then on a check-in for this
            // type sets BuildAgain instead of starting a second build.
            build.BuildAgain = false;
            build.BuildActivity = TeamBuildActivity.Running;

            Thread thread = new Thread(delegate() { WaitForBuild(build, buildUri); });
            // A background thread does not keep the process alive at shutdown.
            thread.IsBackground = true;
            thread.Start();
        }

        private void WaitForBuild(TeamBuild build, string buildUri)
        {
            try
            {
                BuildData data;

                // Polls the store once a second, fetching fresh details each time, for as long as
                // the build reports TeamBuildState.Unknown. There is no time limit.
                while ((data = BuildStore.GetBuildDetails(buildUri)).BuildStatusId == (int)TeamBuildState.Unknown)
                {
                    Thread.Sleep(1000);
                }

                Fill(build, data);
                // Idle is set before BuildAgain is checked, so the restart below passes through
                // StartBuildAsync normally. That call hands the waiting to a new thread, and this
                // thread then ends.
                build.BuildActivity = TeamBuildActivity.Idle;

                if (build.BuildAgain)
                {
                    StartBuildAsync(build);
                }
            }
            catch (Exception x)
            {
                // Any failure while waiting, or while restarting, still returns the type to Idle
                // so later check-ins can start it. BuildAgain keeps whatever value it had.
                build.BuildActivity = TeamBuildActivity.Idle;
                Log.Write(String.Format("Build {0} failed: {1}", buildUri, x.Message));
            }
        }

        /// <summary>
        /// Stops the type's running builds.
        /// </summary>
        public void StopBuild(TeamBuild build)
        {
            foreach (BuildData data in BuildStore.GetListOfBuilds(build.BuildType.TeamProject, build.BuildType.Name))
            {
                // Every build of the type still in the Unknown state is stopped. That is the state
                // WaitForBuild treats as running.
                if (data.BuildStatusId == (int)TeamBuildState.Unknown)
                {
                    BuildController.StopBuild(data.BuildUri);
                }
            }
        }

        /// <summary>
        /// Builds each type of the checked-in team project that is not ignored; a running one
        /// builds again when it ends.
        /// </summary>
        public void BuildAsync(Types.CheckinEvent e)
        {
            foreach (TeamBuild build in Builds)
            {
                // Types of other team projects are skipped, and so are those whose TFSBuild.proj
                // path is on the ignore list. Every remaining type of the project starts.
                if (build.BuildType.TeamProject != e.TeamProject || ManagerState.IgnoredTeamProjects.Contains(build.BuildType.ServerPath))
                {
                    continue;
                }

                if (build.BuildActivity == TeamBuildActivity.Running)
                {
                    // Any number of check-ins during one run collapse into a single further build.
                    build.BuildAgain = true;
                }
                else
                {
                    StartBuildAsync(build);
                }
            }
        }

        public void SaveManagerState()
        {
            // Creates the Automaton folder on first save. File.Create then replaces any earlier
            // state file whole.
            Directory.CreateDirectory(Path.GetDirectoryName(ManagerStateFile));

            using (Stream stream = File.Create(ManagerStateFile))
            {
                new XmlSerializer(typeof(BuildManagerState)).Serialize(stream, _managerState);
            }
        }

        /// <summary>
        /// The state is kept beside the log.
        /// </summary>
        private static string ManagerStateFile
        {
            get { return Path.Combine(Path.Combine(Path.GetTempPath(), "Automaton"), "BuildManagerState.xml"); }
        }

        private static BuildManagerState LoadManagerState()
        {
            // On a first run, with no file yet, the state starts out with its defaults.
            if (!File.Exists(ManagerStateFile))
            {
                return new BuildManagerState();
            }

            using (Stream stream = File.OpenRead(ManagerStateFile))
            {
                return (BuildManagerState)new XmlSerializer(typeof(BuildManagerState)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Copies the build's status, start and finish times, its number as Label and its requester
        /// as OwnerName.
        /// </summary>
        private static void Fill(TeamBuild build, BuildData data)
        {
            build.BuildStatusId = data.BuildStatusId;
            build.BuildStart = data.StartTime;
            build.BuildFinish = data.FinishTime;
            build.Label = data.BuildNumber;
            build.OwnerName = data.RequestedBy;
        }
    }
}
