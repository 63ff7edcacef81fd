namespace SAM.Client.UI.LicensingService {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LicensingServiceClient : System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>, SAM.Client.UI.LicensingService.ILicensingService {
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicenseDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicenseDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicensesDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicensesDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicensesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetUpgradesDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetUpgradesDelegate;
        
        private System.Threading.SendOrPostCallback onGetUpgradesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicenseSummaryResultsCountDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicenseSummaryResultsCountDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseSummaryResultsCountCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicenseSummaryResultsPagedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicenseSummaryResultsPagedDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseSummaryResultsPagedCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicenseSummaryResultsDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicenseSummaryResultsDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseSummaryResultsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetLicenseSummaryResultsJsonDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetLicenseSummaryResultsJsonDelegate;
        
        private System.Threading.SendOrPostCallback onGetLicenseSummaryResultsJsonCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetProductLicenseInfoDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetProductLicenseInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetProductLicenseInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetVendorsDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetVendorsDelegate;
        
        private System.Threading.SendOrPostCallback onGetVendorsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginGetVendorsJsonDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndGetVendorsJsonDelegate;
        
        private System.Threading.SendOrPostCallback onGetVendorsJsonCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginSaveLicenseDetailDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndSaveLicenseDetailDelegate;
        
        private System.Threading.SendOrPostCallback onSaveLicenseDetailCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginDeleteLicensesDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndDeleteLicensesDelegate;
        
        private System.Threading.SendOrPostCallback onDeleteLicensesCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginImportLicenseDataDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndImportLicenseDataDelegate;
        
        private System.Threading.SendOrPostCallback onImportLicenseDataCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public LicensingServiceClient() {
        }
        
        public LicensingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LicensingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicensingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicensingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpCooki" +
                            "eContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetLicenseCompletedEventArgs> GetLicenseCompleted;
        
        public event System.EventHandler<GetLicensesCompletedEventArgs> GetLicensesCompleted;
        
        public event System.EventHandler<GetUpgradesCompletedEventArgs> GetUpgradesCompleted;
        
        public event System.EventHandler<GetLicenseSummaryResultsCountCompletedEventArgs> GetLicenseSummaryResultsCountCompleted;
        
        public event System.EventHandler<GetLicenseSummaryResultsPagedCompletedEventArgs> GetLicenseSummaryResultsPagedCompleted;
        
        public event System.EventHandler<GetLicenseSummaryResultsCompletedEventArgs> GetLicenseSummaryResultsCompleted;
        
        public event System.EventHandler<GetLicenseSummaryResultsJsonCompletedEventArgs> GetLicenseSummaryResultsJsonCompleted;
        
        public event System.EventHandler<GetProductLicenseInfoCompletedEventArgs> GetProductLicenseInfoCompleted;
        
        public event System.EventHandler<GetVendorsCompletedEventArgs> GetVendorsCompleted;
        
        public event System.EventHandler<GetVendorsJsonCompletedEventArgs> GetVendorsJsonCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveLicenseDetailCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteLicensesCompleted;
        
        public event System.EventHandler<ImportLicenseDataCompletedEventArgs> ImportLicenseDataCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicense(int licenseIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicense(licenseIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SAM.Client.UI.LicensingService.LicenseDetail SAM.Client.UI.LicensingService.ILicensingService.EndGetLicense(System.IAsyncResult result) {
            return base.Channel.EndGetLicense(result);
        }
        
        private System.IAsyncResult OnBeginGetLicense(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int licenseIdn = ((int)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicense(licenseIdn, callback, asyncState);
        }
        
        private object[] OnEndGetLicense(System.IAsyncResult result) {
            SAM.Client.UI.LicensingService.LicenseDetail retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicense(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseCompleted(object state) {
            if ((this.GetLicenseCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseCompleted(this, new GetLicenseCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseAsync(int licenseIdn) {
            this.GetLicenseAsync(licenseIdn, null);
        }
        
        public void GetLicenseAsync(int licenseIdn, object userState) {
            if ((this.onBeginGetLicenseDelegate == null)) {
                this.onBeginGetLicenseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicense);
            }
            if ((this.onEndGetLicenseDelegate == null)) {
                this.onEndGetLicenseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicense);
            }
            if ((this.onGetLicenseCompletedDelegate == null)) {
                this.onGetLicenseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseDelegate, new object[] {
                        licenseIdn}, this.onEndGetLicenseDelegate, this.onGetLicenseCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIdns, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenses(licenseIdns, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseDetail> SAM.Client.UI.LicensingService.ILicensingService.EndGetLicenses(System.IAsyncResult result) {
            return base.Channel.EndGetLicenses(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<int> licenseIdns = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicenses(licenseIdns, callback, asyncState);
        }
        
        private object[] OnEndGetLicenses(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseDetail> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicenses(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicensesCompleted(object state) {
            if ((this.GetLicensesCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesCompleted(this, new GetLicensesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicensesAsync(System.Collections.ObjectModel.ObservableCollection<int> licenseIdns) {
            this.GetLicensesAsync(licenseIdns, null);
        }
        
        public void GetLicensesAsync(System.Collections.ObjectModel.ObservableCollection<int> licenseIdns, object userState) {
            if ((this.onBeginGetLicensesDelegate == null)) {
                this.onBeginGetLicensesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicenses);
            }
            if ((this.onEndGetLicensesDelegate == null)) {
                this.onEndGetLicensesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicenses);
            }
            if ((this.onGetLicensesCompletedDelegate == null)) {
                this.onGetLicensesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesDelegate, new object[] {
                        licenseIdns}, this.onEndGetLicensesDelegate, this.onGetLicensesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetUpgrades(int originalLicenseId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUpgrades(originalLicenseId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> SAM.Client.UI.LicensingService.ILicensingService.EndGetUpgrades(System.IAsyncResult result) {
            return base.Channel.EndGetUpgrades(result);
        }
        
        private System.IAsyncResult OnBeginGetUpgrades(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int originalLicenseId = ((int)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetUpgrades(originalLicenseId, callback, asyncState);
        }
        
        private object[] OnEndGetUpgrades(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetUpgrades(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUpgradesCompleted(object state) {
            if ((this.GetUpgradesCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetUpgradesCompleted(this, new GetUpgradesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUpgradesAsync(int originalLicenseId) {
            this.GetUpgradesAsync(originalLicenseId, null);
        }
        
        public void GetUpgradesAsync(int originalLicenseId, object userState) {
            if ((this.onBeginGetUpgradesDelegate == null)) {
                this.onBeginGetUpgradesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetUpgrades);
            }
            if ((this.onEndGetUpgradesDelegate == null)) {
                this.onEndGetUpgradesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetUpgrades);
            }
            if ((this.onGetUpgradesCompletedDelegate == null)) {
                this.onGetUpgradesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUpgradesCompleted);
            }
            base.InvokeAsync(this.onBeginGetUpgradesDelegate, new object[] {
                        originalLicenseId}, this.onEndGetUpgradesDelegate, this.onGetUpgradesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicenseSummaryResultsCount(LicenseFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenseSummaryResultsCount(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int SAM.Client.UI.LicensingService.ILicensingService.EndGetLicenseSummaryResultsCount(System.IAsyncResult result) {
            return base.Channel.EndGetLicenseSummaryResultsCount(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenseSummaryResultsCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LicenseFilter filter = ((LicenseFilter)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicenseSummaryResultsCount(filter, callback, asyncState);
        }
        
        private object[] OnEndGetLicenseSummaryResultsCount(System.IAsyncResult result) {
            int retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicenseSummaryResultsCount(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseSummaryResultsCountCompleted(object state) {
            if ((this.GetLicenseSummaryResultsCountCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseSummaryResultsCountCompleted(this, new GetLicenseSummaryResultsCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseSummaryResultsCountAsync(LicenseFilter filter) {
            this.GetLicenseSummaryResultsCountAsync(filter, null);
        }
        
        public void GetLicenseSummaryResultsCountAsync(LicenseFilter filter, object userState) {
            if ((this.onBeginGetLicenseSummaryResultsCountDelegate == null)) {
                this.onBeginGetLicenseSummaryResultsCountDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicenseSummaryResultsCount);
            }
            if ((this.onEndGetLicenseSummaryResultsCountDelegate == null)) {
                this.onEndGetLicenseSummaryResultsCountDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicenseSummaryResultsCount);
            }
            if ((this.onGetLicenseSummaryResultsCountCompletedDelegate == null)) {
                this.onGetLicenseSummaryResultsCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseSummaryResultsCountCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseSummaryResultsCountDelegate, new object[] {
                        filter}, this.onEndGetLicenseSummaryResultsCountDelegate, this.onGetLicenseSummaryResultsCountCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicenseSummaryResultsPaged(LicenseFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenseSummaryResultsPaged(filter, startIndex, itemCount, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> SAM.Client.UI.LicensingService.ILicensingService.EndGetLicenseSummaryResultsPaged(System.IAsyncResult result) {
            return base.Channel.EndGetLicenseSummaryResultsPaged(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenseSummaryResultsPaged(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LicenseFilter filter = ((LicenseFilter)(inValues[0]));
            int startIndex = ((int)(inValues[1]));
            int itemCount = ((int)(inValues[2]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicenseSummaryResultsPaged(filter, startIndex, itemCount, callback, asyncState);
        }
        
        private object[] OnEndGetLicenseSummaryResultsPaged(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicenseSummaryResultsPaged(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseSummaryResultsPagedCompleted(object state) {
            if ((this.GetLicenseSummaryResultsPagedCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseSummaryResultsPagedCompleted(this, new GetLicenseSummaryResultsPagedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseSummaryResultsPagedAsync(LicenseFilter filter, int startIndex, int itemCount) {
            this.GetLicenseSummaryResultsPagedAsync(filter, startIndex, itemCount, null);
        }
        
        public void GetLicenseSummaryResultsPagedAsync(LicenseFilter filter, int startIndex, int itemCount, object userState) {
            if ((this.onBeginGetLicenseSummaryResultsPagedDelegate == null)) {
                this.onBeginGetLicenseSummaryResultsPagedDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicenseSummaryResultsPaged);
            }
            if ((this.onEndGetLicenseSummaryResultsPagedDelegate == null)) {
                this.onEndGetLicenseSummaryResultsPagedDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicenseSummaryResultsPaged);
            }
            if ((this.onGetLicenseSummaryResultsPagedCompletedDelegate == null)) {
                this.onGetLicenseSummaryResultsPagedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseSummaryResultsPagedCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseSummaryResultsPagedDelegate, new object[] {
                        filter,
                        startIndex,
                        itemCount}, this.onEndGetLicenseSummaryResultsPagedDelegate, this.onGetLicenseSummaryResultsPagedCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicenseSummaryResults(LicenseFilter filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenseSummaryResults(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> SAM.Client.UI.LicensingService.ILicensingService.EndGetLicenseSummaryResults(System.IAsyncResult result) {
            return base.Channel.EndGetLicenseSummaryResults(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenseSummaryResults(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LicenseFilter filter = ((LicenseFilter)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicenseSummaryResults(filter, callback, asyncState);
        }
        
        private object[] OnEndGetLicenseSummaryResults(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicenseSummaryResults(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseSummaryResultsCompleted(object state) {
            if ((this.GetLicenseSummaryResultsCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseSummaryResultsCompleted(this, new GetLicenseSummaryResultsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseSummaryResultsAsync(LicenseFilter filter) {
            this.GetLicenseSummaryResultsAsync(filter, null);
        }
        
        public void GetLicenseSummaryResultsAsync(LicenseFilter filter, object userState) {
            if ((this.onBeginGetLicenseSummaryResultsDelegate == null)) {
                this.onBeginGetLicenseSummaryResultsDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicenseSummaryResults);
            }
            if ((this.onEndGetLicenseSummaryResultsDelegate == null)) {
                this.onEndGetLicenseSummaryResultsDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicenseSummaryResults);
            }
            if ((this.onGetLicenseSummaryResultsCompletedDelegate == null)) {
                this.onGetLicenseSummaryResultsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseSummaryResultsCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseSummaryResultsDelegate, new object[] {
                        filter}, this.onEndGetLicenseSummaryResultsDelegate, this.onGetLicenseSummaryResultsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetLicenseSummaryResultsJson(string filter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicenseSummaryResultsJson(filter, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> SAM.Client.UI.LicensingService.ILicensingService.EndGetLicenseSummaryResultsJson(System.IAsyncResult result) {
            return base.Channel.EndGetLicenseSummaryResultsJson(result);
        }
        
        private System.IAsyncResult OnBeginGetLicenseSummaryResultsJson(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string filter = ((string)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetLicenseSummaryResultsJson(filter, callback, asyncState);
        }
        
        private object[] OnEndGetLicenseSummaryResultsJson(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetLicenseSummaryResultsJson(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLicenseSummaryResultsJsonCompleted(object state) {
            if ((this.GetLicenseSummaryResultsJsonCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicenseSummaryResultsJsonCompleted(this, new GetLicenseSummaryResultsJsonCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLicenseSummaryResultsJsonAsync(string filter) {
            this.GetLicenseSummaryResultsJsonAsync(filter, null);
        }
        
        public void GetLicenseSummaryResultsJsonAsync(string filter, object userState) {
            if ((this.onBeginGetLicenseSummaryResultsJsonDelegate == null)) {
                this.onBeginGetLicenseSummaryResultsJsonDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetLicenseSummaryResultsJson);
            }
            if ((this.onEndGetLicenseSummaryResultsJsonDelegate == null)) {
                this.onEndGetLicenseSummaryResultsJsonDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetLicenseSummaryResultsJson);
            }
            if ((this.onGetLicenseSummaryResultsJsonCompletedDelegate == null)) {
                this.onGetLicenseSummaryResultsJsonCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicenseSummaryResultsJsonCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicenseSummaryResultsJsonDelegate, new object[] {
                        filter}, this.onEndGetLicenseSummaryResultsJsonDelegate, this.onGetLicenseSummaryResultsJsonCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetProductLicenseInfo(int productID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductLicenseInfo(productID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.ProductLicenseInfo> SAM.Client.UI.LicensingService.ILicensingService.EndGetProductLicenseInfo(System.IAsyncResult result) {
            return base.Channel.EndGetProductLicenseInfo(result);
        }
        
        private System.IAsyncResult OnBeginGetProductLicenseInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productID = ((int)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetProductLicenseInfo(productID, callback, asyncState);
        }
        
        private object[] OnEndGetProductLicenseInfo(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.ProductLicenseInfo> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetProductLicenseInfo(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductLicenseInfoCompleted(object state) {
            if ((this.GetProductLicenseInfoCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductLicenseInfoCompleted(this, new GetProductLicenseInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductLicenseInfoAsync(int productID) {
            this.GetProductLicenseInfoAsync(productID, null);
        }
        
        public void GetProductLicenseInfoAsync(int productID, object userState) {
            if ((this.onBeginGetProductLicenseInfoDelegate == null)) {
                this.onBeginGetProductLicenseInfoDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetProductLicenseInfo);
            }
            if ((this.onEndGetProductLicenseInfoDelegate == null)) {
                this.onEndGetProductLicenseInfoDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetProductLicenseInfo);
            }
            if ((this.onGetProductLicenseInfoCompletedDelegate == null)) {
                this.onGetProductLicenseInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductLicenseInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetProductLicenseInfoDelegate, new object[] {
                        productID}, this.onEndGetProductLicenseInfoDelegate, this.onGetProductLicenseInfoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetVendors(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVendors(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<string> SAM.Client.UI.LicensingService.ILicensingService.EndGetVendors(System.IAsyncResult result) {
            return base.Channel.EndGetVendors(result);
        }
        
        private System.IAsyncResult OnBeginGetVendors(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetVendors(callback, asyncState);
        }
        
        private object[] OnEndGetVendors(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<string> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetVendors(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVendorsCompleted(object state) {
            if ((this.GetVendorsCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVendorsCompleted(this, new GetVendorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVendorsAsync() {
            this.GetVendorsAsync(null);
        }
        
        public void GetVendorsAsync(object userState) {
            if ((this.onBeginGetVendorsDelegate == null)) {
                this.onBeginGetVendorsDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetVendors);
            }
            if ((this.onEndGetVendorsDelegate == null)) {
                this.onEndGetVendorsDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetVendors);
            }
            if ((this.onGetVendorsCompletedDelegate == null)) {
                this.onGetVendorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVendorsCompleted);
            }
            base.InvokeAsync(this.onBeginGetVendorsDelegate, null, this.onEndGetVendorsDelegate, this.onGetVendorsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginGetVendorsJson(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetVendorsJson(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<string> SAM.Client.UI.LicensingService.ILicensingService.EndGetVendorsJson(System.IAsyncResult result) {
            return base.Channel.EndGetVendorsJson(result);
        }
        
        private System.IAsyncResult OnBeginGetVendorsJson(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginGetVendorsJson(callback, asyncState);
        }
        
        private object[] OnEndGetVendorsJson(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<string> retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndGetVendorsJson(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetVendorsJsonCompleted(object state) {
            if ((this.GetVendorsJsonCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetVendorsJsonCompleted(this, new GetVendorsJsonCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetVendorsJsonAsync() {
            this.GetVendorsJsonAsync(null);
        }
        
        public void GetVendorsJsonAsync(object userState) {
            if ((this.onBeginGetVendorsJsonDelegate == null)) {
                this.onBeginGetVendorsJsonDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginGetVendorsJson);
            }
            if ((this.onEndGetVendorsJsonDelegate == null)) {
                this.onEndGetVendorsJsonDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndGetVendorsJson);
            }
            if ((this.onGetVendorsJsonCompletedDelegate == null)) {
                this.onGetVendorsJsonCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetVendorsJsonCompleted);
            }
            base.InvokeAsync(this.onBeginGetVendorsJsonDelegate, null, this.onEndGetVendorsJsonDelegate, this.onGetVendorsJsonCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginSaveLicenseDetail(LicenseDetail licenseDetail, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveLicenseDetail(licenseDetail, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LicensingService.ILicensingService.EndSaveLicenseDetail(System.IAsyncResult result) {
            base.Channel.EndSaveLicenseDetail(result);
        }
        
        private System.IAsyncResult OnBeginSaveLicenseDetail(object[] inValues, System.AsyncCallback callback, object asyncState) {
            LicenseDetail licenseDetail = ((LicenseDetail)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginSaveLicenseDetail(licenseDetail, callback, asyncState);
        }
        
        private object[] OnEndSaveLicenseDetail(System.IAsyncResult result) {
            ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndSaveLicenseDetail(result);
            return null;
        }
        
        private void OnSaveLicenseDetailCompleted(object state) {
            if ((this.SaveLicenseDetailCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveLicenseDetailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveLicenseDetailAsync(LicenseDetail licenseDetail) {
            this.SaveLicenseDetailAsync(licenseDetail, null);
        }
        
        public void SaveLicenseDetailAsync(LicenseDetail licenseDetail, object userState) {
            if ((this.onBeginSaveLicenseDetailDelegate == null)) {
                this.onBeginSaveLicenseDetailDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginSaveLicenseDetail);
            }
            if ((this.onEndSaveLicenseDetailDelegate == null)) {
                this.onEndSaveLicenseDetailDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndSaveLicenseDetail);
            }
            if ((this.onSaveLicenseDetailCompletedDelegate == null)) {
                this.onSaveLicenseDetailCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveLicenseDetailCompleted);
            }
            base.InvokeAsync(this.onBeginSaveLicenseDetailDelegate, new object[] {
                        licenseDetail}, this.onEndSaveLicenseDetailDelegate, this.onSaveLicenseDetailCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginDeleteLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteLicenses(licenseIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LicensingService.ILicensingService.EndDeleteLicenses(System.IAsyncResult result) {
            base.Channel.EndDeleteLicenses(result);
        }
        
        private System.IAsyncResult OnBeginDeleteLicenses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<int> licenseIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginDeleteLicenses(licenseIds, callback, asyncState);
        }
        
        private object[] OnEndDeleteLicenses(System.IAsyncResult result) {
            ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndDeleteLicenses(result);
            return null;
        }
        
        private void OnDeleteLicensesCompleted(object state) {
            if ((this.DeleteLicensesCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteLicensesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DeleteLicensesAsync(System.Collections.ObjectModel.ObservableCollection<int> licenseIds) {
            this.DeleteLicensesAsync(licenseIds, null);
        }
        
        public void DeleteLicensesAsync(System.Collections.ObjectModel.ObservableCollection<int> licenseIds, object userState) {
            if ((this.onBeginDeleteLicensesDelegate == null)) {
                this.onBeginDeleteLicensesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginDeleteLicenses);
            }
            if ((this.onEndDeleteLicensesDelegate == null)) {
                this.onEndDeleteLicensesDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndDeleteLicenses);
            }
            if ((this.onDeleteLicensesCompletedDelegate == null)) {
                this.onDeleteLicensesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteLicensesCompleted);
            }
            base.InvokeAsync(this.onBeginDeleteLicensesDelegate, new object[] {
                        licenseIds}, this.onEndDeleteLicensesDelegate, this.onDeleteLicensesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LicensingService.ILicensingService.BeginImportLicenseData(string csvFileData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginImportLicenseData(csvFileData, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SAM.Client.UI.LicensingService.LicenseImportResults SAM.Client.UI.LicensingService.ILicensingService.EndImportLicenseData(System.IAsyncResult result) {
            return base.Channel.EndImportLicenseData(result);
        }
        
        private System.IAsyncResult OnBeginImportLicenseData(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string csvFileData = ((string)(inValues[0]));
            return ((SAM.Client.UI.LicensingService.ILicensingService)(this)).BeginImportLicenseData(csvFileData, callback, asyncState);
        }
        
        private object[] OnEndImportLicenseData(System.IAsyncResult result) {
            SAM.Client.UI.LicensingService.LicenseImportResults retVal = ((SAM.Client.UI.LicensingService.ILicensingService)(this)).EndImportLicenseData(result);
            return new object[] {
                    retVal};
        }
        
        private void OnImportLicenseDataCompleted(object state) {
            if ((this.ImportLicenseDataCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.ImportLicenseDataCompleted(this, new ImportLicenseDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ImportLicenseDataAsync(string csvFileData) {
            this.ImportLicenseDataAsync(csvFileData, null);
        }
        
        public void ImportLicenseDataAsync(string csvFileData, object userState) {
            if ((this.onBeginImportLicenseDataDelegate == null)) {
                this.onBeginImportLicenseDataDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginImportLicenseData);
            }
            if ((this.onEndImportLicenseDataDelegate == null)) {
                this.onEndImportLicenseDataDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndImportLicenseData);
            }
            if ((this.onImportLicenseDataCompletedDelegate == null)) {
                this.onImportLicenseDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnImportLicenseDataCompleted);
            }
            base.InvokeAsync(this.onBeginImportLicenseDataDelegate, new object[] {
                        csvFileData}, this.onEndImportLicenseDataDelegate, this.onImportLicenseDataCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override SAM.Client.UI.LicensingService.ILicensingService CreateChannel() {
            return new LicensingServiceClientChannel(this);
        }
        
        private class LicensingServiceClientChannel : System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService>.ChannelBase<SAM.Client.UI.LicensingService.ILicensingService>, SAM.Client.UI.LicensingService.ILicensingService {
            
            public LicensingServiceClientChannel(System.ServiceModel.ClientBase<SAM.Client.UI.LicensingService.ILicensingService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetLicense(int licenseIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = licenseIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetLicense", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.LicensingService.LicenseDetail EndGetLicense(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.LicensingService.LicenseDetail _result = ((SAM.Client.UI.LicensingService.LicenseDetail)(base.EndInvoke("GetLicense", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIdns, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = licenseIdns;
                System.IAsyncResult _result = base.BeginInvoke("GetLicenses", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseDetail> EndGetLicenses(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseDetail>)(base.EndInvoke("GetLicenses", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetUpgrades(int originalLicenseId, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = originalLicenseId;
                System.IAsyncResult _result = base.BeginInvoke("GetUpgrades", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> EndGetUpgrades(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail>)(base.EndInvoke("GetUpgrades", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLicenseSummaryResultsCount(LicenseFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetLicenseSummaryResultsCount", _args, callback, asyncState);
                return _result;
            }
            
            public int EndGetLicenseSummaryResultsCount(System.IAsyncResult result) {
                object[] _args = new object[0];
                int _result = ((int)(base.EndInvoke("GetLicenseSummaryResultsCount", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLicenseSummaryResultsPaged(LicenseFilter filter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[3];
                _args[0] = filter;
                _args[1] = startIndex;
                _args[2] = itemCount;
                System.IAsyncResult _result = base.BeginInvoke("GetLicenseSummaryResultsPaged", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> EndGetLicenseSummaryResultsPaged(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail>)(base.EndInvoke("GetLicenseSummaryResultsPaged", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLicenseSummaryResults(LicenseFilter filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetLicenseSummaryResults", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> EndGetLicenseSummaryResults(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail>)(base.EndInvoke("GetLicenseSummaryResults", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetLicenseSummaryResultsJson(string filter, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = filter;
                System.IAsyncResult _result = base.BeginInvoke("GetLicenseSummaryResultsJson", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> EndGetLicenseSummaryResultsJson(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.LicenseSummaryDetail>)(base.EndInvoke("GetLicenseSummaryResultsJson", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetProductLicenseInfo(int productID, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productID;
                System.IAsyncResult _result = base.BeginInvoke("GetProductLicenseInfo", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.ProductLicenseInfo> EndGetProductLicenseInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.ProductLicenseInfo> _result = ((System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.LicensingService.ProductLicenseInfo>)(base.EndInvoke("GetProductLicenseInfo", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetVendors(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetVendors", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<string> EndGetVendors(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<string> _result = ((System.Collections.ObjectModel.ObservableCollection<string>)(base.EndInvoke("GetVendors", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetVendorsJson(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetVendorsJson", _args, callback, asyncState);
                return _result;
            }
            
            public System.Collections.ObjectModel.ObservableCollection<string> EndGetVendorsJson(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<string> _result = ((System.Collections.ObjectModel.ObservableCollection<string>)(base.EndInvoke("GetVendorsJson", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveLicenseDetail(LicenseDetail licenseDetail, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = licenseDetail;
                System.IAsyncResult _result = base.BeginInvoke("SaveLicenseDetail", _args, callback, asyncState);
                return _result;
            }
            
            public void EndSaveLicenseDetail(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("SaveLicenseDetail", _args, result);
            }
            
            public System.IAsyncResult BeginDeleteLicenses(System.Collections.ObjectModel.ObservableCollection<int> licenseIds, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = licenseIds;
                System.IAsyncResult _result = base.BeginInvoke("DeleteLicenses", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDeleteLicenses(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DeleteLicenses", _args, result);
            }
            
            public System.IAsyncResult BeginImportLicenseData(string csvFileData, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = csvFileData;
                System.IAsyncResult _result = base.BeginInvoke("ImportLicenseData", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.LicensingService.LicenseImportResults EndImportLicenseData(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.LicensingService.LicenseImportResults _result = ((SAM.Client.UI.LicensingService.LicenseImportResults)(base.EndInvoke("ImportLicenseData", _args, result)));
                return _result;
            }
        }
    }
}
