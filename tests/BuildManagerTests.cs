/*
 * Tests the build manager singleton and its helpers against a server folder that each test lays
 * out through StandIn.Create. The tests cover reading build types from their project files,
 * forcing, stopping and queuing builds, sorting build records, creating server and event-service
 * proxies, subscribing to events, and classifying project files by extension. Every test goes
 * through the shared BuildManager.Instance and Configuration.Current. The build server name and
 * the ignored projects are therefore put back in finally blocks, so later tests see them
 * unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Build.Proxy;
using Microsoft.TeamFoundation.Server;
using TeamFoundationExtensions;
using TeamFoundationExtensions.Types;
using Xunit;

namespace Tests
{
    public class BuildManagerTests
    {
        /// <summary>
        /// Server path of the Alpha project's Nightly build type file, the key that GetBuild looks
        /// builds up by.
        /// </summary>
        private const string Nightly = "$/Alpha/TeamBuildTypes/Nightly/TFSBuild.proj";

        /// <summary>
        /// All tests read through the one shared instance, so the tests that use it call
        /// StandIn.Create before touching it.
        /// </summary>
        private static BuildManager Manager
        {
            get { return BuildManager.Instance; }
        }

        [Fact]
        public void BuildTypesAreReadFromTheirProjectFilesWithTheNewestBuild()
        {
            // Two builds of Alpha/Nightly are laid out. Nightly_2 has the later start and a finish
            // time, so the asserts below expect it, not Nightly_1, to be the build shown for the
            // type.
            string folder = StandIn.Create("<Builds>"
                + "<Build><BuildUri>u1</BuildUri><BuildNumber>Nightly_1</BuildNumber><TeamProject>Alpha</TeamProject><BuildType>Nightly</BuildType><BuildStatusId>200</BuildStatusId><RequestedBy>ann</RequestedBy><StartTime>2026-01-02T10:00:00</StartTime></Build>"
                + "<Build><BuildUri>u2</BuildUri><BuildNumber>Nightly_2</BuildNumber><TeamProject>Alpha</TeamProject><BuildType>Nightly</BuildType><BuildStatusId>100</BuildStatusId><RequestedBy>bob</RequestedBy><StartTime>2026-01-03T10:00:00</StartTime><FinishTime>2026-01-03T10:05:00</FinishTime></Build>"
                + "</Builds>", "Alpha/Nightly", "Beta/Main");
            // Beta/Main's project file is rewritten from StandIn.Project with "True" as the second
            // argument, which the SkipWorkItemCreation assert below reads back as true.
            File.WriteAllText(Path.Combine(folder, "$/Beta/TeamBuildTypes/Main/TFSBuild.proj"), String.Format(StandIn.Project, "Main", "True"));
            // A folder under Beta that has no TeamBuildTypes entry; the count of two shows it is
            // not taken for a build type.
            Directory.CreateDirectory(Path.Combine(folder, "$/Beta/Docs"));

            Assert.Equal(2, Manager.Builds.Count);

            TeamBuild nightly = Manager.GetBuild(Nightly);
            Assert.Equal("Alpha", nightly.BuildType.TeamProject);
            Assert.Equal("Nightly", nightly.BuildType.Name);
            Assert.Equal("Nightly build", nightly.BuildType.Description);
            // Both solutions named in the project file come back, in the order the assert checks.
            Assert.Equal(new[] { "Nightly.sln", "Tools.sln" }, nightly.BuildType.ProjectSolution);
            Assert.Equal(@"\\drops\Nightly", nightly.BuildType.DropLocation);
            Assert.Equal("/build/Nightly", nightly.BuildType.BuildDirectoryPath);
            Assert.False(nightly.BuildType.SkipWorkItemCreation);
            Assert.True(Manager.GetBuild("$/Beta/TeamBuildTypes/Main/TFSBuild.proj").BuildType.SkipWorkItemCreation);

            // Label, owner, status and finish all come from Nightly_2, the entry with the later
            // start time.
            Assert.Equal("Nightly_2", nightly.Label);
            Assert.Equal("bob", nightly.OwnerName);
            Assert.Equal(TeamBuildState.Succeeded, nightly.BuildStatus);
            Assert.Equal(new DateTime(2026, 1, 3, 10, 5, 0), nightly.BuildFinish);
            Assert.StartsWith("http://tfs", nightly.TeamFoundationServer);
            // Main has no build in the data, so its status stays Unknown rather than failing.
            Assert.Equal(TeamBuildState.Unknown, Manager.GetBuild("$/Beta/TeamBuildTypes/Main/TFSBuild.proj").BuildStatus);

            // The same project text, deserialized straight into ProjectEx, must map its two
            // solutions to the Solutions array.
            XmlSerializer serializer = new XmlSerializer(typeof(ProjectEx));
            ProjectEx project = (ProjectEx)serializer.Deserialize(new StringReader(String.Format(StandIn.Project, "Main", "True")));
            Assert.Equal(2, project.Solutions.Length);
        }

        [Fact]
        public void ForcedBuildEndsSucceededOnTheConfiguredMachine()
        {
            // BuildSeconds sets how long the build runs; one second keeps the wait short and gives
            // the exact finish checked below.
            StandIn.Create("<BuildSeconds>1</BuildSeconds>", "Alpha/Nightly");
            TeamBuild build = Manager.GetBuild(Nightly);
            // The build machine comes from configuration. It is reset in finally right after the
            // start, and the BuildMachine assert shows that the value was taken when the build
            // started.
            Configuration.Current.Build.Server = "agent7";

            try
            {
                Manager.StartBuildAsync(build);
            }
            finally
            {
                Configuration.Current.Build.Server = null;
            }

            // StartBuildAsync returns while the build is still running, so the test polls until
            // the activity goes back to Idle.
            Assert.Equal(TeamBuildActivity.Running, build.BuildActivity);
            StandIn.WaitFor(() => build.BuildActivity == TeamBuildActivity.Idle);

            Assert.Equal(TeamBuildState.Succeeded, build.BuildStatus);
            // The label is the type name, the local date as yyyyMMdd, and a sequence number of 1
            // for the first forced build.
            Assert.Equal(String.Format("Nightly_{0:yyyyMMdd}.1", DateTime.Now), build.Label);
            Assert.Equal(@"CORP\builder", build.OwnerName);
            // Finish equals start plus BuildSeconds, so a one-second build ends exactly one second
            // after its start.
            Assert.Equal(build.BuildStart.AddSeconds(1), build.BuildFinish);
            Assert.Equal("agent7", Manager.BuildStore.GetListOfBuilds("Alpha", "Nightly")[0].BuildMachine);
        }

        [Fact]
        public void StoppedBuildEndsStopped()
        {
            // Sixty seconds keeps the build running when StopBuild is called straight after the
            // start.
            StandIn.Create("<BuildSeconds>60</BuildSeconds>", "Alpha/Nightly");
            TeamBuild build = Manager.GetBuild(Nightly);

            Manager.StartBuildAsync(build);
            Manager.StopBuild(build);

            StandIn.WaitFor(() => build.BuildActivity == TeamBuildActivity.Idle);
            Assert.Equal(TeamBuildState.Stopped, build.BuildStatus);
        }

        [Fact]
        public void CheckinBuildsItsProjectsTypesButNotIgnoredOnesAndQueuesRunningOnes()
        {
            // Sixty-second builds keep Nightly running when the second check-in arrives below.
            StandIn.Create("<BuildSeconds>60</BuildSeconds>", "Alpha/Nightly", "Alpha/Ignored", "Beta/Main");
            string ignored = "$/Alpha/TeamBuildTypes/Ignored/TFSBuild.proj";
            // The ignore list holds the build type's project path. It is removed in finally so
            // other tests can build this type.
            Manager.ManagerState.IgnoredTeamProjects.Add(ignored);
            // Only TeamProject is set, because the event picks build types by team project.
            CheckinEvent e = new CheckinEvent();
            e.TeamProject = "Alpha";

            try
            {
                // The check-in starts Alpha's Nightly but neither the ignored Alpha type nor
                // Beta's Main.
                Manager.BuildAsync(e);

                Assert.Equal(TeamBuildActivity.Running, Manager.GetBuild(Nightly).BuildActivity);
                Assert.Equal(TeamBuildActivity.Idle, Manager.GetBuild(ignored).BuildActivity);
                Assert.Equal(TeamBuildActivity.Idle, Manager.GetBuild("$/Beta/TeamBuildTypes/Main/TFSBuild.proj").BuildActivity);
                Assert.False(Manager.GetBuild(Nightly).BuildAgain);

                // A second check-in while Nightly runs sets BuildAgain instead of starting another
                // build, so the store still holds one Nightly build.
                Manager.BuildAsync(e);

                Assert.True(Manager.GetBuild(Nightly).BuildAgain);
                Assert.Single(Manager.BuildStore.GetListOfBuilds("Alpha", "Nightly"));
            }
            finally
            {
                Manager.ManagerState.IgnoredTeamProjects.Remove(ignored);
            }
        }

        [Fact]
        public void BuildDataComparerOrders()
        {
            BuildData older = new BuildData();
            older.BuildNumber = "Build_9";
            older.StartTime = new DateTime(2026, 1, 1);
            BuildData newer = new BuildData();
            newer.BuildNumber = "Build_10";
            newer.StartTime = new DateTime(2026, 1, 2);

            BuildData[] data = { newer, older };
            // The default comparer orders by start time, earliest first.
            Array.Sort(data, new BuildDataComparer());
            Assert.Equal(new[] { older, newer }, data);

            // Passing true reverses the order, newest first.
            Array.Sort(data, new BuildDataComparer(true));
            Assert.Equal(new[] { newer, older }, data);

            // Build numbers compare as strings.
            Array.Sort(data, new BuildDataComparer(BuildDataCompareField.BuildNumber, true));
            // As strings, Build_9 is greater than Build_10 because '9' is greater than '1'.
            // Getting older first here therefore means the true flag sorts descending.
            Assert.Equal(new[] { older, newer }, data);

            // Comparing against something that is not BuildData gives 0 instead of throwing.
            Assert.Equal(0, new BuildDataComparer().Compare("x", newer));
        }

        [Fact]
        public void CreateServerAddsPrefixAndPortAndFailsOnEmptyOrUnknownNames()
        {
            StandIn.Create("");
            string host = Configuration.Current.Server.Name;

            Assert.Equal("http://" + host + ":8080", Factory.CreateServer(host, new NetworkCredential("a", "b")).Name);
            Assert.Equal("http://" + host + ":9090", Factory.CreateServer("http://" + host + ":9090").Name);
            Assert.IsAssignableFrom<IEventService>(Factory.CreateEventService(Factory.CreateServer(host)));

            // An empty or null name throws ArgumentException. A name that does not resolve throws
            // WebException, with or without credentials.
            Assert.Throws<ArgumentException>(() => Factory.CreateServer(""));
            Assert.Throws<ArgumentException>(() => Factory.CreateServer(null, new NetworkCredential()));
            Assert.Throws<WebException>(() => Factory.CreateServer("unknown"));
            Assert.Throws<WebException>(() => Factory.CreateServer("unknown", new NetworkCredential()));

            // Once the configured name points at an unresolvable host, the manager reports no
            // server and an empty build list rather than throwing.
            Configuration.Current.Server.Name = "unknown";
            Assert.Null(Manager.Server);
            Assert.Empty(Manager.Builds);
        }

        [Fact]
        public void TeamEventsSubscribeAndUnsubscribe()
        {
            StandIn.Create("");
            TeamEvents events = new TeamEvents();

            // One call subscribes three event types, each delivered to the given address under the
            // configured account.
            events.Subscribe("http://dashboard/Service.asmx");

            Subscription[] subscriptions = Factory.CreateEventService(Manager.Server).EventSubscriptions(@"CORP\builder");
            Assert.Equal(new[] { "CheckinEvent", "ProjectCreatedEvent", "ProjectDeletedEvent" }, subscriptions.Select(s => s.EventType));
            Assert.All(subscriptions, s => Assert.Equal("http://dashboard/Service.asmx", s.DeliveryPreference.Address));

            // With no argument, Unsubscribe removes every subscription of the account and returns
            // one entry per removed subscription.
            Assert.Equal(3, events.Unsubscribe().Length);
            Assert.Empty(Factory.CreateEventService(Manager.Server).EventSubscriptions(@"CORP\builder"));
            // An empty name is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => events.Unsubscribe(""));
        }

        [Fact]
        public void ProjectTypeFollowsTheFileExtension()
        {
            // The type follows the extension, compared case-sensitively: .CSPROJ gives Unknown,
            // and .proj counts as MSBuild.
            VisualStudioProject project = new VisualStudioProject();

            project.FileName = "App.csproj";
            Assert.Equal(VisualStudioProjectType.VisualCSharp, project.ProjectType);
            project.FileName = "App.vbproj";
            Assert.Equal(VisualStudioProjectType.VisualBasic, project.ProjectType);
            project.FileName = "TFSBuild.proj";
            Assert.Equal(VisualStudioProjectType.MSBuild, project.ProjectType);
            project.FileName = "App.CSPROJ";
            Assert.Equal(VisualStudioProjectType.Unknown, project.ProjectType);
        }
    }
}
