namespace SAM.Client.UI.AdvisorService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditSeverity", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.DAL")]
    public enum AuditSeverity {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        High = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Medium = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Low = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditType", Namespace="http://schemas.datacontract.org/2004/07/SAM.Business.DAL")]
    public enum AuditType {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicensesWithoutPo = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseWithoutPurchaseDate = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseWithoutManufacturerInvoice = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProductWithoutLicense = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        LicenseWithoutUnitPrice = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DiscoveredProducts = 5,
    }
}
