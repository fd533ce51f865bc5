using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;
using System.ComponentModel;

namespace TeamFoundationExtensions.Types
{
    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlRootAttribute(Namespace = "", IsNullable = true)]
    public partial class CheckinEvent
    {

        private string titleField;

        private string contentTitleField;

        private string ownerField;

        private string committerField;

        private int numberField;

        private string creationDateField;

        private string commentField;

        private string timeZoneField;

        private string timeZoneOffsetField;

        private string teamProjectField;

        private string policyOverrideCommentField;

        private string noticeField;

        private string subscriberField;

        private object[] checkinNotesField;

        private object[] policyFailuresField;

        private object[] checkinInformationField;

        private object[] artifactsField;

        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        public string ContentTitle
        {
            get
            {
                return this.contentTitleField;
            }
            set
            {
                this.contentTitleField = value;
            }
        }

        public string Owner
        {
            get
            {
                return this.ownerField;
            }
            set
            {
                this.ownerField = value;
            }
        }

        public string Committer
        {
            get
            {
                return this.committerField;
            }
            set
            {
                this.committerField = value;
            }
        }

        public int Number
        {
            get
            {
                return this.numberField;
            }
            set
            {
                this.numberField = value;
            }
        }

        public string CreationDate
        {
            get
            {
                return this.creationDateField;
            }
            set
            {
                this.creationDateField = value;
            }
        }

        public string Comment
        {
            get
            {
                return this.commentField;
            }
            set
            {
                this.commentField = value;
            }
        }

        public string TimeZone
        {
            get
            {
                return this.timeZoneField;
            }
            set
            {
                this.timeZoneField = value;
            }
        }

        public string TimeZoneOffset
        {
            get
            {
                return this.timeZoneOffsetField;
            }
            set
            {
                this.timeZoneOffsetField = value;
            }
        }

        public string TeamProject
        {
            get
            {
                return this.teamProjectField;
            }
            set
            {
                this.teamProjectField = value;
            }
        }

        public string PolicyOverrideComment
        {
            get
            {
                return this.policyOverrideCommentField;
            }
            set
            {
                this.policyOverrideCommentField = value;
            }
        }

        public string Notice
        {
            get
            {
                return this.noticeField;
            }
            set
            {
                this.noticeField = value;
            }
        }

        public string Subscriber
        {
            get
            {
                return this.subscriberField;
            }
            set
            {
                this.subscriberField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckinNote")]
        public object[] CheckinNotes
        {
            get
            {
                return this.checkinNotesField;
            }
            set
            {
                this.checkinNotesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("PolicyFailure")]
        public object[] PolicyFailures
        {
            get
            {
                return this.policyFailuresField;
            }
            set
            {
                this.policyFailuresField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("CheckinInformation")]
        public object[] CheckinInformation
        {
            get
            {
                return this.checkinInformationField;
            }
            set
            {
                this.checkinInformationField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Artifact")]
        public object[] Artifacts
        {
            get
            {
                return this.artifactsField;
            }
            set
            {
                this.artifactsField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class NameValuePair
    {

        private string nameField;

        private string valField;

        [XmlAttributeAttribute()]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string val
        {
            get
            {
                return this.valField;
            }
            set
            {
                this.valField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class CheckinWorkItemInfo
    {

        private string urlField;

        private int idField;

        private CheckinWorkItemCheckinAction checkinActionField;

        private string titleField;

        private string typeField;

        private string stateField;

        private string assignedToField;

        [XmlAttributeAttribute()]
        public string Url
        {
            get
            {
                return this.urlField;
            }
            set
            {
                this.urlField = value;
            }
        }

        [XmlAttributeAttribute()]
        public int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttributeAttribute()]
        public CheckinWorkItemCheckinAction CheckinAction
        {
            get
            {
                return this.checkinActionField;
            }
            set
            {
                this.checkinActionField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string AssignedTo
        {
            get
            {
                return this.assignedToField;
            }
            set
            {
                this.assignedToField = value;
            }
        }
    }

    [GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [SerializableAttribute()]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    public partial class ClientArtifact
    {

        private string urlField;

        private string serverItemField;

        private string artifactTypeField;

        private string itemField;

        private string folderField;

        private string teamProjectField;

        private string itemRevisionField;

        private string changeTypeField;

        public string Url
        {
            get
            {
                return this.urlField;
            }
            set
            {
                this.urlField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ServerItem
        {
            get
            {
                return this.serverItemField;
            }
            set
            {
                this.serverItemField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ArtifactType
        {
            get
            {
                return this.artifactTypeField;
            }
            set
            {
                this.artifactTypeField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string Folder
        {
            get
            {
                return this.folderField;
            }
            set
            {
                this.folderField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string TeamProject
        {
            get
            {
                return this.teamProjectField;
            }
            set
            {
                this.teamProjectField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ItemRevision
        {
            get
            {
                return this.itemRevisionField;
            }
            set
            {
                this.itemRevisionField = value;
            }
        }

        [XmlAttributeAttribute()]
        public string ChangeType
        {
            get
            {
                return this.changeTypeField;
            }
            set
            {
                this.changeTypeField = value;
            }
        }
    }
}
