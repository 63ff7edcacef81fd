/*
 * Exposes the reclamation operations of the administration service as event-based asynchronous
 * calls on a WCF client. Each operation follows one chain. A public XxxAsync method packs its
 * arguments into an object array and hands three cached delegates to ClientBase.InvokeAsync.
 * OnBeginXxx unpacks the array and calls the explicit Begin method, which forwards to the channel.
 * OnEndXxx wraps the channel's reply in a one-element array, and OnXxxCompleted, posted on the
 * caller's synchronization context, raises the XxxCompleted event. The only shared state is the
 * set of lazily created delegate fields, one set per operation, reused by every call on the same
 * client instance.
 */
namespace SAM.Client.UI.AdministrationService {
    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {

        /// <summary>
        /// ClientBase posts this through the synchronization context captured when
        /// SaveReclamationTemplateAsync was called, so a UI-thread caller gets its handler on the
        /// UI thread. If no handler is attached, the outcome, including any error, is dropped
        /// without notice.
        /// </summary>
        private void OnSaveReclamationTemplateCompleted(object state) {
            if ((this.SaveReclamationTemplateCompleted != null)) {
                // The state passed to a SendOrPostCallback here is always the
                // InvokeAsyncCompletedEventArgs built by ClientBase, so this cast recovers
                // Results, Error, Cancelled and the caller's UserState.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // When the end step threw, Results is null and Error holds the exception, so a
                // handler must check Error before reading the result.
                this.SaveReclamationTemplateCompleted(this, new SaveReclamationTemplateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SaveReclamationTemplateAsync(ProductReclamationSettings template) {
            // Passing null as userState means overlapping calls cannot be told apart in the
            // completion handler by UserState.
            this.SaveReclamationTemplateAsync(template, null);
        }

        /// <remarks/>
        public void SaveReclamationTemplateAsync(ProductReclamationSettings template, object userState) {
            // The three delegates are created on first use and kept in fields, so later calls on
            // the same client reuse them instead of allocating new ones. Each null check stands
            // alone, so a field is built only while it is still null.
            if ((this.onBeginSaveReclamationTemplateDelegate == null)) {
                this.onBeginSaveReclamationTemplateDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveReclamationTemplate);
            }
            if ((this.onEndSaveReclamationTemplateDelegate == null)) {
                this.onEndSaveReclamationTemplateDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveReclamationTemplate);
            }
            if ((this.onSaveReclamationTemplateCompletedDelegate == null)) {
                this.onSaveReclamationTemplateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveReclamationTemplateCompleted);
            }
            // InvokeAsync starts the call through the begin delegate with this argument array,
            // calls the end delegate when the reply arrives, and then posts the completion
            // delegate with userState. The array's only element is the template.
            base.InvokeAsync(this.onBeginSaveReclamationTemplateDelegate, new object[] {
                        template}, this.onEndSaveReclamationTemplateDelegate, this.onSaveReclamationTemplateCompletedDelegate, userState);
        }

        /// <summary>
        /// EditorBrowsableState.Advanced keeps this explicitly implemented Begin half out of
        /// default IntelliSense lists. It forwards straight to the channel, which performs the
        /// service call and invokes callback when the reply is ready.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetReclamationTemplateOrAppDefaults(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReclamationTemplateOrAppDefaults(callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductReclamationSettings IAdministrationService.EndGetReclamationTemplateOrAppDefaults(System.IAsyncResult result) {
            return base.Channel.EndGetReclamationTemplateOrAppDefaults(result);
        }

        /// <summary>
        /// The operation takes no arguments, so inValues, which the Async method passes as null, is
        /// never read. The cast to the interface is required because the Begin method is
        /// implemented explicitly and cannot be reached through this alone.
        /// </summary>
        private System.IAsyncResult OnBeginGetReclamationTemplateOrAppDefaults(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginGetReclamationTemplateOrAppDefaults(callback, asyncState);
        }

