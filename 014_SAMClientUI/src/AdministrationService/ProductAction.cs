namespace SAM.Client.UI.AdministrationService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProductAction", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.Enums")]
    public enum ProductAction {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = -1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Raw = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Predefine = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Discovered = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Monitored = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Ignored = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Prohibit = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Hidden = 10,
    }
}
