/*
 * Implements one slice of the asynchronous client for the administration service:
 * product-existence checks, product definition and usage file lists, custom product deletion,
 * licences tied to a product, product actions, file search, web product URLs and reclamation
 * templates. Most operations come as a layered set in which a public XxxAsync method caches three
 * delegates and calls ClientBase.InvokeAsync. InvokeAsync then runs OnBeginXxx, which unpacks an
 * object[] and calls the explicit interface Begin method that forwards to the channel. When the
 * call finishes, OnEndXxx packs the return value, and OnXxxCompleted raises the XxxCompleted event
 * on the caller's synchronization context. The only state the operations share is the lazily
 * created delegate fields, one set per operation.
 */
namespace SAM.Client.UI.AdministrationService {
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        /// <summary>
        /// End step for the duplicate-product check, handed to ClientBase as an
        /// EndOperationDelegate. ClientBase runs it once the channel call has completed and stores
        /// the returned array as InvokeAsyncCompletedEventArgs.Results.
        /// </summary>
        private object[] OnEndDuplicateProductExists(System.IAsyncResult result) {
            // The cast to IAdministrationService is needed because EndDuplicateProductExists is an
            // explicit interface member, so it cannot be called through a plain this reference.
            bool retVal = ((IAdministrationService)(this)).EndDuplicateProductExists(result);
            // The bool is boxed into a one-element array; element 0 is the only slot the
            // completion event args receive, so it must stay the first entry.
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Completion callback posted by ClientBase through the AsyncOperation captured when
        /// InvokeAsync was called, so in a UI app it runs on the thread that started the call. With
        /// no subscriber, the outcome, including any error, is dropped.
        /// </summary>
        private void OnDuplicateProductExistsCompleted(object state) {
            if ((this.DuplicateProductExistsCompleted != null)) {
                // ClientBase passes its own InvokeAsyncCompletedEventArgs as the untyped
                // SendOrPostCallback state, so this cast always matches what InvokeAsync supplies.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are copied into the operation-specific
                // args type. If the end step threw, ClientBase has captured the exception as Error
                // and there is no result array.
                this.DuplicateProductExistsCompleted(this, new DuplicateProductExistsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Convenience overload that passes a null userState, so handlers cannot tell concurrent
        /// calls apart by UserState.
        /// </summary>
        public void DuplicateProductExistsAsync(Product product) {
            this.DuplicateProductExistsAsync(product, null);
        }

        /// <summary>
        /// Starts the duplicate-product check without blocking and returns at once; the answer
        /// arrives only through DuplicateProductExistsCompleted.
        /// </summary>
        public void DuplicateProductExistsAsync(Product product, object userState) {
            // Each delegate is created on the first call and reused afterwards, so repeated calls
            // do not allocate new delegate objects.
            if ((this.onBeginDuplicateProductExistsDelegate == null)) {
                this.onBeginDuplicateProductExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDuplicateProductExists);
            }
            if ((this.onEndDuplicateProductExistsDelegate == null)) {
                this.onEndDuplicateProductExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDuplicateProductExists);
            }
            if ((this.onDuplicateProductExistsCompletedDelegate == null)) {
                this.onDuplicateProductExistsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDuplicateProductExistsCompleted);
            }
            // The array holds the arguments in the order the begin step reads them back. userState
            // travels untouched to the completed event so a caller can match a reply to its
            // request.
            base.InvokeAsync(this.onBeginDuplicateProductExistsDelegate,
                    new object[] {
                        product}, this.onEndDuplicateProductExistsDelegate, this.onDuplicateProductExistsCompletedDelegate, userState);
        }

        /// <summary>
        /// Explicit interface implementation that passes straight to the channel proxy.
        /// EditorBrowsable(Advanced) hides it from IntelliSense under default settings, steering
        /// callers to the event-based SetProductDefinitionFilesAsync.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetProductDefinitionFiles(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProductDefinitionFiles(product, files, callback, asyncState);
        }

