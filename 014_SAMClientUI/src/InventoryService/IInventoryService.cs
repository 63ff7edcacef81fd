namespace SAM.Client.UI.InventoryService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="InventoryService.IInventoryService")]
    public interface IInventoryService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummariesByProductName", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummariesByProductNameResponse")]
        System.IAsyncResult BeginGetProductSummariesByProductName(string filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductName(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummariesByProductNameAndNotContainsFilter", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummariesByProductNameAndNotContainsFilterR" +
            "esponse")]
        System.IAsyncResult BeginGetProductSummariesByProductNameAndNotContainsFilter(string filter, string notFilter, bool includeMonitored, bool includeDiscovered, bool includeIgnored, bool includeProductGroups, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductNameAndNotContainsFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummariesByProductSummariesFilter", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummariesByProductSummariesFilterRespons" +
            "e")]
        System.IAsyncResult BeginGetProductSummariesByProductSummariesFilter(ProductSummariesFilter filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductSummariesFilter(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopProductSummaries", ReplyAction="http://tempuri.org/IInventoryService/GetTopProductSummariesResponse")]
        System.IAsyncResult BeginGetTopProductSummaries(int topCount, ProductAction action, bool sortByTotalInstalled, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetTopProductSummaries(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummaryResults", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummaryResultsResponse")]
        System.IAsyncResult BeginGetProductSummaryResults(InventoryFilter filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetProductSummaryResults(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummaryResultsPaged", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummaryResultsPagedResponse")]
        System.IAsyncResult BeginGetProductSummaryResultsPaged(InventoryFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetProductSummaryResultsPaged(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummaryResultsCount", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummaryResultsCountResponse")]
        System.IAsyncResult BeginGetProductSummaryResultsCount(InventoryFilter filter, System.AsyncCallback callback, object asyncState);
        
        int EndGetProductSummaryResultsCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetProductSummaryDetails", ReplyAction="http://tempuri.org/IInventoryService/GetProductSummaryDetailsResponse")]
        System.IAsyncResult BeginGetProductSummaryDetails(InventoryFilter filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummaryDetails(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopUnlicensedProductsByPrice", ReplyAction="http://tempuri.org/IInventoryService/GetTopUnlicensedProductsByPriceResponse")]
        System.IAsyncResult BeginGetTopUnlicensedProductsByPrice(int topCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetTopUnlicensedProductsByPrice(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopUnlicensedProductsByDeviceCount", ReplyAction="http://tempuri.org/IInventoryService/GetTopUnlicensedProductsByDeviceCountResponse")]
        System.IAsyncResult BeginGetTopUnlicensedProductsByDeviceCount(int topCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetTopUnlicensedProductsByDeviceCount(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopUnusedProducts", ReplyAction="http://tempuri.org/IInventoryService/GetTopUnusedProductsResponse")]
        System.IAsyncResult BeginGetTopUnusedProducts(int topCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> EndGetTopUnusedProducts(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopUnusedProductsByTimeFrames", ReplyAction="http://tempuri.org/IInventoryService/GetTopUnusedProductsByTimeFramesResponse")]
        System.IAsyncResult BeginGetTopUnusedProductsByTimeFrames(int topCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame> EndGetTopUnusedProductsByTimeFrames(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetContainedProductAllocationsByComputerGroup", ReplyAction="http://tempuri.org/IInventoryService/GetContainedProductAllocationsByComputerGroupRes" +
            "ponse")]
        System.IAsyncResult BeginGetContainedProductAllocationsByComputerGroup(int parentProductIdn, int computerGroupIdn, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus> EndGetContainedProductAllocationsByComputerGroup(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetComputerGroupAllocations", ReplyAction="http://tempuri.org/IInventoryService/GetComputerGroupAllocationsResponse")]
        System.IAsyncResult BeginGetComputerGroupAllocations(ComputerGroupAllocationsFilter filter, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary> EndGetComputerGroupAllocations(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IInventoryService/GetTopUnlicensedInstallationsByManufacturer", ReplyAction="http://tempuri.org/IInventoryService/GetTopUnlicensedInstallationsByManufacturerRespons" +
            "e")]
        System.IAsyncResult BeginGetTopUnlicensedInstallationsByManufacturer(int topCount, System.AsyncCallback callback, object asyncState);
        
        System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary> EndGetTopUnlicensedInstallationsByManufacturer(System.IAsyncResult result);
    }
    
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
