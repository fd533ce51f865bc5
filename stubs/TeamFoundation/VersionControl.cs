// Stand-in for the Team Foundation Server 2005 version control client
// (Microsoft.TeamFoundation.VersionControl.*): the latest items are the files under the stand-in's
// folder $, changesets are kept in its server.xml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.VersionControl.Common;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.VersionControl.Common
{
    public static class VersionControlPath
    {
        public static string GetFileName(string item)
        {
            return item.Substring(item.LastIndexOf('/') + 1);
        }

        public static string GetFolderName(string item)
        {
            return item.LastIndexOf('/') > 0 ? item.Substring(0, item.LastIndexOf('/')) : item;
        }

        public static string GetExtension(string item)
        {
            string name = GetFileName(item);
            return name.LastIndexOf('.') < 0 ? "" : name.Substring(name.LastIndexOf('.'));
        }
    }
}

namespace Microsoft.TeamFoundation.VersionControl.Client
{
    [Flags]
    public enum ChangeType
    {
        /// <summary>
        /// Only five flags are defined in this stub; TFS also has Encoding, Undelete, Branch, Merge
        /// and Lock, so a value built from those cannot occur here.
        /// </summary>
        None = 1,

        Add = 2,

        Edit = 4,

        Rename = 16,

        Delete = 32
    }

    public enum RecursionType
    {
        None,

        OneLevel,

        Full
    }

    /// <summary>
    /// The stand-in keeps the latest version only.
    /// </summary>
    public class VersionSpec
    {
        public static readonly VersionSpec Latest = new VersionSpec();
    }

    public class Item
    {
        private string _serverItem;

        public string ServerItem
        {
            get { return _serverItem; }
            set { _serverItem = value; }
        }
    }

    public class ItemSet
    {
        private Item[] _items;

        public Item[] Items
        {
            get { return _items; }
            set { _items = value; }
        }
    }

    public class Change
    {
        private Item _item;

        private ChangeType _changeType;

        public Item Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public ChangeType ChangeType
        {
            get { return _changeType; }
            set { _changeType = value; }
        }
    }

    public class TeamProject
    {
        private string _name;

        private string _serverItem;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ServerItem
        {
            get { return _serverItem; }
            set { _serverItem = value; }
        }
    }

    public class CheckinNoteFieldValue
    {
        private string _name;

        private string _value;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    public class CheckinNote
    {
        private CheckinNoteFieldValue[] _values = new CheckinNoteFieldValue[0];

        public CheckinNoteFieldValue[] Values
        {
            get { return _values; }
            set { _values = value; }
        }
    }

    public class PolicyFailureInfo
    {
        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }

    public class PolicyOverrideInfo
    {
        private string _comment;

        private PolicyFailureInfo[] _policyFailures = new PolicyFailureInfo[0];

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public PolicyFailureInfo[] PolicyFailures
        {
            get { return _policyFailures; }
            set { _policyFailures = value; }
        }
    }

    public class Changeset
    {
        private int _changesetId;

        private string _owner;

        private DateTime _creationDate;

        private string _comment;

        private Change[] _changes = new Change[0];

        private int[] _workItemIds = new int[0];

        private WorkItem[] _workItems = new WorkItem[0];

        private CheckinNote _checkinNote = new CheckinNote();

        private PolicyOverrideInfo _policyOverride = new PolicyOverrideInfo();

        public int ChangesetId
        {
            get { return _changesetId; }
            set { _changesetId = value; }
        }

        public string Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        }

        public string Comment
        {
            get { return _comment; }
            set { _comment = value; }
        }

        public Change[] Changes
        {
            get { return _changes; }
            set { _changes = value; }
        }

        public int[] WorkItemIds
        {
            get { return _workItemIds; }
            set { _workItemIds = value; }
        }

        [XmlIgnore]
        public WorkItem[] WorkItems
        {
            get { return _workItems; }
            set { _workItems = value; }
        }

        public CheckinNote CheckinNote
        {
            get { return _checkinNote; }
            set { _checkinNote = value; }
        }

        public PolicyOverrideInfo PolicyOverride
        {
            get { return _policyOverride; }
            set { _policyOverride = value; }
        }
    }

    public class VersionControlServer
    {
        private TeamFoundationServer _server;

        public VersionControlServer(TeamFoundationServer server)
        {
            _server = server;
        }

        internal string GetLocalPath(string serverPath)
        {
            return Path.Combine(_server.Folder, serverPath.TrimEnd('/'));
        }

        internal static bool IsUnder(string serverItem, string path)
        {
            return serverItem == path.TrimEnd('/') || serverItem.StartsWith(path.TrimEnd('/') + "/");
        }

        public Changeset GetChangeset(int changesetId)
        {
            return ServerData.Use(_server, false, delegate(ServerData data) { return data.GetChangeset(changesetId); });
        }