        /// <summary>
        /// Must be given the IAsyncResult returned by the matching Begin call. Faults from the
        /// service surface here, and ClientBase turns them into the event's Error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetProductDefinitionFiles(System.IAsyncResult result) {
            base.Channel.EndSetProductDefinitionFiles(result);
        }

        /// <summary>
        /// Begin step for InvokeAsync: unpacks inValues by position, product at index 0 and files
        /// at index 1, and must mirror the array built in SetProductDefinitionFilesAsync. Swapping
        /// the order fails with an InvalidCastException because the two slots have different types.
        /// </summary>
        private System.IAsyncResult OnBeginSetProductDefinitionFiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Product product = ((Product)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<FileInfo> files = ((System.Collections.ObjectModel.ObservableCollection<FileInfo>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetProductDefinitionFiles(product, files, callback, asyncState);
        }

        /// <summary>
        /// The operation has no return value, so the end step returns null rather than an array.
        /// The completed event therefore uses plain AsyncCompletedEventArgs with no result to read.
        /// </summary>
        private object[] OnEndSetProductDefinitionFiles(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetProductDefinitionFiles(result);
            return null;
        }

        /// <summary>
        /// Raises SetProductDefinitionFilesCompleted on the captured synchronization context;
        /// subscribers learn of success only by Error being null.
        /// </summary>
        private void OnSetProductDefinitionFilesCompleted(object state) {
            if ((this.SetProductDefinitionFilesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Only error, cancellation flag and user state are forwarded; e.Results is ignored
                // because the end step produced none.
                this.SetProductDefinitionFilesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload without userState; completions of several concurrent calls cannot be told apart
        /// by UserState.
        /// </summary>
        public void SetProductDefinitionFilesAsync(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files) {
            this.SetProductDefinitionFilesAsync(product, files, null);
        }

        /// <summary>
        /// Sends a product together with its definition file list; the collection object itself is
        /// placed in the argument array, not copied here.
        /// </summary>
        public void SetProductDefinitionFilesAsync(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files, object userState) {
            if ((this.onBeginSetProductDefinitionFilesDelegate == null)) {
                this.onBeginSetProductDefinitionFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetProductDefinitionFiles);
            }
            if ((this.onEndSetProductDefinitionFilesDelegate == null)) {
                this.onEndSetProductDefinitionFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetProductDefinitionFiles);
            }
            if ((this.onSetProductDefinitionFilesCompletedDelegate == null)) {
                this.onSetProductDefinitionFilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetProductDefinitionFilesCompleted);
            }
            // Argument order product then files must match OnBeginSetProductDefinitionFiles.
            base.InvokeAsync(this.onBeginSetProductDefinitionFilesDelegate,
                    new object[] {
                        product,
                        files}, this.onEndSetProductDefinitionFilesDelegate, this.onSetProductDefinitionFilesCompletedDelegate, userState);
        }

        /// <summary>
        /// Same shape as the definition-file pair but forwarding to the channel's usage-file
        /// operation; the two share a signature, so mixing them up compiles without error.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetProductUsageFiles(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProductUsageFiles(product, files, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetProductUsageFiles(System.IAsyncResult result) {
            base.Channel.EndSetProductUsageFiles(result);
        }

        /// <summary>
        /// Reads product from index 0 and files from index 1, matching the array built in
        /// SetProductUsageFilesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetProductUsageFiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Product product = ((Product)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<FileInfo> files = ((System.Collections.ObjectModel.ObservableCollection<FileInfo>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetProductUsageFiles(product, files, callback, asyncState);
        }

        /// <summary>
        /// Void operation: completing the channel call is all that matters, and exceptions raised
        /// here reach subscribers as Error.
        /// </summary>
        private object[] OnEndSetProductUsageFiles(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetProductUsageFiles(result);
            return null;
        }

        /// <summary>
        /// Posted back through ClientBase; does nothing when SetProductUsageFilesCompleted has no
        /// handlers.
        /// </summary>
        private void OnSetProductUsageFilesCompleted(object state) {
            if ((this.SetProductUsageFilesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetProductUsageFilesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Delegates to the full overload with userState set to null.
        /// </summary>
        public void SetProductUsageFilesAsync(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files) {
            this.SetProductUsageFilesAsync(product, files, null);
        }

        /// <summary>
        /// Caches its own three delegates, separate from the definition-file ones, so each
        /// operation keeps its own begin, end and completion wiring.
        /// </summary>
        public void SetProductUsageFilesAsync(Product product, System.Collections.ObjectModel.ObservableCollection<FileInfo> files, object userState) {
            if ((this.onBeginSetProductUsageFilesDelegate == null)) {
                this.onBeginSetProductUsageFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetProductUsageFiles);
            }
            if ((this.onEndSetProductUsageFilesDelegate == null)) {
                this.onEndSetProductUsageFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetProductUsageFiles);
            }
            if ((this.onSetProductUsageFilesCompletedDelegate == null)) {
                this.onSetProductUsageFilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetProductUsageFilesCompleted);
            }
            // InvokeAsync returns before the service replies; completion arrives via the event.
            base.InvokeAsync(this.onBeginSetProductUsageFilesDelegate,
                    new object[] {
                        product,
                        files}, this.onEndSetProductUsageFilesDelegate, this.onSetProductUsageFilesCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the delete request for a product to the channel unchanged; only the Product
        /// object is sent.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteCustomProduct(Product product, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteCustomProduct(product, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteCustomProduct(System.IAsyncResult result) {
            base.Channel.EndDeleteCustomProduct(result);
        }

        /// <summary>
        /// Single-argument operation: the product is read from index 0 of inValues.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteCustomProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Product product = ((Product)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDeleteCustomProduct(product, callback, asyncState);
        }

        /// <summary>
        /// Returns null because the delete operation yields no value; only success or Error is
        /// reported.
        /// </summary>
        private object[] OnEndDeleteCustomProduct(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteCustomProduct(result);
            return null;
        }

        /// <summary>
        /// Raises DeleteCustomProductCompleted with AsyncCompletedEventArgs; a handler should check
        /// Error before treating the delete as done.
        /// </summary>
        private void OnDeleteCustomProductCompleted(object state) {
            if ((this.DeleteCustomProductCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteCustomProductCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the delete with no user state attached.
        /// </summary>
        public void DeleteCustomProductAsync(Product product) {
            this.DeleteCustomProductAsync(product, null);
        }

        /// <summary>
        /// Lazily builds and then reuses the delete operation's delegate set before handing the
        /// call to ClientBase.
        /// </summary>
        public void DeleteCustomProductAsync(Product product, object userState) {
            if ((this.onBeginDeleteCustomProductDelegate == null)) {
                this.onBeginDeleteCustomProductDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteCustomProduct);
            }
            if ((this.onEndDeleteCustomProductDelegate == null)) {
                this.onEndDeleteCustomProductDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteCustomProduct);
            }
            if ((this.onDeleteCustomProductCompletedDelegate == null)) {
                this.onDeleteCustomProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteCustomProductCompleted);
            }
            // The product is the sole element of the argument array and the only input the begin
            // step reads.
            base.InvokeAsync(this.onBeginDeleteCustomProductDelegate,
                    new object[] {
                        product}, this.onEndDeleteCustomProductDelegate, this.onDeleteCustomProductCompletedDelegate, userState);
        }

        /// <summary>
        /// Queries by the integer productIdn rather than by a Product object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetLicensesAssociatedWithProduct(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesAssociatedWithProduct(productIdn, callback, asyncState);
        }

        /// <summary>
        /// Returns the service's collection of LicenseSummaryDetail items as an
        /// ObservableCollection.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> IAdministrationService.EndGetLicensesAssociatedWithProduct(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesAssociatedWithProduct(result);
        }

        /// <summary>
        /// Unboxes index 0 with an int cast, which succeeds only because
        /// GetLicensesAssociatedWithProductAsync boxes an int. A boxed value of another numeric
        /// type would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetLicensesAssociatedWithProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetLicensesAssociatedWithProduct(productIdn, callback, asyncState);
        }

        /// <summary>
        /// Wraps the licence collection as element 0 of the results array passed to
        /// GetLicensesAssociatedWithProductCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetLicensesAssociatedWithProduct(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<LicenseSummaryDetail> retVal = ((IAdministrationService)(this)).EndGetLicensesAssociatedWithProduct(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Uses the typed args class so handlers receive the licence collection along with error
        /// and user state.
        /// </summary>
        private void OnGetLicensesAssociatedWithProductCompleted(object state) {
            if ((this.GetLicensesAssociatedWithProductCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesAssociatedWithProductCompleted(this, new GetLicensesAssociatedWithProductCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the licence lookup with no user state.
        /// </summary>
        public void GetLicensesAssociatedWithProductAsync(int productIdn) {
            this.GetLicensesAssociatedWithProductAsync(productIdn, null);
        }

        /// <summary>
        /// Caches the delegates for the licence lookup, then dispatches it through
        /// ClientBase.InvokeAsync.
        /// </summary>
        public void GetLicensesAssociatedWithProductAsync(int productIdn, object userState) {
            if ((this.onBeginGetLicensesAssociatedWithProductDelegate == null)) {
                this.onBeginGetLicensesAssociatedWithProductDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetLicensesAssociatedWithProduct);
            }
            if ((this.onEndGetLicensesAssociatedWithProductDelegate == null)) {
                this.onEndGetLicensesAssociatedWithProductDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetLicensesAssociatedWithProduct);
            }
            if ((this.onGetLicensesAssociatedWithProductCompletedDelegate == null)) {
                this.onGetLicensesAssociatedWithProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesAssociatedWithProductCompleted);
            }
            // productIdn is boxed into the argument array here and unboxed again in
            // OnBeginGetLicensesAssociatedWithProduct.
            base.InvokeAsync(this.onBeginGetLicensesAssociatedWithProductDelegate,
                    new object[] {
                        productIdn}, this.onEndGetLicensesAssociatedWithProductDelegate, this.onGetLicensesAssociatedWithProductCompletedDelegate, userState);
        }

        /// <summary>
        /// Applies one ProductAction to an explicit list of product ids; the list and the action
        /// are both sent to the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetProductAction(System.Collections.ObjectModel.ObservableCollection<int> productIds, ProductAction productAction, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProductAction(productIds, productAction, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetProductAction(System.IAsyncResult result) {
            base.Channel.EndSetProductAction(result);
        }

        /// <summary>
        /// Index 0 is the id collection and index 1 the ProductAction, in the order
        /// SetProductActionAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginSetProductAction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<int> productIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[0]));
            ProductAction productAction = ((ProductAction)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetProductAction(productIds, productAction, callback, asyncState);
        }

        /// <summary>
        /// No value comes back; the end step only completes the call so any fault is raised.
        /// </summary>
        private object[] OnEndSetProductAction(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetProductAction(result);
            return null;
        }

        /// <summary>
        /// Reports the outcome of the id-list action through SetProductActionCompleted.
        /// </summary>
        private void OnSetProductActionCompleted(object state) {
            if ((this.SetProductActionCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetProductActionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// userState-free overload that forwards null.
        /// </summary>
        public void SetProductActionAsync(System.Collections.ObjectModel.ObservableCollection<int> productIds, ProductAction productAction) {
            this.SetProductActionAsync(productIds, productAction, null);
        }

        /// <summary>
        /// Caches the action operation's delegates and dispatches the call; the id collection is
        /// passed as is.
        /// </summary>
        public void SetProductActionAsync(System.Collections.ObjectModel.ObservableCollection<int> productIds, ProductAction productAction, object userState) {
            if ((this.onBeginSetProductActionDelegate == null)) {
                this.onBeginSetProductActionDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetProductAction);
            }
            if ((this.onEndSetProductActionDelegate == null)) {
                this.onEndSetProductActionDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetProductAction);
            }
            if ((this.onSetProductActionCompletedDelegate == null)) {
                this.onSetProductActionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetProductActionCompleted);
            }
            // The order of productIds then productAction must match the indices read in
            // OnBeginSetProductAction.
            base.InvokeAsync(this.onBeginSetProductActionDelegate,
                    new object[] {
                        productIds,
                        productAction}, this.onEndSetProductActionDelegate, this.onSetProductActionCompletedDelegate, userState);
        }

        /// <summary>
        /// Variant of the product-action call that picks targets with an InventoryFilter instead of
        /// an id list.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetProductActionByFilter(InventoryFilter inventoryFilter, ProductAction productAction, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetProductActionByFilter(inventoryFilter, productAction, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetProductActionByFilter(System.IAsyncResult result) {
            base.Channel.EndSetProductActionByFilter(result);
        }

        /// <summary>
        /// inventoryFilter is read from index 0 and productAction from index 1; the two types
        /// differ, so a misordered array fails at the cast.
        /// </summary>
        private System.IAsyncResult OnBeginSetProductActionByFilter(object[] inValues, System.AsyncCallback callback, object asyncState) {
            InventoryFilter inventoryFilter = ((InventoryFilter)(inValues[0]));
            ProductAction productAction = ((ProductAction)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetProductActionByFilter(inventoryFilter, productAction, callback, asyncState);
        }

        /// <summary>
        /// Void end step; the filter-based action reports only success or Error.
        /// </summary>
        private object[] OnEndSetProductActionByFilter(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetProductActionByFilter(result);
            return null;
        }

        /// <summary>
        /// Raises SetProductActionByFilterCompleted with plain AsyncCompletedEventArgs.
        /// </summary>
        private void OnSetProductActionByFilterCompleted(object state) {
            if ((this.SetProductActionByFilterCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetProductActionByFilterCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Forwards to the full overload with a null userState.
        /// </summary>
        public void SetProductActionByFilterAsync(InventoryFilter inventoryFilter, ProductAction productAction) {
            this.SetProductActionByFilterAsync(inventoryFilter, productAction, null);
        }

        /// <summary>
        /// Uses its own delegate fields, distinct from those of SetProductActionAsync, though both
        /// end up with the same kind of void completion.
        /// </summary>
        public void SetProductActionByFilterAsync(InventoryFilter inventoryFilter, ProductAction productAction, object userState) {
            if ((this.onBeginSetProductActionByFilterDelegate == null)) {
                this.onBeginSetProductActionByFilterDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetProductActionByFilter);
            }
            if ((this.onEndSetProductActionByFilterDelegate == null)) {
                this.onEndSetProductActionByFilterDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetProductActionByFilter);
            }
            if ((this.onSetProductActionByFilterCompletedDelegate == null)) {
                this.onSetProductActionByFilterCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetProductActionByFilterCompleted);
            }
            // Packs the filter before the action, matching the begin step.
            base.InvokeAsync(this.onBeginSetProductActionByFilterDelegate,
                    new object[] {
                        inventoryFilter,
                        productAction}, this.onEndSetProductActionByFilterDelegate, this.onSetProductActionByFilterCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes two ProductAction values, currentAction and newAction, and passes both to the
        /// channel in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetAllProductAction(ProductAction currentAction, ProductAction newAction, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetAllProductAction(currentAction, newAction, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetAllProductAction(System.IAsyncResult result) {
            base.Channel.EndSetAllProductAction(result);
        }

        /// <summary>
        /// Both slots hold ProductAction, so a swapped argument array would cast without error and
        /// quietly send the values reversed; the order here and in SetAllProductActionAsync must
        /// agree.
        /// </summary>
        private System.IAsyncResult OnBeginSetAllProductAction(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductAction currentAction = ((ProductAction)(inValues[0]));
            ProductAction newAction = ((ProductAction)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetAllProductAction(currentAction, newAction, callback, asyncState);
        }

        /// <summary>
        /// No return value; null results mean the event carries no payload.
        /// </summary>
        private object[] OnEndSetAllProductAction(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetAllProductAction(result);
            return null;
        }

        /// <summary>
        /// Raises SetAllProductActionCompleted once the service call ends or fails.
        /// </summary>
        private void OnSetAllProductActionCompleted(object state) {
            if ((this.SetAllProductActionCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetAllProductActionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the call without user state.
        /// </summary>
        public void SetAllProductActionAsync(ProductAction currentAction, ProductAction newAction) {
            this.SetAllProductActionAsync(currentAction, newAction, null);
        }

        /// <summary>
        /// Lazily creates this operation's delegate trio, then queues the call through ClientBase.
        /// </summary>
        public void SetAllProductActionAsync(ProductAction currentAction, ProductAction newAction, object userState) {
            if ((this.onBeginSetAllProductActionDelegate == null)) {
                this.onBeginSetAllProductActionDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetAllProductAction);
            }
            if ((this.onEndSetAllProductActionDelegate == null)) {
                this.onEndSetAllProductActionDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetAllProductAction);
            }
            if ((this.onSetAllProductActionCompletedDelegate == null)) {
                this.onSetAllProductActionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAllProductActionCompleted);
            }
            // currentAction goes first and newAction second, as OnBeginSetAllProductAction
            // expects.
            base.InvokeAsync(this.onBeginSetAllProductActionDelegate,
                    new object[] {
                        currentAction,
                        newAction}, this.onEndSetAllProductActionDelegate, this.onSetAllProductActionCompletedDelegate, userState);
        }

        /// <summary>
        /// Passes the search text nameToSearchOn to the channel; the result is a collection of
        /// FileInfo.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetFiles(string nameToSearchOn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFiles(nameToSearchOn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<FileInfo> IAdministrationService.EndGetFiles(System.IAsyncResult result) {
            return base.Channel.EndGetFiles(result);
        }

        /// <summary>
        /// A string cast accepts null, so a null search text passes through to the channel
        /// unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginGetFiles(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameToSearchOn = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetFiles(nameToSearchOn, callback, asyncState);
        }

        /// <summary>
        /// The file collection becomes element 0 of the results array given to
        /// GetFilesCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetFiles(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<FileInfo> retVal = ((IAdministrationService)(this)).EndGetFiles(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetFilesCompleted with the typed args carrying the returned files.
        /// </summary>
        private void OnGetFilesCompleted(object state) {
            if ((this.GetFilesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetFilesCompleted(this, new GetFilesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the file search with no user state.
        /// </summary>
        public void GetFilesAsync(string nameToSearchOn) {
            this.GetFilesAsync(nameToSearchOn, null);
        }

        /// <summary>
        /// Caches the delegates for the file search and dispatches it asynchronously.
        /// </summary>
        public void GetFilesAsync(string nameToSearchOn, object userState) {
            if ((this.onBeginGetFilesDelegate == null)) {
                this.onBeginGetFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetFiles);
            }
            if ((this.onEndGetFilesDelegate == null)) {
                this.onEndGetFilesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetFiles);
            }
            if ((this.onGetFilesCompletedDelegate == null)) {
                this.onGetFilesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetFilesCompleted);
            }
            // The search text is the sole argument in the array.
            base.InvokeAsync(this.onBeginGetFilesDelegate,
                    new object[] {
                        nameToSearchOn}, this.onEndGetFilesDelegate, this.onGetFilesCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends a product together with a collection of URL strings to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetWebProductUrls(Product product, System.Collections.ObjectModel.ObservableCollection<string> urls, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSetWebProductUrls(product, urls, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetWebProductUrls(System.IAsyncResult result) {
            base.Channel.EndSetWebProductUrls(result);
        }

        /// <summary>
        /// Product at index 0 and URL collection at index 1, matching SetWebProductUrlsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSetWebProductUrls(object[] inValues, System.AsyncCallback callback, object asyncState) {
            Product product = ((Product)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<string> urls = ((System.Collections.ObjectModel.ObservableCollection<string>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSetWebProductUrls(product, urls, callback, asyncState);
        }

        /// <summary>
        /// Void operation; returns null so the completion has no results.
        /// </summary>
        private object[] OnEndSetWebProductUrls(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetWebProductUrls(result);
            return null;
        }

        /// <summary>
        /// Raises SetWebProductUrlsCompleted; subscribers inspect Error to detect failure.
        /// </summary>
        private void OnSetWebProductUrlsCompleted(object state) {
            if ((this.SetWebProductUrlsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SetWebProductUrlsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Overload that supplies a null userState.
        /// </summary>
        public void SetWebProductUrlsAsync(Product product, System.Collections.ObjectModel.ObservableCollection<string> urls) {
            this.SetWebProductUrlsAsync(product, urls, null);
        }

        /// <summary>
        /// Builds or reuses this operation's delegates, then starts the call.
        /// </summary>
        public void SetWebProductUrlsAsync(Product product, System.Collections.ObjectModel.ObservableCollection<string> urls, object userState) {
            if ((this.onBeginSetWebProductUrlsDelegate == null)) {
                this.onBeginSetWebProductUrlsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSetWebProductUrls);
            }
            if ((this.onEndSetWebProductUrlsDelegate == null)) {
                this.onEndSetWebProductUrlsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSetWebProductUrls);
            }
            if ((this.onSetWebProductUrlsCompletedDelegate == null)) {
                this.onSetWebProductUrlsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetWebProductUrlsCompleted);
            }
            // product then urls, in the order the begin step reads them.
            base.InvokeAsync(this.onBeginSetWebProductUrlsDelegate,
                    new object[] {
                        product,
                        urls}, this.onEndSetWebProductUrlsDelegate, this.onSetWebProductUrlsCompletedDelegate, userState);
        }

        /// <summary>
        /// Reads URLs by integer productIdn, the counterpart to SetWebProductUrls, which takes a
        /// whole Product.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetWebProductUrls(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetWebProductUrls(productIdn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<string> IAdministrationService.EndGetWebProductUrls(System.IAsyncResult result) {
            return base.Channel.EndGetWebProductUrls(result);
        }

        /// <summary>
        /// Unboxes the id from index 0; the value must have been boxed as an int, as
        /// GetWebProductUrlsAsync does.
        /// </summary>
        private System.IAsyncResult OnBeginGetWebProductUrls(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetWebProductUrls(productIdn, callback, asyncState);
        }

        /// <summary>
        /// Places the URL collection at index 0 of the results array for
        /// GetWebProductUrlsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetWebProductUrls(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<string> retVal = ((IAdministrationService)(this)).EndGetWebProductUrls(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises GetWebProductUrlsCompleted with the typed args holding the URL list.
        /// </summary>
        private void OnGetWebProductUrlsCompleted(object state) {
            if ((this.GetWebProductUrlsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetWebProductUrlsCompleted(this, new GetWebProductUrlsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <summary>
        /// Starts the URL lookup with no user state.
        /// </summary>
        public void GetWebProductUrlsAsync(int productIdn) {
            this.GetWebProductUrlsAsync(productIdn, null);
        }

        /// <summary>
        /// Caches the lookup's delegates and dispatches the request.
        /// </summary>
        public void GetWebProductUrlsAsync(int productIdn, object userState) {
            if ((this.onBeginGetWebProductUrlsDelegate == null)) {
                this.onBeginGetWebProductUrlsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetWebProductUrls);
            }
            if ((this.onEndGetWebProductUrlsDelegate == null)) {
                this.onEndGetWebProductUrlsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetWebProductUrls);
            }
            if ((this.onGetWebProductUrlsCompletedDelegate == null)) {
                this.onGetWebProductUrlsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetWebProductUrlsCompleted);
            }
            // productIdn is boxed into a one-element argument array.
            base.InvokeAsync(this.onBeginGetWebProductUrlsDelegate,
                    new object[] {
                        productIdn}, this.onEndGetWebProductUrlsDelegate, this.onGetWebProductUrlsCompletedDelegate, userState);
        }

        /// <summary>
        /// Sends a ProductReclamationSettings object to the channel and, unlike the void setters,
        /// expects a ProductReclamationSettings back.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveReclamationTemplate(ProductReclamationSettings template, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveReclamationTemplate(template, callback, asyncState);
        }

        /// <summary>
        /// Returns the ProductReclamationSettings produced by the service call, as handed back by
        /// the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductReclamationSettings IAdministrationService.EndSaveReclamationTemplate(System.IAsyncResult result) {
            return base.Channel.EndSaveReclamationTemplate(result);
        }

        /// <summary>
        /// Reads the template from index 0 of inValues before calling the explicit Begin member.
        /// </summary>
        private System.IAsyncResult OnBeginSaveReclamationTemplate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductReclamationSettings template = ((ProductReclamationSettings)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSaveReclamationTemplate(template, callback, asyncState);
        }

        /// <summary>
        /// Wraps the returned settings as element 0 of the results array that ClientBase stores in
        /// InvokeAsyncCompletedEventArgs.Results.
        /// </summary>
        private object[] OnEndSaveReclamationTemplate(System.IAsyncResult result) {
            ProductReclamationSettings retVal = ((IAdministrationService)(this)).EndSaveReclamationTemplate(result);
            return new object[] {
                    retVal};
        }
    }
}
