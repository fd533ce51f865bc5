using System;
using System.Xml.Serialization;
using System.ComponentModel;

[SerializableAttribute()]
[XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/VSET/TeamBuilds/2004/08/mtservices/buildStatusChangeEvent")]
[XmlRootAttribute(Namespace = "http://schemas.microsoft.com/VSET/TeamBuilds/2004/08/mtservices/buildStatusChangeEvent", IsNullable = false)]
[DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
public partial class BuildStatusChangeEvent {

    private string teamFoundationServerUrlField;

    private string teamProjectField;

    private string titleField;

    private string subscriberField;

    private string idField;

    private string urlField;

    private string timeZoneField;

    private string timeZoneOffsetField;

    private string changedTimeField;

    private Change statusChangeField;

    private string changedByField;

    [XmlElementAttribute(DataType="anyURI")]
    public string TeamFoundationServerUrl {
        get {
            return this.teamFoundationServerUrlField;
        }
        set {
            this.teamFoundationServerUrlField = value;
        }
    }
    
    public string TeamProject {
        get {
            return this.teamProjectField;
        }
        set {
            this.teamProjectField = value;
        }
    }

    public string Title {
        get {
            return this.titleField;
        }
        set {
            this.titleField = value;
        }
    }

    public string Subscriber {
        get {
            return this.subscriberField;
        }
        set {
            this.subscriberField = value;
        }
    }

    public string Id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }

    [XmlElementAttribute(DataType="anyURI")]
    public string Url {
        get {
            return this.urlField;
        }
        set {
            this.urlField = value;
        }
    }

    public string TimeZone {
        get {
            return this.timeZoneField;
        }
        set {
            this.timeZoneField = value;
        }
    }

    public string TimeZoneOffset {
        get {
            return this.timeZoneOffsetField;
        }
        set {
            this.timeZoneOffsetField = value;
        }
    }

    public string ChangedTime {
        get {
            return this.changedTimeField;
        }
        set {
            this.changedTimeField = value;
        }
    }

    public Change StatusChange {
        get {
            return this.statusChangeField;
        }
        set {
            this.statusChangeField = value;
        }
    }

    public string ChangedBy {
        get {
            return this.changedByField;
        }
        set {
            this.changedByField = value;
        }
    }
}

[SerializableAttribute()]
[XmlTypeAttribute(Namespace = "http://schemas.microsoft.com/VSET/TeamBuilds/2004/08/mtservices/buildStatusChangeEvent")]
[DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
public partial class Change {

    private string fieldNameField;

    private string oldValueField;

    private string newValueField;

    public string FieldName {
        get {
            return this.fieldNameField;
        }
        set {
            this.fieldNameField = value;
        }
    }

    public string OldValue {
        get {
            return this.oldValueField;
        }
        set {
            this.oldValueField = value;
        }
    }

    public string NewValue {
        get {
            return this.newValueField;
        }
        set {
            this.newValueField = value;
        }
    }
}
