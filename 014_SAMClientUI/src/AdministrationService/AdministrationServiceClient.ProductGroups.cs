/*
 * Exposes the product-group and product-rule service operations on the partial WCF client in two
 * forms: Begin/End pairs that forward straight to the channel, and event-based *Async methods that
 * raise matching *Completed events. For an operation with an *Async method, that method packs its
 * arguments into an object array and hands three delegates to ClientBase.InvokeAsync. The OnBegin
 * delegate unpacks the array by position and calls the explicit Begin method, and the OnEnd
 * delegate calls End and wraps any return value in a one-element array. The completion callback
 * then turns that outcome into event arguments and raises the event. The delegates live in fields
 * that are created on first use and shared by every later call of the same operation.
 */
namespace SAM.Client.UI.AdministrationService {
    
    
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
                /// <summary>
                /// Starts the allocation computer-groups operation, which takes no arguments. It
                /// passes null instead of an argument array, so the begin delegate receives null as
                /// its inValues. The Begin, End and completion delegates are built on the first
                /// call and reused on later calls.
                /// </summary>
                public void GetProductAllocationComputerGroupsAsync(object userState) {
            // Each delegate field is assigned only while it is still null, so the first call
            // creates the delegate and every later call of this operation reuses the same
            // instance.
            if ((this.onBeginGetProductAllocationComputerGroupsDelegate == null)) {
                this.onBeginGetProductAllocationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductAllocationComputerGroups);
            }
            if ((this.onEndGetProductAllocationComputerGroupsDelegate == null)) {
                this.onEndGetProductAllocationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductAllocationComputerGroups);
            }
            if ((this.onGetProductAllocationComputerGroupsCompletedDelegate == null)) {
                this.onGetProductAllocationComputerGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductAllocationComputerGroupsCompleted);
            }
            // InvokeAsync calls the begin delegate and waits for the channel to complete. It then
            // runs the end delegate to collect results and posts the completion callback, with
            // userState, through the synchronization context captured at this call.
            base.InvokeAsync(this.onBeginGetProductAllocationComputerGroupsDelegate, null, this.onEndGetProductAllocationComputerGroupsDelegate, this.onGetProductAllocationComputerGroupsCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Explicit interface member, hidden from IntelliSense by the Advanced setting, that only
        /// forwards to the channel. Code in this class reaches it through an IAdministrationService
        /// cast, as OnBeginGetProductGroupsMembers does.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupsMembers(ProductGroup productGroup, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductGroupsMembers(productGroup, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult returned by the matching Begin call. A service fault
        /// surfaces here as an exception, which InvokeAsync records as the Error of the completed
        /// event instead of letting it escape.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> IAdministrationService.EndGetProductGroupsMembers(System.IAsyncResult result) {
            return base.Channel.EndGetProductGroupsMembers(result);
        }
        
        /// <summary>
        /// Unpacks the array built by GetProductGroupsMembersAsync, where index 0 must hold the
        /// ProductGroup. A null entry casts through unchanged, but an object of another type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductGroupsMembers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductGroup productGroup = ((ProductGroup)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductGroupsMembers(productGroup, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the returned collection in a one-element array. InvokeAsync passes this array on
        /// as e.Results, so the member list sits at index 0 when the completion callback builds its
        /// typed arguments.
        /// </summary>
        private object[] OnEndGetProductGroupsMembers(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummary> retVal = ((IAdministrationService)(this)).EndGetProductGroupsMembers(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the completion callback on the captured synchronization context. When no handler
        /// is attached, the outcome is dropped without building any event arguments.
        /// </summary>
        private void OnGetProductGroupsMembersCompleted(object state) {
            if ((this.GetProductGroupsMembersCompleted != null)) {
                // state is the InvokeAsyncCompletedEventArgs that InvokeAsync produced. If the End
                // call threw, Error holds that exception and Results is null.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Copies results, error, cancel flag and user state unchanged into the operation's
                // own argument type and passes this client as the sender.
                this.GetProductGroupsMembersCompleted(this, new GetProductGroupsMembersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Overload without user state that passes null. Handlers therefore cannot use
                /// UserState to tell apart several overlapping calls made through this overload.
                /// </summary>
                public void GetProductGroupsMembersAsync(ProductGroup productGroup) {
            this.GetProductGroupsMembersAsync(productGroup, null);
        }
        
        /// <summary>
        /// Places productGroup as the only element of the argument array. Its position must match
        /// the index that OnBeginGetProductGroupsMembers reads.
        /// </summary>
        public void GetProductGroupsMembersAsync(ProductGroup productGroup, object userState) {
            if ((this.onBeginGetProductGroupsMembersDelegate == null)) {
                this.onBeginGetProductGroupsMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductGroupsMembers);
            }
            if ((this.onEndGetProductGroupsMembersDelegate == null)) {
                this.onEndGetProductGroupsMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductGroupsMembers);
            }
            if ((this.onGetProductGroupsMembersCompletedDelegate == null)) {
                this.onGetProductGroupsMembersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupsMembersCompleted);
            }
            // The array literal here and the index read in OnBegin form one contract. For a call
            // with group G, inValues is {G}, and OnBegin casts inValues[0] back to G.
            base.InvokeAsync(this.onBeginGetProductGroupsMembersDelegate, new object[] {
                        productGroup}, this.onEndGetProductGroupsMembersDelegate, this.onGetProductGroupsMembersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Member query that sends a collection of computer-group ids alongside the product group.
        /// Both values are forwarded to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupsMembersEx(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> computerGroupIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductGroupsMembersEx(productGroup, computerGroupIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductSummary> IAdministrationService.EndGetProductGroupsMembersEx(System.IAsyncResult result) {
            return base.Channel.EndGetProductGroupsMembersEx(result);
        }
        
        /// <summary>
        /// Reads two positional arguments: inValues[0] as the ProductGroup and inValues[1] as the
        /// id collection, in the order GetProductGroupsMembersExAsync writes them. Swapping either
        /// side makes a cast fail.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductGroupsMembersEx(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductGroup productGroup = ((ProductGroup)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<int> computerGroupIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginGetProductGroupsMembersEx(productGroup, computerGroupIds, callback, asyncState);
        }
        
        /// <summary>
        /// Handles the result like the plain member query: the ProductSummary collection is wrapped
        /// so that e.Results[0] holds it.
        /// </summary>
        private object[] OnEndGetProductGroupsMembersEx(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductSummary> retVal = ((IAdministrationService)(this)).EndGetProductGroupsMembersEx(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetProductGroupsMembersExCompleted. It has its own event and argument type, so
        /// handlers of the plain member query and of this variant never receive each other's
        /// results.
        /// </summary>
        private void OnGetProductGroupsMembersExCompleted(object state) {
            if ((this.GetProductGroupsMembersExCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductGroupsMembersExCompleted(this, new GetProductGroupsMembersExCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Convenience overload that passes a null user state to the full overload.
                /// </summary>
                public void GetProductGroupsMembersExAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> computerGroupIds) {
            this.GetProductGroupsMembersExAsync(productGroup, computerGroupIds, null);
        }
        
        /// <summary>
        /// Caches its own three delegates, separate from those of GetProductGroupsMembersAsync, so
        /// both queries can run from the same client without sharing callbacks.
        /// </summary>
        public void GetProductGroupsMembersExAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> computerGroupIds, object userState) {
            if ((this.onBeginGetProductGroupsMembersExDelegate == null)) {
                this.onBeginGetProductGroupsMembersExDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductGroupsMembersEx);
            }
            if ((this.onEndGetProductGroupsMembersExDelegate == null)) {
                this.onEndGetProductGroupsMembersExDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductGroupsMembersEx);
            }
            if ((this.onGetProductGroupsMembersExCompletedDelegate == null)) {
                this.onGetProductGroupsMembersExCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupsMembersExCompleted);
            }
            // Example: group G with ids {3, 7} produces inValues {G, {3, 7}}. OnBegin restores G
            // from index 0 and the id collection from index 1.
            base.InvokeAsync(this.onBeginGetProductGroupsMembersExDelegate, new object[] {
                        productGroup,
                        computerGroupIds}, this.onEndGetProductGroupsMembersExDelegate, this.onGetProductGroupsMembersExCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Identifies the product by a plain int id rather than by a ProductGroup object and
        /// returns its ProductRule collection.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupRules(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductGroupRules(productIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductRule> IAdministrationService.EndGetProductGroupRules(System.IAsyncResult result) {
            return base.Channel.EndGetProductGroupRules(result);
        }
        
        /// <summary>
        /// inValues[0] holds a boxed int. The cast unboxes it and throws if the array holds
        /// anything else at that index, including null.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductGroupRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductGroupRules(productIdn, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the rule collection so that it reaches the typed event arguments as e.Results[0].
        /// </summary>
        private object[] OnEndGetProductGroupRules(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductRule> retVal = ((IAdministrationService)(this)).EndGetProductGroupRules(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Completion callback for the rule query. It builds GetProductGroupRulesCompletedEventArgs
        /// only when a handler is attached.
        /// </summary>
        private void OnGetProductGroupRulesCompleted(object state) {
            if ((this.GetProductGroupRulesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductGroupRulesCompleted(this, new GetProductGroupRulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void GetProductGroupRulesAsync(int productIdn) {
            this.GetProductGroupRulesAsync(productIdn, null);
        }
        
        /// <summary>
        /// The int productIdn is boxed into the argument array here and unboxed again in
        /// OnBeginGetProductGroupRules. The types on the two sides must stay identical for the
        /// unboxing cast to succeed.
        /// </summary>
        public void GetProductGroupRulesAsync(int productIdn, object userState) {
            if ((this.onBeginGetProductGroupRulesDelegate == null)) {
                this.onBeginGetProductGroupRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductGroupRules);
            }
            if ((this.onEndGetProductGroupRulesDelegate == null)) {
                this.onEndGetProductGroupRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductGroupRules);
            }
            if ((this.onGetProductGroupRulesCompletedDelegate == null)) {
                this.onGetProductGroupRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupRulesCompleted);
            }
            // Example: productIdn 42 becomes inValues {42}, and OnBegin reads (int)inValues[0] as
            // 42.
            base.InvokeAsync(this.onBeginGetProductGroupRulesDelegate, new object[] {
                        productIdn}, this.onEndGetProductGroupRulesDelegate, this.onGetProductGroupRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends the product id together with the whole rule collection. The End counterpart
        /// returns nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveProductGroupRules(int productIdn, System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveProductGroupRules(productIdn, productRules, callback, asyncState);
        }
        
        /// <summary>
        /// End has no return value, but it must still be called, because it completes the operation
        /// and rethrows any service fault.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSaveProductGroupRules(System.IAsyncResult result) {
            base.Channel.EndSaveProductGroupRules(result);
        }
        
        /// <summary>
        /// Expects inValues to be {productIdn, productRules} in that order, matching the array
        /// built in SaveProductGroupRulesAsync.
        /// </summary>
        private System.IAsyncResult OnBeginSaveProductGroupRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules = ((System.Collections.ObjectModel.ObservableCollection<ProductRule>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSaveProductGroupRules(productIdn, productRules, callback, asyncState);
        }
        
        /// <summary>
        /// The operation is void, so once End returns there is nothing to report and null is
        /// returned as the result array. InvokeAsync passes that null through as the Results of the
        /// completed arguments.
        /// </summary>
        private object[] OnEndSaveProductGroupRules(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSaveProductGroupRules(result);
            return null;
        }
        
        /// <summary>
        /// Uses the plain AsyncCompletedEventArgs because there is no result to carry. Handlers
        /// detect success only from Error being null and Cancelled being false.
        /// </summary>
        private void OnSaveProductGroupRulesCompleted(object state) {
            if ((this.SaveProductGroupRulesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveProductGroupRulesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void SaveProductGroupRulesAsync(int productIdn, System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules) {
            this.SaveProductGroupRulesAsync(productIdn, productRules, null);
        }
        
        /// <summary>
        /// Builds the save delegates on the first call and reuses them afterwards, like every other
        /// *Async method here.
        /// </summary>
        public void SaveProductGroupRulesAsync(int productIdn, System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules, object userState) {
            if ((this.onBeginSaveProductGroupRulesDelegate == null)) {
                this.onBeginSaveProductGroupRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveProductGroupRules);
            }
            if ((this.onEndSaveProductGroupRulesDelegate == null)) {
                this.onEndSaveProductGroupRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveProductGroupRules);
            }
            if ((this.onSaveProductGroupRulesCompletedDelegate == null)) {
                this.onSaveProductGroupRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveProductGroupRulesCompleted);
            }
            // Example: SaveProductGroupRulesAsync(42, rules) builds {42, rules}. OnBegin unboxes
            // index 0 to 42 and casts index 1 back to the same collection reference.
            base.InvokeAsync(this.onBeginSaveProductGroupRulesDelegate, new object[] {
                        productIdn,
                        productRules}, this.onEndSaveProductGroupRulesDelegate, this.onSaveProductGroupRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends only a rule collection, with no product id, and returns DynamicRuleResult items
        /// for it.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginResolveDynamicProductRules(System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginResolveDynamicProductRules(productRules, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<DynamicRuleResult> IAdministrationService.EndResolveDynamicProductRules(System.IAsyncResult result) {
            return base.Channel.EndResolveDynamicProductRules(result);
        }
        
        /// <summary>
        /// Single positional argument: the rule collection at index 0, as
        /// ResolveDynamicProductRulesAsync writes it.
        /// </summary>
        private System.IAsyncResult OnBeginResolveDynamicProductRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules = ((System.Collections.ObjectModel.ObservableCollection<ProductRule>)(inValues[0]));
            return ((IAdministrationService)(this)).BeginResolveDynamicProductRules(productRules, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the DynamicRuleResult collection at index 0 of the results array.
        /// </summary>
        private object[] OnEndResolveDynamicProductRules(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<DynamicRuleResult> retVal = ((IAdministrationService)(this)).EndResolveDynamicProductRules(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises ResolveDynamicProductRulesCompleted with its typed arguments when a handler is
        /// attached. Otherwise the outcome is discarded.
        /// </summary>
        private void OnResolveDynamicProductRulesCompleted(object state) {
            if ((this.ResolveDynamicProductRulesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.ResolveDynamicProductRulesCompleted(this, new ResolveDynamicProductRulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void ResolveDynamicProductRulesAsync(System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules) {
            this.ResolveDynamicProductRulesAsync(productRules, null);
        }
        
        /// <summary>
        /// The rule collection is stored by reference in the argument array, so the send uses
        /// whatever the collection contains at the moment OnBegin runs.
        /// </summary>
        public void ResolveDynamicProductRulesAsync(System.Collections.ObjectModel.ObservableCollection<ProductRule> productRules, object userState) {
            if ((this.onBeginResolveDynamicProductRulesDelegate == null)) {
                this.onBeginResolveDynamicProductRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginResolveDynamicProductRules);
            }
            if ((this.onEndResolveDynamicProductRulesDelegate == null)) {
                this.onEndResolveDynamicProductRulesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndResolveDynamicProductRules);
            }
            if ((this.onResolveDynamicProductRulesCompletedDelegate == null)) {
                this.onResolveDynamicProductRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResolveDynamicProductRulesCompleted);
            }
            base.InvokeAsync(this.onBeginResolveDynamicProductRulesDelegate, new object[] {
                        productRules}, this.onEndResolveDynamicProductRulesDelegate, this.onResolveDynamicProductRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Sends a product group with a list of sub-product ids. Unlike the other save operations
        /// in this class, its End returns a ProductGroup.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveProductGroup(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveProductGroup(productGroup, subProductIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductGroup IAdministrationService.EndSaveProductGroup(System.IAsyncResult result) {
            return base.Channel.EndSaveProductGroup(result);
        }
        
        /// <summary>
        /// Casts index 0 to the ProductGroup and index 1 to the sub-product id collection, in the
        /// order SaveProductGroupAsync packs them.
        /// </summary>
        private System.IAsyncResult OnBeginSaveProductGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductGroup productGroup = ((ProductGroup)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<int> subProductIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSaveProductGroup(productGroup, subProductIds, callback, asyncState);
        }
        
        /// <summary>
        /// The ProductGroup in the reply is deserialized from the service response, so it is a
        /// different object from the one passed in. It is wrapped at index 0 of the results.
        /// </summary>
        private object[] OnEndSaveProductGroup(System.IAsyncResult result) {
            ProductGroup retVal = ((IAdministrationService)(this)).EndSaveProductGroup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises SaveProductGroupCompleted, passing e.Results so the typed arguments can expose
        /// the saved group.
        /// </summary>
        private void OnSaveProductGroupCompleted(object state) {
            if ((this.SaveProductGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveProductGroupCompleted(this, new SaveProductGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void SaveProductGroupAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds) {
            this.SaveProductGroupAsync(productGroup, subProductIds, null);
        }
        
        /// <summary>
        /// Packs the group and the sub-product ids into a two-element array whose order must match
        /// OnBeginSaveProductGroup.
        /// </summary>
        public void SaveProductGroupAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, object userState) {
            if ((this.onBeginSaveProductGroupDelegate == null)) {
                this.onBeginSaveProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveProductGroup);
            }
            if ((this.onEndSaveProductGroupDelegate == null)) {
                this.onEndSaveProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveProductGroup);
            }
            if ((this.onSaveProductGroupCompletedDelegate == null)) {
                this.onSaveProductGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveProductGroupCompleted);
            }
            base.InvokeAsync(this.onBeginSaveProductGroupDelegate, new object[] {
                        productGroup,
                        subProductIds}, this.onEndSaveProductGroupDelegate, this.onSaveProductGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Deletes by int product id. No result comes back, so only failure or success is reported.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteProductGroup(int productIdn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteProductGroup(productIdn, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteProductGroup(System.IAsyncResult result) {
            base.Channel.EndDeleteProductGroup(result);
        }
        
        /// <summary>
        /// Unboxes the product id from index 0. Any other type or a null entry there makes the cast
        /// throw.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteProductGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDeleteProductGroup(productIdn, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation: returns null after End, so the completed arguments carry no results.
        /// </summary>
        private object[] OnEndDeleteProductGroup(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteProductGroup(result);
            return null;
        }
        
        /// <summary>
        /// Raises DeleteProductGroupCompleted with plain AsyncCompletedEventArgs. Only Error,
        /// Cancelled and UserState are meaningful.
        /// </summary>
        private void OnDeleteProductGroupCompleted(object state) {
            if ((this.DeleteProductGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteProductGroupCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void DeleteProductGroupAsync(int productIdn) {
            this.DeleteProductGroupAsync(productIdn, null);
        }
        
        public void DeleteProductGroupAsync(int productIdn, object userState) {
            if ((this.onBeginDeleteProductGroupDelegate == null)) {
                this.onBeginDeleteProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteProductGroup);
            }
            if ((this.onEndDeleteProductGroupDelegate == null)) {
                this.onEndDeleteProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteProductGroup);
            }
            if ((this.onDeleteProductGroupCompletedDelegate == null)) {
                this.onDeleteProductGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteProductGroupCompleted);
            }
            // Example: DeleteProductGroupAsync(5) sends inValues {5}, and OnBegin unboxes 5 from
            // index 0.
            base.InvokeAsync(this.onBeginDeleteProductGroupDelegate, new object[] {
                        productIdn}, this.onEndDeleteProductGroupDelegate, this.onDeleteProductGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Adds the sub-products named by id to the given group. The End counterpart returns
        /// nothing.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginAddProductGroupMembers(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAddProductGroupMembers(productGroup, subProductIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndAddProductGroupMembers(System.IAsyncResult result) {
            base.Channel.EndAddProductGroupMembers(result);
        }
        
        /// <summary>
        /// Reads the group from index 0 and the sub-product ids from index 1, in the order
        /// AddProductGroupMembersAsync writes them.
        /// </summary>
        private System.IAsyncResult OnBeginAddProductGroupMembers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductGroup productGroup = ((ProductGroup)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<int> subProductIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginAddProductGroupMembers(productGroup, subProductIds, callback, asyncState);
        }
        
        /// <summary>
        /// No return value, so null is handed back as the result array.
        /// </summary>
        private object[] OnEndAddProductGroupMembers(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndAddProductGroupMembers(result);
            return null;
        }
        
        /// <summary>
        /// Raises AddProductGroupMembersCompleted with plain AsyncCompletedEventArgs, because there
        /// is no result to carry.
        /// </summary>
        private void OnAddProductGroupMembersCompleted(object state) {
            if ((this.AddProductGroupMembersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.AddProductGroupMembersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void AddProductGroupMembersAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds) {
            this.AddProductGroupMembersAsync(productGroup, subProductIds, null);
        }
        
        public void AddProductGroupMembersAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> subProductIds, object userState) {
            if ((this.onBeginAddProductGroupMembersDelegate == null)) {
                this.onBeginAddProductGroupMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginAddProductGroupMembers);
            }
            if ((this.onEndAddProductGroupMembersDelegate == null)) {
                this.onEndAddProductGroupMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndAddProductGroupMembers);
            }
            if ((this.onAddProductGroupMembersCompletedDelegate == null)) {
                this.onAddProductGroupMembersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnAddProductGroupMembersCompleted);
            }
            // The group and id collection are placed at indexes 0 and 1, which are exactly the
            // positions OnBeginAddProductGroupMembers casts.
            base.InvokeAsync(this.onBeginAddProductGroupMembersDelegate, new object[] {
                        productGroup,
                        subProductIds}, this.onEndAddProductGroupMembersDelegate, this.onAddProductGroupMembersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Removes the members named by productIds from the group. The parameter carries the same
        /// kind of id list as in the add operation, under a different name.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteProductGroupMembers(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> productIds, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteProductGroupMembers(productGroup, productIds, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteProductGroupMembers(System.IAsyncResult result) {
            base.Channel.EndDeleteProductGroupMembers(result);
        }
        
        /// <summary>
        /// Casts index 0 to the ProductGroup and index 1 to the id collection, matching
        /// DeleteProductGroupMembersAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteProductGroupMembers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductGroup productGroup = ((ProductGroup)(inValues[0]));
            System.Collections.ObjectModel.ObservableCollection<int> productIds = ((System.Collections.ObjectModel.ObservableCollection<int>)(inValues[1]));
            return ((IAdministrationService)(this)).BeginDeleteProductGroupMembers(productGroup, productIds, callback, asyncState);
        }
        
        /// <summary>
        /// Void operation: End completes the call and can rethrow a fault, after which null is
        /// returned as the results.
        /// </summary>
        private object[] OnEndDeleteProductGroupMembers(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteProductGroupMembers(result);
            return null;
        }
        
        /// <summary>
        /// Raises DeleteProductGroupMembersCompleted with plain AsyncCompletedEventArgs. Success
        /// shows as a null Error.
        /// </summary>
        private void OnDeleteProductGroupMembersCompleted(object state) {
            if ((this.DeleteProductGroupMembersCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteProductGroupMembersCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void DeleteProductGroupMembersAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> productIds) {
            this.DeleteProductGroupMembersAsync(productGroup, productIds, null);
        }
        
        public void DeleteProductGroupMembersAsync(ProductGroup productGroup, System.Collections.ObjectModel.ObservableCollection<int> productIds, object userState) {
            if ((this.onBeginDeleteProductGroupMembersDelegate == null)) {
                this.onBeginDeleteProductGroupMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteProductGroupMembers);
            }
            if ((this.onEndDeleteProductGroupMembersDelegate == null)) {
                this.onEndDeleteProductGroupMembersDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteProductGroupMembers);
            }
            if ((this.onDeleteProductGroupMembersCompletedDelegate == null)) {
                this.onDeleteProductGroupMembersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteProductGroupMembersCompleted);
            }
            // Two-element argument array: the group first and the ids second, the order OnBegin
            // relies on.
            base.InvokeAsync(this.onBeginDeleteProductGroupMembersDelegate, new object[] {
                        productGroup,
                        productIds}, this.onEndDeleteProductGroupMembersDelegate, this.onDeleteProductGroupMembersCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Loads a single ProductGroup by its int id.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroup(int productId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductGroup(productId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductGroup IAdministrationService.EndGetProductGroup(System.IAsyncResult result) {
            return base.Channel.EndGetProductGroup(result);
        }
        
        /// <summary>
        /// Unboxes the id from index 0. The array must hold an int there, or the cast throws.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductGroup(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productId = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductGroup(productId, callback, asyncState);
        }
        
        /// <summary>
        /// Wraps the loaded ProductGroup so that e.Results[0] holds it.
        /// </summary>
        private object[] OnEndGetProductGroup(System.IAsyncResult result) {
            ProductGroup retVal = ((IAdministrationService)(this)).EndGetProductGroup(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Raises GetProductGroupCompleted with typed arguments built from the one-element results
        /// array, or from a null array when End threw.
        /// </summary>
        private void OnGetProductGroupCompleted(object state) {
            if ((this.GetProductGroupCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductGroupCompleted(this, new GetProductGroupCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
                /// <summary>
                /// Passes a null user state to the full overload.
                /// </summary>
                public void GetProductGroupAsync(int productId) {
            this.GetProductGroupAsync(productId, null);
        }
        
        public void GetProductGroupAsync(int productId, object userState) {
            if ((this.onBeginGetProductGroupDelegate == null)) {
                this.onBeginGetProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductGroup);
            }
            if ((this.onEndGetProductGroupDelegate == null)) {
                this.onEndGetProductGroupDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductGroup);
            }
            if ((this.onGetProductGroupCompletedDelegate == null)) {
                this.onGetProductGroupCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupCompleted);
            }
            // Example: GetProductGroupAsync(12, token) sends inValues {12} with token as user
            // state. The handler gets the same token back in UserState.
            base.InvokeAsync(this.onBeginGetProductGroupDelegate, new object[] {
                        productId}, this.onEndGetProductGroupDelegate, this.onGetProductGroupCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Looks a product group up by name and version strings. Both strings are forwarded to the
        /// channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupByNameAndVersion(string productGroupName, string version, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductGroupByNameAndVersion(productGroupName, version, callback, asyncState);
        }
        
        /// <summary>
        /// Must receive the IAsyncResult from the matching Begin call. It returns the ProductGroup
        /// from the reply and surfaces any service fault as an exception.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductGroup IAdministrationService.EndGetProductGroupByNameAndVersion(System.IAsyncResult result) {
            return base.Channel.EndGetProductGroupByNameAndVersion(result);
        }
    }
}
