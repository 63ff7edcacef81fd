/*
 * Exposes the manufacturer operations of the administration service as a WCF client, in two forms:
 * Begin/End pairs and event-based "Async" methods. Every Begin/End pair passes its arguments
 * straight to the channel that ClientBase owns. Each "Async" method lazily builds three delegates
 * (begin, end, completed), then hands them to ClientBase.InvokeAsync with the arguments boxed into
 * an object array. The begin delegate unpacks that array, by position, into a Begin call. The end
 * delegate wraps the End result into an object array. The completed callback turns the outcome
 * into a typed Completed event for subscribers.
 */
namespace SAM.Client.UI.AdministrationService {
    
    
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
        /// <summary>
        /// Last stage of the manufacturers-count call. ClientBase.InvokeAsync posts this callback
        /// through the AsyncOperation it captured when the call started, so handlers run on the
        /// caller's synchronization context if there is one, rather than on the I/O thread.
        /// </summary>
        private void OnGetManufacturersCountCompleted(object state) {
            // With no subscriber the outcome is dropped, including any error raised by the End
            // call, because nothing else in this class reads it.
            if ((this.GetManufacturersCountCompleted != null)) {
                // ClientBase passes its InvokeAsyncCompletedEventArgs as an untyped state object,
                // so a cast is needed to reach Results, Error, Cancelled and UserState.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is the array produced by the end delegate. The typed args class
                // exposes that value to handlers, so the array layout and that class must agree.
                this.GetManufacturersCountCompleted(this, new GetManufacturersCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Starts the count request with no user state. A caller that has several count requests in
        /// flight cannot tell their completions apart through this overload.
        /// </summary>
        public void GetManufacturersCountAsync(string nameFilter) {
            this.GetManufacturersCountAsync(nameFilter, null);
        }
        
        /// <summary>
        /// userState is not sent to the service. It travels with the operation and comes back
        /// unchanged as UserState in the Completed event args, so callers can match each completion
        /// to its request.
        /// </summary>
        public void GetManufacturersCountAsync(string nameFilter, object userState) {
            // Each delegate field is created the first time any overload of this operation runs,
            // then reused for later calls, so repeated requests do not allocate new delegates.
            if ((this.onBeginGetManufacturersCountDelegate == null)) {
                this.onBeginGetManufacturersCountDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetManufacturersCount);
            }
            if ((this.onEndGetManufacturersCountDelegate == null)) {
                this.onEndGetManufacturersCountDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetManufacturersCount);
            }
            // A SendOrPostCallback is what ClientBase needs to post the completion back through
            // the captured AsyncOperation. The begin and end delegates, by contrast, run wherever
            // the channel completes.
            if ((this.onGetManufacturersCountCompletedDelegate == null)) {
                this.onGetManufacturersCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManufacturersCountCompleted);
            }
            // The argument array is the only channel between this method and the begin delegate.
            // Its element order is the contract the begin delegate reads by index.
            base.InvokeAsync(this.onBeginGetManufacturersCountDelegate, new object[] {
                        nameFilter}, this.onEndGetManufacturersCountDelegate, this.onGetManufacturersCountCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member that forwards to the channel. EditorBrowsable Advanced hides
        /// it from ordinary IntelliSense listings, which steers callers toward the event-based
        /// methods; it is still reachable through an IAdministrationService reference.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetManufacturersPaged(string nameFilter, int startIndex, int itemCount, System.AsyncCallback callback, object asyncState) {
            // The paging arguments go to the channel exactly as given. No check on the start index
            // or the item count happens on this side.
            return base.Channel.BeginGetManufacturersPaged(nameFilter, startIndex, itemCount, callback, asyncState);
        }
        
        /// <summary>
        /// Must be called with the IAsyncResult returned by the matching Begin call. Any fault from
        /// the service surfaces here as an exception thrown by the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> IAdministrationService.EndGetManufacturersPaged(System.IAsyncResult result) {
            return base.Channel.EndGetManufacturersPaged(result);
        }
        
