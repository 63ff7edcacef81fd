namespace SAM.Client.UI.LicensingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LicensingService.ILicensingService")]
    public interface ILicensingService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicense", ReplyAction="http://tempuri.org/ILicensingService/GetLicenseResponse")]
        System.IAsyncResult BeginGetLicense(int licenseIdn, System.AsyncCallback callback, object asyncState);
        
        LicenseDetail EndGetLicense(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicenses", ReplyAction="http://tempuri.org/ILicensingService/GetLicensesResponse")]
        System.IAsyncResult BeginGetLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIdns, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<LicenseDetail> EndGetLicenses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetUpgrades", ReplyAction="http://tempuri.org/ILicensingService/GetUpgradesResponse")]
        System.IAsyncResult BeginGetUpgrades(int originalLicenseId, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> EndGetUpgrades(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsCount", ReplyAction="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsCountResponse")]
        System.IAsyncResult BeginGetLicenseSummaryResultsCount(LicenseFilter filter, System.AsyncCallback callback, object asyncState);
        
        int EndGetLicenseSummaryResultsCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsPaged", ReplyAction="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsPagedResponse")]
        System.IAsyncResult BeginGetLicenseSummaryResultsPaged(LicenseFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> EndGetLicenseSummaryResultsPaged(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicenseSummaryResults", ReplyAction="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsResponse")]
        System.IAsyncResult BeginGetLicenseSummaryResults(LicenseFilter filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> EndGetLicenseSummaryResults(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsJson", ReplyAction="http://tempuri.org/ILicensingService/GetLicenseSummaryResultsJsonResponse")]
        System.IAsyncResult BeginGetLicenseSummaryResultsJson(string filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> EndGetLicenseSummaryResultsJson(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern = true, Action = "http://tempuri.org/ILicensingService/GetProductLicenseInfo", ReplyAction = "http://tempuri.org/ILicensingService/GetProductLicenseInfoResponse")]
        System.IAsyncResult BeginGetProductLicenseInfo(int productID, System.AsyncCallback callback, object asyncState);

        System.Collections.ObjectModel.ObservableCollection<ProductLicenseInfo> EndGetProductLicenseInfo(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetVendors", ReplyAction="http://tempuri.org/ILicensingService/GetVendorsResponse")]
        System.IAsyncResult BeginGetVendors(System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<string> EndGetVendors(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/GetVendorsJson", ReplyAction="http://tempuri.org/ILicensingService/GetVendorsJsonResponse")]
        System.IAsyncResult BeginGetVendorsJson(System.AsyncCallback callback, object asyncState);

        System.Collections.ObjectModel.ObservableCollection<string> EndGetVendorsJson(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/SaveLicenseDetail", ReplyAction="http://tempuri.org/ILicensingService/SaveLicenseDetailResponse")]
        System.IAsyncResult BeginSaveLicenseDetail(LicenseDetail licenseDetail, System.AsyncCallback callback, object asyncState);
        
        void EndSaveLicenseDetail(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/DeleteLicenses", ReplyAction="http://tempuri.org/ILicensingService/DeleteLicensesResponse")]
        System.IAsyncResult BeginDeleteLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIds, System.AsyncCallback callback, object asyncState);
        
        void EndDeleteLicenses(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILicensingService/ImportLicenseData", ReplyAction="http://tempuri.org/ILicensingService/ImportLicenseDataResponse")]
        System.IAsyncResult BeginImportLicenseData(string csvFileData, System.AsyncCallback callback, object asyncState);
        
        LicenseImportResults EndImportLicenseData(System.IAsyncResult result);
    }
}
