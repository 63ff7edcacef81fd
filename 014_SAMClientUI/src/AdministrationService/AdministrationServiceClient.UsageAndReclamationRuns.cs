/*
 * Wraps a set of administration service operations in the event-based asynchronous pattern on top
 * of a ClientBase channel. Each operation has an explicit IAdministrationService Begin/End pair
 * that forwards to base.Channel, private OnBegin/OnEnd adapters that unpack an object[] of
 * arguments and repack the result, a completion handler that raises a typed Completed event, and
 * public ...Async overloads that wire these three into ClientBase.InvokeAsync. A call runs:
 * ...Async stores the arguments in an array, InvokeAsync calls the OnBegin adapter, the channel's
 * End is invoked through the OnEnd adapter when the reply arrives, and the completion handler is
 * posted back with the results, error, cancellation flag and caller's userState. The delegate
 * fields are created on the first call of each operation and reused afterwards, so every later
 * call shares the same three delegate instances.
 */
using System;
using System.ServiceModel;
using SAM.Client.UI.AdministrationService;
using System.ComponentModel;
using System.Threading;
using System.Collections.ObjectModel;

namespace SAM.Client.UI.AdministrationService
{
    public partial class AdministrationServiceClient : ClientBase<IAdministrationService>, IAdministrationService
    {
        /// <summary>
        /// Unpacks the argument array built by GetProductGroupByNameAndVersionAsync. Index 0 is
        /// productGroupName and index 1 is version, so the two sides must keep the same order.
        /// Passing the strings the other way round would not fail the cast and would silently query
        /// with swapped values.
        /// </summary>
        private IAsyncResult OnBeginGetProductGroupByNameAndVersion(object[] inValues, AsyncCallback callback, object asyncState)
        {
            string productGroupName = ((string)(inValues[0]));
            string version = ((string)(inValues[1]));
            // Casting to the interface is needed to reach the explicit Begin implementation,
            // because explicitly implemented members cannot be called through the class type
            // itself.
            return ((IAdministrationService)(this)).BeginGetProductGroupByNameAndVersion(productGroupName, version, callback, asyncState);
        }

        /// <summary>
        /// Runs when the reply has arrived and completes the channel call through the interface's
        /// End method. The single result goes into a one-element array, which InvokeAsync hands to
        /// the completion handler as its Results.
        /// </summary>
        private object[] OnEndGetProductGroupByNameAndVersion(IAsyncResult result)
        {
            ProductGroup retVal = ((IAdministrationService)(this)).EndGetProductGroupByNameAndVersion(result);
            return new object[] {
                retVal};
        }

