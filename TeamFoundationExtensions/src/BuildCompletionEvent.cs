using System;
using System.Xml.Serialization;
using System.ComponentModel;

[SerializableAttribute()]
[XmlTypeAttribute(Namespace="http://schemas.microsoft.com/VSET/TeamBuilds/2004/08/mtservices/buildCompletionEvent")]
[XmlRootAttribute(Namespace="http://schemas.microsoft.com/VSET/TeamBuilds/2004/08/mtservices/buildCompletionEvent", IsNullable=false)]
[DesignerCategoryAttribute("code")]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
public partial class BuildCompletionEvent {
    
    private string teamFoundationServerUrlField;
    
    private string teamProjectField;
    
    private string idField;
    
    private string urlField;
    
    private string typeField;
    
    private string titleField;
    
    private string completionStatusField;
    
    private string subscriberField;
    
    private string configurationField;
    
    private string requestedByField;
    
    private string timeZoneField;
    
    private string timeZoneOffsetField;
    
    private string buildStartTimeField;
    
    private string buildCompleteTimeField;
    
    private string buildMachineField;
    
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
    
    public string Type {
        get {
            return this.typeField;
        }
        set {
            this.typeField = value;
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
    
    public string CompletionStatus {
        get {
            return this.completionStatusField;
        }
        set {
            this.completionStatusField = value;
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
    
    public string Configuration {
        get {
            return this.configurationField;
        }
        set {
            this.configurationField = value;
        }
    }
    
    public string RequestedBy {
        get {
            return this.requestedByField;
        }
        set {
            this.requestedByField = value;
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
    
    public string BuildStartTime {
        get {
            return this.buildStartTimeField;
        }
        set {
            this.buildStartTimeField = value;
        }
    }
    
    public string BuildCompleteTime {
        get {
            return this.buildCompleteTimeField;
        }
        set {
            this.buildCompleteTimeField = value;
        }
    }
    
    public string BuildMachine {
        get {
            return this.buildMachineField;
        }
        set {
            this.buildMachineField = value;
        }
    }
}
