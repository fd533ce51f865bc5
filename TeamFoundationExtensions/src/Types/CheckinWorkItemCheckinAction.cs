namespace TeamFoundationExtensions.Types {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    public enum CheckinWorkItemCheckinAction {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Resolve,
        
        /// <remarks/>
        Associate,
    }
}