        /// <summary>
        /// InvokeAsync posts this back through the SendOrPostCallback delegate, with an
        /// InvokeAsyncCompletedEventArgs as state. It runs on the synchronization context that was
        /// current when the Async method was called, so a UI thread caller receives the event on
        /// that thread.
        /// </summary>
        private void OnGetProductGroupByNameAndVersionCompleted(object state)
        {
            // With no subscriber the outcome is dropped, including any Error captured from the End
            // call, so a caller that needs failures reported must attach a handler before starting
            // the call.
            if ((this.GetProductGroupByNameAndVersionCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The raw Results array from OnEndGetProductGroupByNameAndVersion is handed to the
                // typed event args, together with the error, cancellation flag and the userState
                // given to the Async call.
                this.GetProductGroupByNameAndVersionCompleted(this, new GetProductGroupByNameAndVersionCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        /// <summary>
        /// Convenience overload that starts the call with a null userState. Every in-flight call
        /// made this way then carries the same null token in its completion event.
        /// </summary>
        public void GetProductGroupByNameAndVersionAsync(string productGroupName, string version)
        {
            this.GetProductGroupByNameAndVersionAsync(productGroupName, version, null);
        }

        /// <summary>
        /// Public entry point for the event-based call. It returns at once and reports the outcome
        /// through GetProductGroupByNameAndVersionCompleted. userState is returned untouched in the
        /// event args and can tell apart several overlapping calls.
        /// </summary>
        public void GetProductGroupByNameAndVersionAsync(string productGroupName, string version, object userState)
        {
            // The three delegates are built only when their fields are still null. The first call
            // creates them and each later call reuses the cached instances, so no new delegate is
            // allocated per request.
            if ((this.onBeginGetProductGroupByNameAndVersionDelegate == null))
            {
                this.onBeginGetProductGroupByNameAndVersionDelegate = new BeginOperationDelegate(this.OnBeginGetProductGroupByNameAndVersion);
            }
            if ((this.onEndGetProductGroupByNameAndVersionDelegate == null))
            {
                this.onEndGetProductGroupByNameAndVersionDelegate = new EndOperationDelegate(this.OnEndGetProductGroupByNameAndVersion);
            }
            if ((this.onGetProductGroupByNameAndVersionCompletedDelegate == null))
            {
                this.onGetProductGroupByNameAndVersionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupByNameAndVersionCompleted);
            }
            // The order of items in this array defines the indexes read by
            // OnBeginGetProductGroupByNameAndVersion: productGroupName at 0 and version at 1.
            this.InvokeAsync(this.onBeginGetProductGroupByNameAndVersionDelegate, new object[] {
                        productGroupName,
                        version}, this.onEndGetProductGroupByNameAndVersionDelegate, this.onGetProductGroupByNameAndVersionCompletedDelegate, userState);
        }
        /// <summary>
        /// Explicit interface member that passes straight through to the channel proxy held by
        /// ClientBase. EditorBrowsable Advanced keeps the raw Begin/End pair out of ordinary
        /// IntelliSense listings, steering callers toward the Async methods and events.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupReclamation(int productGroup_Id, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetProductGroupReclamation(productGroup_Id, callback, asyncState);
        }

        /// <summary>
        /// Completes the asynchronous reclamation lookup on the channel. Any fault or communication
        /// error surfaces here as an exception, which InvokeAsync catches and reports through the
        /// event's Error.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ProductGroupReclamationSettings IAdministrationService.EndGetProductGroupReclamation(System.IAsyncResult result)
        {
            return base.Channel.EndGetProductGroupReclamation(result);
        }
        
        private System.IAsyncResult OnBeginGetProductGroupReclamation(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Unboxes the id stored by GetProductGroupReclamationAsync. This succeeds only if slot
            // 0 holds a boxed int, which the Async overload ensures by passing its int parameter.
            int productGroup_Id = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductGroupReclamation(productGroup_Id, callback, asyncState);
        }
        
        private object[] OnEndGetProductGroupReclamation(System.IAsyncResult result)
        {
            ProductGroupReclamationSettings retVal = ((IAdministrationService)(this)).EndGetProductGroupReclamation(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Wraps the completed lookup in GetProductGroupReclamationCompletedEventArgs so
        /// subscribers receive the ProductGroupReclamationSettings from the one-element Results
        /// array.
        /// </summary>
        private void OnGetProductGroupReclamationCompleted(object state)
        {
            if ((this.GetProductGroupReclamationCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductGroupReclamationCompleted(this, new GetProductGroupReclamationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetProductGroupReclamationAsync(int productGroup_Id)
        {
            this.GetProductGroupReclamationAsync(productGroup_Id, null);
        }
        
        /// <summary>
        /// Same lazy delegate setup and InvokeAsync dispatch as the other operations, with the
        /// single productGroup_Id as the only argument.
        /// </summary>
        public void GetProductGroupReclamationAsync(int productGroup_Id, object userState)
        {
            if ((this.onBeginGetProductGroupReclamationDelegate == null))
            {
                this.onBeginGetProductGroupReclamationDelegate = new BeginOperationDelegate(this.OnBeginGetProductGroupReclamation);
            }
            if ((this.onEndGetProductGroupReclamationDelegate == null))
            {
                this.onEndGetProductGroupReclamationDelegate = new EndOperationDelegate(this.OnEndGetProductGroupReclamation);
            }
            if ((this.onGetProductGroupReclamationCompletedDelegate == null))
            {
                this.onGetProductGroupReclamationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupReclamationCompleted);
            }
            // The id is boxed into the argument array here and unboxed again in
            // OnBeginGetProductGroupReclamation.
            this.InvokeAsync(this.onBeginGetProductGroupReclamationDelegate, new object[] {
                        productGroup_Id}, this.onEndGetProductGroupReclamationDelegate, this.onGetProductGroupReclamationCompletedDelegate, userState);
        }
        /// <summary>
        /// Starts the save on the channel with the group and its reclamation settings. Both objects
        /// are passed to the proxy as given, with no checks made on this side.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveProductGroupReclamation(ProductGroup group, ProductGroupReclamationSettings reclamation, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginSaveProductGroupReclamation(group, reclamation, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSaveProductGroupReclamation(System.IAsyncResult result)
        {
            // The save has no return value, so this call only completes the exchange and rethrows
            // any failure reported for the request.
            base.Channel.EndSaveProductGroupReclamation(result);
        }
        
        private System.IAsyncResult OnBeginSaveProductGroupReclamation(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Index 0 must be the ProductGroup and index 1 the settings, matching the array built
            // in SaveProductGroupReclamationAsync. A null in either slot casts without error and
            // is sent on as null.
            ProductGroup group = ((ProductGroup)(inValues[0]));
            ProductGroupReclamationSettings reclamation = ((ProductGroupReclamationSettings)(inValues[1]));
            return ((IAdministrationService)(this)).BeginSaveProductGroupReclamation(group, reclamation, callback, asyncState);
        }
        
        /// <summary>
        /// For operations with no result, the End call is still made so the reply is consumed and
        /// any error is raised. The adapter then returns null instead of an array.
        /// </summary>
        private object[] OnEndSaveProductGroupReclamation(System.IAsyncResult result)
        {
            ((IAdministrationService)(this)).EndSaveProductGroupReclamation(result);
            // Returning null is expected here because the completion handler for this operation
            // never reads Results.
            return null;
        }
        
        private void OnSaveProductGroupReclamationCompleted(object state)
        {
            if ((this.SaveProductGroupReclamationCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Uses the plain AsyncCompletedEventArgs because there is no result to expose.
                // Subscribers only see Error, Cancelled and UserState.
                this.SaveProductGroupReclamationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveProductGroupReclamationAsync(ProductGroup group, ProductGroupReclamationSettings reclamation)
        {
            this.SaveProductGroupReclamationAsync(group, reclamation, null);
        }
        
        /// <summary>
        /// Starts the save without blocking. Completion, including any failure, arrives through
        /// SaveProductGroupReclamationCompleted.
        /// </summary>
        public void SaveProductGroupReclamationAsync(ProductGroup group, ProductGroupReclamationSettings reclamation, object userState)
        {
            if ((this.onBeginSaveProductGroupReclamationDelegate == null))
            {
                this.onBeginSaveProductGroupReclamationDelegate = new BeginOperationDelegate(this.OnBeginSaveProductGroupReclamation);
            }
            if ((this.onEndSaveProductGroupReclamationDelegate == null))
            {
                this.onEndSaveProductGroupReclamationDelegate = new EndOperationDelegate(this.OnEndSaveProductGroupReclamation);
            }
            if ((this.onSaveProductGroupReclamationCompletedDelegate == null))
            {
                this.onSaveProductGroupReclamationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveProductGroupReclamationCompleted);
            }
            // group goes into slot 0 and reclamation into slot 1, matching the casts in
            // OnBeginSaveProductGroupReclamation.
            this.InvokeAsync(this.onBeginSaveProductGroupReclamationDelegate, new object[] {
                        group,
                        reclamation}, this.onEndSaveProductGroupReclamationDelegate, this.onSaveProductGroupReclamationCompletedDelegate, userState);
        }
        /// <summary>
        /// Sends the collection of product ids to the service in one request, so results for
        /// several products arrive from a single round trip.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductGroupComputerDetails(ObservableCollection<int> productIds, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetProductGroupComputerDetails(productIds, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ObservableCollection<ProductGroupComputerDetails> IAdministrationService.EndGetProductGroupComputerDetails(System.IAsyncResult result)
        {
            return base.Channel.EndGetProductGroupComputerDetails(result);
        }
        
        private System.IAsyncResult OnBeginGetProductGroupComputerDetails(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // The collection reference is taken out of the array as it was stored. An empty or
            // null collection is forwarded unchanged, and how it is handled depends on the
            // service.
            ObservableCollection<int> productIds = ((ObservableCollection<int>)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductGroupComputerDetails(productIds, callback, asyncState);
        }
        
        private object[] OnEndGetProductGroupComputerDetails(System.IAsyncResult result)
        {
            // The whole result collection becomes the single element of the results array, and the
            // typed event args read it back from there.
            ObservableCollection<ProductGroupComputerDetails> retVal = ((IAdministrationService)(this)).EndGetProductGroupComputerDetails(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetProductGroupComputerDetailsCompleted(object state)
        {
            if ((this.GetProductGroupComputerDetailsCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetProductGroupComputerDetailsCompleted(this, new GetProductGroupComputerDetailsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// One-argument overload that supplies a null userState.
        /// </summary>
        public void GetProductGroupComputerDetailsAsync(ObservableCollection<int> productIds)
        {
            this.GetProductGroupComputerDetailsAsync(productIds, null);
        }
        
        public void GetProductGroupComputerDetailsAsync(ObservableCollection<int> productIds, object userState)
        {
            if ((this.onBeginGetProductGroupComputerDetailsDelegate == null))
            {
                this.onBeginGetProductGroupComputerDetailsDelegate = new BeginOperationDelegate(this.OnBeginGetProductGroupComputerDetails);
            }
            if ((this.onEndGetProductGroupComputerDetailsDelegate == null))
            {
                this.onEndGetProductGroupComputerDetailsDelegate = new EndOperationDelegate(this.OnEndGetProductGroupComputerDetails);
            }
            if ((this.onGetProductGroupComputerDetailsCompletedDelegate == null))
            {
                this.onGetProductGroupComputerDetailsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductGroupComputerDetailsCompleted);
            }
            // The ObservableCollection is stored as the only argument, so
            // OnBeginGetProductGroupComputerDetails reads it from index 0.
            this.InvokeAsync(this.onBeginGetProductGroupComputerDetailsDelegate, new object[] {
                        productIds}, this.onEndGetProductGroupComputerDetailsDelegate, this.onGetProductGroupComputerDetailsCompletedDelegate, userState);
        }
        /// <summary>
        /// Begins the usage calculation for the single product identified by productIdn. The
        /// operation has a void End, so no computed value comes back to the client.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginCalculateProductUsage(int productIdn, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCalculateProductUsage(productIdn, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        void IAdministrationService.EndCalculateProductUsage(System.IAsyncResult result)
        {
            // Finishes the call. Completion here only means the service replied, not that any data
            // was returned.
            base.Channel.EndCalculateProductUsage(result);
        }
        
        private System.IAsyncResult OnBeginCalculateProductUsage(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Unboxes productIdn from slot 0, where CalculateProductUsageAsync placed its int
            // argument.
            int productIdn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginCalculateProductUsage(productIdn, callback, asyncState);
        }
        
        private object[] OnEndCalculateProductUsage(System.IAsyncResult result)
        {
            ((IAdministrationService)(this)).EndCalculateProductUsage(result);
            // Null result array, consistent with the void End above.
            return null;
        }
        
        private void OnCalculateProductUsageCompleted(object state)
        {
            if ((this.CalculateProductUsageCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // The event carries only status fields, so a subscriber checks Error to learn
                // whether the calculation request failed.
                this.CalculateProductUsageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CalculateProductUsageAsync(int productIdn)
        {
            this.CalculateProductUsageAsync(productIdn, null);
        }
        
        /// <summary>
        /// Fire-and-notify entry point. It returns before the service responds and raises
        /// CalculateProductUsageCompleted afterwards.
        /// </summary>
        public void CalculateProductUsageAsync(int productIdn, object userState)
        {
            if ((this.onBeginCalculateProductUsageDelegate == null))
            {
                this.onBeginCalculateProductUsageDelegate = new BeginOperationDelegate(this.OnBeginCalculateProductUsage);
            }
            if ((this.onEndCalculateProductUsageDelegate == null))
            {
                this.onEndCalculateProductUsageDelegate = new EndOperationDelegate(this.OnEndCalculateProductUsage);
            }
            if ((this.onCalculateProductUsageCompletedDelegate == null))
            {
                this.onCalculateProductUsageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateProductUsageCompleted);
            }
            this.InvokeAsync(this.onBeginCalculateProductUsageDelegate, new object[] {
                        productIdn}, this.onEndCalculateProductUsageDelegate, this.onCalculateProductUsageCompletedDelegate, userState);
        }
        /// <summary>
        /// Starts an operation with no arguments, so only the callback and state are forwarded to
        /// the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginCalculateAllProductsUsageAndCompliance(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginCalculateAllProductsUsageAndCompliance(callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        void IAdministrationService.EndCalculateAllProductsUsageAndCompliance(System.IAsyncResult result)
        {
            base.Channel.EndCalculateAllProductsUsageAndCompliance(result);
        }
        
        /// <summary>
        /// inValues is ignored because CalculateAllProductsUsageAndComplianceAsync passes null for
        /// the argument array. Reading from it here would throw.
        /// </summary>
        private System.IAsyncResult OnBeginCalculateAllProductsUsageAndCompliance(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((IAdministrationService)(this)).BeginCalculateAllProductsUsageAndCompliance(callback, asyncState);
        }
        
        private object[] OnEndCalculateAllProductsUsageAndCompliance(System.IAsyncResult result)
        {
            ((IAdministrationService)(this)).EndCalculateAllProductsUsageAndCompliance(result);
            // Void operation: the End call consumes the reply and any error, and no results are
            // kept.
            return null;
        }
        
        private void OnCalculateAllProductsUsageAndComplianceCompleted(object state)
        {
            if ((this.CalculateAllProductsUsageAndComplianceCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Status-only notification. Error is non-null if the End call threw.
                this.CalculateAllProductsUsageAndComplianceCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CalculateAllProductsUsageAndComplianceAsync()
        {
            this.CalculateAllProductsUsageAndComplianceAsync(null);
        }
        
        /// <summary>
        /// Begins the all-products run. No argument array is built, so InvokeAsync receives null
        /// for inValues.
        /// </summary>
        public void CalculateAllProductsUsageAndComplianceAsync(object userState)
        {
            if ((this.onBeginCalculateAllProductsUsageAndComplianceDelegate == null))
            {
                this.onBeginCalculateAllProductsUsageAndComplianceDelegate = new BeginOperationDelegate(this.OnBeginCalculateAllProductsUsageAndCompliance);
            }
            if ((this.onEndCalculateAllProductsUsageAndComplianceDelegate == null))
            {
                this.onEndCalculateAllProductsUsageAndComplianceDelegate = new EndOperationDelegate(this.OnEndCalculateAllProductsUsageAndCompliance);
            }
            if ((this.onCalculateAllProductsUsageAndComplianceCompletedDelegate == null))
            {
                this.onCalculateAllProductsUsageAndComplianceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCalculateAllProductsUsageAndComplianceCompleted);
            }
            // Passing null instead of an empty array works because
            // OnBeginCalculateAllProductsUsageAndCompliance never touches inValues.
            this.InvokeAsync(this.onBeginCalculateAllProductsUsageAndComplianceDelegate, null, this.onEndCalculateAllProductsUsageAndComplianceDelegate, this.onCalculateAllProductsUsageAndComplianceCompletedDelegate, userState);
        }
        /// <summary>
        /// Parameterless query whose End returns a LastUpdateResult describing the usage and
        /// compliance run.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetUsageAndComplianceLastUpdate(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetUsageAndComplianceLastUpdate(callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LastUpdateResult IAdministrationService.EndGetUsageAndComplianceLastUpdate(System.IAsyncResult result)
        {
            return base.Channel.EndGetUsageAndComplianceLastUpdate(result);
        }
        
        private System.IAsyncResult OnBeginGetUsageAndComplianceLastUpdate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // inValues is unused, so the null argument array passed by
            // GetUsageAndComplianceLastUpdateAsync is fine.
            return ((IAdministrationService)(this)).BeginGetUsageAndComplianceLastUpdate(callback, asyncState);
        }
        
        private object[] OnEndGetUsageAndComplianceLastUpdate(System.IAsyncResult result)
        {
            // The LastUpdateResult reference is placed at index 0 of the results array for the
            // typed event args.
            LastUpdateResult retVal = ((IAdministrationService)(this)).EndGetUsageAndComplianceLastUpdate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetUsageAndComplianceLastUpdateCompleted(object state)
        {
            if ((this.GetUsageAndComplianceLastUpdateCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Subscribers get the LastUpdateResult through
                // GetUsageAndComplianceLastUpdateCompletedEventArgs, built from e.Results.
                this.GetUsageAndComplianceLastUpdateCompleted(this, new GetUsageAndComplianceLastUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUsageAndComplianceLastUpdateAsync()
        {
            this.GetUsageAndComplianceLastUpdateAsync(null);
        }
        
        /// <summary>
        /// Lazy delegate setup followed by a dispatch with no arguments, the same shape as
        /// CalculateAllProductsUsageAndComplianceAsync.
        /// </summary>
        public void GetUsageAndComplianceLastUpdateAsync(object userState)
        {
            if ((this.onBeginGetUsageAndComplianceLastUpdateDelegate == null))
            {
                this.onBeginGetUsageAndComplianceLastUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetUsageAndComplianceLastUpdate);
            }
            if ((this.onEndGetUsageAndComplianceLastUpdateDelegate == null))
            {
                this.onEndGetUsageAndComplianceLastUpdateDelegate = new EndOperationDelegate(this.OnEndGetUsageAndComplianceLastUpdate);
            }
            if ((this.onGetUsageAndComplianceLastUpdateCompletedDelegate == null))
            {
                this.onGetUsageAndComplianceLastUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUsageAndComplianceLastUpdateCompleted);
            }
            // null inValues again, since this query takes no parameters.
            this.InvokeAsync(this.onBeginGetUsageAndComplianceLastUpdateDelegate, null, this.onEndGetUsageAndComplianceLastUpdateDelegate, this.onGetUsageAndComplianceLastUpdateCompletedDelegate, userState);
        }
        /// <summary>
        /// Takes two ints, the product id and the console user id. Both are sent to the service in
        /// this order.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginResetProductUsage(int productIdn, int consoleUserIdn, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginResetProductUsage(productIdn, consoleUserIdn, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        void IAdministrationService.EndResetProductUsage(System.IAsyncResult result)
        {
            base.Channel.EndResetProductUsage(result);
        }
        
        private System.IAsyncResult OnBeginResetProductUsage(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Both values are unboxed by position: productIdn from slot 0 and consoleUserIdn from
            // slot 1. Both are ints, so a swapped order in the array would not be caught by the
            // casts and the values would reach the service reversed.
            int productIdn = ((int)(inValues[0]));
            int consoleUserIdn = ((int)(inValues[1]));
            return ((IAdministrationService)(this)).BeginResetProductUsage(productIdn, consoleUserIdn, callback, asyncState);
        }
        
        private object[] OnEndResetProductUsage(System.IAsyncResult result)
        {
            ((IAdministrationService)(this)).EndResetProductUsage(result);
            // Null result array because the reset returns nothing.
            return null;
        }
        
        private void OnResetProductUsageCompleted(object state)
        {
            if ((this.ResetProductUsageCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Plain completion args; only success or failure and the userState are reported
                // for the reset.
                this.ResetProductUsageCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ResetProductUsageAsync(int productIdn, int consoleUserIdn)
        {
            this.ResetProductUsageAsync(productIdn, consoleUserIdn, null);
        }
        
        /// <summary>
        /// Packs productIdn and consoleUserIdn, in that order, for OnBeginResetProductUsage.
        /// </summary>
        public void ResetProductUsageAsync(int productIdn, int consoleUserIdn, object userState)
        {
            if ((this.onBeginResetProductUsageDelegate == null))
            {
                this.onBeginResetProductUsageDelegate = new BeginOperationDelegate(this.OnBeginResetProductUsage);
            }
            if ((this.onEndResetProductUsageDelegate == null))
            {
                this.onEndResetProductUsageDelegate = new EndOperationDelegate(this.OnEndResetProductUsage);
            }
            if ((this.onResetProductUsageCompletedDelegate == null))
            {
                this.onResetProductUsageCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResetProductUsageCompleted);
            }
            // Array order here is the contract with the OnBegin adapter's index reads.
            this.InvokeAsync(this.onBeginResetProductUsageDelegate, new object[] {
                        productIdn,
                        consoleUserIdn}, this.onEndResetProductUsageDelegate, this.onResetProductUsageCompletedDelegate, userState);
        }
        /// <summary>
        /// Parameterless void operation; only callback and state go to the channel.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginRunReclamation(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginRunReclamation(callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        void IAdministrationService.EndRunReclamation(System.IAsyncResult result)
        {
            base.Channel.EndRunReclamation(result);
        }
        
        private System.IAsyncResult OnBeginRunReclamation(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // The argument array is ignored, and RunReclamationAsync passes null for it.
            return ((IAdministrationService)(this)).BeginRunReclamation(callback, asyncState);
        }
        
        private object[] OnEndRunReclamation(System.IAsyncResult result)
        {
            ((IAdministrationService)(this)).EndRunReclamation(result);
            // Completes the run request and returns no results.
            return null;
        }
        
        private void OnRunReclamationCompleted(object state)
        {
            if ((this.RunReclamationCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Raised with status fields only. A subscriber detects failure through Error.
                this.RunReclamationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void RunReclamationAsync()
        {
            this.RunReclamationAsync(null);
        }
        
        /// <summary>
        /// Starts the reclamation run and reports through RunReclamationCompleted once the service
        /// replies.
        /// </summary>
        public void RunReclamationAsync(object userState)
        {
            if ((this.onBeginRunReclamationDelegate == null))
            {
                this.onBeginRunReclamationDelegate = new BeginOperationDelegate(this.OnBeginRunReclamation);
            }
            if ((this.onEndRunReclamationDelegate == null))
            {
                this.onEndRunReclamationDelegate = new EndOperationDelegate(this.OnEndRunReclamation);
            }
            if ((this.onRunReclamationCompletedDelegate == null))
            {
                this.onRunReclamationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnRunReclamationCompleted);
            }
            // No arguments are packed, so inValues is null for this call.
            this.InvokeAsync(this.onBeginRunReclamationDelegate, null, this.onEndRunReclamationDelegate, this.onRunReclamationCompletedDelegate, userState);
        }
        /// <summary>
        /// Query for the reclamation run's LastUpdateResult. It has the same shape as
        /// GetUsageAndComplianceLastUpdate but uses a separate service operation and its own event.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetRunReclamationLastUpdate(System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetRunReclamationLastUpdate(callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        LastUpdateResult IAdministrationService.EndGetRunReclamationLastUpdate(System.IAsyncResult result)
        {
            return base.Channel.EndGetRunReclamationLastUpdate(result);
        }
        
        private System.IAsyncResult OnBeginGetRunReclamationLastUpdate(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((IAdministrationService)(this)).BeginGetRunReclamationLastUpdate(callback, asyncState);
        }
        
        private object[] OnEndGetRunReclamationLastUpdate(System.IAsyncResult result)
        {
            // Wraps the LastUpdateResult as the single element of the results array.
            LastUpdateResult retVal = ((IAdministrationService)(this)).EndGetRunReclamationLastUpdate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetRunReclamationLastUpdateCompleted(object state)
        {
            if ((this.GetRunReclamationLastUpdateCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Uses GetRunReclamationLastUpdateCompletedEventArgs, a type distinct from the
                // usage and compliance event args even though both carry a LastUpdateResult.
                this.GetRunReclamationLastUpdateCompleted(this, new GetRunReclamationLastUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetRunReclamationLastUpdateAsync()
        {
            this.GetRunReclamationLastUpdateAsync(null);
        }
        
        /// <summary>
        /// Standard lazy wiring, with a null argument array because the query is parameterless.
        /// </summary>
        public void GetRunReclamationLastUpdateAsync(object userState)
        {
            if ((this.onBeginGetRunReclamationLastUpdateDelegate == null))
            {
                this.onBeginGetRunReclamationLastUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetRunReclamationLastUpdate);
            }
            if ((this.onEndGetRunReclamationLastUpdateDelegate == null))
            {
                this.onEndGetRunReclamationLastUpdateDelegate = new EndOperationDelegate(this.OnEndGetRunReclamationLastUpdate);
            }
            if ((this.onGetRunReclamationLastUpdateCompletedDelegate == null))
            {
                this.onGetRunReclamationLastUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetRunReclamationLastUpdateCompleted);
            }
            this.InvokeAsync(this.onBeginGetRunReclamationLastUpdateDelegate, null, this.onEndGetRunReclamationLastUpdateDelegate, this.onGetRunReclamationLastUpdateCompletedDelegate, userState);
        }
        /// <summary>
        /// Sends nameFilter to the service with no transformation. Null or empty values are passed
        /// on as they are.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetManufacturers(string nameFilter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetManufacturers(nameFilter, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        ObservableCollection<ManufacturerSummary> IAdministrationService.EndGetManufacturers(System.IAsyncResult result)
        {
            return base.Channel.EndGetManufacturers(result);
        }
        
        private System.IAsyncResult OnBeginGetManufacturers(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Reads nameFilter from slot 0, as stored by GetManufacturersAsync. A null string
            // casts without error.
            string nameFilter = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetManufacturers(nameFilter, callback, asyncState);
        }
        
        private object[] OnEndGetManufacturers(System.IAsyncResult result)
        {
            // The manufacturer summaries come back as one collection, stored at index 0 for
            // GetManufacturersCompletedEventArgs.
            ObservableCollection<ManufacturerSummary> retVal = ((IAdministrationService)(this)).EndGetManufacturers(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetManufacturersCompleted(object state)
        {
            if ((this.GetManufacturersCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                // Typed args expose the ManufacturerSummary collection from the one-element
                // Results array.
                this.GetManufacturersCompleted(this, new GetManufacturersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetManufacturersAsync(string nameFilter)
        {
            this.GetManufacturersAsync(nameFilter, null);
        }
        
        /// <summary>
        /// Starts the manufacturer query with the given filter and reports through
        /// GetManufacturersCompleted.
        /// </summary>
        public void GetManufacturersAsync(string nameFilter, object userState)
        {
            if ((this.onBeginGetManufacturersDelegate == null))
            {
                this.onBeginGetManufacturersDelegate = new BeginOperationDelegate(this.OnBeginGetManufacturers);
            }
            if ((this.onEndGetManufacturersDelegate == null))
            {
                this.onEndGetManufacturersDelegate = new EndOperationDelegate(this.OnEndGetManufacturers);
            }
            if ((this.onGetManufacturersCompletedDelegate == null))
            {
                this.onGetManufacturersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetManufacturersCompleted);
            }
            // nameFilter is the sole entry of the argument array, matching index 0 in
            // OnBeginGetManufacturers.
            this.InvokeAsync(this.onBeginGetManufacturersDelegate, new object[] {
                        nameFilter}, this.onEndGetManufacturersDelegate, this.onGetManufacturersCompletedDelegate, userState);
        }
        /// <summary>
        /// Count query using the same nameFilter parameter as GetManufacturers.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetManufacturersCount(string nameFilter, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetManufacturersCount(nameFilter, callback, asyncState);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        int IAdministrationService.EndGetManufacturersCount(System.IAsyncResult result)
        {
            // The int result is returned directly from the channel's End method.
            return base.Channel.EndGetManufacturersCount(result);
        }
        
        private System.IAsyncResult OnBeginGetManufacturersCount(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            // Same slot-0 string unpacking as OnBeginGetManufacturers.
            string nameFilter = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetManufacturersCount(nameFilter, callback, asyncState);
        }
        
        private object[] OnEndGetManufacturersCount(System.IAsyncResult result)
        {
            // The count is boxed when placed in the object array. Whoever consumes these results
            // must unbox it back to int, or the cast fails at run time.
            int retVal = ((IAdministrationService)(this)).EndGetManufacturersCount(result);
            return new object[] {
                    retVal};
        }
    }
}