        /// <summary>
        /// Begin delegate for the paged query. ClientBase calls it with the array built in
        /// GetManufacturersPagedAsync, together with its own callback and state. That callback is
        /// what later triggers OnEndGetManufacturersPaged.
        /// </summary>
        private System.IAsyncResult OnBeginGetManufacturersPaged(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Slot 0 holds the filter. A null filter in the array stays null here, since the cast
            // of null to string succeeds.
            string nameFilter = ((string)(inValues[0]));
            // Slots 1 and 2 hold boxed ints. For GetManufacturersPagedAsync("Ac", 20, 10) the
            // array is {"Ac", 20, 10}, so startIndex becomes 20 and itemCount becomes 10. If the
            // order of the array changed, the unboxing here would throw InvalidCastException.
            int startIndex = ((int)(inValues[1]));
            int itemCount = ((int)(inValues[2]));
            // The Begin method is an explicit interface implementation, so this has to be cast to
            // IAdministrationService to call it.
            return ((IAdministrationService)(this)).BeginGetManufacturersPaged(nameFilter, startIndex, itemCount, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate. If EndGetManufacturersPaged throws, ClientBase catches the exception and
        /// reports it through Error in the completion args, and Results is not filled.
        /// </summary>
        private object[] OnEndGetManufacturersPaged(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> retVal = ((IAdministrationService)(this)).EndGetManufacturersPaged(result);
            // A one-element array, so the typed completion args can read the collection from index
            // 0 of Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetManufacturersPagedCompleted with the collection wrapped in typed args. This
        /// runs only after both the begin and end delegates have finished.
        /// </summary>
        private void OnGetManufacturersPagedCompleted(object state) {
            if ((this.GetManufacturersPagedCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Cancelled and UserState are forwarded from ClientBase so handlers can check the
                // state of the operation before reading the result.
                this.GetManufacturersPagedCompleted(this, new GetManufacturersPagedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Convenience overload that passes null as the user state.
        /// </summary>
        public void GetManufacturersPagedAsync(string nameFilter, int startIndex, int itemCount) {
            this.GetManufacturersPagedAsync(nameFilter, startIndex, itemCount, null);
        }
        
        /// <summary>
        /// Boxes the three paging arguments and starts the call. The method returns at once; the
        /// result arrives only through GetManufacturersPagedCompleted.
        /// </summary>
        public void GetManufacturersPagedAsync(string nameFilter, int startIndex, int itemCount, object userState) {
            // Created once per client instance and then reused, because the field stays set after
            // the first call.
            if ((this.onBeginGetManufacturersPagedDelegate == null)) {
                this.onBeginGetManufacturersPagedDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetManufacturersPaged);
            }
            if ((this.onEndGetManufacturersPagedDelegate == null)) {
                this.onEndGetManufacturersPagedDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetManufacturersPaged);
            }
            // This field is separate from the begin and end delegate fields because InvokeAsync
            // needs one callback of each kind.
            if ((this.onGetManufacturersPagedCompletedDelegate == null)) {
                this.onGetManufacturersPagedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManufacturersPagedCompleted);
            }
            // The order nameFilter, startIndex, itemCount must match the indexes 0, 1 and 2 read
            // in OnBeginGetManufacturersPaged.
            base.InvokeAsync(this.onBeginGetManufacturersPagedDelegate, new object[] {
                        nameFilter,
                        startIndex,
                        itemCount}, this.onEndGetManufacturersPagedDelegate, this.onGetManufacturersPagedCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Forwards the name lookup to the channel unchanged. Any matching rule for the name is
        /// decided by the service, not here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetManufacturerSummaryByName(string name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetManufacturerSummaryByName(name, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the single ManufacturerSummary the service produced for the name. What it
        /// returns for an unknown name is up to the service contract.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ManufacturerSummary IAdministrationService.EndGetManufacturerSummaryByName(System.IAsyncResult result) {
            return base.Channel.EndGetManufacturerSummaryByName(result);
        }
        
        /// <summary>
        /// Reads the name from slot 0 of the array that GetManufacturerSummaryByNameAsync built,
        /// then starts the channel call.
        /// </summary>
        private System.IAsyncResult OnBeginGetManufacturerSummaryByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetManufacturerSummaryByName(name, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the single summary so the completion args can find it at Results index 0. A null
        /// summary is wrapped the same way.
        /// </summary>
        private object[] OnEndGetManufacturerSummaryByName(System.IAsyncResult result) {
            ManufacturerSummary retVal = ((IAdministrationService)(this)).EndGetManufacturerSummaryByName(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetManufacturerSummaryByNameCompleted once the lookup ends, whether it ended with
        /// a result or with an error.
        /// </summary>
        private void OnGetManufacturerSummaryByNameCompleted(object state) {
            if ((this.GetManufacturerSummaryByNameCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetManufacturerSummaryByNameCompleted(this, new GetManufacturerSummaryByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Same lookup without user state.
        /// </summary>
        public void GetManufacturerSummaryByNameAsync(string name) {
            this.GetManufacturerSummaryByNameAsync(name, null);
        }
        
        /// <summary>
        /// Starts the lookup and returns before the service replies.
        /// </summary>
        public void GetManufacturerSummaryByNameAsync(string name, object userState) {
            // This and the next two checks build the begin, end and completion delegates on the
            // first call only.
            if ((this.onBeginGetManufacturerSummaryByNameDelegate == null)) {
                this.onBeginGetManufacturerSummaryByNameDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetManufacturerSummaryByName);
            }
            if ((this.onEndGetManufacturerSummaryByNameDelegate == null)) {
                this.onEndGetManufacturerSummaryByNameDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetManufacturerSummaryByName);
            }
            if ((this.onGetManufacturerSummaryByNameCompletedDelegate == null)) {
                this.onGetManufacturerSummaryByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManufacturerSummaryByNameCompleted);
            }
            // One-element argument array, read back as inValues[0] in
            // OnBeginGetManufacturerSummaryByName.
            base.InvokeAsync(this.onBeginGetManufacturerSummaryByNameDelegate, new object[] {
                        name}, this.onEndGetManufacturerSummaryByNameDelegate, this.onGetManufacturerSummaryByNameCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends only a name. The saved SLM_Manufacturer comes back from the matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveManufacturer(string name, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveManufacturer(name, callback, asyncState);
        }
        
        /// <summary>
        /// Yields the SLM_Manufacturer instance from the service reply.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SLM_Manufacturer IAdministrationService.EndSaveManufacturer(System.IAsyncResult result) {
            return base.Channel.EndSaveManufacturer(result);
        }
        
        /// <summary>
        /// Unpacks the name from slot 0 of the argument array and starts the save through the
        /// explicit interface member.
        /// </summary>
        private System.IAsyncResult OnBeginSaveManufacturer(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string name = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSaveManufacturer(name, callback, asyncState);
        }
        
        /// <summary>
        /// Passes the saved entity back to ClientBase inside a one-element array.
        /// </summary>
        private object[] OnEndSaveManufacturer(System.IAsyncResult result) {
            SLM_Manufacturer retVal = ((IAdministrationService)(this)).EndSaveManufacturer(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveManufacturerCompleted. Handlers read the saved entity from the typed args and
        /// should check Error first, because Results is not filled when the End call throws.
        /// </summary>
        private void OnSaveManufacturerCompleted(object state) {
            if ((this.SaveManufacturerCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveManufacturerCompleted(this, new SaveManufacturerCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Save without user state.
        /// </summary>
        public void SaveManufacturerAsync(string name) {
            this.SaveManufacturerAsync(name, null);
        }
        
        /// <summary>
        /// Starts the save asynchronously. Two calls in quick succession both reach the service;
        /// nothing here waits for or blocks a pending save.
        /// </summary>
        public void SaveManufacturerAsync(string name, object userState) {
            if ((this.onBeginSaveManufacturerDelegate == null)) {
                this.onBeginSaveManufacturerDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveManufacturer);
            }
            if ((this.onEndSaveManufacturerDelegate == null)) {
                this.onEndSaveManufacturerDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveManufacturer);
            }
            if ((this.onSaveManufacturerCompletedDelegate == null)) {
                this.onSaveManufacturerCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveManufacturerCompleted);
            }
            // The argument array order must stay in step with OnBeginSaveManufacturer.
            base.InvokeAsync(this.onBeginSaveManufacturerDelegate, new object[] {
                        name}, this.onEndSaveManufacturerDelegate, this.onSaveManufacturerCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Asks the service whether a manufacturer with this name already exists. The comparison
        /// itself happens on the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDuplicateManufacturerExists(string manufacturerName, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDuplicateManufacturerExists(manufacturerName, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the service's yes-or-no answer.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndDuplicateManufacturerExists(System.IAsyncResult result) {
            return base.Channel.EndDuplicateManufacturerExists(result);
        }
        
        /// <summary>
        /// Reads the manufacturer name from slot 0 of the argument array.
        /// </summary>
        private System.IAsyncResult OnBeginDuplicateManufacturerExists(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string manufacturerName = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDuplicateManufacturerExists(manufacturerName, callback, asyncState);
        }
        
        /// <summary>
        /// The bool is boxed into the one-element array. The typed completion args receive that
        /// array and must unbox it as bool.
        /// </summary>
        private object[] OnEndDuplicateManufacturerExists(System.IAsyncResult result) {
            bool retVal = ((IAdministrationService)(this)).EndDuplicateManufacturerExists(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises DuplicateManufacturerExistsCompleted. If the End call threw, Error is set and
        /// Results is not filled.
        /// </summary>
        private void OnDuplicateManufacturerExistsCompleted(object state) {
            if ((this.DuplicateManufacturerExistsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DuplicateManufacturerExistsCompleted(this, new DuplicateManufacturerExistsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Duplicate check without user state.
        /// </summary>
        public void DuplicateManufacturerExistsAsync(string manufacturerName) {
            this.DuplicateManufacturerExistsAsync(manufacturerName, null);
        }
        
        /// <summary>
        /// Starts the duplicate check. Because this is asynchronous, the answer can be out of date
        /// by the time a save is sent.
        /// </summary>
        public void DuplicateManufacturerExistsAsync(string manufacturerName, object userState) {
            if ((this.onBeginDuplicateManufacturerExistsDelegate == null)) {
                this.onBeginDuplicateManufacturerExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDuplicateManufacturerExists);
            }
            if ((this.onEndDuplicateManufacturerExistsDelegate == null)) {
                this.onEndDuplicateManufacturerExistsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDuplicateManufacturerExists);
            }
            if ((this.onDuplicateManufacturerExistsCompletedDelegate == null)) {
                this.onDuplicateManufacturerExistsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDuplicateManufacturerExistsCompleted);
            }
            // Single-element argument array for OnBeginDuplicateManufacturerExists.
            base.InvokeAsync(this.onBeginDuplicateManufacturerExistsDelegate, new object[] {
                        manufacturerName}, this.onEndDuplicateManufacturerExistsDelegate, this.onDuplicateManufacturerExistsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Takes a manufacturer id and asks the channel for the manufacturers merged with it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetMergedManufacturers(int manufacturerId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMergedManufacturers(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the merged manufacturers as a collection of summaries.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> IAdministrationService.EndGetMergedManufacturers(System.IAsyncResult result) {
            return base.Channel.EndGetMergedManufacturers(result);
        }
        
        /// <summary>
        /// Unboxes the id from slot 0. Passing anything other than a boxed int in that slot would
        /// make this cast throw.
        /// </summary>
        private System.IAsyncResult OnBeginGetMergedManufacturers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetMergedManufacturers(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the merged collection for the completion args.
        /// </summary>
        private object[] OnEndGetMergedManufacturers(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> retVal = ((IAdministrationService)(this)).EndGetMergedManufacturers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetMergedManufacturersCompleted with the collection exposed through typed args.
        /// </summary>
        private void OnGetMergedManufacturersCompleted(object state) {
            if ((this.GetMergedManufacturersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMergedManufacturersCompleted(this, new GetMergedManufacturersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Merged-manufacturer query without user state.
        /// </summary>
        public void GetMergedManufacturersAsync(int manufacturerId) {
            this.GetMergedManufacturersAsync(manufacturerId, null);
        }
        
        /// <summary>
        /// Boxes the id and starts the call.
        /// </summary>
        public void GetMergedManufacturersAsync(int manufacturerId, object userState) {
            if ((this.onBeginGetMergedManufacturersDelegate == null)) {
                this.onBeginGetMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetMergedManufacturers);
            }
            if ((this.onEndGetMergedManufacturersDelegate == null)) {
                this.onEndGetMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetMergedManufacturers);
            }
            if ((this.onGetMergedManufacturersCompletedDelegate == null)) {
                this.onGetMergedManufacturersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMergedManufacturersCompleted);
            }
            // The boxed id goes into slot 0 of the argument array.
            base.InvokeAsync(this.onBeginGetMergedManufacturersDelegate, new object[] {
                        manufacturerId}, this.onEndGetMergedManufacturersDelegate, this.onGetMergedManufacturersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the target id and the ids to merge into it. The service contract decides how ids
        /// that are already merged are handled.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginAddMergedManufacturers(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddMergedManufacturers(manufacturerId, mergedManufacturerIds, callback, asyncState);
        }
        
        /// <summary>
        /// Void End call. It exists only to complete the call and rethrow any fault from the
        /// service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndAddMergedManufacturers(System.IAsyncResult result) {
            base.Channel.EndAddMergedManufacturers(result);
        }
        
        /// <summary>
        /// Unpacks two slots from the argument array: slot 0 is the boxed target id and slot 1 is
        /// the id collection.
        /// </summary>
        private System.IAsyncResult OnBeginAddMergedManufacturers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            // The collection is cast back from object. It must have been passed as an
            // ObservableCollection<int>, not some other list type, or this cast throws.
            System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginAddMergedManufacturers(manufacturerId, mergedManufacturerIds, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate for an operation with no return value, so there is no result to wrap.
        /// </summary>
        private object[] OnEndAddMergedManufacturers(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndAddMergedManufacturers(result);
            // Returns null rather than an array. The completion path for this operation never
            // reads Results.
            return null;
        }
        
        /// <summary>
        /// Raises AddMergedManufacturersCompleted with plain AsyncCompletedEventArgs, because there
        /// is no result to carry. Handlers learn about success only through Error being null.
        /// </summary>
        private void OnAddMergedManufacturersCompleted(object state) {
            if ((this.AddMergedManufacturersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.AddMergedManufacturersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Add-merge call without user state.
        /// </summary>
        public void AddMergedManufacturersAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds) {
            this.AddMergedManufacturersAsync(manufacturerId, mergedManufacturerIds, null);
        }
        
        /// <summary>
        /// Starts the merge. For AddMergedManufacturersAsync(5, {7, 9}) the argument array is {5,
        /// collection}, so OnBeginAddMergedManufacturers reads 5 from slot 0 and the collection
        /// from slot 1.
        /// </summary>
        public void AddMergedManufacturersAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, object userState) {
            // The begin, end and completion delegates for this operation are built on first use,
            // then reused.
            if ((this.onBeginAddMergedManufacturersDelegate == null)) {
                this.onBeginAddMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginAddMergedManufacturers);
            }
            if ((this.onEndAddMergedManufacturersDelegate == null)) {
                this.onEndAddMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndAddMergedManufacturers);
            }
            if ((this.onAddMergedManufacturersCompletedDelegate == null)) {
                this.onAddMergedManufacturersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddMergedManufacturersCompleted);
            }
            // Order is target id first, then the collection, matching the reads in
            // OnBeginAddMergedManufacturers.
            base.InvokeAsync(this.onBeginAddMergedManufacturersDelegate, new object[] {
                        manufacturerId,
                        mergedManufacturerIds}, this.onEndAddMergedManufacturersDelegate, this.onAddMergedManufacturersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Mirrors the add-merge call with the same argument shape, but calls the delete operation
        /// on the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteMergedManufacturers(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteMergedManufacturers(manufacturerId, mergedManufacturerIds, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the removal; it returns nothing and only surfaces faults.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteMergedManufacturers(System.IAsyncResult result) {
            base.Channel.EndDeleteMergedManufacturers(result);
        }
        
        /// <summary>
        /// Slot 0 is the target id and slot 1 is the collection of merged ids to remove.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteMergedManufacturers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginDeleteMergedManufacturers(manufacturerId, mergedManufacturerIds, callback, asyncState);
        }
        
        /// <summary>
        /// No return value, so the End call is made only to finish the call and surface faults.
        /// </summary>
        private object[] OnEndDeleteMergedManufacturers(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteMergedManufacturers(result);
            // A null result is valid here because the completion raises AsyncCompletedEventArgs,
            // which carries no result.
            return null;
        }
        
        /// <summary>
        /// Raises DeleteMergedManufacturersCompleted. Success shows only as a null Error.
        /// </summary>
        private void OnDeleteMergedManufacturersCompleted(object state) {
            if ((this.DeleteMergedManufacturersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteMergedManufacturersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delete-merge call without user state.
        /// </summary>
        public void DeleteMergedManufacturersAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds) {
            this.DeleteMergedManufacturersAsync(manufacturerId, mergedManufacturerIds, null);
        }
        
        /// <summary>
        /// Starts removal of the listed merged ids from the given manufacturer.
        /// </summary>
        public void DeleteMergedManufacturersAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<int> mergedManufacturerIds, object userState) {
            if ((this.onBeginDeleteMergedManufacturersDelegate == null)) {
                this.onBeginDeleteMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteMergedManufacturers);
            }
            if ((this.onEndDeleteMergedManufacturersDelegate == null)) {
                this.onEndDeleteMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteMergedManufacturers);
            }
            if ((this.onDeleteMergedManufacturersCompletedDelegate == null)) {
                this.onDeleteMergedManufacturersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteMergedManufacturersCompleted);
            }
            // The two-slot array must match the order read by OnBeginDeleteMergedManufacturers.
            base.InvokeAsync(this.onBeginDeleteMergedManufacturersDelegate, new object[] {
                        manufacturerId,
                        mergedManufacturerIds}, this.onEndDeleteMergedManufacturersDelegate, this.onDeleteMergedManufacturersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Needs only the target id. Unlike DeleteMergedManufacturers, no id list is sent.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteAllMergedManufacturers(int manufacturerId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteAllMergedManufacturers(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the delete-all call and rethrows any fault from the service.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteAllMergedManufacturers(System.IAsyncResult result) {
            base.Channel.EndDeleteAllMergedManufacturers(result);
        }
        
        /// <summary>
        /// Reads the single boxed id from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteAllMergedManufacturers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDeleteAllMergedManufacturers(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation, so the end delegate returns no results.
        /// </summary>
        private object[] OnEndDeleteAllMergedManufacturers(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteAllMergedManufacturers(result);
            return null;
        }
        
        /// <summary>
        /// Raises DeleteAllMergedManufacturersCompleted with plain completion args.
        /// </summary>
        private void OnDeleteAllMergedManufacturersCompleted(object state) {
            if ((this.DeleteAllMergedManufacturersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteAllMergedManufacturersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Delete-all without user state.
        /// </summary>
        public void DeleteAllMergedManufacturersAsync(int manufacturerId) {
            this.DeleteAllMergedManufacturersAsync(manufacturerId, null);
        }
        
        /// <summary>
        /// Starts the delete-all call for one manufacturer id.
        /// </summary>
        public void DeleteAllMergedManufacturersAsync(int manufacturerId, object userState) {
            if ((this.onBeginDeleteAllMergedManufacturersDelegate == null)) {
                this.onBeginDeleteAllMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteAllMergedManufacturers);
            }
            if ((this.onEndDeleteAllMergedManufacturersDelegate == null)) {
                this.onEndDeleteAllMergedManufacturersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteAllMergedManufacturers);
            }
            if ((this.onDeleteAllMergedManufacturersCompletedDelegate == null)) {
                this.onDeleteAllMergedManufacturersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteAllMergedManufacturersCompleted);
            }
            // One-element array holding the boxed id.
            base.InvokeAsync(this.onBeginDeleteAllMergedManufacturersDelegate, new object[] {
                        manufacturerId}, this.onEndDeleteAllMergedManufacturersDelegate, this.onDeleteAllMergedManufacturersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Requests the rule list for one manufacturer id.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetManufacturerRules(int manufacturerId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetManufacturerRules(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the rules as an ObservableCollection, which a UI can bind to directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> IAdministrationService.EndGetManufacturerRules(System.IAsyncResult result) {
            return base.Channel.EndGetManufacturerRules(result);
        }
        
        /// <summary>
        /// Unboxes the manufacturer id from slot 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetManufacturerRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetManufacturerRules(manufacturerId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the rule collection at index 0 for the typed completion args.
        /// </summary>
        private object[] OnEndGetManufacturerRules(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> retVal = ((IAdministrationService)(this)).EndGetManufacturerRules(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetManufacturerRulesCompleted once the rule list has arrived or the call has
        /// failed.
        /// </summary>
        private void OnGetManufacturerRulesCompleted(object state) {
            if ((this.GetManufacturerRulesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetManufacturerRulesCompleted(this, new GetManufacturerRulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Rule query without user state.
        /// </summary>
        public void GetManufacturerRulesAsync(int manufacturerId) {
            this.GetManufacturerRulesAsync(manufacturerId, null);
        }
        
        /// <summary>
        /// Starts the rule query.
        /// </summary>
        public void GetManufacturerRulesAsync(int manufacturerId, object userState) {
            if ((this.onBeginGetManufacturerRulesDelegate == null)) {
                this.onBeginGetManufacturerRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetManufacturerRules);
            }
            if ((this.onEndGetManufacturerRulesDelegate == null)) {
                this.onEndGetManufacturerRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetManufacturerRules);
            }
            if ((this.onGetManufacturerRulesCompletedDelegate == null)) {
                this.onGetManufacturerRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManufacturerRulesCompleted);
            }
            // Slot 0 carries the boxed id that OnBeginGetManufacturerRules reads.
            base.InvokeAsync(this.onBeginGetManufacturerRulesDelegate, new object[] {
                        manufacturerId}, this.onEndGetManufacturerRulesDelegate, this.onGetManufacturerRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the manufacturer id together with its rule collection to the channel.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveManufacturerRules(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> manufacturerRules, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveManufacturerRules(manufacturerId, manufacturerRules, callback, asyncState);
        }
        
        /// <summary>
        /// Completes the rule save, with no return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSaveManufacturerRules(System.IAsyncResult result) {
            base.Channel.EndSaveManufacturerRules(result);
        }
        
        /// <summary>
        /// Slot 0 is the boxed id and slot 1 is the rule collection, cast back to
        /// ObservableCollection&lt;ManufacturerRule&gt;.
        /// </summary>
        private System.IAsyncResult OnBeginSaveManufacturerRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int manufacturerId = ((int)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> manufacturerRules = ((System.Collections.ObjectModel.ObservableCollection<ManufacturerRule>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSaveManufacturerRules(manufacturerId, manufacturerRules, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate for a void operation; it only finishes the channel call.
        /// </summary>
        private object[] OnEndSaveManufacturerRules(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSaveManufacturerRules(result);
            // Null results are paired with the AsyncCompletedEventArgs raised by
            // OnSaveManufacturerRulesCompleted.
            return null;
        }
        
        /// <summary>
        /// Raises SaveManufacturerRulesCompleted. Handlers see only Error, Cancelled and UserState.
        /// </summary>
        private void OnSaveManufacturerRulesCompleted(object state) {
            if ((this.SaveManufacturerRulesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveManufacturerRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Rule save without user state.
        /// </summary>
        public void SaveManufacturerRulesAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> manufacturerRules) {
            this.SaveManufacturerRulesAsync(manufacturerId, manufacturerRules, null);
        }
        
        /// <summary>
        /// Starts the rule save. The collection reference is put into the argument array as it is,
        /// not copied here.
        /// </summary>
        public void SaveManufacturerRulesAsync(int manufacturerId, System.Collections.ObjectModel.ObservableCollection<ManufacturerRule> manufacturerRules, object userState) {
            if ((this.onBeginSaveManufacturerRulesDelegate == null)) {
                this.onBeginSaveManufacturerRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveManufacturerRules);
            }
            if ((this.onEndSaveManufacturerRulesDelegate == null)) {
                this.onEndSaveManufacturerRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveManufacturerRules);
            }
            if ((this.onSaveManufacturerRulesCompletedDelegate == null)) {
                this.onSaveManufacturerRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveManufacturerRulesCompleted);
            }
            // The order must match OnBeginSaveManufacturerRules: id first, then the rules.
            base.InvokeAsync(this.onBeginSaveManufacturerRulesDelegate, new object[] {
                        manufacturerId,
                        manufacturerRules}, this.onEndSaveManufacturerRulesDelegate, this.onSaveManufacturerRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a collection of rule strings for the service to resolve. The result comes from the
        /// matching End call.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginResolveDynamicManufacturerRules(System.Collections.ObjectModel.ObservableCollection<string> manufacturerRules, System.AsyncCallback callback, object asyncState) {
            // Forwards the strings and the caller's callback and state to the channel unchanged.
            return base.Channel.BeginResolveDynamicManufacturerRules(manufacturerRules, callback, asyncState);
        }
    }
}
