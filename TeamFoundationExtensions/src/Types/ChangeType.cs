namespace TeamFoundationExtensions.Types {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.FlagsAttribute()]
    public enum ChangeType {
        
        /// <remarks/>
        None = 1,
        
        /// <remarks/>
        Add = 2,
        
        /// <remarks/>
        Edit = 4,
        
        /// <remarks/>
        Encoding = 8,
        
        /// <remarks/>
        Rename = 16,
        
        /// <remarks/>
        Delete = 32,
        
        /// <remarks/>
        Undelete = 64,
        
        /// <remarks/>
        Branch = 128,
        
        /// <remarks/>
        Merge = 256,
        
        /// <remarks/>
        Lock = 512,
        
        /// <remarks/>
        Unshelve = 1024,
        
        /// <remarks/>
        MergeAcknowledege = 2048,
    }
}