        /// <summary>
        /// The changesets with a change under the path, newest first.
        /// </summary>
        public IEnumerable QueryHistory(string path, VersionSpec version, int deletionId, RecursionType recursion, string user, VersionSpec versionFrom, VersionSpec versionTo, int maxCount, bool includeChanges, bool slotMode)
        {
            // Only path and maxCount shape the result here: version, deletionId, recursion, user,
            // versionFrom, versionTo, includeChanges and slotMode are ignored, so every change
            // below the path counts and Changes are always filled, whereas TFS filters by user and
            // version range and returns changes only when includeChanges is set.
            return ServerData.Use(_server, false, delegate(ServerData data)
            {
                List<Changeset> result = new List<Changeset>();
                data.Changesets.Sort(delegate(Changeset x, Changeset y) { return y.ChangesetId.CompareTo(x.ChangesetId); });
                foreach (Changeset changeset in data.Changesets)
                {
                    if (result.Count < maxCount && Array.Exists(changeset.Changes, delegate(Change c) { return IsUnder(c.Item.ServerItem, path); }))
                        result.Add(data.GetChangeset(changeset.ChangesetId));
                }
                return result;
            });
        }

        /// <summary>
        /// Each folder right under $ is a team project.
        /// </summary>
        public TeamProject[] GetAllTeamProjects(bool refresh)
        {
            List<TeamProject> projects = new List<TeamProject>();
            foreach (Item item in GetItems("$/", RecursionType.OneLevel).Items)
            {
                if (Directory.Exists(GetLocalPath(item.ServerItem)))
                {
                    TeamProject project = new TeamProject();
                    project.Name = VersionControlPath.GetFileName(item.ServerItem);
                    project.ServerItem = item.ServerItem;
                    projects.Add(project);
                }
            }
            return projects.ToArray();
        }

        public ItemSet GetItems(string path, RecursionType recursion)
        {
            _server.EnsureAuthenticated();
            string local = GetLocalPath(path);
            List<string> entries = new List<string>();
            // With OneLevel or Full on a folder, this stub returns only the entries below it and
            // not the folder itself, unlike TFS, which also returns the folder; a missing path
            // gives an empty set.
            if (File.Exists(local) || (Directory.Exists(local) && recursion == RecursionType.None))
                entries.Add(local);
            else if (Directory.Exists(local))
                entries.AddRange(Directory.GetFileSystemEntries(local, "*", recursion == RecursionType.Full ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));

            List<Item> items = new List<Item>();
            foreach (string entry in entries)
            {
                Item item = new Item();
                item.ServerItem = path.TrimEnd('/') + entry.Substring(local.Length).Replace('\\', '/');
                items.Add(item);
            }
            ItemSet set = new ItemSet();
            set.Items = items.ToArray();
            return set;
        }

        public void DownloadFile(string serverPath, string localFileName)
        {
            _server.EnsureAuthenticated();
            File.Copy(GetLocalPath(serverPath), localFileName, true);
        }

        public Workspace CreateWorkspace(string name, string owner)
        {
            // name and owner are ignored and nothing is registered on the server, unlike TFS,
            // which creates a named workspace for that owner; each call here gives a fresh
            // workspace with no mappings.
            return new Workspace(this, _server);
        }
    }

    /// <summary>
    /// Maps server folders to local ones; edits pended on local files are checked in as one changeset.
    /// </summary>
    public class Workspace
    {
        private VersionControlServer _versionControl;

        private TeamFoundationServer _server;

        private Dictionary<string, string> _mappings = new Dictionary<string, string>();

        private List<string> _pendingEdits = new List<string>();

        internal Workspace(VersionControlServer versionControl, TeamFoundationServer server)
        {
            _versionControl = versionControl;
            _server = server;
        }

        public void Map(string serverPath, string localPath)
        {
            _mappings[Path.GetFullPath(localPath).TrimEnd('/')] = serverPath.TrimEnd('/');
        }

        public int PendEdit(string path)
        {
            // Always reports 1 and never checks that the path is mapped or exists, whereas TFS
            // returns the number of files it pended.
            _pendingEdits.Add(Path.GetFullPath(path));
            return 1;
        }

        /// <summary>
        /// Writes the pended files into $ and records them as a new changeset.
        /// </summary>
        /// <returns>The changeset's id</returns>
        public int CheckIn(string comment)
        {
            return ServerData.Use(_server, true, delegate(ServerData data)
            {
                Changeset changeset = new Changeset();
                changeset.ChangesetId = 1;
                foreach (Changeset other in data.Changesets)
                    changeset.ChangesetId = Math.Max(changeset.ChangesetId, other.ChangesetId + 1);
                changeset.Owner = _server.AuthenticatedUserName;
                changeset.CreationDate = DateTime.Now;
                changeset.Comment = comment;

                List<Change> changes = new List<Change>();
                foreach (string file in _pendingEdits)
                {
                    foreach (KeyValuePair<string, string> mapping in _mappings)
                    {
                        if (!file.StartsWith(mapping.Key + "/"))
                            continue;
                        Change change = new Change();
                        change.Item = new Item();
                        change.Item.ServerItem = mapping.Value + file.Substring(mapping.Key.Length);
                        change.ChangeType = ChangeType.Edit;
                        File.Copy(file, _versionControl.GetLocalPath(change.Item.ServerItem), true);
                        changes.Add(change);
                    }
                }
                _pendingEdits.Clear();
                changeset.Changes = changes.ToArray();
                data.Changesets.Add(changeset);
                return changeset.ChangesetId;
            });
        }
    }
}
