namespace TeamFoundationExtensions.Types {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class Item {
    }
}
