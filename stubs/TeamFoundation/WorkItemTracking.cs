// Stand-in for the Team Foundation Server 2005 work item client (Microsoft.TeamFoundation.WorkItemTracking.Client):
// work items are kept in the stand-in's server.xml.
namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{

    public class WorkItem
    {
        private int _id;

        private WorkItemType _type;

        private string _title;

        private string _state;

        /// <summary>
        /// Settable in this stub, while in TFS Id is read-only and assigned on first save.
        /// </summary>
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public WorkItemType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string State
        {
            get { return _state; }
            set { _state = value; }
        }
    }

    public class WorkItemType
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
