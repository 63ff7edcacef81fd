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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AdvisorService.IAdvisorService")]
    public interface IAdvisorService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeSavings", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeSavingsResponse")]
        System.IAsyncResult BeginGetEstimatedDowngradeSavings(System.AsyncCallback callback, object asyncState);
        
        double EndGetEstimatedDowngradeSavings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedUnusedSavings", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedUnusedSavingsResponse")]
        System.IAsyncResult BeginGetEstimatedUnusedSavings(System.AsyncCallback callback, object asyncState);
        
        double EndGetEstimatedUnusedSavings(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedUnusedOpportunity", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedUnusedOpportunityResponse")]
        System.IAsyncResult BeginGetEstimatedUnusedOpportunity(System.AsyncCallback callback, object asyncState);
        
        int EndGetEstimatedUnusedOpportunity(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeOpportunity", ReplyAction="http://tempuri.org/IAdvisorService/GetEstimatedDowngradeOpportunityResponse")]
        System.IAsyncResult BeginGetEstimatedDowngradeOpportunity(System.AsyncCallback callback, object asyncState);
        
        int EndGetEstimatedDowngradeOpportunity(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetAllUnusedProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetAllUnusedProductsResponse")]
        System.IAsyncResult BeginGetAllUnusedProducts(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> EndGetAllUnusedProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetUnlicensedProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetUnlicensedProductsResponse")]
        System.IAsyncResult BeginGetUnlicensedProducts(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetUnlicensedProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetTotalEstimatedComplianceCost", ReplyAction="http://tempuri.org/IAdvisorService/GetTotalEstimatedComplianceCostResponse")]
        System.IAsyncResult BeginGetTotalEstimatedComplianceCost(System.AsyncCallback callback, object asyncState);
        
        double EndGetTotalEstimatedComplianceCost(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetNumberOfOutOfComplianceProducts", ReplyAction="http://tempuri.org/IAdvisorService/GetNumberOfOutOfComplianceProductsResponse")]
        System.IAsyncResult BeginGetNumberOfOutOfComplianceProducts(System.AsyncCallback callback, object asyncState);
        
        int EndGetNumberOfOutOfComplianceProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetCountAuditFlags", ReplyAction="http://tempuri.org/IAdvisorService/GetCountAuditFlagsResponse")]
        System.IAsyncResult BeginGetCountAuditFlags(System.AsyncCallback callback, object asyncState);
        
        int EndGetCountAuditFlags(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetAuditFlags", ReplyAction="http://tempuri.org/IAdvisorService/GetAuditFlagsResponse")]
        System.IAsyncResult BeginGetAuditFlags(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<AuditFlag> EndGetAuditFlags(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutPo", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutPoResponse")]
        System.IAsyncResult BeginGetLicensesWithoutPo(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutPurchaseDate", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutPurchaseDateResponse")]
        System.IAsyncResult BeginGetLicensesWithoutPurchaseDate(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutPurchaseDate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutManufactureInvoice", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutManufactureInvoiceResponse")]
        System.IAsyncResult BeginGetLicensesWithoutManufactureInvoice(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutManufactureInvoice(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetLicensesWithoutUnitPrice", ReplyAction="http://tempuri.org/IAdvisorService/GetLicensesWithoutUnitPriceResponse")]
        System.IAsyncResult BeginGetLicensesWithoutUnitPrice(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<SLM_SoftwareLicense> EndGetLicensesWithoutUnitPrice(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetMonitoredProductsWithoutLicenses", ReplyAction="http://tempuri.org/IAdvisorService/GetMonitoredProductsWithoutLicensesResponse")]
        System.IAsyncResult BeginGetMonitoredProductsWithoutLicenses(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetMonitoredProductsWithoutLicenses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetUnitPriceDetails", ReplyAction="http://tempuri.org/IAdvisorService/GetUnitPriceDetailsResponse")]
        System.IAsyncResult BeginGetUnitPriceDetails(int productIdn, System.AsyncCallback callback, object asyncState);
        
        UnitPriceDetails EndGetUnitPriceDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/SaveUnitPriceDetails", ReplyAction="http://tempuri.org/IAdvisorService/SaveUnitPriceDetailsResponse")]
        System.IAsyncResult BeginSaveUnitPriceDetails(UnitPriceDetails unitPriceDetails, int productIdn, System.AsyncCallback callback, object asyncState);
        
        void EndSaveUnitPriceDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/GetDowngradeDetails", ReplyAction="http://tempuri.org/IAdvisorService/GetDowngradeDetailsResponse")]
        System.IAsyncResult BeginGetDowngradeDetails(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> EndGetDowngradeDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IAdvisorService/SaveDowngradeDetails", ReplyAction="http://tempuri.org/IAdvisorService/SaveDowngradeDetailsResponse")]
        System.IAsyncResult BeginSaveDowngradeDetails(System.Collections.ObjectModel.ObservableCollection<DowngradePriceDetails> downgradePriceDetails, System.AsyncCallback callback, object asyncState);
        
        void EndSaveDowngradeDetails(System.IAsyncResult result);
    }
}