        /// <summary>
        /// InvokeAsync expects results as object[], so the single return value is wrapped in a
        /// one-element array. The completed event arguments receive this array as Results.
        /// </summary>
        private object[] OnEndGetReclamationTemplateOrAppDefaults(System.IAsyncResult result) {
            ProductReclamationSettings retVal = ((IAdministrationService)(this)).EndGetReclamationTemplateOrAppDefaults(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Works like the other completion callbacks: nothing happens unless a handler is attached
        /// to GetReclamationTemplateOrAppDefaultsCompleted, and the handler sees the settings
        /// object only when Error is null.
        /// </summary>
        private void OnGetReclamationTemplateOrAppDefaultsCompleted(object state) {
            if ((this.GetReclamationTemplateOrAppDefaultsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReclamationTemplateOrAppDefaultsCompleted(this, new GetReclamationTemplateOrAppDefaultsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetReclamationTemplateOrAppDefaultsAsync() {
            // The parameterless overload gives the call a null UserState.
            this.GetReclamationTemplateOrAppDefaultsAsync(null);
        }

        /// <remarks/>
        public void GetReclamationTemplateOrAppDefaultsAsync(object userState) {
            // The delegates are built on the first call and cached for later calls, in the same
            // way as for every other operation here.
            if ((this.onBeginGetReclamationTemplateOrAppDefaultsDelegate == null)) {
                this.onBeginGetReclamationTemplateOrAppDefaultsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetReclamationTemplateOrAppDefaults);
            }
            if ((this.onEndGetReclamationTemplateOrAppDefaultsDelegate == null)) {
                this.onEndGetReclamationTemplateOrAppDefaultsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetReclamationTemplateOrAppDefaults);
            }
            if ((this.onGetReclamationTemplateOrAppDefaultsCompletedDelegate == null)) {
                this.onGetReclamationTemplateOrAppDefaultsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReclamationTemplateOrAppDefaultsCompleted);
            }
            // No arguments are sent, so the argument array is null rather than empty. This works
            // because OnBeginGetReclamationTemplateOrAppDefaults never reads it.
            base.InvokeAsync(this.onBeginGetReclamationTemplateOrAppDefaultsDelegate, null, this.onEndGetReclamationTemplateOrAppDefaultsDelegate, this.onGetReclamationTemplateOrAppDefaultsCompletedDelegate, userState);
        }

        /// <summary>
        /// Passes the product identifier unchanged to the channel. This Begin half can only be
        /// reached through the interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductReclamation(int product_Idn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductReclamation(product_Idn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SLM_ProductReclamation IAdministrationService.EndGetProductReclamation(System.IAsyncResult result) {
            return base.Channel.EndGetProductReclamation(result);
        }

        /// <summary>
        /// The unbox needs inValues[0] to be a boxed int. GetProductReclamationAsync always puts
        /// its int parameter there, so the cast holds; for example, an array of {42} gives
        /// product_Idn 42.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductReclamation(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int product_Idn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductReclamation(product_Idn, callback, asyncState);
        }

