/*
 * Wraps the administration service's rights, product and product-file operations as event-based
 * asynchronous calls over a WCF ClientBase channel, and declares the Completed event for each
 * service operation. Each public XxxAsync method lazily creates three cached delegates and passes
 * them, with its arguments packed in an object array, to ClientBase.InvokeAsync. The begin
 * delegate unpacks that array and calls the explicit IAdministrationService Begin method, which
 * forwards to base.Channel. The end delegate calls the matching End method and wraps its return
 * value in a one-element array. The completion callback rebuilds the outcome as typed event
 * arguments and raises the operation's Completed event, if anyone subscribed.
 */
namespace SAM.Client.UI.AdministrationService {
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
        /// <summary>
        /// Leaves endpoint selection entirely to ClientBase, which reads the binding and address
        /// for the IAdministrationService contract from the application's client configuration.
        /// </summary>
        public AdministrationServiceClient() {
        }
        
        /// <summary>
        /// Picks one named endpoint entry from client configuration. This is needed when the
        /// configuration holds more than one endpoint for this contract, because the parameterless
        /// form then cannot choose one.
        /// </summary>
        public AdministrationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Takes the binding settings from the named configuration entry but replaces its address
        /// with the given URI string. One configured binding can therefore target different
        /// servers.
        /// </summary>
        public AdministrationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Does the same address override as the string form, but the caller supplies a ready
        /// EndpointAddress object instead of a plain URI string.
        /// </summary>
        public AdministrationServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Needs no client configuration at all: both the binding and the address come from code,
        /// so this form works even when no configuration entry exists for this contract.
        /// </summary>
        public AdministrationServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Gets or sets the cookies associated with the HTTP request
        /// and response used by this instance of the AdministrationService SOAP
        /// client proxy. Callers can retrieve, examine, and change the cookies
        /// sent by the client and received from the server.
        /// </summary>
        public System.Net.CookieContainer CookieContainer {
            // Looks the cookie manager up on the channel on every read rather than caching it. A
            // null result means the channel's binding offers no HTTP cookie container, not that
            // the container is empty, so callers must check for null before adding cookies.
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
                // Unlike the getter, the setter fails loudly. With no cookie manager on the
                // channel there is nowhere to keep the container, so the InvalidOperationException
                // below is thrown instead of the value being silently dropped.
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
        
        /// <summary>
        /// Each Completed event fires after the reply or failure of an XxxAsync call arrives. Its
        /// typed arguments carry the operation's return value together with Error, Cancelled and
        /// the userState the caller passed in.
        /// </summary>
        public event System.EventHandler<HasEditRightsCompletedEventArgs> HasEditRightsCompleted;
        
        public event System.EventHandler<HasSoftwareDistributionRightsCompletedEventArgs> HasSoftwareDistributionRightsCompleted;
        
        public event System.EventHandler<GetProductCompletedEventArgs> GetProductCompleted;
        
        public event System.EventHandler<GetProductsCompletedEventArgs> GetProductsCompleted;
        
        public event System.EventHandler<GetProductDefinitionFilesCompletedEventArgs> GetProductDefinitionFilesCompleted;
        
        public event System.EventHandler<GetProductUsageFilesCompletedEventArgs> GetProductUsageFilesCompleted;
        
        public event System.EventHandler<SaveCustomProductCompletedEventArgs> SaveCustomProductCompleted;
        
        public event System.EventHandler<DuplicateProductExistsCompletedEventArgs> DuplicateProductExistsCompleted;
        
        /// <summary>
        /// Events typed with plain AsyncCompletedEventArgs give handlers no result payload. Only
        /// Error, Cancelled and UserState tell the caller whether the call succeeded.
        /// </summary>
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetProductDefinitionFilesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetProductUsageFilesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteCustomProductCompleted;
        
        public event System.EventHandler<GetLicensesAssociatedWithProductCompletedEventArgs> GetLicensesAssociatedWithProductCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetProductActionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetProductActionByFilterCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAllProductActionCompleted;
        
        public event System.EventHandler<GetFilesCompletedEventArgs> GetFilesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetWebProductUrlsCompleted;
        
        public event System.EventHandler<GetWebProductUrlsCompletedEventArgs> GetWebProductUrlsCompleted;
        
        public event System.EventHandler<SaveReclamationTemplateCompletedEventArgs> SaveReclamationTemplateCompleted;
        
        public event System.EventHandler<GetReclamationTemplateOrAppDefaultsCompletedEventArgs> GetReclamationTemplateOrAppDefaultsCompleted;
        
        public event System.EventHandler<GetProductReclamationCompletedEventArgs> GetProductReclamationCompleted;
        
        public event System.EventHandler<SaveProductReclamationSettingsCompletedEventArgs> SaveProductReclamationSettingsCompleted;
        
        public event System.EventHandler<GetProductReclamationSettingsCompletedEventArgs> GetProductReclamationSettingsCompleted;
        
        public event System.EventHandler<GetProductReclamationStatusesCompletedEventArgs> GetProductReclamationStatusesCompleted;
        
        public event System.EventHandler<GetContainedProductReclamationStatusesCompletedEventArgs> GetContainedProductReclamationStatusesCompleted;
        
        public event System.EventHandler<GetReclamationTaskStatusesCompletedEventArgs> GetReclamationTaskStatusesCompleted;
        
        public event System.EventHandler<GetProductReclamationComputerGroupsCompletedEventArgs> GetProductReclamationComputerGroupsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteProductReclamationComputerGroupsCompleted;
        
        public event System.EventHandler<GetPackagesCompletedEventArgs> GetPackagesCompleted;
        
        public event System.EventHandler<GetDeliveryMethodsCompletedEventArgs> GetDeliveryMethodsCompleted;
        
        public event System.EventHandler<GetDistAndPatchBehaviorsCompletedEventArgs> GetDistAndPatchBehaviorsCompleted;
        
        public event System.EventHandler<GetRebootBehaviorsCompletedEventArgs> GetRebootBehaviorsCompleted;
        
        public event System.EventHandler<GetPolicyTasksCompletedEventArgs> GetPolicyTasksCompleted;
        
        public event System.EventHandler<GetAllocationsForProductCompletedEventArgs> GetAllocationsForProductCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetAllocationsForProductCompleted;
        
        public event System.EventHandler<GetComputerGroupsCompletedEventArgs> GetComputerGroupsCompleted;
        
        public event System.EventHandler<GetComputerGroupsByNameCompletedEventArgs> GetComputerGroupsByNameCompleted;
        
        public event System.EventHandler<GetComputerGroupsCountCompletedEventArgs> GetComputerGroupsCountCompleted;
        
        public event System.EventHandler<GetComputerGroupsCountByNameCompletedEventArgs> GetComputerGroupsCountByNameCompleted;
        
        public event System.EventHandler<GetComputerGroupsPagedCompletedEventArgs> GetComputerGroupsPagedCompleted;
        
        public event System.EventHandler<GetComputerGroupsPagedByNameCompletedEventArgs> GetComputerGroupsPagedByNameCompleted;
        
        public event System.EventHandler<ComputerGroupNameExistsCompletedEventArgs> ComputerGroupNameExistsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveComputerGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteComputerGroupCompleted;
        
        public event System.EventHandler<GetLicensesAssociatedWithComputerGroupCompletedEventArgs> GetLicensesAssociatedWithComputerGroupCompleted;
        
        public event System.EventHandler<GetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedEventArgs> GetProductsWithReclamationSettingsAssociatedWithComputerGroupCompleted;
        
        public event System.EventHandler<GetRootCustomGroupsCompletedEventArgs> GetRootCustomGroupsCompleted;
        
        public event System.EventHandler<GetSubCustomGroupsCompletedEventArgs> GetSubCustomGroupsCompleted;
        
        public event System.EventHandler<GetQueriesCompletedEventArgs> GetQueriesCompleted;
        
        public event System.EventHandler<GetProductAllocationComputerGroupsCompletedEventArgs> GetProductAllocationComputerGroupsCompleted;
        
        public event System.EventHandler<GetProductGroupsMembersCompletedEventArgs> GetProductGroupsMembersCompleted;
        
        public event System.EventHandler<GetProductGroupsMembersExCompletedEventArgs> GetProductGroupsMembersExCompleted;
        
        public event System.EventHandler<GetProductGroupRulesCompletedEventArgs> GetProductGroupRulesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveProductGroupRulesCompleted;
        
        public event System.EventHandler<ResolveDynamicProductRulesCompletedEventArgs> ResolveDynamicProductRulesCompleted;
        
        public event System.EventHandler<SaveProductGroupCompletedEventArgs> SaveProductGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteProductGroupCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddProductGroupMembersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteProductGroupMembersCompleted;
        
        public event System.EventHandler<GetProductGroupCompletedEventArgs> GetProductGroupCompleted;
        
        public event System.EventHandler<GetProductGroupByNameAndVersionCompletedEventArgs> GetProductGroupByNameAndVersionCompleted;
        
        public event System.EventHandler<GetProductGroupReclamationCompletedEventArgs> GetProductGroupReclamationCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveProductGroupReclamationCompleted;
        
        public event System.EventHandler<GetProductGroupComputerDetailsCompletedEventArgs> GetProductGroupComputerDetailsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CalculateProductUsageCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CalculateAllProductsUsageAndComplianceCompleted;
        
        public event System.EventHandler<GetUsageAndComplianceLastUpdateCompletedEventArgs> GetUsageAndComplianceLastUpdateCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ResetProductUsageCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> RunReclamationCompleted;
        
        public event System.EventHandler<GetRunReclamationLastUpdateCompletedEventArgs> GetRunReclamationLastUpdateCompleted;
        
        public event System.EventHandler<GetManufacturersCompletedEventArgs> GetManufacturersCompleted;
        
        public event System.EventHandler<GetManufacturersCountCompletedEventArgs> GetManufacturersCountCompleted;
        
        public event System.EventHandler<GetManufacturersPagedCompletedEventArgs> GetManufacturersPagedCompleted;
        
        public event System.EventHandler<GetManufacturerSummaryByNameCompletedEventArgs> GetManufacturerSummaryByNameCompleted;
        
        public event System.EventHandler<SaveManufacturerCompletedEventArgs> SaveManufacturerCompleted;
        
        public event System.EventHandler<DuplicateManufacturerExistsCompletedEventArgs> DuplicateManufacturerExistsCompleted;
        
        public event System.EventHandler<GetMergedManufacturersCompletedEventArgs> GetMergedManufacturersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> AddMergedManufacturersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteMergedManufacturersCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DeleteAllMergedManufacturersCompleted;
        
        public event System.EventHandler<GetManufacturerRulesCompletedEventArgs> GetManufacturerRulesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SaveManufacturerRulesCompleted;
        
        public event System.EventHandler<ResolveDynamicManufacturerRulesCompletedEventArgs> ResolveDynamicManufacturerRulesCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> PublishLdapplCompleted;
        
        public event System.EventHandler<GetPublishLdApplLastUpdateCompletedEventArgs> GetPublishLdApplLastUpdateCompleted;
        
        public event System.EventHandler<IsValidEmailAddressListCompletedEventArgs> IsValidEmailAddressListCompleted;
        
        public event System.EventHandler<NormalizeEmailAddressListCompletedEventArgs> NormalizeEmailAddressListCompleted;
        
        public event System.EventHandler<GetEmailSettingsCompletedEventArgs> GetEmailSettingsCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetEmailSettingsCompleted;
        
        public event System.EventHandler<GetCalculateProductWhenSavingCompletedEventArgs> GetCalculateProductWhenSavingCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> SetCalculateProductWhenSavingCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        /// <summary>
        /// The explicit interface implementation keeps the raw Begin/End pair off the client's
        /// public surface, and the EditorBrowsable Advanced attribute hides it from code
        /// completion. It only forwards to the channel proxy, so the returned IAsyncResult belongs
        /// to base.Channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginHasEditRights(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHasEditRights(callback, asyncState);
        }

