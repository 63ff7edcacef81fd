/*
 * Sends administration-service requests asynchronously and reports each reply through an event;
 * the operations are GetDeliveryMethods, GetDistAndPatchBehaviors, GetRebootBehaviors,
 * GetPolicyTasks, Get/SetAllocationsForProduct and the GetComputerGroups family. Every operation
 * uses the same chain of members. A public XAsync method packs its arguments into an object array
 * and passes ClientBase.InvokeAsync three delegates that are created on first use and then cached.
 * OnBeginX unpacks the array by position and calls the explicit interface BeginX, which forwards
 * to the service channel. OnEndX calls EndX and wraps the result in an array, and OnXCompleted
 * turns ClientBase's completion args into typed event args and raises XCompleted. For each
 * operation, the order in which XAsync writes the array must match the indices that OnBeginX
 * reads.
 */
namespace SAM.Client.UI.AdministrationService {
    
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>, AdministrationService.IAdministrationService {
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<DeliveryMethod> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetDeliveryMethods(System.IAsyncResult result) {
            // Completes the request started by BeginGetDeliveryMethods on the channel. A service
            // fault or communication error is thrown here. When this is reached through
            // InvokeAsync, ClientBase catches that exception and delivers it as Error in the
            // completed event instead of letting it escape.
            return base.Channel.EndGetDeliveryMethods(result);
        }
        
        /// <summary>
        /// Begin delegate for InvokeAsync. It receives the exact array that GetDeliveryMethodsAsync
        /// built and rebuilds the typed arguments from it by position.
        /// </summary>
        private System.IAsyncResult OnBeginGetDeliveryMethods(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 holds the filter text. A null filter passes through this cast as null,
            // because casting a null reference to string does not throw.
            string nameFilter = ((string)(inValues[0]));
            // Index 1 holds a boxed int. This unboxing cast throws InvalidCastException if
            // anything else sits there. For GetDeliveryMethodsAsync("Mail", 7) the array is
            // {"Mail", 7}, and this line yields 7.
            int consoleUserId = ((int)(inValues[1]));
            // The interface cast is required because BeginGetDeliveryMethods is implemented
            // explicitly and cannot be called by name on the class. The callback and asyncState
            // come from InvokeAsync, which uses them to run the End delegate once the channel
            // finishes.
            return ((AdministrationService.IAdministrationService)(this)).BeginGetDeliveryMethods(nameFilter, consoleUserId, callback, asyncState);
        }
        
        /// <summary>
        /// End delegate. InvokeAsync calls it with the IAsyncResult from the begin step and keeps
        /// the returned array as the Results of the completion.
        /// </summary>
        private object[] OnEndGetDeliveryMethods(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<DeliveryMethod> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetDeliveryMethods(result);
            // The collection goes at index 0 of a one-element array, which is where the completed
            // event args receive it through e.Results.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// InvokeAsync posts this callback to the synchronization context that was current when the
        /// call started. With a UI context, subscribers therefore run on the thread that started
        /// the call, not on a channel thread.
        /// </summary>
        private void OnGetDeliveryMethodsCompleted(object state) {
            // If nothing has subscribed, the result is dropped without any notice, and so is any
            // error or cancellation.
            if ((this.GetDeliveryMethodsCompleted != null)) {
                // The state object posted by InvokeAsync is ClientBase's own
                // InvokeAsyncCompletedEventArgs, so this cast matches every callback that
                // InvokeAsync posts.
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Results is the array from OnEndGetDeliveryMethods, or null when the call failed.
                // Error, Cancelled and UserState are passed along so a handler can match the reply
                // to the userState it supplied.
                this.GetDeliveryMethodsCompleted(this, new GetDeliveryMethodsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetDeliveryMethodsAsync(string nameFilter, int consoleUserId) {
            // Convenience overload that passes a null userState. Use the three-argument form when
            // several of these calls may be in flight and their replies must be told apart.
            this.GetDeliveryMethodsAsync(nameFilter, consoleUserId, null);
        }
        
        /// <remarks/>
        public void GetDeliveryMethodsAsync(string nameFilter, int consoleUserId, object userState) {
            // Each of the three delegates is built on the first call and kept in a field, so later
            // calls reuse the same instances.
            if ((this.onBeginGetDeliveryMethodsDelegate == null)) {
                this.onBeginGetDeliveryMethodsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetDeliveryMethods);
            }
            // The End delegate turns the service reply into the object array that later reaches
            // the completed event.
            if ((this.onEndGetDeliveryMethodsDelegate == null)) {
                this.onEndGetDeliveryMethodsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetDeliveryMethods);
            }
            // The completion handler is a SendOrPostCallback because InvokeAsync posts it through
            // the captured synchronization context rather than calling it directly.
            if ((this.onGetDeliveryMethodsCompletedDelegate == null)) {
                this.onGetDeliveryMethodsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDeliveryMethodsCompleted);
            }
            // The argument order here, filter first and then user id, is the order
            // OnBeginGetDeliveryMethods reads back. InvokeAsync returns without waiting, and the
            // outcome arrives only through GetDeliveryMethodsCompleted.
            base.InvokeAsync(this.onBeginGetDeliveryMethodsDelegate, new object[] {
                        nameFilter,
                        consoleUserId}, this.onEndGetDeliveryMethodsDelegate, this.onGetDeliveryMethodsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetDistAndPatchBehaviors(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
            // Forwards unchanged to the channel proxy. The channel is typed on the same interface,
            // so this parameter list and the call must stay in step.
            return base.Channel.BeginGetDistAndPatchBehaviors(nameFilter, consoleUserId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AgentBehavior> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetDistAndPatchBehaviors(System.IAsyncResult result) {
            // Returns an ObservableCollection of AgentBehavior, the same element type that
            // EndGetRebootBehaviors returns. Failures are thrown here, as with every End method in
            // this class.
            return base.Channel.EndGetDistAndPatchBehaviors(result);
        }
        
        /// <summary>
        /// Mirrors OnBeginGetDeliveryMethods. Index 0 is the name filter and index 1 is the boxed
        /// console user id, both written by GetDistAndPatchBehaviorsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginGetDistAndPatchBehaviors(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            int consoleUserId = ((int)(inValues[1]));
            // The interface cast reaches the explicit BeginGetDistAndPatchBehaviors, which in turn
            // calls base.Channel.
            return ((AdministrationService.IAdministrationService)(this)).BeginGetDistAndPatchBehaviors(nameFilter, consoleUserId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the collection as a one-element array. OnGetDistAndPatchBehaviorsCompleted passes
        /// that array into its typed event args.
        /// </summary>
        private object[] OnEndGetDistAndPatchBehaviors(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AgentBehavior> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetDistAndPatchBehaviors(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs on the context captured when GetDistAndPatchBehaviorsAsync was called. It does
        /// nothing if GetDistAndPatchBehaviorsCompleted has no handlers.
        /// </summary>
        private void OnGetDistAndPatchBehaviorsCompleted(object state) {
            if ((this.GetDistAndPatchBehaviorsCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // e.Results is null when the End step threw. In that case e.Error carries the
                // exception, and handlers should check it before reading any result.
                this.GetDistAndPatchBehaviorsCompleted(this, new GetDistAndPatchBehaviorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetDistAndPatchBehaviorsAsync(string nameFilter, int consoleUserId) {
            // Forwards with a null userState, so handlers cannot tell this call's reply apart from
            // another one made the same way.
            this.GetDistAndPatchBehaviorsAsync(nameFilter, consoleUserId, null);
        }
        
        /// <remarks/>
        public void GetDistAndPatchBehaviorsAsync(string nameFilter, int consoleUserId, object userState) {
            // Each operation has its own three cached delegate fields, so changing one operation's
            // chain leaves the others untouched.
            if ((this.onBeginGetDistAndPatchBehaviorsDelegate == null)) {
                this.onBeginGetDistAndPatchBehaviorsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetDistAndPatchBehaviors);
            }
            if ((this.onEndGetDistAndPatchBehaviorsDelegate == null)) {
                this.onEndGetDistAndPatchBehaviorsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetDistAndPatchBehaviors);
            }
            if ((this.onGetDistAndPatchBehaviorsCompletedDelegate == null)) {
                this.onGetDistAndPatchBehaviorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDistAndPatchBehaviorsCompleted);
            }
            // Builds {nameFilter, consoleUserId}. For example, ("", 3) becomes {"", 3}, and
            // OnBeginGetDistAndPatchBehaviors unboxes 3 from index 1.
            base.InvokeAsync(this.onBeginGetDistAndPatchBehaviorsDelegate, new object[] {
                        nameFilter,
                        consoleUserId}, this.onEndGetDistAndPatchBehaviorsDelegate, this.onGetDistAndPatchBehaviorsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetRebootBehaviors(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
            // Forwards to the channel, with the same two inputs as the other behavior and
            // delivery-method queries.
            return base.Channel.BeginGetRebootBehaviors(nameFilter, consoleUserId, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<AgentBehavior> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetRebootBehaviors(System.IAsyncResult result) {
            // Returns AgentBehavior items, like EndGetDistAndPatchBehaviors, but through its own
            // operation on the channel.
            return base.Channel.EndGetRebootBehaviors(result);
        }
        
        /// <summary>
        /// Reads back the array written by GetRebootBehaviorsAsync, by position.
        /// </summary>
        private System.IAsyncResult OnBeginGetRebootBehaviors(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            // Unboxes index 1. A value stored as any type other than int here would throw
            // InvalidCastException inside the begin step.
            int consoleUserId = ((int)(inValues[1]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetRebootBehaviors(nameFilter, consoleUserId, callback, asyncState);
        }
        
        /// <summary>
        /// The collection becomes element 0 of the array that InvokeAsync stores as the
        /// completion's Results.
        /// </summary>
        private object[] OnEndGetRebootBehaviors(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<AgentBehavior> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetRebootBehaviors(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised only when a handler is attached, and called on the context that InvokeAsync
        /// captured.
        /// </summary>
        private void OnGetRebootBehaviorsCompleted(object state) {
            if ((this.GetRebootBehaviorsCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // The original userState travels through InvokeAsync unchanged and comes back here
                // as e.UserState.
                this.GetRebootBehaviorsCompleted(this, new GetRebootBehaviorsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetRebootBehaviorsAsync(string nameFilter, int consoleUserId) {
            // Passes a null userState to the full overload.
            this.GetRebootBehaviorsAsync(nameFilter, consoleUserId, null);
        }
        
        /// <remarks/>
        public void GetRebootBehaviorsAsync(string nameFilter, int consoleUserId, object userState) {
            // The delegates are created once per client instance, on the first
            // GetRebootBehaviorsAsync call.
            if ((this.onBeginGetRebootBehaviorsDelegate == null)) {
                this.onBeginGetRebootBehaviorsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetRebootBehaviors);
            }
            if ((this.onEndGetRebootBehaviorsDelegate == null)) {
                this.onEndGetRebootBehaviorsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetRebootBehaviors);
            }
            if ((this.onGetRebootBehaviorsCompletedDelegate == null)) {
                this.onGetRebootBehaviorsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRebootBehaviorsCompleted);
            }
            // The packed order is nameFilter then consoleUserId, which matches indices 0 and 1 in
            // OnBeginGetRebootBehaviors.
            base.InvokeAsync(this.onBeginGetRebootBehaviorsDelegate, new object[] {
                        nameFilter,
                        consoleUserId}, this.onEndGetRebootBehaviorsDelegate, this.onGetRebootBehaviorsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetPolicyTasks(string nameFilter, int consoleUserIdn, System.AsyncCallback callback, object asyncState) {
            // Forwards to the channel. The parameter is named consoleUserIdn here, and the same
            // name is used throughout the policy-task chain.
            return base.Channel.BeginGetPolicyTasks(nameFilter, consoleUserIdn, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<PolicyTaskSummary> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetPolicyTasks(System.IAsyncResult result) {
            // Returns PolicyTaskSummary items. This call throws if the request failed.
            return base.Channel.EndGetPolicyTasks(result);
        }
        
        /// <summary>
        /// Rebuilds the filter and consoleUserIdn from the array that GetPolicyTasksAsync built.
        /// </summary>
        private System.IAsyncResult OnBeginGetPolicyTasks(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            // Unboxes index 1 as int. For GetPolicyTasksAsync("Nightly", 5) the array is
            // {"Nightly", 5}, and this line yields 5.
            int consoleUserIdn = ((int)(inValues[1]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetPolicyTasks(nameFilter, consoleUserIdn, callback, asyncState);
        }
        
        /// <summary>
        /// Places the PolicyTaskSummary collection at index 0 for the completed event args.
        /// </summary>
        private object[] OnEndGetPolicyTasks(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<PolicyTaskSummary> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetPolicyTasks(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetPolicyTasksCompleted on the captured context. With no subscriber, the reply is
        /// discarded.
        /// </summary>
        private void OnGetPolicyTasksCompleted(object state) {
            if ((this.GetPolicyTasksCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Passes the result array, the error, the cancellation flag and the caller's
                // userState into GetPolicyTasksCompletedEventArgs.
                this.GetPolicyTasksCompleted(this, new GetPolicyTasksCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetPolicyTasksAsync(string nameFilter, int consoleUserIdn) {
            // Passes a null userState to the full overload.
            this.GetPolicyTasksAsync(nameFilter, consoleUserIdn, null);
        }
        
        /// <remarks/>
        public void GetPolicyTasksAsync(string nameFilter, int consoleUserIdn, object userState) {
            // The policy-task delegates are cached separately from those of the other queries.
            if ((this.onBeginGetPolicyTasksDelegate == null)) {
                this.onBeginGetPolicyTasksDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetPolicyTasks);
            }
            if ((this.onEndGetPolicyTasksDelegate == null)) {
                this.onEndGetPolicyTasksDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetPolicyTasks);
            }
            if ((this.onGetPolicyTasksCompletedDelegate == null)) {
                this.onGetPolicyTasksCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPolicyTasksCompleted);
            }
            // Writes {nameFilter, consoleUserIdn}, in the order OnBeginGetPolicyTasks reads them.
            base.InvokeAsync(this.onBeginGetPolicyTasksDelegate, new object[] {
                        nameFilter,
                        consoleUserIdn}, this.onEndGetPolicyTasksDelegate, this.onGetPolicyTasksCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetAllocationsForProduct(int product_Idn, System.AsyncCallback callback, object asyncState) {
            // Only one input, the product id, goes to the channel along with the async plumbing.
            return base.Channel.BeginGetAllocationsForProduct(product_Idn, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductAllocation> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetAllocationsForProduct(System.IAsyncResult result) {
            // Returns the ProductAllocation collection for the requested product. Failures are
            // thrown here.
            return base.Channel.EndGetAllocationsForProduct(result);
        }
        
        /// <summary>
        /// The array has a single element, so only index 0 is read.
        /// </summary>
        private System.IAsyncResult OnBeginGetAllocationsForProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the product id. For GetAllocationsForProductAsync(42) the array is {42}, and
            // this line yields 42.
            int product_Idn = ((int)(inValues[0]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetAllocationsForProduct(product_Idn, callback, asyncState);
        }
        
        /// <summary>
        /// The allocations collection becomes element 0 of the result array.
        /// </summary>
        private object[] OnEndGetAllocationsForProduct(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductAllocation> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetAllocationsForProduct(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured context only if GetAllocationsForProductCompleted has handlers.
        /// </summary>
        private void OnGetAllocationsForProductCompleted(object state) {
            if ((this.GetAllocationsForProductCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // GetAllocationsForProductCompletedEventArgs receives the one-element array, or
                // null if the call failed.
                this.GetAllocationsForProductCompleted(this, new GetAllocationsForProductCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetAllocationsForProductAsync(int product_Idn) {
            // Passes a null userState to the full overload.
            this.GetAllocationsForProductAsync(product_Idn, null);
        }
        
        /// <remarks/>
        public void GetAllocationsForProductAsync(int product_Idn, object userState) {
            // The delegates are built on the first call and reused afterwards.
            if ((this.onBeginGetAllocationsForProductDelegate == null)) {
                this.onBeginGetAllocationsForProductDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetAllocationsForProduct);
            }
            if ((this.onEndGetAllocationsForProductDelegate == null)) {
                this.onEndGetAllocationsForProductDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetAllocationsForProduct);
            }
            if ((this.onGetAllocationsForProductCompletedDelegate == null)) {
                this.onGetAllocationsForProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAllocationsForProductCompleted);
            }
            // Packs the product id alone, so the array is {product_Idn}.
            base.InvokeAsync(this.onBeginGetAllocationsForProductDelegate, new object[] {
                        product_Idn}, this.onEndGetAllocationsForProductDelegate, this.onGetAllocationsForProductCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginSetAllocationsForProduct(int product_Idn, System.Collections.ObjectModel.ObservableCollection<ProductAllocation> productAllocations, System.AsyncCallback callback, object asyncState) {
            // Sends the product id together with the collection of allocations to store for that
            // product.
            return base.Channel.BeginSetAllocationsForProduct(product_Idn, productAllocations, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.AdministrationService.IAdministrationService.EndSetAllocationsForProduct(System.IAsyncResult result) {
            // Has no return value, but it still throws if the service call failed, and InvokeAsync
            // reports that exception as Error.
            base.Channel.EndSetAllocationsForProduct(result);
        }
        
        /// <summary>
        /// Reads a two-element array: the product id at index 0 and the allocation collection at
        /// index 1.
        /// </summary>
        private System.IAsyncResult OnBeginSetAllocationsForProduct(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int product_Idn = ((int)(inValues[0]));
            // The reference cast accepts null, so a null collection reaches
            // BeginSetAllocationsForProduct as null. Any other type at index 1 throws
            // InvalidCastException.
            System.Collections.ObjectModel.ObservableCollection<ProductAllocation> productAllocations = ((System.Collections.ObjectModel.ObservableCollection<ProductAllocation>)(inValues[1]));
            return ((AdministrationService.IAdministrationService)(this)).BeginSetAllocationsForProduct(product_Idn, productAllocations, callback, asyncState);
        }
        
        /// <summary>
        /// Calls End only to complete the request and surface any failure, since there is no result
        /// to wrap.
        /// </summary>
        private object[] OnEndSetAllocationsForProduct(System.IAsyncResult result) {
            ((AdministrationService.IAdministrationService)(this)).EndSetAllocationsForProduct(result);
            // Returning null is how this operation tells InvokeAsync it has no results, so the
            // completion's Results is null.
            return null;
        }
        
        /// <summary>
        /// Raised on the captured context when SetAllocationsForProductCompleted has handlers.
        /// </summary>
        private void OnSetAllocationsForProductCompleted(object state) {
            if ((this.SetAllocationsForProductCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs because there is no result to expose,
                // only the error, the cancellation flag and the userState.
                this.SetAllocationsForProductCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void SetAllocationsForProductAsync(int product_Idn, System.Collections.ObjectModel.ObservableCollection<ProductAllocation> productAllocations) {
            // Passes a null userState to the full overload.
            this.SetAllocationsForProductAsync(product_Idn, productAllocations, null);
        }
        
        /// <remarks/>
        public void SetAllocationsForProductAsync(int product_Idn, System.Collections.ObjectModel.ObservableCollection<ProductAllocation> productAllocations, object userState) {
            // The Set chain keeps its own three cached delegates, separate from those of
            // GetAllocationsForProduct.
            if ((this.onBeginSetAllocationsForProductDelegate == null)) {
                this.onBeginSetAllocationsForProductDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginSetAllocationsForProduct);
            }
            if ((this.onEndSetAllocationsForProductDelegate == null)) {
                this.onEndSetAllocationsForProductDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndSetAllocationsForProduct);
            }
            if ((this.onSetAllocationsForProductCompletedDelegate == null)) {
                this.onSetAllocationsForProductCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetAllocationsForProductCompleted);
            }
            // The array holds the product id and a reference to the caller's collection, in the
            // order OnBeginSetAllocationsForProduct reads them.
            base.InvokeAsync(this.onBeginSetAllocationsForProductDelegate, new object[] {
                        product_Idn,
                        productAllocations}, this.onEndSetAllocationsForProductDelegate, this.onSetAllocationsForProductCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetComputerGroups(System.AsyncCallback callback, object asyncState) {
            // Takes no inputs beyond the callback and state, and forwards directly to the channel.
            return base.Channel.BeginGetComputerGroups(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetComputerGroups(System.IAsyncResult result) {
            // Returns ComputerGroupSummary items, the same element type as the ByName and Paged
            // variants.
            return base.Channel.EndGetComputerGroups(result);
        }
        
        /// <summary>
        /// inValues is not read here. GetComputerGroupsAsync passes null for it, and that is
        /// harmless only because of this.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((AdministrationService.IAdministrationService)(this)).BeginGetComputerGroups(callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the collection at index 0 for GetComputerGroupsCompletedEventArgs.
        /// </summary>
        private object[] OnEndGetComputerGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetComputerGroups(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Skipped if GetComputerGroupsCompleted has no handlers. Otherwise it runs on the captured
        /// context.
        /// </summary>
        private void OnGetComputerGroupsCompleted(object state) {
            if ((this.GetComputerGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Passes the result array, the error, the cancellation flag and the caller's
                // userState into the typed args.
                this.GetComputerGroupsCompleted(this, new GetComputerGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetComputerGroupsAsync() {
            // Passes a null userState. This overload needs no other arguments.
            this.GetComputerGroupsAsync(null);
        }
        
        /// <remarks/>
        public void GetComputerGroupsAsync(object userState) {
            // The computer-group delegates are built once, on the first call.
            if ((this.onBeginGetComputerGroupsDelegate == null)) {
                this.onBeginGetComputerGroupsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroups);
            }
            if ((this.onEndGetComputerGroupsDelegate == null)) {
                this.onEndGetComputerGroupsDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroups);
            }
            if ((this.onGetComputerGroupsCompletedDelegate == null)) {
                this.onGetComputerGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsCompleted);
            }
            // Passes null instead of an argument array because the operation has no inputs, and
            // OnBeginGetComputerGroups never reads one.
            base.InvokeAsync(this.onBeginGetComputerGroupsDelegate, null, this.onEndGetComputerGroupsDelegate, this.onGetComputerGroupsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetComputerGroupsByName(string nameFilter, System.AsyncCallback callback, object asyncState) {
            // Forwards the name filter alone to the channel.
            return base.Channel.BeginGetComputerGroupsByName(nameFilter, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetComputerGroupsByName(System.IAsyncResult result) {
            // Returns ComputerGroupSummary items. Failures are thrown here.
            return base.Channel.EndGetComputerGroupsByName(result);
        }
        
        /// <summary>
        /// The single-element array written by GetComputerGroupsByNameAsync carries the filter at
        /// index 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroupsByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // A null filter stays null through this cast.
            string nameFilter = ((string)(inValues[0]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetComputerGroupsByName(nameFilter, callback, asyncState);
        }
        
        /// <summary>
        /// Puts the filtered collection at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetComputerGroupsByName(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetComputerGroupsByName(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetComputerGroupsByNameCompleted on the captured context, and only when there is
        /// a subscriber.
        /// </summary>
        private void OnGetComputerGroupsByNameCompleted(object state) {
            if ((this.GetComputerGroupsByNameCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetComputerGroupsByNameCompleted(this, new GetComputerGroupsByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetComputerGroupsByNameAsync(string nameFilter) {
            // Passes a null userState to the full overload.
            this.GetComputerGroupsByNameAsync(nameFilter, null);
        }
        
        /// <remarks/>
        public void GetComputerGroupsByNameAsync(string nameFilter, object userState) {
            // Delegates for this operation are cached in their own fields.
            if ((this.onBeginGetComputerGroupsByNameDelegate == null)) {
                this.onBeginGetComputerGroupsByNameDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroupsByName);
            }
            if ((this.onEndGetComputerGroupsByNameDelegate == null)) {
                this.onEndGetComputerGroupsByNameDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroupsByName);
            }
            if ((this.onGetComputerGroupsByNameCompletedDelegate == null)) {
                this.onGetComputerGroupsByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsByNameCompleted);
            }
            // Packs the filter as {nameFilter}, matching index 0 in
            // OnBeginGetComputerGroupsByName.
            base.InvokeAsync(this.onBeginGetComputerGroupsByNameDelegate, new object[] {
                        nameFilter}, this.onEndGetComputerGroupsByNameDelegate, this.onGetComputerGroupsByNameCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetComputerGroupsCount(System.AsyncCallback callback, object asyncState) {
            // Forwards the count request with no inputs.
            return base.Channel.BeginGetComputerGroupsCount(callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int SAM.Client.UI.AdministrationService.IAdministrationService.EndGetComputerGroupsCount(System.IAsyncResult result) {
            // Returns the count as an int, or throws if the request failed.
            return base.Channel.EndGetComputerGroupsCount(result);
        }
        
        /// <summary>
        /// Like OnBeginGetComputerGroups, this ignores inValues, which GetComputerGroupsCountAsync
        /// passes as null.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroupsCount(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((AdministrationService.IAdministrationService)(this)).BeginGetComputerGroupsCount(callback, asyncState);
        }
        
        /// <summary>
        /// The End call returns an unboxed int.
        /// </summary>
        private object[] OnEndGetComputerGroupsCount(System.IAsyncResult result) {
            int retVal = ((AdministrationService.IAdministrationService)(this)).EndGetComputerGroupsCount(result);
            // The int is boxed into the array, so a count of 12 travels as {12} and must be read
            // back as an int.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured context only when GetComputerGroupsCountCompleted has handlers.
        /// </summary>
        private void OnGetComputerGroupsCountCompleted(object state) {
            if ((this.GetComputerGroupsCountCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // When the call fails, e.Results is null and the count exists only as an unset
                // value. The outcome should be judged from e.Error.
                this.GetComputerGroupsCountCompleted(this, new GetComputerGroupsCountCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetComputerGroupsCountAsync() {
            // Passes a null userState to the full overload.
            this.GetComputerGroupsCountAsync(null);
        }
        
        /// <remarks/>
        public void GetComputerGroupsCountAsync(object userState) {
            // The count delegates are created once and reused.
            if ((this.onBeginGetComputerGroupsCountDelegate == null)) {
                this.onBeginGetComputerGroupsCountDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroupsCount);
            }
            if ((this.onEndGetComputerGroupsCountDelegate == null)) {
                this.onEndGetComputerGroupsCountDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroupsCount);
            }
            if ((this.onGetComputerGroupsCountCompletedDelegate == null)) {
                this.onGetComputerGroupsCountCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsCountCompleted);
            }
            // Passes null for the arguments because the count operation takes no inputs.
            base.InvokeAsync(this.onBeginGetComputerGroupsCountDelegate, null, this.onEndGetComputerGroupsCountDelegate, this.onGetComputerGroupsCountCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetComputerGroupsCountByName(string nameFilter, System.AsyncCallback callback, object asyncState) {
            // Forwards the name filter for a filtered count.
            return base.Channel.BeginGetComputerGroupsCountByName(nameFilter, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        int SAM.Client.UI.AdministrationService.IAdministrationService.EndGetComputerGroupsCountByName(System.IAsyncResult result) {
            // Returns the filtered count as an int. Failures are thrown here.
            return base.Channel.EndGetComputerGroupsCountByName(result);
        }
        
        /// <summary>
        /// Reads the filter back from index 0 of the one-element array.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroupsCountByName(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetComputerGroupsCountByName(nameFilter, callback, asyncState);
        }
        
        /// <summary>
        /// The returned int is boxed into the result array.
        /// </summary>
        private object[] OnEndGetComputerGroupsCountByName(System.IAsyncResult result) {
            int retVal = ((AdministrationService.IAdministrationService)(this)).EndGetComputerGroupsCountByName(result);
            // For a filter that matches 3 groups, the array is {3}.
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured context and skipped when there is no subscriber.
        /// </summary>
        private void OnGetComputerGroupsCountByNameCompleted(object state) {
            if ((this.GetComputerGroupsCountByNameCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetComputerGroupsCountByNameCompleted(this, new GetComputerGroupsCountByNameCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetComputerGroupsCountByNameAsync(string nameFilter) {
            // Passes a null userState to the full overload.
            this.GetComputerGroupsCountByNameAsync(nameFilter, null);
        }
        
        /// <remarks/>
        public void GetComputerGroupsCountByNameAsync(string nameFilter, object userState) {
            // This operation's delegates are cached separately from those of
            // GetComputerGroupsCount.
            if ((this.onBeginGetComputerGroupsCountByNameDelegate == null)) {
                this.onBeginGetComputerGroupsCountByNameDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.BeginOperationDelegate(this.OnBeginGetComputerGroupsCountByName);
            }
            if ((this.onEndGetComputerGroupsCountByNameDelegate == null)) {
                this.onEndGetComputerGroupsCountByNameDelegate = new System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.EndOperationDelegate(this.OnEndGetComputerGroupsCountByName);
            }
            if ((this.onGetComputerGroupsCountByNameCompletedDelegate == null)) {
                this.onGetComputerGroupsCountByNameCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetComputerGroupsCountByNameCompleted);
            }
            // Packs {nameFilter} in the order OnBeginGetComputerGroupsCountByName expects.
            base.InvokeAsync(this.onBeginGetComputerGroupsCountByNameDelegate, new object[] {
                        nameFilter}, this.onEndGetComputerGroupsCountByNameDelegate, this.onGetComputerGroupsCountByNameCompletedDelegate, userState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.AdministrationService.IAdministrationService.BeginGetComputerGroupsPaged(int startIindex, int itemCount, System.AsyncCallback callback, object asyncState) {
            // Forwards startIindex and itemCount to the channel unchanged. Neither value is
            // checked on this side.
            return base.Channel.BeginGetComputerGroupsPaged(startIindex, itemCount, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> SAM.Client.UI.AdministrationService.IAdministrationService.EndGetComputerGroupsPaged(System.IAsyncResult result) {
            // Returns one page of ComputerGroupSummary items. Failures are thrown here.
            return base.Channel.EndGetComputerGroupsPaged(result);
        }
        
        /// <summary>
        /// Rebuilds the two paging values from the array by position.
        /// </summary>
        private System.IAsyncResult OnBeginGetComputerGroupsPaged(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Index 0 is startIindex. For a request of 20 items starting at 40, the array is {40,
            // 20} and this line yields 40.
            int startIindex = ((int)(inValues[0]));
            // Index 1 is itemCount, which is 20 in the same example. Both values are unboxed as
            // int.
            int itemCount = ((int)(inValues[1]));
            return ((AdministrationService.IAdministrationService)(this)).BeginGetComputerGroupsPaged(startIindex, itemCount, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the page collection at index 0 of the result array.
        /// </summary>
        private object[] OnEndGetComputerGroupsPaged(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> retVal = ((AdministrationService.IAdministrationService)(this)).EndGetComputerGroupsPaged(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raised on the captured context when GetComputerGroupsPagedCompleted has handlers.
        /// </summary>
        private void OnGetComputerGroupsPagedCompleted(object state) {
            if ((this.GetComputerGroupsPagedCompleted != null)) {
                System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<AdministrationService.IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // GetComputerGroupsPagedCompletedEventArgs receives the page array, or null with
                // Error set if the request failed.
                this.GetComputerGroupsPagedCompleted(this, new GetComputerGroupsPagedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void GetComputerGroupsPagedAsync(int startIindex, int itemCount) {
            // Forwards the two paging values with a null userState, so pages requested this way
            // cannot be matched to their calls by state.
            this.GetComputerGroupsPagedAsync(startIindex, itemCount, null);
        }
    }
}