        /// <summary>
        /// For a reply carrying record R, this returns {R}. If the call failed,
        /// EndGetProductReclamation throws here and InvokeAsync reports the exception through Error
        /// instead of Results.
        /// </summary>
        private object[] OnEndGetProductReclamation(System.IAsyncResult result) {
            SLM_ProductReclamation retVal = ((IAdministrationService)(this)).EndGetProductReclamation(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Fires GetProductReclamationCompleted once per finished call, on the captured context.
        /// With no subscriber, the record fetched from the service is discarded.
        /// </summary>
        private void OnGetProductReclamationCompleted(object state) {
            if ((this.GetProductReclamationCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductReclamationCompleted(this, new GetProductReclamationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetProductReclamationAsync(int product_Idn) {
            // Convenience overload that gives the call a null UserState.
            this.GetProductReclamationAsync(product_Idn, null);
        }

        /// <remarks/>
        public void GetProductReclamationAsync(int product_Idn, object userState) {
            // Builds the per-operation delegates on first use. After that, each call reuses the
            // same three instances.
            if ((this.onBeginGetProductReclamationDelegate == null)) {
                this.onBeginGetProductReclamationDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductReclamation);
            }
            if ((this.onEndGetProductReclamationDelegate == null)) {
                this.onEndGetProductReclamationDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductReclamation);
            }
            if ((this.onGetProductReclamationCompletedDelegate == null)) {
                this.onGetProductReclamationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductReclamationCompleted);
            }
            // Trace: GetProductReclamationAsync(42, "row") packs {42}.
            // OnBeginGetProductReclamation unboxes 42 and starts the channel call, and
            // OnEndGetProductReclamation returns {record}. GetProductReclamationCompleted then
            // fires with Results {record} and UserState "row".
            base.InvokeAsync(this.onBeginGetProductReclamationDelegate, new object[] {
                        product_Idn}, this.onEndGetProductReclamationDelegate, this.onGetProductReclamationCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the settings object to the channel's Begin method, which serializes it into the
        /// request message.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSaveProductReclamationSettings(ProductReclamationSettings productReclamation, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveProductReclamationSettings(productReclamation, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductReclamationSettings IAdministrationService.EndSaveProductReclamationSettings(System.IAsyncResult result) {
            return base.Channel.EndSaveProductReclamationSettings(result);
        }

        /// <summary>
        /// Casts element 0 back to ProductReclamationSettings. A null settings argument passes this
        /// cast and reaches the channel call as null.
        /// </summary>
        private System.IAsyncResult OnBeginSaveProductReclamationSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            ProductReclamationSettings productReclamation = ((ProductReclamationSettings)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSaveProductReclamationSettings(productReclamation, callback, asyncState);
        }

        /// <summary>
        /// The reply to the save is the only result element. Because the reply is deserialized, the
        /// object in the completed event is a new instance, not the one passed to
        /// SaveProductReclamationSettingsAsync.
        /// </summary>
        private object[] OnEndSaveProductReclamationSettings(System.IAsyncResult result) {
            ProductReclamationSettings retVal = ((IAdministrationService)(this)).EndSaveProductReclamationSettings(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raises SaveProductReclamationSettingsCompleted on the captured context. A handler that
        /// wants the service's version of the settings must read it from the event arguments.
        /// </summary>
        private void OnSaveProductReclamationSettingsCompleted(object state) {
            if ((this.SaveProductReclamationSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveProductReclamationSettingsCompleted(this, new SaveProductReclamationSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void SaveProductReclamationSettingsAsync(ProductReclamationSettings productReclamation) {
            // Forwards with a null UserState, so concurrent saves through this overload look the
            // same to the handler.
            this.SaveProductReclamationSettingsAsync(productReclamation, null);
        }

        /// <remarks/>
        public void SaveProductReclamationSettingsAsync(ProductReclamationSettings productReclamation, object userState) {
            // Builds the three save delegates once per client instance. The same fields are reused
            // by every later save.
            if ((this.onBeginSaveProductReclamationSettingsDelegate == null)) {
                this.onBeginSaveProductReclamationSettingsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginSaveProductReclamationSettings);
            }
            if ((this.onEndSaveProductReclamationSettingsDelegate == null)) {
                this.onEndSaveProductReclamationSettingsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndSaveProductReclamationSettings);
            }
            if ((this.onSaveProductReclamationSettingsCompletedDelegate == null)) {
                this.onSaveProductReclamationSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveProductReclamationSettingsCompleted);
            }
            // Packs the settings as the single argument. OnBeginSaveProductReclamationSettings
            // reads it back from index 0, so the array must keep this shape.
            base.InvokeAsync(this.onBeginSaveProductReclamationSettingsDelegate, new object[] {
                        productReclamation}, this.onEndSaveProductReclamationSettingsDelegate, this.onSaveProductReclamationSettingsCompletedDelegate, userState);
        }

        /// <summary>
        /// Passes the product identifier unchanged to the channel to fetch that product's
        /// reclamation settings.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductReclamationSettings(int product_Idn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductReclamationSettings(product_Idn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        ProductReclamationSettings IAdministrationService.EndGetProductReclamationSettings(System.IAsyncResult result) {
            return base.Channel.EndGetProductReclamationSettings(result);
        }

        /// <summary>
        /// Unboxes the product identifier that GetProductReclamationSettingsAsync stored at index
        /// 0. Any value other than a boxed int there would raise InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetProductReclamationSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int product_Idn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductReclamationSettings(product_Idn, callback, asyncState);
        }

        /// <summary>
        /// Wraps the settings in a one-element array, which the completed event arguments expose as
        /// Results.
        /// </summary>
        private object[] OnEndGetProductReclamationSettings(System.IAsyncResult result) {
            ProductReclamationSettings retVal = ((IAdministrationService)(this)).EndGetProductReclamationSettings(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raised on the captured context only when a handler is attached. Otherwise the fetched
        /// settings are lost.
        /// </summary>
        private void OnGetProductReclamationSettingsCompleted(object state) {
            if ((this.GetProductReclamationSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductReclamationSettingsCompleted(this, new GetProductReclamationSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetProductReclamationSettingsAsync(int product_Idn) {
            // Overload with a null UserState.
            this.GetProductReclamationSettingsAsync(product_Idn, null);
        }

        /// <remarks/>
        public void GetProductReclamationSettingsAsync(int product_Idn, object userState) {
            // The delegates are built on first use and cached in fields for the life of the
            // client.
            if ((this.onBeginGetProductReclamationSettingsDelegate == null)) {
                this.onBeginGetProductReclamationSettingsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductReclamationSettings);
            }
            if ((this.onEndGetProductReclamationSettingsDelegate == null)) {
                this.onEndGetProductReclamationSettingsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductReclamationSettings);
            }
            if ((this.onGetProductReclamationSettingsCompletedDelegate == null)) {
                this.onGetProductReclamationSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductReclamationSettingsCompleted);
            }
            // Example: GetProductReclamationSettingsAsync(7) sends {7}, and
            // GetProductReclamationSettingsCompleted later receives the settings for product 7, or
            // an Error.
            base.InvokeAsync(this.onBeginGetProductReclamationSettingsDelegate, new object[] {
                        product_Idn}, this.onEndGetProductReclamationSettingsDelegate, this.onGetProductReclamationSettingsCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards the name filter to the channel unchanged. Any matching rules are applied by the
        /// service, not here.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductReclamationStatuses(string nameFilter, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductReclamationStatuses(nameFilter, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> IAdministrationService.EndGetProductReclamationStatuses(System.IAsyncResult result) {
            return base.Channel.EndGetProductReclamationStatuses(result);
        }

        private System.IAsyncResult OnBeginGetProductReclamationStatuses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The string cast also accepts null, so a null filter unpacks as null without an
            // exception and reaches the channel call as null.
            string nameFilter = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductReclamationStatuses(nameFilter, callback, asyncState);
        }

        /// <summary>
        /// The whole collection becomes the single result element. The handler receives the
        /// collection itself, not a copy of its items.
        /// </summary>
        private object[] OnEndGetProductReclamationStatuses(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> retVal = ((IAdministrationService)(this)).EndGetProductReclamationStatuses(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Fires GetProductReclamationStatusesCompleted on the captured context. Without a
        /// subscriber, the list is discarded.
        /// </summary>
        private void OnGetProductReclamationStatusesCompleted(object state) {
            if ((this.GetProductReclamationStatusesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductReclamationStatusesCompleted(this, new GetProductReclamationStatusesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetProductReclamationStatusesAsync(string nameFilter) {
            // Overload with a null UserState.
            this.GetProductReclamationStatusesAsync(nameFilter, null);
        }

        /// <remarks/>
        public void GetProductReclamationStatusesAsync(string nameFilter, object userState) {
            // The delegates are created lazily, once per client instance, in the same way as for
            // the other operations.
            if ((this.onBeginGetProductReclamationStatusesDelegate == null)) {
                this.onBeginGetProductReclamationStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductReclamationStatuses);
            }
            if ((this.onEndGetProductReclamationStatusesDelegate == null)) {
                this.onEndGetProductReclamationStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductReclamationStatuses);
            }
            if ((this.onGetProductReclamationStatusesCompletedDelegate == null)) {
                this.onGetProductReclamationStatusesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductReclamationStatusesCompleted);
            }
            // The filter string is the only argument. Its position at index 0 is what
            // OnBeginGetProductReclamationStatuses reads.
            base.InvokeAsync(this.onBeginGetProductReclamationStatusesDelegate, new object[] {
                        nameFilter}, this.onEndGetProductReclamationStatusesDelegate, this.onGetProductReclamationStatusesCompletedDelegate, userState);
        }

        /// <summary>
        /// Takes a product identifier, unlike GetProductReclamationStatuses, which takes a name
        /// filter. Both return the same ProductReclamationStatus collection type.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetContainedProductReclamationStatuses(int product_Idn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetContainedProductReclamationStatuses(product_Idn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> IAdministrationService.EndGetContainedProductReclamationStatuses(System.IAsyncResult result) {
            return base.Channel.EndGetContainedProductReclamationStatuses(result);
        }

        private System.IAsyncResult OnBeginGetContainedProductReclamationStatuses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the product identifier placed at index 0 by
            // GetContainedProductReclamationStatusesAsync.
            int product_Idn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetContainedProductReclamationStatuses(product_Idn, callback, asyncState);
        }

        /// <summary>
        /// Wraps the returned collection as the single result element.
        /// </summary>
        private object[] OnEndGetContainedProductReclamationStatuses(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ProductReclamationStatus> retVal = ((IAdministrationService)(this)).EndGetContainedProductReclamationStatuses(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raised on the captured context only when a handler is attached to
        /// GetContainedProductReclamationStatusesCompleted.
        /// </summary>
        private void OnGetContainedProductReclamationStatusesCompleted(object state) {
            if ((this.GetContainedProductReclamationStatusesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetContainedProductReclamationStatusesCompleted(this, new GetContainedProductReclamationStatusesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetContainedProductReclamationStatusesAsync(int product_Idn) {
            // Overload with a null UserState.
            this.GetContainedProductReclamationStatusesAsync(product_Idn, null);
        }

        /// <remarks/>
        public void GetContainedProductReclamationStatusesAsync(int product_Idn, object userState) {
            // The delegates are built on first use and reused afterwards.
            if ((this.onBeginGetContainedProductReclamationStatusesDelegate == null)) {
                this.onBeginGetContainedProductReclamationStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetContainedProductReclamationStatuses);
            }
            if ((this.onEndGetContainedProductReclamationStatusesDelegate == null)) {
                this.onEndGetContainedProductReclamationStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetContainedProductReclamationStatuses);
            }
            if ((this.onGetContainedProductReclamationStatusesCompletedDelegate == null)) {
                this.onGetContainedProductReclamationStatusesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetContainedProductReclamationStatusesCompleted);
            }
            // Packs the product identifier as the only argument, in the order that
            // OnBeginGetContainedProductReclamationStatuses unpacks.
            base.InvokeAsync(this.onBeginGetContainedProductReclamationStatusesDelegate, new object[] {
                        product_Idn}, this.onEndGetContainedProductReclamationStatusesDelegate, this.onGetContainedProductReclamationStatusesCompletedDelegate, userState);
        }

        /// <summary>
        /// The argument here is productReclamation_Idn, which is distinct from the product_Idn
        /// taken by the neighbouring product calls.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetReclamationTaskStatuses(int productReclamation_Idn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReclamationTaskStatuses(productReclamation_Idn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<SLM_ReclamationTaskStatus> IAdministrationService.EndGetReclamationTaskStatuses(System.IAsyncResult result) {
            return base.Channel.EndGetReclamationTaskStatuses(result);
        }

        /// <summary>
        /// Unboxes the reclamation identifier that GetReclamationTaskStatusesAsync stored at index
        /// 0.
        /// </summary>
        private System.IAsyncResult OnBeginGetReclamationTaskStatuses(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productReclamation_Idn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetReclamationTaskStatuses(productReclamation_Idn, callback, asyncState);
        }

        /// <summary>
        /// Wraps the task-status collection as the single result element.
        /// </summary>
        private object[] OnEndGetReclamationTaskStatuses(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<SLM_ReclamationTaskStatus> retVal = ((IAdministrationService)(this)).EndGetReclamationTaskStatuses(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Fires GetReclamationTaskStatusesCompleted on the captured context. With no handler
        /// attached, the collection is dropped.
        /// </summary>
        private void OnGetReclamationTaskStatusesCompleted(object state) {
            if ((this.GetReclamationTaskStatusesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetReclamationTaskStatusesCompleted(this, new GetReclamationTaskStatusesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetReclamationTaskStatusesAsync(int productReclamation_Idn) {
            // Overload with a null UserState.
            this.GetReclamationTaskStatusesAsync(productReclamation_Idn, null);
        }

        /// <remarks/>
        public void GetReclamationTaskStatusesAsync(int productReclamation_Idn, object userState) {
            // Caches the three delegates on the first call, in the same way as for every other
            // operation here.
            if ((this.onBeginGetReclamationTaskStatusesDelegate == null)) {
                this.onBeginGetReclamationTaskStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetReclamationTaskStatuses);
            }
            if ((this.onEndGetReclamationTaskStatusesDelegate == null)) {
                this.onEndGetReclamationTaskStatusesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetReclamationTaskStatuses);
            }
            if ((this.onGetReclamationTaskStatusesCompletedDelegate == null)) {
                this.onGetReclamationTaskStatusesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReclamationTaskStatusesCompleted);
            }
            // Example: GetReclamationTaskStatusesAsync(5, tag) sends {5}, and the completed event
            // carries the task statuses for reclamation 5 with UserState tag.
            base.InvokeAsync(this.onBeginGetReclamationTaskStatusesDelegate, new object[] {
                        productReclamation_Idn}, this.onEndGetReclamationTaskStatusesDelegate, this.onGetReclamationTaskStatusesCompletedDelegate, userState);
        }

        /// <summary>
        /// This call's parameter is named productReclamationId rather than productReclamation_Idn,
        /// but it is passed through in the same way as the other int identifiers.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetProductReclamationComputerGroups(int productReclamationId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetProductReclamationComputerGroups(productReclamationId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> IAdministrationService.EndGetProductReclamationComputerGroups(System.IAsyncResult result) {
            return base.Channel.EndGetProductReclamationComputerGroups(result);
        }

        private System.IAsyncResult OnBeginGetProductReclamationComputerGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Unboxes the identifier placed at index 0 by
            // GetProductReclamationComputerGroupsAsync.
            int productReclamationId = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginGetProductReclamationComputerGroups(productReclamationId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the group collection as the only result element.
        /// </summary>
        private object[] OnEndGetProductReclamationComputerGroups(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ComputerGroupSummary> retVal = ((IAdministrationService)(this)).EndGetProductReclamationComputerGroups(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Raised on the captured context only when GetProductReclamationComputerGroupsCompleted
        /// has a subscriber.
        /// </summary>
        private void OnGetProductReclamationComputerGroupsCompleted(object state) {
            if ((this.GetProductReclamationComputerGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetProductReclamationComputerGroupsCompleted(this, new GetProductReclamationComputerGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetProductReclamationComputerGroupsAsync(int productReclamationId) {
            // Overload with a null UserState.
            this.GetProductReclamationComputerGroupsAsync(productReclamationId, null);
        }

        /// <remarks/>
        public void GetProductReclamationComputerGroupsAsync(int productReclamationId, object userState) {
            // Creates the delegates on first use. Later calls reuse the cached instances.
            if ((this.onBeginGetProductReclamationComputerGroupsDelegate == null)) {
                this.onBeginGetProductReclamationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetProductReclamationComputerGroups);
            }
            if ((this.onEndGetProductReclamationComputerGroupsDelegate == null)) {
                this.onEndGetProductReclamationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetProductReclamationComputerGroups);
            }
            if ((this.onGetProductReclamationComputerGroupsCompletedDelegate == null)) {
                this.onGetProductReclamationComputerGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetProductReclamationComputerGroupsCompleted);
            }
            // Packs the identifier as the single argument for
            // OnBeginGetProductReclamationComputerGroups.
            base.InvokeAsync(this.onBeginGetProductReclamationComputerGroupsDelegate, new object[] {
                        productReclamationId}, this.onEndGetProductReclamationComputerGroupsDelegate, this.onGetProductReclamationComputerGroupsCompletedDelegate, userState);
        }

        /// <summary>
        /// Starts the removal of the computer groups tied to the given reclamation identifier. The
        /// operation has no return value.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginDeleteProductReclamationComputerGroups(int productReclamation_Idn, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDeleteProductReclamationComputerGroups(productReclamation_Idn, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndDeleteProductReclamationComputerGroups(System.IAsyncResult result) {
            base.Channel.EndDeleteProductReclamationComputerGroups(result);
        }

        /// <summary>
        /// Unboxes the reclamation identifier stored at index 0 by
        /// DeleteProductReclamationComputerGroupsAsync.
        /// </summary>
        private System.IAsyncResult OnBeginDeleteProductReclamationComputerGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            int productReclamation_Idn = ((int)(inValues[0]));
            return ((IAdministrationService)(this)).BeginDeleteProductReclamationComputerGroups(productReclamation_Idn, callback, asyncState);
        }

        /// <summary>
        /// The End call still has to run, both to complete the operation and so that a failure
        /// becomes Error in the completed event. There is no value to report, so the results array
        /// is null.
        /// </summary>
        private object[] OnEndDeleteProductReclamationComputerGroups(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndDeleteProductReclamationComputerGroups(result);
            return null;
        }

        /// <summary>
        /// Uses plain AsyncCompletedEventArgs because the results array is null. Handlers can read
        /// only Error, Cancelled and UserState, and a null Error is the only sign that the delete
        /// succeeded.
        /// </summary>
        private void OnDeleteProductReclamationComputerGroupsCompleted(object state) {
            if ((this.DeleteProductReclamationComputerGroupsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.DeleteProductReclamationComputerGroupsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void DeleteProductReclamationComputerGroupsAsync(int productReclamation_Idn) {
            // Overload with a null UserState.
            this.DeleteProductReclamationComputerGroupsAsync(productReclamation_Idn, null);
        }

        /// <remarks/>
        public void DeleteProductReclamationComputerGroupsAsync(int productReclamation_Idn, object userState) {
            // Builds the three delete delegates once and reuses them for every later delete on
            // this client.
            if ((this.onBeginDeleteProductReclamationComputerGroupsDelegate == null)) {
                this.onBeginDeleteProductReclamationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginDeleteProductReclamationComputerGroups);
            }
            if ((this.onEndDeleteProductReclamationComputerGroupsDelegate == null)) {
                this.onEndDeleteProductReclamationComputerGroupsDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndDeleteProductReclamationComputerGroups);
            }
            if ((this.onDeleteProductReclamationComputerGroupsCompletedDelegate == null)) {
                this.onDeleteProductReclamationComputerGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDeleteProductReclamationComputerGroupsCompleted);
            }
            // The reclamation identifier is the only argument sent.
            base.InvokeAsync(this.onBeginDeleteProductReclamationComputerGroupsDelegate, new object[] {
                        productReclamation_Idn}, this.onEndDeleteProductReclamationComputerGroupsDelegate, this.onDeleteProductReclamationComputerGroupsCompletedDelegate, userState);
        }

        /// <summary>
        /// Forwards both the name filter and the console user identifier to the channel unchanged.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetPackages(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPackages(nameFilter, consoleUserId, callback, asyncState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<Package> IAdministrationService.EndGetPackages(System.IAsyncResult result) {
            return base.Channel.EndGetPackages(result);
        }

        /// <summary>
        /// Reads the arguments by position: index 0 must be the string filter and index 1 the boxed
        /// int user id, in the order that GetPackagesAsync builds the array. If the order were
        /// swapped, the casts would throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginGetPackages(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string nameFilter = ((string)(inValues[0]));
            int consoleUserId = ((int)(inValues[1]));
            return ((IAdministrationService)(this)).BeginGetPackages(nameFilter, consoleUserId, callback, asyncState);
        }

        /// <summary>
        /// Wraps the package collection as the single result element.
        /// </summary>
        private object[] OnEndGetPackages(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<Package> retVal = ((IAdministrationService)(this)).EndGetPackages(result);
            return new object[] {
                    retVal};
        }

        /// <summary>
        /// Fires GetPackagesCompleted on the captured context. Without a subscriber, the package
        /// list is discarded.
        /// </summary>
        private void OnGetPackagesCompleted(object state) {
            if ((this.GetPackagesCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPackagesCompleted(this, new GetPackagesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        /// <remarks/>
        public void GetPackagesAsync(string nameFilter, int consoleUserId) {
            // Overload with a null UserState, so overlapping package queries cannot be told apart
            // by UserState.
            this.GetPackagesAsync(nameFilter, consoleUserId, null);
        }

        /// <remarks/>
        public void GetPackagesAsync(string nameFilter, int consoleUserId, object userState) {
            // The three package delegates are created on the first call and cached in fields.
            if ((this.onBeginGetPackagesDelegate == null)) {
                this.onBeginGetPackagesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.BeginOperationDelegate(this.OnBeginGetPackages);
            }
            if ((this.onEndGetPackagesDelegate == null)) {
                this.onEndGetPackagesDelegate = new System.ServiceModel.ClientBase<IAdministrationService>.EndOperationDelegate(this.OnEndGetPackages);
            }
            if ((this.onGetPackagesCompletedDelegate == null)) {
                this.onGetPackagesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPackagesCompleted);
            }
            // Example: GetPackagesAsync("web", 7) packs {"web", 7}, and OnBeginGetPackages then
            // reads nameFilter "web" and consoleUserId 7 in that order.
            base.InvokeAsync(this.onBeginGetPackagesDelegate, new object[] {
                        nameFilter,
                        consoleUserId}, this.onEndGetPackagesDelegate, this.onGetPackagesCompletedDelegate, userState);
        }

        /// <summary>
        /// Passes the name filter and console user identifier unchanged to the channel. Being an
        /// explicit implementation, this Begin half is reachable only through the
        /// IAdministrationService interface.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetDeliveryMethods(string nameFilter, int consoleUserId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDeliveryMethods(nameFilter, consoleUserId, callback, asyncState);
        }
    }
}
