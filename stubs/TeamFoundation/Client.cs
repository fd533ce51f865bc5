// Stand-in for the Team Foundation Server 2005 client (Microsoft.TeamFoundation.Client): no TFS
// is rebuilt. A server http://HOST:PORT is the folder $TFS_STANDIN/HOST (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Build.Proxy;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.VersionControl.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.Client
{
    /// <summary>
    /// A connection to a stand-in server; any credentials are accepted.
    /// </summary>
    public class TeamFoundationServer
    {
        private string _name;

        private ICredentials _credentials;

        public TeamFoundationServer(string name, ICredentials credentials)
        {
            _name = name;
            _credentials = credentials;
        }

        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Throws a WebException, as an unreachable server does, when the server's folder is missing.
        /// </summary>
        public bool HasAuthenticated
        {
            get
            {
                EnsureAuthenticated();
                return true;
            }
        }

        /// <summary>
        /// The domain\user of the connection's credentials, or the process's user without any.
        /// </summary>
        public string AuthenticatedUserName
        {
            get
            {
                NetworkCredential credential = _credentials == null ? null : _credentials.GetCredential(new Uri(_name), "");

                if (credential == null || String.IsNullOrEmpty(credential.UserName))
                    return Environment.UserName;

                return String.IsNullOrEmpty(credential.Domain) ? credential.UserName : credential.Domain + "\\" + credential.UserName;
            }
        }

        internal string Folder
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("TFS_STANDIN");
                return String.IsNullOrEmpty(root) ? null : Path.Combine(root, new Uri(_name).Host);
            }
        }

        public void EnsureAuthenticated()
        {
            if (Folder == null || !Directory.Exists(Folder))
                throw new WebException(String.Format("Unable to connect to the remote server {0}", _name), WebExceptionStatus.ConnectFailure);
        }

        public object GetService(Type serviceType)
        {
            EnsureAuthenticated();

            if (serviceType == typeof(IEventService))
                return new EventService(this);
            if (serviceType == typeof(BuildStore))
                return new BuildStore(this);
            if (serviceType == typeof(BuildController))
                return new BuildController(this);
            if (serviceType == typeof(VersionControlServer))
                return new VersionControlServer(this);

            return null;
        }
    }

    public class TeamFoundationServerFactory
    {
        public static TeamFoundationServer GetServer(string url, UICredentialsProvider provider)
        {
            return new TeamFoundationServer(url, CredentialCache.DefaultCredentials);
        }
    }

    /// <summary>
    /// Stand-in: no one is asked for credentials.
    /// </summary>
    public class UICredentialsProvider
    {
    }

    /// <summary>
    /// The stand-in's server.xml: read at each call and written back after each change.
    /// </summary>
    [XmlRoot("Server")]
    public class ServerData
    {
        private static readonly object _lock = new object();

        public int BuildSeconds = 60;

        public List<Changeset> Changesets = new List<Changeset>();

        public List<WorkItem> WorkItems = new List<WorkItem>();

        [XmlArrayItem("Build")]
        public List<StoredBuild> Builds = new List<StoredBuild>();

        public List<Subscription> Subscriptions = new List<Subscription>();

        /// <summary>
        /// Runs an action on the server's data under a lock, and writes the data back when asked.
        /// </summary>
        internal static T Use<T>(TeamFoundationServer server, bool save, Func<ServerData, T> action)
        {
            string file = Path.Combine(server.Folder, "server.xml");
            XmlSerializer serializer = new XmlSerializer(typeof(ServerData));

            lock (_lock)
            {
                ServerData data = new ServerData();

                if (File.Exists(file))
                {
                    using (Stream stream = File.OpenRead(file))
                        data = (ServerData)serializer.Deserialize(stream);
                }

                foreach (StoredBuild build in data.Builds)
                {
                    if (build.BuildStatusId == Build.Client.BuildStatus.InProgress && build.StartTime.AddSeconds(data.BuildSeconds) <= DateTime.Now)
                        build.Finish(Build.Client.BuildStatus.Succeeded, build.StartTime.AddSeconds(data.BuildSeconds));
                }

                T result = action(data);

                if (save)
                {
                    using (Stream stream = File.Create(file))
                        serializer.Serialize(stream, data);
                }

                return result;
            }
        }

        internal Changeset GetChangeset(int id)
        {
            Changeset changeset = Changesets.Find(delegate(Changeset c) { return c.ChangesetId == id; });

            if (changeset != null)
                changeset.WorkItems = WorkItems.FindAll(delegate(WorkItem w) { return Array.IndexOf(changeset.WorkItemIds, w.Id) >= 0; }).ToArray();

            return changeset;
        }
    }
}