        /// <summary>
        /// Must receive the IAsyncResult produced by BeginHasEditRights on this client's channel.
        /// Following the Begin/End pattern, it waits for the reply if called early and rethrows a
        /// communication failure or service fault as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndHasEditRights(System.IAsyncResult result) {
            return base.Channel.EndHasEditRights(result);
        }
        
        /// <summary>
        /// Adapts the explicit Begin method to ClientBase's BeginOperationDelegate signature. The
        /// operation takes no arguments, so inValues is ignored. The cast to IAdministrationService
        /// is required because the Begin method is implemented explicitly and cannot be reached
        /// through this directly.
        /// </summary>
        private System.IAsyncResult OnBeginHasEditRights(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginHasEditRights(callback, asyncState);
        }
        
        /// <summary>
        /// Adapts the End method to EndOperationDelegate by boxing the bool into a one-element
        /// array. The answer therefore travels at index 0 of the Results array that ClientBase
        /// hands to the completion callback.
        /// </summary>
        private object[] OnEndHasEditRights(System.IAsyncResult result) {
            bool retVal = ((IAdministrationService)(this)).EndHasEditRights(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs through the completion callback that InvokeAsync posts, with state being
        /// ClientBase's InvokeAsyncCompletedEventArgs. With no subscriber, the outcome, including
        /// any Error, is discarded without anyone observing it.
        /// </summary>
        private void OnHasEditRightsCompleted(object state) {
            if ((this.HasEditRightsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Repackages Results, Error, Cancelled and UserState into the operation-specific
                // argument type. The sender is this client, so one handler can serve several
                // client instances and still tell them apart.
                this.HasEditRightsCompleted(this, new HasEditRightsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes a null userState. Callers running overlapping
        /// HasEditRights requests should use the other overload, because all completions arrive
        /// through the same shared event.
        /// </summary>
        public void HasEditRightsAsync() {
            this.HasEditRightsAsync(null);
        }
        
        /// <summary>
        /// Each of the three delegates is created on the first call and kept in a field. Later
        /// calls on this instance reuse it instead of allocating new delegates per request.
        /// </summary>
        public void HasEditRightsAsync(object userState) {
            if ((this.onBeginHasEditRightsDelegate == null)) {
                this.onBeginHasEditRightsDelegate = new BeginOperationDelegate(this.OnBeginHasEditRights);
            }
            if ((this.onEndHasEditRightsDelegate == null)) {
                this.onEndHasEditRightsDelegate = new EndOperationDelegate(this.OnEndHasEditRights);
            }
            if ((this.onHasEditRightsCompletedDelegate == null)) {
                this.onHasEditRightsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasEditRightsCompleted);
            }
            // Passes null for inValues because the operation has no parameters. InvokeAsync runs
            // the begin delegate at once and the end delegate when the channel completes. It then
            // posts the completion callback through the AsyncOperation created for userState, so
            // on a thread with a synchronization context, such as the UI thread, the handler runs
            // back on that thread.
            base.InvokeAsync(this.onBeginHasEditRightsDelegate, null, this.onEndHasEditRightsDelegate, this.onHasEditRightsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Uses the same forwarding pattern as HasEditRights, for the software distribution rights
        /// check. The Begin and End halves must again be paired on this client's channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginHasSoftwareDistributionRights(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHasSoftwareDistributionRights(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndHasSoftwareDistributionRights(System.IAsyncResult result) {
            return base.Channel.EndHasSoftwareDistributionRights(result);
        }
        
        private System.IAsyncResult OnBeginHasSoftwareDistributionRights(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginHasSoftwareDistributionRights(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the bool result at index 0, as for HasEditRights. If the End call throws, this
        /// return is never reached: InvokeAsync catches the exception and reports it through the
        /// event's Error instead.
        /// </summary>
        private object[] OnEndHasSoftwareDistributionRights(System.IAsyncResult result) {
            bool retVal = ((IAdministrationService)(this)).EndHasSoftwareDistributionRights(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises HasSoftwareDistributionRightsCompleted only when a handler is attached. Otherwise
        /// the result and any error are dropped.
        /// </summary>
        private void OnHasSoftwareDistributionRightsCompleted(object state) {
            if ((this.HasSoftwareDistributionRightsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.HasSoftwareDistributionRightsCompleted(this, new HasSoftwareDistributionRightsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Forwards with a null userState, so the handler cannot tell concurrent requests apart by
        /// state.
        /// </summary>
        public void HasSoftwareDistributionRightsAsync() {
            this.HasSoftwareDistributionRightsAsync(null);
        }
        
        /// <summary>
        /// Uses the same lazy delegate setup as HasEditRightsAsync, but with its own three fields,
        /// so the two operations never share callbacks.
        /// </summary>
        public void HasSoftwareDistributionRightsAsync(object userState) {
            if ((this.onBeginHasSoftwareDistributionRightsDelegate == null)) {
                this.onBeginHasSoftwareDistributionRightsDelegate = new BeginOperationDelegate(this.OnBeginHasSoftwareDistributionRights);
            }
            if ((this.onEndHasSoftwareDistributionRightsDelegate == null)) {
                this.onEndHasSoftwareDistributionRightsDelegate = new EndOperationDelegate(this.OnEndHasSoftwareDistributionRights);
            }
            if ((this.onHasSoftwareDistributionRightsCompletedDelegate == null)) {
                this.onHasSoftwareDistributionRightsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHasSoftwareDistributionRightsCompleted);
            }
            // There are no arguments to send, hence the null inValues;
            // OnBeginHasSoftwareDistributionRights never reads them.
            base.InvokeAsync(this.onBeginHasSoftwareDistributionRightsDelegate, null, this.onEndHasSoftwareDistributionRightsDelegate, this.onHasSoftwareDistributionRightsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards productIdn unchanged. Nothing on the client side checks it, so the service
        /// alone decides what an unknown or non-positive id yields.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProduct(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProduct(productIdn, callback, asyncState);
        }

        /// <summary>
        /// Returns the Product read from the reply. A failed call surfaces here as an exception,
        /// which InvokeAsync catches and reports through GetProductCompleted's Error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Product IAdministrationService.EndGetProduct(System.IAsyncResult result) {
            return base.Channel.EndGetProduct(result);
        }
        
        private System.IAsyncResult OnBeginGetProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unpacks the argument array that GetProductAsync built, so position 0 must match the
            // order used there. Example: GetProductAsync(42) packs new object[] { 42 },
            // inValues[0] is a boxed 42, and it is unboxed here and passed on to BeginGetProduct
            // as 42.
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProduct(productIdn, callback, asyncState);
        }
        
        private object[] OnEndGetProduct(System.IAsyncResult result) {
            // Wraps the Product as the single entry of the results array. If the service returns
            // no product, that entry is simply null.
            Product retVal = ((IAdministrationService)(this)).EndGetProduct(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts ClientBase's generic completion record into GetProductCompletedEventArgs. The
        /// conversion is skipped entirely when no handler is attached to GetProductCompleted.
        /// </summary>
        private void OnGetProductCompleted(object state) {
            if ((this.GetProductCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductCompleted(this, new GetProductCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Deze methode levert het product met de meegegeven productIdn terrug.</para>
        /// </summary>
        /// <param name="productIdn">Het productIdn van het op te halen product.</param>
        public void GetProductAsync(int productIdn) {
            // Delegates with a null userState, so handlers cannot tell overlapping GetProduct
            // requests apart by state.
            this.GetProductAsync(productIdn, null);
        }
        
        public void GetProductAsync(int productIdn, object userState) {
            // Lazily builds and caches the begin, end and completion delegates. All three must
            // refer to the same operation, or the wrong End method or event would receive this
            // call's result.
            if ((this.onBeginGetProductDelegate == null)) {
                this.onBeginGetProductDelegate = new BeginOperationDelegate(this.OnBeginGetProduct);
            }
            if ((this.onEndGetProductDelegate == null)) {
                this.onEndGetProductDelegate = new EndOperationDelegate(this.OnEndGetProduct);
            }
            if ((this.onGetProductCompletedDelegate == null)) {
                this.onGetProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductCompleted);
            }
            // Boxes productIdn into the argument array that OnBeginGetProduct reads back at index
            // 0. userState travels separately and comes back unchanged in the event arguments.
            base.InvokeAsync(this.onBeginGetProductDelegate, new object[] {
                        productIdn}, this.onEndGetProductDelegate, this.onGetProductCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards manufacturerIdn to the channel without checking it. EndGetProducts reads the
        /// matching reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProducts(int manufacturerIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProducts(manufacturerIdn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<Product> IAdministrationService.EndGetProducts(System.IAsyncResult result) {
            return base.Channel.EndGetProducts(result);
        }
        
        private System.IAsyncResult OnBeginGetProducts(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Reads manufacturerIdn back from index 0, where GetProductsAsync placed it. For
            // example, GetProductsAsync(7) produces inValues = { 7 }, and 7 is passed to
            // BeginGetProducts.
            int manufacturerIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProducts(manufacturerIdn, callback, asyncState);
        }
        
        private object[] OnEndGetProducts(System.IAsyncResult result) {
            // The whole collection becomes the single element of the results array, not one
            // element per product. A reply with 3 products still gives a Results array of length
            // 1.
            System.Collections.ObjectModel.ObservableCollection<Product> retVal = ((IAdministrationService)(this)).EndGetProducts(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductsCompleted(object state) {
            if ((this.GetProductsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Hands the wrapped collection to the GetProductsCompletedEventArgs constructor
                // together with the error, cancellation flag and caller state.
                this.GetProductsCompleted(this, new GetProductsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Deze methode levert alle producten van de fabrikant met de meegegeven manufacturerIdn terrug.</para>
        /// </summary>
        /// <param name="manufacturerIdn">De manufacturerIdn van de fabrikant waarvan de producten opgehaald moeten worden.</param>
        public void GetProductsAsync(int manufacturerIdn) {
            // Uses a null userState; use the two-argument overload to tag requests for different
            // manufacturers.
            this.GetProductsAsync(manufacturerIdn, null);
        }
        
        public void GetProductsAsync(int manufacturerIdn, object userState) {
            // Caches the GetProducts delegates on first use. These fields are separate from the
            // GetProduct ones even though the operation names are similar.
            if ((this.onBeginGetProductsDelegate == null)) {
                this.onBeginGetProductsDelegate = new BeginOperationDelegate(this.OnBeginGetProducts);
            }
            if ((this.onEndGetProductsDelegate == null)) {
                this.onEndGetProductsDelegate = new EndOperationDelegate(this.OnEndGetProducts);
            }
            if ((this.onGetProductsCompletedDelegate == null)) {
                this.onGetProductsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductsCompleted);
            }
            // Packs manufacturerIdn as the only argument. Its position must stay in step with
            // OnBeginGetProducts, which unboxes index 0.
            base.InvokeAsync(this.onBeginGetProductsDelegate, new object[] {
                        manufacturerIdn}, this.onEndGetProductsDelegate, this.onGetProductsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards productIdn to fetch this product's definition files. Usage files go through the
        /// separate GetProductUsageFiles chain below.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductDefinitionFiles(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductDefinitionFiles(productIdn, callback, asyncState);
        }

        /// <summary>
        /// FileInfo resolves without any using directive, so it is a type from this namespace or an
        /// enclosing one, not System.IO.FileInfo.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<FileInfo> IAdministrationService.EndGetProductDefinitionFiles(System.IAsyncResult result) {
            return base.Channel.EndGetProductDefinitionFiles(result);
        }
        
        private System.IAsyncResult OnBeginGetProductDefinitionFiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes productIdn from index 0, matching the array built in
            // GetProductDefinitionFilesAsync; a value of 5 there arrives here as 5.
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductDefinitionFiles(productIdn, callback, asyncState);
        }
        
        private object[] OnEndGetProductDefinitionFiles(System.IAsyncResult result) {
            // The file collection becomes Results[0], however many files it contains.
            System.Collections.ObjectModel.ObservableCollection<FileInfo> retVal = ((IAdministrationService)(this)).EndGetProductDefinitionFiles(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductDefinitionFilesCompleted(object state) {
            if ((this.GetProductDefinitionFilesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Raises the definition-files event only; a handler attached to
                // GetProductUsageFilesCompleted is not notified by this call.
                this.GetProductDefinitionFilesCompleted(this, new GetProductDefinitionFilesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Deze methode levert de productdefinitie bestanden van het product met de meegegeven productIdn terrug.</para>
        /// </summary>
        /// <param name="productIdn">De productIdn.</param>
        public void GetProductDefinitionFilesAsync(int productIdn) {
            // Uses a null userState. Callers loading files for several products at once should
            // pass the product id as state to match the replies.
            this.GetProductDefinitionFilesAsync(productIdn, null);
        }
        
        public void GetProductDefinitionFilesAsync(int productIdn, object userState) {
            // Lazily creates and reuses the three delegates for this operation on this client
            // instance.
            if ((this.onBeginGetProductDefinitionFilesDelegate == null)) {
                this.onBeginGetProductDefinitionFilesDelegate = new BeginOperationDelegate(this.OnBeginGetProductDefinitionFiles);
            }
            if ((this.onEndGetProductDefinitionFilesDelegate == null)) {
                this.onEndGetProductDefinitionFilesDelegate = new EndOperationDelegate(this.OnEndGetProductDefinitionFiles);
            }
            if ((this.onGetProductDefinitionFilesCompletedDelegate == null)) {
                this.onGetProductDefinitionFilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductDefinitionFilesCompleted);
            }
            // Packs productIdn as the sole argument and starts the call through
            // ClientBase.InvokeAsync.
            base.InvokeAsync(this.onBeginGetProductDefinitionFilesDelegate, new object[] {
                        productIdn}, this.onEndGetProductDefinitionFilesDelegate, this.onGetProductDefinitionFilesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Has the same shape as the definition-files call, but requests the product's usage files.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductUsageFiles(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductUsageFiles(productIdn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<FileInfo> IAdministrationService.EndGetProductUsageFiles(System.IAsyncResult result) {
            return base.Channel.EndGetProductUsageFiles(result);
        }
        
        private System.IAsyncResult OnBeginGetProductUsageFiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Reads productIdn from index 0, which is the only position GetProductUsageFilesAsync
            // fills.
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductUsageFiles(productIdn, callback, asyncState);
        }
        
        private object[] OnEndGetProductUsageFiles(System.IAsyncResult result) {
            // Wraps the collection in a one-element array for the typed completion arguments.
            System.Collections.ObjectModel.ObservableCollection<FileInfo> retVal = ((IAdministrationService)(this)).EndGetProductUsageFiles(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductUsageFilesCompleted(object state) {
            if ((this.GetProductUsageFilesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Builds GetProductUsageFilesCompletedEventArgs from the completion record and
                // raises the event with this client as sender.
                this.GetProductUsageFilesCompleted(this, new GetProductUsageFilesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Deze methode levert de gebruiksbestanden van het product met de meegegeven productIdn terrug.</para>
        /// </summary>
        /// <param name="productIdn">De productIdn.</param>
        public void GetProductUsageFilesAsync(int productIdn) {
            // Passes a null userState to the two-argument overload.
            this.GetProductUsageFilesAsync(productIdn, null);
        }
        
        public void GetProductUsageFilesAsync(int productIdn, object userState) {
            // Initializes each missing delegate once; later calls skip these branches.
            if ((this.onBeginGetProductUsageFilesDelegate == null)) {
                this.onBeginGetProductUsageFilesDelegate = new BeginOperationDelegate(this.OnBeginGetProductUsageFiles);
            }
            if ((this.onEndGetProductUsageFilesDelegate == null)) {
                this.onEndGetProductUsageFilesDelegate = new EndOperationDelegate(this.OnEndGetProductUsageFiles);
            }
            if ((this.onGetProductUsageFilesCompletedDelegate == null)) {
                this.onGetProductUsageFilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductUsageFilesCompleted);
            }
            // Starts the call with productIdn boxed at index 0 of the argument array.
            base.InvokeAsync(this.onBeginGetProductUsageFilesDelegate, new object[] {
                        productIdn}, this.onEndGetProductUsageFilesDelegate, this.onGetProductUsageFilesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole Product object as the request. EndSaveCustomProduct then yields a
        /// Product from the reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveCustomProduct(Product product, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveCustomProduct(product, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Product IAdministrationService.EndSaveCustomProduct(System.IAsyncResult result) {
            return base.Channel.EndSaveCustomProduct(result);
        }
        
        private System.IAsyncResult OnBeginSaveCustomProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The cast also accepts null, so SaveCustomProductAsync(null) reaches the channel
            // unchanged; nothing on the client side rejects a missing product.
            Product product = ((Product)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSaveCustomProduct(product, callback, asyncState);
        }
        
        private object[] OnEndSaveCustomProduct(System.IAsyncResult result) {
            // Wraps the Product returned by the service as Results[0] for
            // SaveCustomProductCompletedEventArgs.
            Product retVal = ((IAdministrationService)(this)).EndSaveCustomProduct(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveCustomProductCompleted(object state) {
            if ((this.SaveCustomProductCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Handlers should read the saved Product from these event arguments rather than
                // assume the object they passed in reflects the result.
                this.SaveCustomProductCompleted(this, new SaveCustomProductCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// <para>Deze methode voert de opdracht uit om het meegegeven product aan te maken.</para>
        /// </summary>
        /// <param name="product">Het aan te maken product.</param>
        public void SaveCustomProductAsync(Product product) {
            // Forwards with a null userState, so completions of several saves cannot be told apart
            // by state.
            this.SaveCustomProductAsync(product, null);
        }
        
        public void SaveCustomProductAsync(Product product, object userState) {
            // Caches the three SaveCustomProduct delegates on first use and reuses them
            // afterwards.
            if ((this.onBeginSaveCustomProductDelegate == null)) {
                this.onBeginSaveCustomProductDelegate = new BeginOperationDelegate(this.OnBeginSaveCustomProduct);
            }
            if ((this.onEndSaveCustomProductDelegate == null)) {
                this.onEndSaveCustomProductDelegate = new EndOperationDelegate(this.OnEndSaveCustomProduct);
            }
            if ((this.onSaveCustomProductCompletedDelegate == null)) {
                this.onSaveCustomProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveCustomProductCompleted);
            }
            // Stores the Product itself as the only argument, which OnBeginSaveCustomProduct casts
            // back from index 0.
            base.InvokeAsync(this.onBeginSaveCustomProductDelegate, new object[] {
                        product}, this.onEndSaveCustomProductDelegate, this.onSaveCustomProductCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole Product rather than an id. The matching End method answers with a bool.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDuplicateProductExists(Product product, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDuplicateProductExists(product, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndDuplicateProductExists(System.IAsyncResult result) {
            return base.Channel.EndDuplicateProductExists(result);
        }
        
        private System.IAsyncResult OnBeginDuplicateProductExists(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Uses the same index-0 unpacking as SaveCustomProduct: the Product placed in the
            // argument array is cast back and passed straight to BeginDuplicateProductExists.
            Product product = ((Product)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDuplicateProductExists(product, callback, asyncState);
        }
    }
}
