/*
 * Exposes the administration service's computer-group, custom-group and query operations as
 * event-based asynchronous calls built on the WCF ClientBase machinery. Each full ...Async
 * overload shown here creates three delegates on first use and caches them in instance fields. It
 * then hands them to ClientBase.InvokeAsync along with a positional object array of arguments.
 * InvokeAsync runs the OnBegin handler, which unpacks the array by index and calls the explicit
 * interface Begin method that forwards to the channel. When the call finishes, the OnEnd handler
 * calls the matching End method and wraps any result in an array, and the completion handler
 * raises the operation's Completed event with typed arguments only if someone has subscribed.
 */
#pragma warning disable 1591

namespace SAM.Client.UI.AdministrationService {
    
    
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
        /// <summary>
        /// Starts a paged fetch of computer groups without blocking; the result arrives through the
        /// completion handler wired here, not as a return value. startIindex and itemCount are
        /// packed into the argument array in that order, and the begin handler reads them back by
        /// position. Because both are ints, swapping them on one side alone would silently exchange
        /// the paging values rather than fail. userState is passed through untouched to the
        /// completed event's arguments, so a caller can tell overlapping requests apart.
        /// </summary>
        public void GetComputerGroupsPagedAsync(int startIindex, int itemCount, object userState) {
            // Each delegate is created only when its field is still null, so later calls on the
            // same client reuse the cached instances instead of allocating new ones every time.
            if ((this.onBeginGetComputerGroupsPagedDelegate == null)) {
                this.onBeginGetComputerGroupsPagedDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroupsPaged);
            }
            if ((this.onEndGetComputerGroupsPagedDelegate == null)) {
                this.onEndGetComputerGroupsPagedDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroupsPaged);
            }
            if ((this.onGetComputerGroupsPagedCompletedDelegate == null)) {
                // SendOrPostCallback is the shape ClientBase uses to post completion through the
                // synchronization context captured when InvokeAsync starts. This is what lets a UI
                // handler touch controls directly from the completed event.
                this.onGetComputerGroupsPagedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsPagedCompleted);
            }
            // InvokeAsync calls the begin delegate with this array and calls the end delegate once
            // the channel completes. It then posts the completed delegate with the End results, or
            // with the exception End threw.
            base.InvokeAsync(this.onBeginGetComputerGroupsPagedDelegate, new object[] {
                        startIindex,
                        itemCount}, this.onEndGetComputerGroupsPagedDelegate, this.onGetComputerGroupsPagedCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The attribute hides this from IntelliSense, and because it is an explicit implementation
        /// it can only be reached through an IAdministrationService reference. It passes straight
        /// to the channel proxy, so callback and asyncState follow the standard Begin/End contract.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetComputerGroupsPagedByName(string nameFilter, int startIindex, int itemCount, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetComputerGroupsPagedByName(nameFilter, startIindex, itemCount, callback, asyncState);
        }
        
        /// <summary>
        /// Must be given the IAsyncResult returned by the matching Begin call; a fault raised by
        /// the service surfaces here as an exception rather than in Begin.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> IAdministrationService.EndGetComputerGroupsPagedByName(System.IAsyncResult result) {
            return base.Channel.EndGetComputerGroupsPagedByName(result);
        }
        
        /// <summary>
        /// inValues is the array built in GetComputerGroupsPagedByNameAsync: index 0 is nameFilter,
        /// 1 is startIindex and 2 is itemCount. If a string were moved into an int slot, the
        /// unboxing cast would throw InvalidCastException. Swapping only the two ints would pass
        /// without error but send the wrong page window.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroupsPagedByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            int startIindex = ((int)(inValues[1]));
            int itemCount = ((int)(inValues[2]));
            // The interface cast is required because the Begin method is implemented explicitly
            // and cannot be called on this by name.
            return ((IAdministrationService)(this)).BeginGetComputerGroupsPagedByName(nameFilter, startIindex, itemCount, callback, asyncState);
        }
        
        /// <summary>
        /// ClientBase expects the End handler to return an object array. The collection goes into
        /// slot 0, which the completion handler later sees as the first element of e.Results.
        /// </summary>
        private object[] OnEndGetComputerGroupsPagedByName(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> retVal = ((IAdministrationService)(this)).EndGetComputerGroupsPagedByName(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// state is the InvokeAsyncCompletedEventArgs that ClientBase posts. When no handler is
        /// subscribed, the result is simply dropped without being unpacked.
        /// </summary>
        private void OnGetComputerGroupsPagedByNameCompleted(object state) {
            if ((this.GetComputerGroupsPagedByNameCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Results, Error, Cancelled and UserState are copied into the typed arguments.
                // When End threw, Error holds the exception and Results is null, so handlers
                // should check Error before reading the collection.
                this.GetComputerGroupsPagedByNameCompleted(this, new GetComputerGroupsPagedByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that sends a null userState. That is fine for a single request, but
        /// overlapping requests then cannot be told apart in the handler.
        /// </summary>
        public void GetComputerGroupsPagedByNameAsync(string nameFilter, int startIindex, int itemCount) {
            this.GetComputerGroupsPagedByNameAsync(nameFilter, startIindex, itemCount, null);
        }
        
        /// <summary>
        /// The argument order packed below must mirror the indices read in
        /// OnBeginGetComputerGroupsPagedByName.
        /// </summary>
        public void GetComputerGroupsPagedByNameAsync(string nameFilter, int startIindex, int itemCount, object userState) {
            if ((this.onBeginGetComputerGroupsPagedByNameDelegate == null)) {
                this.onBeginGetComputerGroupsPagedByNameDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroupsPagedByName);
            }
            if ((this.onEndGetComputerGroupsPagedByNameDelegate == null)) {
                this.onEndGetComputerGroupsPagedByNameDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroupsPagedByName);
            }
            if ((this.onGetComputerGroupsPagedByNameCompletedDelegate == null)) {
                this.onGetComputerGroupsPagedByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsPagedByNameCompleted);
            }
            // Worked example: calling with ("lab", 0, 25) builds {"lab", 0, 25}.
            // OnBeginGetComputerGroupsPagedByName then reads "lab" from slot 0, 0 from slot 1 and
            // 25 from slot 2.
            base.InvokeAsync(this.onBeginGetComputerGroupsPagedByNameDelegate, new object[] {
                        nameFilter,
                        startIindex,
                        itemCount}, this.onEndGetComputerGroupsPagedByNameDelegate, this.onGetComputerGroupsPagedByNameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the name check to the channel; the caller's callback fires when either the
        /// reply or a fault arrives.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginComputerGroupNameExists(string name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginComputerGroupNameExists(name, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the service's boolean answer, which OnEndComputerGroupNameExists boxes into the
        /// results array.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndComputerGroupNameExists(System.IAsyncResult result) {
            return base.Channel.EndComputerGroupNameExists(result);
        }
        
        /// <summary>
        /// Only one input travels in the array, so slot 0 holds the name packed by
        /// ComputerGroupNameExistsAsync. A null name passes through the string cast unchanged and
        /// is sent as is.
        /// </summary>
        private System.IAsyncResult OnBeginComputerGroupNameExists(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginComputerGroupNameExists(name, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into a one-element array. A completed handler therefore gets a true or
        /// false answer only when Error is null.
        /// </summary>
        private object[] OnEndComputerGroupNameExists(System.IAsyncResult result) {
            bool retVal = ((IAdministrationService)(this)).EndComputerGroupNameExists(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// The cast on state relies on this method being wired only as the completion callback of
        /// ComputerGroupNameExistsAsync, where ClientBase always supplies
        /// InvokeAsyncCompletedEventArgs.
        /// </summary>
        private void OnComputerGroupNameExistsCompleted(object state) {
            if ((this.ComputerGroupNameExistsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.ComputerGroupNameExistsCompleted(this, new ComputerGroupNameExistsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Sends a null userState to the full overload.
        /// </summary>
        public void ComputerGroupNameExistsAsync(string name) {
            this.ComputerGroupNameExistsAsync(name, null);
        }
        
        /// <summary>
        /// Several name checks can be in flight at once, and each one reports through the same
        /// ComputerGroupNameExistsCompleted event. Passing a distinct userState is the only way to
        /// match each answer to its request.
        /// </summary>
        public void ComputerGroupNameExistsAsync(string name, object userState) {
            if ((this.onBeginComputerGroupNameExistsDelegate == null)) {
                this.onBeginComputerGroupNameExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginComputerGroupNameExists);
            }
            if ((this.onEndComputerGroupNameExistsDelegate == null)) {
                this.onEndComputerGroupNameExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndComputerGroupNameExists);
            }
            if ((this.onComputerGroupNameExistsCompletedDelegate == null)) {
                this.onComputerGroupNameExistsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnComputerGroupNameExistsCompleted);
            }
            base.InvokeAsync(this.onBeginComputerGroupNameExistsDelegate, new object[] {
                        name}, this.onEndComputerGroupNameExistsDelegate, this.onComputerGroupNameExistsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the whole ComputerGroupSummary object to the channel, so whatever the caller has
        /// set on it is what gets serialized for the save.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        /// <summary>
        /// Has no return value, but it must still be called to finish the call and to raise any
        /// service fault as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSaveComputerGroup(System.IAsyncResult result) {
            base.Channel.EndSaveComputerGroup(result);
        }
        
        /// <summary>
        /// Slot 0 is the summary packed by SaveComputerGroupAsync. The cast is a reference
        /// conversion, so a null summary passes through to the channel unchanged.
        /// </summary>
        private System.IAsyncResult OnBeginSaveComputerGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary = ((SAM.Client.UI.AdministrationService.ComputerGroupSummary)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSaveComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null instead of an array because the operation has no result.
        /// OnSaveComputerGroupCompleted never reads Results, so nothing depends on an array here.
        /// </summary>
        private object[] OnEndSaveComputerGroup(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSaveComputerGroup(result);
            return null;
        }
        
        /// <summary>
        /// Raises plain AsyncCompletedEventArgs because there is no payload. Success is signalled
        /// only by Error being null and Cancelled being false.
        /// </summary>
        private void OnSaveComputerGroupCompleted(object state) {
            if ((this.SaveComputerGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveComputerGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the save call.
        /// </summary>
        public void SaveComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary) {
            this.SaveComputerGroupAsync(computerGroupSummary, null);
        }
        
        /// <summary>
        /// The same three-delegate wiring as the other operations, applied to the save.
        /// </summary>
        public void SaveComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, object userState) {
            if ((this.onBeginSaveComputerGroupDelegate == null)) {
                this.onBeginSaveComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveComputerGroup);
            }
            if ((this.onEndSaveComputerGroupDelegate == null)) {
                this.onEndSaveComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveComputerGroup);
            }
            if ((this.onSaveComputerGroupCompletedDelegate == null)) {
                this.onSaveComputerGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveComputerGroupCompleted);
            }
            // A single-element array, matching the single slot read by OnBeginSaveComputerGroup.
            base.InvokeAsync(this.onBeginSaveComputerGroupDelegate, new object[] {
                        computerGroupSummary}, this.onEndSaveComputerGroupDelegate, this.onSaveComputerGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Identifies the group to delete by passing the full summary object rather than a key,
        /// mirroring the save call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        /// <summary>
        /// Calling End completes the delete; without it, a service fault would never reach the
        /// caller.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteComputerGroup(System.IAsyncResult result) {
            base.Channel.EndDeleteComputerGroup(result);
        }
        
        /// <summary>
        /// Reads the one summary packed by DeleteComputerGroupAsync from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteComputerGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary = ((SAM.Client.UI.AdministrationService.ComputerGroupSummary)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDeleteComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        /// <summary>
        /// Returns null because delete produces no result. OnDeleteComputerGroupCompleted builds
        /// its arguments without Results, so this is consistent.
        /// </summary>
        private object[] OnEndDeleteComputerGroup(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteComputerGroup(result);
            return null;
        }
        
        /// <summary>
        /// Unlike the query operations, this handler needs no typed arguments class. Plain
        /// AsyncCompletedEventArgs carries the error, cancellation flag and user state.
        /// </summary>
        private void OnDeleteComputerGroupCompleted(object state) {
            if ((this.DeleteComputerGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteComputerGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the delete call.
        /// </summary>
        public void DeleteComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary) {
            this.DeleteComputerGroupAsync(computerGroupSummary, null);
        }
        
        /// <summary>
        /// Creates the delete delegates on first use and starts the call. The outcome is known only
        /// when DeleteComputerGroupCompleted fires.
        /// </summary>
        public void DeleteComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, object userState) {
            if ((this.onBeginDeleteComputerGroupDelegate == null)) {
                this.onBeginDeleteComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteComputerGroup);
            }
            if ((this.onEndDeleteComputerGroupDelegate == null)) {
                this.onEndDeleteComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteComputerGroup);
            }
            if ((this.onDeleteComputerGroupCompletedDelegate == null)) {
                this.onDeleteComputerGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteComputerGroupCompleted);
            }
            // The array holds only the summary; OnBeginDeleteComputerGroup expects exactly that at
            // index 0.
            base.InvokeAsync(this.onBeginDeleteComputerGroupDelegate, new object[] {
                        computerGroupSummary}, this.onEndDeleteComputerGroupDelegate, this.onDeleteComputerGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Asks the channel for the licenses linked to the given group summary.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetLicensesAssociatedWithComputerGroup(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLicensesAssociatedWithComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> IAdministrationService.EndGetLicensesAssociatedWithComputerGroup(System.IAsyncResult result) {
            return base.Channel.EndGetLicensesAssociatedWithComputerGroup(result);
        }
        
        /// <summary>
        /// Slot 0 carries the group summary packed by GetLicensesAssociatedWithComputerGroupAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetLicensesAssociatedWithComputerGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary = ((SAM.Client.UI.AdministrationService.ComputerGroupSummary)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetLicensesAssociatedWithComputerGroup(computerGroupSummary, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the license collection in a one-element array; it reaches the handler as the first
        /// element of e.Results.
        /// </summary>
        private object[] OnEndGetLicensesAssociatedWithComputerGroup(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.LicenseSummaryDetail> retVal = ((IAdministrationService)(this)).EndGetLicensesAssociatedWithComputerGroup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Builds GetLicensesAssociatedWithComputerGroupCompletedEventArgs from the posted state,
        /// but only when a handler is attached.
        /// </summary>
        private void OnGetLicensesAssociatedWithComputerGroupCompleted(object state) {
            if ((this.GetLicensesAssociatedWithComputerGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLicensesAssociatedWithComputerGroupCompleted(this, new GetLicensesAssociatedWithComputerGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the license lookup.
        /// </summary>
        public void GetLicensesAssociatedWithComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary) {
            this.GetLicensesAssociatedWithComputerGroupAsync(computerGroupSummary, null);
        }
        
        /// <summary>
        /// Wires the license lookup's delegates on first use and then starts the call.
        /// </summary>
        public void GetLicensesAssociatedWithComputerGroupAsync(SAM.Client.UI.AdministrationService.ComputerGroupSummary computerGroupSummary, object userState) {
            if ((this.onBeginGetLicensesAssociatedWithComputerGroupDelegate == null)) {
                this.onBeginGetLicensesAssociatedWithComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetLicensesAssociatedWithComputerGroup);
            }
            if ((this.onEndGetLicensesAssociatedWithComputerGroupDelegate == null)) {
                this.onEndGetLicensesAssociatedWithComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetLicensesAssociatedWithComputerGroup);
            }
            if ((this.onGetLicensesAssociatedWithComputerGroupCompletedDelegate == null)) {
                this.onGetLicensesAssociatedWithComputerGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLicensesAssociatedWithComputerGroupCompleted);
            }
            base.InvokeAsync(this.onBeginGetLicensesAssociatedWithComputerGroupDelegate, new object[] {
                        computerGroupSummary}, this.onEndGetLicensesAssociatedWithComputerGroupDelegate, this.onGetLicensesAssociatedWithComputerGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Unlike the summary-based operations, this one identifies the group by the integer
        /// computerGroupIdn instead of a ComputerGroupSummary object.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(int computerGroupIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(computerGroupIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Product> IAdministrationService.EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(System.IAsyncResult result) {
            return base.Channel.EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(result);
        }
        
        private System.IAsyncResult OnBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxing requires slot 0 to hold a boxed int, which the packing in
            // GetProductsWithReclamationSettingsAssociatedWithComputerGroupAsync ensures.
            int computerGroupIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup(computerGroupIdn, callback, asyncState);
        }
        
        /// <summary>
        /// The product collection becomes slot 0 of the results array.
        /// </summary>
        private object[] OnEndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Product> retVal = ((IAdministrationService)(this)).EndGetProductsWithReclamationSettingsAssociatedWithComputerGroup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Forwards the posted results to typed arguments when subscribed; otherwise the product
        /// list is dropped.
        /// </summary>
        private void OnGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompleted(object state) {
            if ((this.GetProductsWithReclamationSettingsAssociatedWithComputerGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductsWithReclamationSettingsAssociatedWithComputerGroupCompleted(this, new GetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the product lookup.
        /// </summary>
        public void GetProductsWithReclamationSettingsAssociatedWithComputerGroupAsync(int computerGroupIdn) {
            this.GetProductsWithReclamationSettingsAssociatedWithComputerGroupAsync(computerGroupIdn, null);
        }
        
        /// <summary>
        /// Caches the product-lookup delegates on first use and starts the call with the single
        /// group key.
        /// </summary>
        public void GetProductsWithReclamationSettingsAssociatedWithComputerGroupAsync(int computerGroupIdn, object userState) {
            if ((this.onBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate == null)) {
                this.onBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroup);
            }
            if ((this.onEndGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate == null)) {
                this.onEndGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductsWithReclamationSettingsAssociatedWithComputerGroup);
            }
            if ((this.onGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedDelegate == null)) {
                this.onGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompleted);
            }
            // computerGroupIdn is boxed as the only element of the array.
            base.InvokeAsync(this.onBeginGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate, new object[] {
                        computerGroupIdn}, this.onEndGetProductsWithReclamationSettingsAssociatedWithComputerGroupDelegate, this.onGetProductsWithReclamationSettingsAssociatedWithComputerGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes two inputs, a CustomGroupType and an ownerIdn, and passes both to the channel
        /// unchanged in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetRootCustomGroups(SAM.Client.UI.AdministrationService.CustomGroupType customGroupType, int ownerIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetRootCustomGroups(customGroupType, ownerIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> IAdministrationService.EndGetRootCustomGroups(System.IAsyncResult result) {
            return base.Channel.EndGetRootCustomGroups(result);
        }
        
        /// <summary>
        /// inValues[0] is the CustomGroupType and inValues[1] is ownerIdn, matching the order
        /// packed in GetRootCustomGroupsAsync. Moving the int into slot 0 would make the enum cast
        /// fail at run time.
        /// </summary>
        private System.IAsyncResult OnBeginGetRootCustomGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            SAM.Client.UI.AdministrationService.CustomGroupType customGroupType = ((SAM.Client.UI.AdministrationService.CustomGroupType)(inValues[0]));
            int ownerIdn = ((int)(inValues[1]));
            return ((IAdministrationService)(this)).BeginGetRootCustomGroups(customGroupType, ownerIdn, callback, asyncState);
        }
        
        /// <summary>
        /// The root group collection goes into slot 0 of the results.
        /// </summary>
        private object[] OnEndGetRootCustomGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> retVal = ((IAdministrationService)(this)).EndGetRootCustomGroups(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetRootCustomGroupsCompleted with typed arguments built from the posted state
        /// when a handler exists.
        /// </summary>
        private void OnGetRootCustomGroupsCompleted(object state) {
            if ((this.GetRootCustomGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetRootCustomGroupsCompleted(this, new GetRootCustomGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the root group lookup.
        /// </summary>
        public void GetRootCustomGroupsAsync(SAM.Client.UI.AdministrationService.CustomGroupType customGroupType, int ownerIdn) {
            this.GetRootCustomGroupsAsync(customGroupType, ownerIdn, null);
        }
        
        /// <summary>
        /// Wires the root group delegates on first use and starts the call with the type and owner.
        /// </summary>
        public void GetRootCustomGroupsAsync(SAM.Client.UI.AdministrationService.CustomGroupType customGroupType, int ownerIdn, object userState) {
            if ((this.onBeginGetRootCustomGroupsDelegate == null)) {
                this.onBeginGetRootCustomGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetRootCustomGroups);
            }
            if ((this.onEndGetRootCustomGroupsDelegate == null)) {
                this.onEndGetRootCustomGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetRootCustomGroups);
            }
            if ((this.onGetRootCustomGroupsCompletedDelegate == null)) {
                this.onGetRootCustomGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRootCustomGroupsCompleted);
            }
            // Worked example: GetRootCustomGroupsAsync(t, 7) builds {t, 7}, and the begin handler
            // reads t from slot 0 and 7 from slot 1.
            base.InvokeAsync(this.onBeginGetRootCustomGroupsDelegate, new object[] {
                        customGroupType,
                        ownerIdn}, this.onEndGetRootCustomGroupsDelegate, this.onGetRootCustomGroupsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Fetches the children of one group, identified by parentGroupIdn.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetSubCustomGroups(int parentGroupIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSubCustomGroups(parentGroupIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> IAdministrationService.EndGetSubCustomGroups(System.IAsyncResult result) {
            return base.Channel.EndGetSubCustomGroups(result);
        }
        
        /// <summary>
        /// Reads the boxed parentGroupIdn from the only slot of the array.
        /// </summary>
        private System.IAsyncResult OnBeginGetSubCustomGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int parentGroupIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetSubCustomGroups(parentGroupIdn, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the child group collection in a one-element array.
        /// </summary>
        private object[] OnEndGetSubCustomGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.CustomGroup> retVal = ((IAdministrationService)(this)).EndGetSubCustomGroups(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Passes the child groups on through GetSubCustomGroupsCompletedEventArgs, but only to
        /// subscribers.
        /// </summary>
        private void OnGetSubCustomGroupsCompleted(object state) {
            if ((this.GetSubCustomGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetSubCustomGroupsCompleted(this, new GetSubCustomGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the child group lookup.
        /// </summary>
        public void GetSubCustomGroupsAsync(int parentGroupIdn) {
            this.GetSubCustomGroupsAsync(parentGroupIdn, null);
        }
        
        /// <summary>
        /// Wires the child group delegates on first use and starts the call with the single parent
        /// key.
        /// </summary>
        public void GetSubCustomGroupsAsync(int parentGroupIdn, object userState) {
            if ((this.onBeginGetSubCustomGroupsDelegate == null)) {
                this.onBeginGetSubCustomGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetSubCustomGroups);
            }
            if ((this.onEndGetSubCustomGroupsDelegate == null)) {
                this.onEndGetSubCustomGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetSubCustomGroups);
            }
            if ((this.onGetSubCustomGroupsCompletedDelegate == null)) {
                this.onGetSubCustomGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSubCustomGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginGetSubCustomGroupsDelegate, new object[] {
                        parentGroupIdn}, this.onEndGetSubCustomGroupsDelegate, this.onGetSubCustomGroupsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Passes parentGroupIdn and consoleUserIdn to the channel in that order.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetQueries(int parentGroupIdn, int consoleUserIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetQueries(parentGroupIdn, consoleUserIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Query> IAdministrationService.EndGetQueries(System.IAsyncResult result) {
            return base.Channel.EndGetQueries(result);
        }
        
        /// <summary>
        /// Slot 0 is parentGroupIdn and slot 1 is consoleUserIdn. Both are ints, so swapping the
        /// packing order would send the wrong ids without any cast error.
        /// </summary>
        private System.IAsyncResult OnBeginGetQueries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int parentGroupIdn = ((int)(inValues[0]));
            int consoleUserIdn = ((int)(inValues[1]));
            return ((IAdministrationService)(this)).BeginGetQueries(parentGroupIdn, consoleUserIdn, callback, asyncState);
        }
        
        /// <summary>
        /// The query collection is stored in slot 0 of the results.
        /// </summary>
        private object[] OnEndGetQueries(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.Query> retVal = ((IAdministrationService)(this)).EndGetQueries(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetQueriesCompleted with typed arguments only when a handler is attached.
        /// </summary>
        private void OnGetQueriesCompleted(object state) {
            if ((this.GetQueriesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetQueriesCompleted(this, new GetQueriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Null-userState form of the query lookup.
        /// </summary>
        public void GetQueriesAsync(int parentGroupIdn, int consoleUserIdn) {
            this.GetQueriesAsync(parentGroupIdn, consoleUserIdn, null);
        }
        
        /// <summary>
        /// Wires the query delegates on first use and packs the two ids in the order
        /// OnBeginGetQueries reads them.
        /// </summary>
        public void GetQueriesAsync(int parentGroupIdn, int consoleUserIdn, object userState) {
            if ((this.onBeginGetQueriesDelegate == null)) {
                this.onBeginGetQueriesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetQueries);
            }
            if ((this.onEndGetQueriesDelegate == null)) {
                this.onEndGetQueriesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetQueries);
            }
            if ((this.onGetQueriesCompletedDelegate == null)) {
                this.onGetQueriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetQueriesCompleted);
            }
            base.InvokeAsync(this.onBeginGetQueriesDelegate, new object[] {
                        parentGroupIdn,
                        consoleUserIdn}, this.onEndGetQueriesDelegate, this.onGetQueriesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes no inputs besides the callback and state, so the channel call carries no
        /// parameters.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductAllocationComputerGroups(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductAllocationComputerGroups(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> IAdministrationService.EndGetProductAllocationComputerGroups(System.IAsyncResult result) {
            return base.Channel.EndGetProductAllocationComputerGroups(result);
        }
        
        /// <summary>
        /// Ignores inValues entirely because the operation has no inputs, so any array passed
        /// through InvokeAsync works here.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductAllocationComputerGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginGetProductAllocationComputerGroups(callback, asyncState);
        }
        
        /// <summary>
        /// The group summaries become slot 0 of the results array.
        /// </summary>
        private object[] OnEndGetProductAllocationComputerGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SAM.Client.UI.AdministrationService.ComputerGroupSummary> retVal = ((IAdministrationService)(this)).EndGetProductAllocationComputerGroups(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Converts the posted state into GetProductAllocationComputerGroupsCompletedEventArgs for
        /// any attached handler.
        /// </summary>
        private void OnGetProductAllocationComputerGroupsCompleted(object state) {
            if ((this.GetProductAllocationComputerGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductAllocationComputerGroupsCompleted(this, new GetProductAllocationComputerGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delegates to the userState overload with null, so completions of overlapping calls
        /// cannot be told apart.
        /// </summary>
        public void GetProductAllocationComputerGroupsAsync() {
            this.GetProductAllocationComputerGroupsAsync(null);
        }
    }
}

#pragma warning restore 1591
