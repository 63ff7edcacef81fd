namespace SAM.Client.UI.InventoryService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InventoryServiceClient : System.ServiceModel.ClientBase<IInventoryService>, IInventoryService {
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummariesByProductNameDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummariesByProductNameDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummariesByProductNameCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummariesByProductNameAndNotContainsFilterDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummariesByProductNameAndNotContainsFilterDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummariesByProductNameAndNotContainsFilterCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummariesByProductSummariesFilterDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummariesByProductSummariesFilterDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummariesByProductSummariesFilterCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopProductSummariesDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopProductSummariesDelegate;
        private System.Threading.SendOrPostCallback onGetTopProductSummariesCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummaryResultsDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummaryResultsDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummaryResultsCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummaryResultsPagedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummaryResultsPagedDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummaryResultsPagedCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummaryResultsCountDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummaryResultsCountDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummaryResultsCountCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetProductSummaryDetailsDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetProductSummaryDetailsDelegate;
        private System.Threading.SendOrPostCallback onGetProductSummaryDetailsCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopUnlicensedProductsByPriceDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopUnlicensedProductsByPriceDelegate;
        private System.Threading.SendOrPostCallback onGetTopUnlicensedProductsByPriceCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopUnlicensedProductsByDeviceCountDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopUnlicensedProductsByDeviceCountDelegate;
        private System.Threading.SendOrPostCallback onGetTopUnlicensedProductsByDeviceCountCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopUnusedProductsDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopUnusedProductsDelegate;
        private System.Threading.SendOrPostCallback onGetTopUnusedProductsCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopUnusedProductsByTimeFramesDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopUnusedProductsByTimeFramesDelegate;
        private System.Threading.SendOrPostCallback onGetTopUnusedProductsByTimeFramesCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetContainedProductAllocationsByComputerGroupDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetContainedProductAllocationsByComputerGroupDelegate;
        private System.Threading.SendOrPostCallback onGetContainedProductAllocationsByComputerGroupCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetComputerGroupAllocationsDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetComputerGroupAllocationsDelegate;
        private System.Threading.SendOrPostCallback onGetComputerGroupAllocationsCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginGetTopUnlicensedInstallationsByManufacturerDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndGetTopUnlicensedInstallationsByManufacturerDelegate;
        private System.Threading.SendOrPostCallback onGetTopUnlicensedInstallationsByManufacturerCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginOpenDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndOpenDelegate;
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate onBeginCloseDelegate;
        private System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate onEndCloseDelegate;
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        public InventoryServiceClient() {
        }
        public InventoryServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        public InventoryServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public InventoryServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        public InventoryServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        public event System.EventHandler<GetProductSummariesByProductNameCompletedEventArgs> GetProductSummariesByProductNameCompleted;
        public event System.EventHandler<GetProductSummariesByProductNameAndNotContainsFilterCompletedEventArgs> GetProductSummariesByProductNameAndNotContainsFilterCompleted;
        public event System.EventHandler<GetProductSummariesByProductSummariesFilterCompletedEventArgs> GetProductSummariesByProductSummariesFilterCompleted;
        public event System.EventHandler<GetTopProductSummariesCompletedEventArgs> GetTopProductSummariesCompleted;
        public event System.EventHandler<GetProductSummaryResultsCompletedEventArgs> GetProductSummaryResultsCompleted;
        public event System.EventHandler<GetProductSummaryResultsPagedCompletedEventArgs> GetProductSummaryResultsPagedCompleted;
        public event System.EventHandler<GetProductSummaryResultsCountCompletedEventArgs> GetProductSummaryResultsCountCompleted;
        public event System.EventHandler<GetProductSummaryDetailsCompletedEventArgs> GetProductSummaryDetailsCompleted;
        public event System.EventHandler<GetTopUnlicensedProductsByPriceCompletedEventArgs> GetTopUnlicensedProductsByPriceCompleted;
        public event System.EventHandler<GetTopUnlicensedProductsByDeviceCountCompletedEventArgs> GetTopUnlicensedProductsByDeviceCountCompleted;
        public event System.EventHandler<GetTopUnusedProductsCompletedEventArgs> GetTopUnusedProductsCompleted;
        public event System.EventHandler<GetTopUnusedProductsByTimeFramesCompletedEventArgs> GetTopUnusedProductsByTimeFramesCompleted;
        public event System.EventHandler<GetContainedProductAllocationsByComputerGroupCompletedEventArgs> GetContainedProductAllocationsByComputerGroupCompleted;
        public event System.EventHandler<GetComputerGroupAllocationsCompletedEventArgs> GetComputerGroupAllocationsCompleted;
        public event System.EventHandler<GetTopUnlicensedInstallationsByManufacturerCompletedEventArgs> GetTopUnlicensedInstallationsByManufacturerCompleted;
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummariesByProductName(string filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummariesByProductName(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> IInventoryService.EndGetProductSummariesByProductName(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummariesByProductName(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummariesByProductName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string filter = ((string)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetProductSummariesByProductName(filter, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummariesByProductName(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> retVal = ((IInventoryService)(this)).EndGetProductSummariesByProductName(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummariesByProductNameCompleted(object state) {
            if ((this.GetProductSummariesByProductNameCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummariesByProductNameCompleted(this, new GetProductSummariesByProductNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummariesByProductNameAsync(string filter) {
            this.GetProductSummariesByProductNameAsync(filter, null);
        }
        
        public void GetProductSummariesByProductNameAsync(string filter, object userState) {
            if ((this.onBeginGetProductSummariesByProductNameDelegate == null)) {
                this.onBeginGetProductSummariesByProductNameDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummariesByProductName);
            }
            if ((this.onEndGetProductSummariesByProductNameDelegate == null)) {
                this.onEndGetProductSummariesByProductNameDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummariesByProductName);
            }
            if ((this.onGetProductSummariesByProductNameCompletedDelegate == null)) {
                this.onGetProductSummariesByProductNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummariesByProductNameCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummariesByProductNameDelegate, new object[] {
                        filter}, this.onEndGetProductSummariesByProductNameDelegate, this.onGetProductSummariesByProductNameCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummariesByProductNameAndNotContainsFilter(string filter, string notFilter, bool includeMonitored, bool includeDiscovered, bool includeIgnored, bool includeProductGroups, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummariesByProductNameAndNotContainsFilter(filter, notFilter, includeMonitored, includeDiscovered, includeIgnored, includeProductGroups, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> IInventoryService.EndGetProductSummariesByProductNameAndNotContainsFilter(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummariesByProductNameAndNotContainsFilter(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummariesByProductNameAndNotContainsFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string filter = ((string)(inValues[0]));
            string notFilter = ((string)(inValues[1]));
            bool includeMonitored = ((bool)(inValues[2]));
            bool includeDiscovered = ((bool)(inValues[3]));
            bool includeIgnored = ((bool)(inValues[4]));
            bool includeProductGroups = ((bool)(inValues[5]));
            return ((IInventoryService)(this)).BeginGetProductSummariesByProductNameAndNotContainsFilter(filter, notFilter, includeMonitored, includeDiscovered, includeIgnored, includeProductGroups, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummariesByProductNameAndNotContainsFilter(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> retVal = ((IInventoryService)(this)).EndGetProductSummariesByProductNameAndNotContainsFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummariesByProductNameAndNotContainsFilterCompleted(object state) {
            if ((this.GetProductSummariesByProductNameAndNotContainsFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummariesByProductNameAndNotContainsFilterCompleted(this, new GetProductSummariesByProductNameAndNotContainsFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummariesByProductNameAndNotContainsFilterAsync(string filter, string notFilter, bool includeMonitored, bool includeDiscovered, bool includeIgnored, bool includeProductGroups) {
            this.GetProductSummariesByProductNameAndNotContainsFilterAsync(filter, notFilter, includeMonitored, includeDiscovered, includeIgnored, includeProductGroups, null);
        }
        
        public void GetProductSummariesByProductNameAndNotContainsFilterAsync(string filter, string notFilter, bool includeMonitored, bool includeDiscovered, bool includeIgnored, bool includeProductGroups, object userState) {
            if ((this.onBeginGetProductSummariesByProductNameAndNotContainsFilterDelegate == null)) {
                this.onBeginGetProductSummariesByProductNameAndNotContainsFilterDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummariesByProductNameAndNotContainsFilter);
            }
            if ((this.onEndGetProductSummariesByProductNameAndNotContainsFilterDelegate == null)) {
                this.onEndGetProductSummariesByProductNameAndNotContainsFilterDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummariesByProductNameAndNotContainsFilter);
            }
            if ((this.onGetProductSummariesByProductNameAndNotContainsFilterCompletedDelegate == null)) {
                this.onGetProductSummariesByProductNameAndNotContainsFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummariesByProductNameAndNotContainsFilterCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummariesByProductNameAndNotContainsFilterDelegate, new object[] {
                        filter,
                        notFilter,
                        includeMonitored,
                        includeDiscovered,
                        includeIgnored,
                        includeProductGroups}, this.onEndGetProductSummariesByProductNameAndNotContainsFilterDelegate, this.onGetProductSummariesByProductNameAndNotContainsFilterCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummariesByProductSummariesFilter(ProductSummariesFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummariesByProductSummariesFilter(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> IInventoryService.EndGetProductSummariesByProductSummariesFilter(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummariesByProductSummariesFilter(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummariesByProductSummariesFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductSummariesFilter filter = ((ProductSummariesFilter)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetProductSummariesByProductSummariesFilter(filter, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummariesByProductSummariesFilter(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> retVal = ((IInventoryService)(this)).EndGetProductSummariesByProductSummariesFilter(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummariesByProductSummariesFilterCompleted(object state) {
            if ((this.GetProductSummariesByProductSummariesFilterCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummariesByProductSummariesFilterCompleted(this, new GetProductSummariesByProductSummariesFilterCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummariesByProductSummariesFilterAsync(ProductSummariesFilter filter) {
            this.GetProductSummariesByProductSummariesFilterAsync(filter, null);
        }
        
        public void GetProductSummariesByProductSummariesFilterAsync(ProductSummariesFilter filter, object userState) {
            if ((this.onBeginGetProductSummariesByProductSummariesFilterDelegate == null)) {
                this.onBeginGetProductSummariesByProductSummariesFilterDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummariesByProductSummariesFilter);
            }
            if ((this.onEndGetProductSummariesByProductSummariesFilterDelegate == null)) {
                this.onEndGetProductSummariesByProductSummariesFilterDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummariesByProductSummariesFilter);
            }
            if ((this.onGetProductSummariesByProductSummariesFilterCompletedDelegate == null)) {
                this.onGetProductSummariesByProductSummariesFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummariesByProductSummariesFilterCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummariesByProductSummariesFilterDelegate, new object[] {
                        filter}, this.onEndGetProductSummariesByProductSummariesFilterDelegate, this.onGetProductSummariesByProductSummariesFilterCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopProductSummaries(int topCount, ProductAction action, bool sortByTotalInstalled, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopProductSummaries(topCount, action, sortByTotalInstalled, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> IInventoryService.EndGetTopProductSummaries(System.IAsyncResult result) {
            return base.Channel.EndGetTopProductSummaries(result);
        }
        
        private System.IAsyncResult OnBeginGetTopProductSummaries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            ProductAction action = ((ProductAction)(inValues[1]));
            bool sortByTotalInstalled = ((bool)(inValues[2]));
            return ((IInventoryService)(this)).BeginGetTopProductSummaries(topCount, action, sortByTotalInstalled, callback, asyncState);
        }
        
        private object[] OnEndGetTopProductSummaries(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> retVal = ((IInventoryService)(this)).EndGetTopProductSummaries(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopProductSummariesCompleted(object state) {
            if ((this.GetTopProductSummariesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopProductSummariesCompleted(this, new GetTopProductSummariesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopProductSummariesAsync(int topCount, ProductAction action, bool sortByTotalInstalled) {
            this.GetTopProductSummariesAsync(topCount, action, sortByTotalInstalled, null);
        }
        
        public void GetTopProductSummariesAsync(int topCount, ProductAction action, bool sortByTotalInstalled, object userState) {
            if ((this.onBeginGetTopProductSummariesDelegate == null)) {
                this.onBeginGetTopProductSummariesDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopProductSummaries);
            }
            if ((this.onEndGetTopProductSummariesDelegate == null)) {
                this.onEndGetTopProductSummariesDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopProductSummaries);
            }
            if ((this.onGetTopProductSummariesCompletedDelegate == null)) {
                this.onGetTopProductSummariesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopProductSummariesCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopProductSummariesDelegate, new object[] {
                        topCount,
                        action,
                        sortByTotalInstalled}, this.onEndGetTopProductSummariesDelegate, this.onGetTopProductSummariesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummaryResults(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummaryResults(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> IInventoryService.EndGetProductSummaryResults(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummaryResults(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummaryResults(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InventoryFilter filter = ((InventoryFilter)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetProductSummaryResults(filter, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummaryResults(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummary> retVal = ((IInventoryService)(this)).EndGetProductSummaryResults(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummaryResultsCompleted(object state) {
            if ((this.GetProductSummaryResultsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummaryResultsCompleted(this, new GetProductSummaryResultsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummaryResultsAsync(InventoryFilter filter) {
            this.GetProductSummaryResultsAsync(filter, null);
        }
        
        public void GetProductSummaryResultsAsync(InventoryFilter filter, object userState) {
            if ((this.onBeginGetProductSummaryResultsDelegate == null)) {
                this.onBeginGetProductSummaryResultsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummaryResults);
            }
            if ((this.onEndGetProductSummaryResultsDelegate == null)) {
                this.onEndGetProductSummaryResultsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummaryResults);
            }
            if ((this.onGetProductSummaryResultsCompletedDelegate == null)) {
                this.onGetProductSummaryResultsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummaryResultsCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummaryResultsDelegate, new object[] {
                        filter}, this.onEndGetProductSummaryResultsDelegate, this.onGetProductSummaryResultsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummaryResultsPaged(InventoryFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummaryResultsPaged(filter, startIndex, itemCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> IInventoryService.EndGetProductSummaryResultsPaged(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummaryResultsPaged(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummaryResultsPaged(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InventoryFilter filter = ((InventoryFilter)(inValues[0]));
            int startIndex = ((int)(inValues[1]));
            int itemCount = ((int)(inValues[2]));
            return ((IInventoryService)(this)).BeginGetProductSummaryResultsPaged(filter, startIndex, itemCount, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummaryResultsPaged(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummary> retVal = ((IInventoryService)(this)).EndGetProductSummaryResultsPaged(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummaryResultsPagedCompleted(object state) {
            if ((this.GetProductSummaryResultsPagedCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummaryResultsPagedCompleted(this, new GetProductSummaryResultsPagedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummaryResultsPagedAsync(InventoryFilter filter, int startIndex, int itemCount) {
            this.GetProductSummaryResultsPagedAsync(filter, startIndex, itemCount, null);
        }
        
        public void GetProductSummaryResultsPagedAsync(InventoryFilter filter, int startIndex, int itemCount, object userState) {
            if ((this.onBeginGetProductSummaryResultsPagedDelegate == null)) {
                this.onBeginGetProductSummaryResultsPagedDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummaryResultsPaged);
            }
            if ((this.onEndGetProductSummaryResultsPagedDelegate == null)) {
                this.onEndGetProductSummaryResultsPagedDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummaryResultsPaged);
            }
            if ((this.onGetProductSummaryResultsPagedCompletedDelegate == null)) {
                this.onGetProductSummaryResultsPagedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummaryResultsPagedCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummaryResultsPagedDelegate, new object[] {
                        filter,
                        startIndex,
                        itemCount}, this.onEndGetProductSummaryResultsPagedDelegate, this.onGetProductSummaryResultsPagedCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummaryResultsCount(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummaryResultsCount(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int IInventoryService.EndGetProductSummaryResultsCount(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummaryResultsCount(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummaryResultsCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InventoryFilter filter = ((InventoryFilter)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetProductSummaryResultsCount(filter, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummaryResultsCount(System.IAsyncResult result) {
            int retVal = ((IInventoryService)(this)).EndGetProductSummaryResultsCount(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummaryResultsCountCompleted(object state) {
            if ((this.GetProductSummaryResultsCountCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummaryResultsCountCompleted(this, new GetProductSummaryResultsCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummaryResultsCountAsync(InventoryFilter filter) {
            this.GetProductSummaryResultsCountAsync(filter, null);
        }
        
        public void GetProductSummaryResultsCountAsync(InventoryFilter filter, object userState) {
            if ((this.onBeginGetProductSummaryResultsCountDelegate == null)) {
                this.onBeginGetProductSummaryResultsCountDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummaryResultsCount);
            }
            if ((this.onEndGetProductSummaryResultsCountDelegate == null)) {
                this.onEndGetProductSummaryResultsCountDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummaryResultsCount);
            }
            if ((this.onGetProductSummaryResultsCountCompletedDelegate == null)) {
                this.onGetProductSummaryResultsCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummaryResultsCountCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummaryResultsCountDelegate, new object[] {
                        filter}, this.onEndGetProductSummaryResultsCountDelegate, this.onGetProductSummaryResultsCountCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetProductSummaryDetails(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductSummaryDetails(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> IInventoryService.EndGetProductSummaryDetails(System.IAsyncResult result) {
            return base.Channel.EndGetProductSummaryDetails(result);
        }
        
        private System.IAsyncResult OnBeginGetProductSummaryDetails(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InventoryFilter filter = ((InventoryFilter)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetProductSummaryDetails(filter, callback, asyncState);
        }
        
        private object[] OnEndGetProductSummaryDetails(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> retVal = ((IInventoryService)(this)).EndGetProductSummaryDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductSummaryDetailsCompleted(object state) {
            if ((this.GetProductSummaryDetailsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductSummaryDetailsCompleted(this, new GetProductSummaryDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductSummaryDetailsAsync(InventoryFilter filter) {
            this.GetProductSummaryDetailsAsync(filter, null);
        }
        
        public void GetProductSummaryDetailsAsync(InventoryFilter filter, object userState) {
            if ((this.onBeginGetProductSummaryDetailsDelegate == null)) {
                this.onBeginGetProductSummaryDetailsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetProductSummaryDetails);
            }
            if ((this.onEndGetProductSummaryDetailsDelegate == null)) {
                this.onEndGetProductSummaryDetailsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetProductSummaryDetails);
            }
            if ((this.onGetProductSummaryDetailsCompletedDelegate == null)) {
                this.onGetProductSummaryDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductSummaryDetailsCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductSummaryDetailsDelegate, new object[] {
                        filter}, this.onEndGetProductSummaryDetailsDelegate, this.onGetProductSummaryDetailsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopUnlicensedProductsByPrice(int topCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopUnlicensedProductsByPrice(topCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> IInventoryService.EndGetTopUnlicensedProductsByPrice(System.IAsyncResult result) {
            return base.Channel.EndGetTopUnlicensedProductsByPrice(result);
        }
        
        private System.IAsyncResult OnBeginGetTopUnlicensedProductsByPrice(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetTopUnlicensedProductsByPrice(topCount, callback, asyncState);
        }
        
        private object[] OnEndGetTopUnlicensedProductsByPrice(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> retVal = ((IInventoryService)(this)).EndGetTopUnlicensedProductsByPrice(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopUnlicensedProductsByPriceCompleted(object state) {
            if ((this.GetTopUnlicensedProductsByPriceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopUnlicensedProductsByPriceCompleted(this, new GetTopUnlicensedProductsByPriceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopUnlicensedProductsByPriceAsync(int topCount) {
            this.GetTopUnlicensedProductsByPriceAsync(topCount, null);
        }
        
        public void GetTopUnlicensedProductsByPriceAsync(int topCount, object userState) {
            if ((this.onBeginGetTopUnlicensedProductsByPriceDelegate == null)) {
                this.onBeginGetTopUnlicensedProductsByPriceDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopUnlicensedProductsByPrice);
            }
            if ((this.onEndGetTopUnlicensedProductsByPriceDelegate == null)) {
                this.onEndGetTopUnlicensedProductsByPriceDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopUnlicensedProductsByPrice);
            }
            if ((this.onGetTopUnlicensedProductsByPriceCompletedDelegate == null)) {
                this.onGetTopUnlicensedProductsByPriceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopUnlicensedProductsByPriceCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopUnlicensedProductsByPriceDelegate, new object[] {
                        topCount}, this.onEndGetTopUnlicensedProductsByPriceDelegate, this.onGetTopUnlicensedProductsByPriceCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopUnlicensedProductsByDeviceCount(int topCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopUnlicensedProductsByDeviceCount(topCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> IInventoryService.EndGetTopUnlicensedProductsByDeviceCount(System.IAsyncResult result) {
            return base.Channel.EndGetTopUnlicensedProductsByDeviceCount(result);
        }
        
        private System.IAsyncResult OnBeginGetTopUnlicensedProductsByDeviceCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetTopUnlicensedProductsByDeviceCount(topCount, callback, asyncState);
        }
        
        private object[] OnEndGetTopUnlicensedProductsByDeviceCount(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> retVal = ((IInventoryService)(this)).EndGetTopUnlicensedProductsByDeviceCount(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopUnlicensedProductsByDeviceCountCompleted(object state) {
            if ((this.GetTopUnlicensedProductsByDeviceCountCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopUnlicensedProductsByDeviceCountCompleted(this, new GetTopUnlicensedProductsByDeviceCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopUnlicensedProductsByDeviceCountAsync(int topCount) {
            this.GetTopUnlicensedProductsByDeviceCountAsync(topCount, null);
        }
        
        public void GetTopUnlicensedProductsByDeviceCountAsync(int topCount, object userState) {
            if ((this.onBeginGetTopUnlicensedProductsByDeviceCountDelegate == null)) {
                this.onBeginGetTopUnlicensedProductsByDeviceCountDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopUnlicensedProductsByDeviceCount);
            }
            if ((this.onEndGetTopUnlicensedProductsByDeviceCountDelegate == null)) {
                this.onEndGetTopUnlicensedProductsByDeviceCountDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopUnlicensedProductsByDeviceCount);
            }
            if ((this.onGetTopUnlicensedProductsByDeviceCountCompletedDelegate == null)) {
                this.onGetTopUnlicensedProductsByDeviceCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopUnlicensedProductsByDeviceCountCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopUnlicensedProductsByDeviceCountDelegate, new object[] {
                        topCount}, this.onEndGetTopUnlicensedProductsByDeviceCountDelegate, this.onGetTopUnlicensedProductsByDeviceCountCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopUnusedProducts(int topCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopUnusedProducts(topCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> IInventoryService.EndGetTopUnusedProducts(System.IAsyncResult result) {
            return base.Channel.EndGetTopUnusedProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetTopUnusedProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetTopUnusedProducts(topCount, callback, asyncState);
        }
        
        private object[] OnEndGetTopUnusedProducts(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> retVal = ((IInventoryService)(this)).EndGetTopUnusedProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopUnusedProductsCompleted(object state) {
            if ((this.GetTopUnusedProductsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopUnusedProductsCompleted(this, new GetTopUnusedProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopUnusedProductsAsync(int topCount) {
            this.GetTopUnusedProductsAsync(topCount, null);
        }
        
        public void GetTopUnusedProductsAsync(int topCount, object userState) {
            if ((this.onBeginGetTopUnusedProductsDelegate == null)) {
                this.onBeginGetTopUnusedProductsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopUnusedProducts);
            }
            if ((this.onEndGetTopUnusedProductsDelegate == null)) {
                this.onEndGetTopUnusedProductsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopUnusedProducts);
            }
            if ((this.onGetTopUnusedProductsCompletedDelegate == null)) {
                this.onGetTopUnusedProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopUnusedProductsCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopUnusedProductsDelegate, new object[] {
                        topCount}, this.onEndGetTopUnusedProductsDelegate, this.onGetTopUnusedProductsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopUnusedProductsByTimeFrames(int topCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopUnusedProductsByTimeFrames(topCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame> IInventoryService.EndGetTopUnusedProductsByTimeFrames(System.IAsyncResult result) {
            return base.Channel.EndGetTopUnusedProductsByTimeFrames(result);
        }
        
        private System.IAsyncResult OnBeginGetTopUnusedProductsByTimeFrames(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetTopUnusedProductsByTimeFrames(topCount, callback, asyncState);
        }
        
        private object[] OnEndGetTopUnusedProductsByTimeFrames(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame> retVal = ((IInventoryService)(this)).EndGetTopUnusedProductsByTimeFrames(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopUnusedProductsByTimeFramesCompleted(object state) {
            if ((this.GetTopUnusedProductsByTimeFramesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopUnusedProductsByTimeFramesCompleted(this, new GetTopUnusedProductsByTimeFramesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopUnusedProductsByTimeFramesAsync(int topCount) {
            this.GetTopUnusedProductsByTimeFramesAsync(topCount, null);
        }
        
        public void GetTopUnusedProductsByTimeFramesAsync(int topCount, object userState) {
            if ((this.onBeginGetTopUnusedProductsByTimeFramesDelegate == null)) {
                this.onBeginGetTopUnusedProductsByTimeFramesDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopUnusedProductsByTimeFrames);
            }
            if ((this.onEndGetTopUnusedProductsByTimeFramesDelegate == null)) {
                this.onEndGetTopUnusedProductsByTimeFramesDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopUnusedProductsByTimeFrames);
            }
            if ((this.onGetTopUnusedProductsByTimeFramesCompletedDelegate == null)) {
                this.onGetTopUnusedProductsByTimeFramesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopUnusedProductsByTimeFramesCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopUnusedProductsByTimeFramesDelegate, new object[] {
                        topCount}, this.onEndGetTopUnusedProductsByTimeFramesDelegate, this.onGetTopUnusedProductsByTimeFramesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetContainedProductAllocationsByComputerGroup(int parentProductIdn, int computerGroupIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContainedProductAllocationsByComputerGroup(parentProductIdn, computerGroupIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus> IInventoryService.EndGetContainedProductAllocationsByComputerGroup(System.IAsyncResult result) {
            return base.Channel.EndGetContainedProductAllocationsByComputerGroup(result);
        }
        
        private System.IAsyncResult OnBeginGetContainedProductAllocationsByComputerGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int parentProductIdn = ((int)(inValues[0]));
            int computerGroupIdn = ((int)(inValues[1]));
            return ((IInventoryService)(this)).BeginGetContainedProductAllocationsByComputerGroup(parentProductIdn, computerGroupIdn, callback, asyncState);
        }
        
        private object[] OnEndGetContainedProductAllocationsByComputerGroup(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus> retVal = ((IInventoryService)(this)).EndGetContainedProductAllocationsByComputerGroup(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetContainedProductAllocationsByComputerGroupCompleted(object state) {
            if ((this.GetContainedProductAllocationsByComputerGroupCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetContainedProductAllocationsByComputerGroupCompleted(this, new GetContainedProductAllocationsByComputerGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetContainedProductAllocationsByComputerGroupAsync(int parentProductIdn, int computerGroupIdn) {
            this.GetContainedProductAllocationsByComputerGroupAsync(parentProductIdn, computerGroupIdn, null);
        }
        
        public void GetContainedProductAllocationsByComputerGroupAsync(int parentProductIdn, int computerGroupIdn, object userState) {
            if ((this.onBeginGetContainedProductAllocationsByComputerGroupDelegate == null)) {
                this.onBeginGetContainedProductAllocationsByComputerGroupDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetContainedProductAllocationsByComputerGroup);
            }
            if ((this.onEndGetContainedProductAllocationsByComputerGroupDelegate == null)) {
                this.onEndGetContainedProductAllocationsByComputerGroupDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetContainedProductAllocationsByComputerGroup);
            }
            if ((this.onGetContainedProductAllocationsByComputerGroupCompletedDelegate == null)) {
                this.onGetContainedProductAllocationsByComputerGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContainedProductAllocationsByComputerGroupCompleted);
            }
            base.InvokeAsync(this.onBeginGetContainedProductAllocationsByComputerGroupDelegate, new object[] {
                        parentProductIdn,
                        computerGroupIdn}, this.onEndGetContainedProductAllocationsByComputerGroupDelegate, this.onGetContainedProductAllocationsByComputerGroupCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetComputerGroupAllocations(ComputerGroupAllocationsFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetComputerGroupAllocations(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary> IInventoryService.EndGetComputerGroupAllocations(System.IAsyncResult result) {
            return base.Channel.EndGetComputerGroupAllocations(result);
        }
        
        private System.IAsyncResult OnBeginGetComputerGroupAllocations(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ComputerGroupAllocationsFilter filter = ((ComputerGroupAllocationsFilter)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetComputerGroupAllocations(filter, callback, asyncState);
        }
        
        private object[] OnEndGetComputerGroupAllocations(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary> retVal = ((IInventoryService)(this)).EndGetComputerGroupAllocations(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetComputerGroupAllocationsCompleted(object state) {
            if ((this.GetComputerGroupAllocationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetComputerGroupAllocationsCompleted(this, new GetComputerGroupAllocationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetComputerGroupAllocationsAsync(ComputerGroupAllocationsFilter filter) {
            this.GetComputerGroupAllocationsAsync(filter, null);
        }
        
        public void GetComputerGroupAllocationsAsync(ComputerGroupAllocationsFilter filter, object userState) {
            if ((this.onBeginGetComputerGroupAllocationsDelegate == null)) {
                this.onBeginGetComputerGroupAllocationsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetComputerGroupAllocations);
            }
            if ((this.onEndGetComputerGroupAllocationsDelegate == null)) {
                this.onEndGetComputerGroupAllocationsDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetComputerGroupAllocations);
            }
            if ((this.onGetComputerGroupAllocationsCompletedDelegate == null)) {
                this.onGetComputerGroupAllocationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupAllocationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetComputerGroupAllocationsDelegate, new object[] {
                        filter}, this.onEndGetComputerGroupAllocationsDelegate, this.onGetComputerGroupAllocationsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IInventoryService.BeginGetTopUnlicensedInstallationsByManufacturer(int topCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTopUnlicensedInstallationsByManufacturer(topCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary> IInventoryService.EndGetTopUnlicensedInstallationsByManufacturer(System.IAsyncResult result) {
            return base.Channel.EndGetTopUnlicensedInstallationsByManufacturer(result);
        }
        
        private System.IAsyncResult OnBeginGetTopUnlicensedInstallationsByManufacturer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int topCount = ((int)(inValues[0]));
            return ((IInventoryService)(this)).BeginGetTopUnlicensedInstallationsByManufacturer(topCount, callback, asyncState);
        }
        
        private object[] OnEndGetTopUnlicensedInstallationsByManufacturer(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary> retVal = ((IInventoryService)(this)).EndGetTopUnlicensedInstallationsByManufacturer(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTopUnlicensedInstallationsByManufacturerCompleted(object state) {
            if ((this.GetTopUnlicensedInstallationsByManufacturerCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetTopUnlicensedInstallationsByManufacturerCompleted(this, new GetTopUnlicensedInstallationsByManufacturerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTopUnlicensedInstallationsByManufacturerAsync(int topCount) {
            this.GetTopUnlicensedInstallationsByManufacturerAsync(topCount, null);
        }
        
        public void GetTopUnlicensedInstallationsByManufacturerAsync(int topCount, object userState) {
            if ((this.onBeginGetTopUnlicensedInstallationsByManufacturerDelegate == null)) {
                this.onBeginGetTopUnlicensedInstallationsByManufacturerDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginGetTopUnlicensedInstallationsByManufacturer);
            }
            if ((this.onEndGetTopUnlicensedInstallationsByManufacturerDelegate == null)) {
                this.onEndGetTopUnlicensedInstallationsByManufacturerDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndGetTopUnlicensedInstallationsByManufacturer);
            }
            if ((this.onGetTopUnlicensedInstallationsByManufacturerCompletedDelegate == null)) {
                this.onGetTopUnlicensedInstallationsByManufacturerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTopUnlicensedInstallationsByManufacturerCompleted);
            }
            base.InvokeAsync(this.onBeginGetTopUnlicensedInstallationsByManufacturerDelegate, new object[] {
                        topCount}, this.onEndGetTopUnlicensedInstallationsByManufacturerDelegate, this.onGetTopUnlicensedInstallationsByManufacturerCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<IInventoryService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<IInventoryService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override IInventoryService CreateChannel() {
            return new InventoryServiceClientChannel(this);
        }
        
        private class InventoryServiceClientChannel : System.ServiceModel.ClientBase<IInventoryService>.ChannelBase<IInventoryService>, IInventoryService {
            
            public InventoryServiceClientChannel(System.ServiceModel.ClientBase<IInventoryService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetProductSummariesByProductName(string filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummariesByProductName", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductName(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail>)(base.EndInvoke("GetProductSummariesByProductName", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummariesByProductNameAndNotContainsFilter(string filter, string notFilter, bool includeMonitored, bool includeDiscovered, bool includeIgnored, bool includeProductGroups, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[6];
                _args[0] = filter;
                _args[1] = notFilter;
                _args[2] = includeMonitored;
                _args[3] = includeDiscovered;
                _args[4] = includeIgnored;
                _args[5] = includeProductGroups;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummariesByProductNameAndNotContainsFilter", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductNameAndNotContainsFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail>)(base.EndInvoke("GetProductSummariesByProductNameAndNotContainsFilter", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummariesByProductSummariesFilter(ProductSummariesFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummariesByProductSummariesFilter", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummariesByProductSummariesFilter(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail>)(base.EndInvoke("GetProductSummariesByProductSummariesFilter", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopProductSummaries(int topCount, ProductAction action, bool sortByTotalInstalled, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = topCount;
                _args[1] = action;
                _args[2] = sortByTotalInstalled;
                System.IAsyncResult _result = base.BeginInvoke("GetTopProductSummaries", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetTopProductSummaries(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail>)(base.EndInvoke("GetTopProductSummaries", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummaryResults(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummaryResults", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetProductSummaryResults(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummary>)(base.EndInvoke("GetProductSummaryResults", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummaryResultsPaged(InventoryFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = filter;
                _args[1] = startIndex;
                _args[2] = itemCount;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummaryResultsPaged", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummary> EndGetProductSummaryResultsPaged(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummary>)(base.EndInvoke("GetProductSummaryResultsPaged", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummaryResultsCount(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummaryResultsCount", _args, callback, asyncState);
                return _result;
            }
            
            public int EndGetProductSummaryResultsCount(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("GetProductSummaryResultsCount", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductSummaryDetails(InventoryFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetProductSummaryDetails", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> EndGetProductSummaryDetails(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductSummaryDetail>)(base.EndInvoke("GetProductSummaryDetails", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopUnlicensedProductsByPrice(int topCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = topCount;
                System.IAsyncResult _result = base.BeginInvoke("GetTopUnlicensedProductsByPrice", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetTopUnlicensedProductsByPrice(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary>)(base.EndInvoke("GetTopUnlicensedProductsByPrice", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopUnlicensedProductsByDeviceCount(int topCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = topCount;
                System.IAsyncResult _result = base.BeginInvoke("GetTopUnlicensedProductsByDeviceCount", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> EndGetTopUnlicensedProductsByDeviceCount(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<UnlicensedProductSummary>)(base.EndInvoke("GetTopUnlicensedProductsByDeviceCount", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopUnusedProducts(int topCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = topCount;
                System.IAsyncResult _result = base.BeginInvoke("GetTopUnusedProducts", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> EndGetTopUnusedProducts(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<NotUsedProductSummary>)(base.EndInvoke("GetTopUnusedProducts", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopUnusedProductsByTimeFrames(int topCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = topCount;
                System.IAsyncResult _result = base.BeginInvoke("GetTopUnusedProductsByTimeFrames", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame> EndGetTopUnusedProductsByTimeFrames(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame> _result = ((System.Collections.ObjectModel.ObservableCollection<UnusedProductByTimeFrame>)(base.EndInvoke("GetTopUnusedProductsByTimeFrames", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetContainedProductAllocationsByComputerGroup(int parentProductIdn, int computerGroupIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = parentProductIdn;
                _args[1] = computerGroupIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetContainedProductAllocationsByComputerGroup", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus> EndGetContainedProductAllocationsByComputerGroup(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus> _result = ((System.Collections.ObjectModel.ObservableCollection<ProductAllocationStatus>)(base.EndInvoke("GetContainedProductAllocationsByComputerGroup", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetComputerGroupAllocations(ComputerGroupAllocationsFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetComputerGroupAllocations", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary> EndGetComputerGroupAllocations(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<ComputerGroupAllocationSummary>)(base.EndInvoke("GetComputerGroupAllocations", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetTopUnlicensedInstallationsByManufacturer(int topCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = topCount;
                System.IAsyncResult _result = base.BeginInvoke("GetTopUnlicensedInstallationsByManufacturer", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary> EndGetTopUnlicensedInstallationsByManufacturer(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary> _result = ((System.Collections.ObjectModel.ObservableCollection<UnlicensedManufacturerSummary>)(base.EndInvoke("GetTopUnlicensedInstallationsByManufacturer", _args, result)));
                return _result;
            }
        }
    }
}
