namespace SAM.Client.UI.LoggingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Flags()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoggingLevel", Namespace="http://schemas.datacontract.org/2004/07/SAM.Services")]
    public enum LoggingLevel : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Off = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fatal = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warn = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 16,
    }
}
