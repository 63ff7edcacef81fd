/*
 * Exposes event-based asynchronous calls to the administration service: resolving manufacturer
 * rules, PublishLdappl and its last-update query, checking and normalizing email address lists,
 * reading and writing SmtpConfig, the calculate-product-when-saving flag, and opening and closing
 * the connection. Each operation is built in three layers. An explicit interface Begin/End pair
 * forwards to base.Channel. Private OnBegin/OnEnd/On...Completed adapters unpack inputs from an
 * object[] and pack results into one. Public ...Async methods hand those adapters to
 * ClientBase.InvokeAsync, which calls OnBegin, then OnEnd when the reply arrives, then posts
 * On...Completed to the synchronization context captured when ...Async was called. The nested
 * channel class turns each Begin/End into ChannelBase.BeginInvoke and EndInvoke calls keyed by
 * operation name.
 */
namespace SAM.Client.UI.AdministrationService {
    using System;
    


    public partial class AdministrationServiceClient : System.ServiceModel.ClientBase<IAdministrationService>, IAdministrationService {
        
        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an
        /// IAdministrationService reference; this is why every adapter below casts this to the
        /// interface. It forwards the IAsyncResult to base.Channel, which ClientBase obtains from
        /// CreateChannel. It must receive the IAsyncResult returned by the matching
        /// BeginResolveDynamicManufacturerRules call. A fault from the service is rethrown here
        /// rather than returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> IAdministrationService.EndResolveDynamicManufacturerRules(System.IAsyncResult result) {
            return base.Channel.EndResolveDynamicManufacturerRules(result);
        }
        
        /// <summary>
        /// InvokeAsync calls this with the inValues array built in
        /// ResolveDynamicManufacturerRulesAsync. Index 0 must hold the rules collection, so the
        /// array built there and the read here have to change together. A different object at index
        /// 0 makes the cast throw InvalidCastException.
        /// </summary>
        private System.IAsyncResult OnBeginResolveDynamicManufacturerRules(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Collections.ObjectModel.ObservableCollection<string> manufacturerRules = ((System.Collections.ObjectModel.ObservableCollection<string>)(inValues[0]));
            return ((IAdministrationService)(this)).BeginResolveDynamicManufacturerRules(manufacturerRules, callback, asyncState);
        }
        
        /// <summary>
        /// InvokeAsync calls this once the reply is in. It wraps the single return value in a
        /// one-element array, which InvokeAsync then exposes as Results on the completion
        /// arguments. If the End call throws, InvokeAsync reports the exception as Error instead,
        /// and no Results array is produced.
        /// </summary>
        private object[] OnEndResolveDynamicManufacturerRules(System.IAsyncResult result) {
            System.Collections.ObjectModel.ObservableCollection<ManufacturerSummary> retVal = ((IAdministrationService)(this)).EndResolveDynamicManufacturerRules(result);
            return new object[] {
                    retVal};
        }
        
        /// <summary>
        /// Runs as the posted SendOrPostCallback, so it executes on the context captured by the
        /// Async call; when that was a UI thread, handlers may touch UI objects directly. If no
        /// handler is subscribed, both the result and any error are dropped and nobody sees them.
        /// </summary>
        private void OnResolveDynamicManufacturerRulesCompleted(object state) {
            if ((this.ResolveDynamicManufacturerRulesCompleted != null)) {
                // The state is the InvokeAsyncCompletedEventArgs that InvokeAsync posts. Its
                // Results is the array from OnEndResolveDynamicManufacturerRules and is passed to
                // the typed args unchanged, so element 0 is the returned collection.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.ResolveDynamicManufacturerRulesCompleted(this, new ResolveDynamicManufacturerRulesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Overload that passes a null user state. With null, the completions of overlapping calls
        /// cannot be told apart by UserState.
        /// </summary>
        public void ResolveDynamicManufacturerRulesAsync(System.Collections.ObjectModel.ObservableCollection<string> manufacturerRules) {
            this.ResolveDynamicManufacturerRulesAsync(manufacturerRules, null);
        }
        
        public void ResolveDynamicManufacturerRulesAsync(System.Collections.ObjectModel.ObservableCollection<string> manufacturerRules, object userState) {
            // All three delegates are created on first use and stored in fields, so later calls on
            // the same client reuse the same instances instead of allocating new ones.
            if ((this.onBeginResolveDynamicManufacturerRulesDelegate == null)) {
                this.onBeginResolveDynamicManufacturerRulesDelegate = new BeginOperationDelegate(this.OnBeginResolveDynamicManufacturerRules);
            }
            if ((this.onEndResolveDynamicManufacturerRulesDelegate == null)) {
                this.onEndResolveDynamicManufacturerRulesDelegate = new EndOperationDelegate(this.OnEndResolveDynamicManufacturerRules);
            }
            if ((this.onResolveDynamicManufacturerRulesCompletedDelegate == null)) {
                this.onResolveDynamicManufacturerRulesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnResolveDynamicManufacturerRulesCompleted);
            }
            // Starts the call and returns at once. The result arrives only through
            // ResolveDynamicManufacturerRulesCompleted. userState comes back unchanged as
            // UserState on the event args, which lets a caller match responses to overlapping
            // requests.
            base.InvokeAsync(this.onBeginResolveDynamicManufacturerRulesDelegate, new object[] {
                        manufacturerRules}, this.onEndResolveDynamicManufacturerRulesDelegate, this.onResolveDynamicManufacturerRulesCompletedDelegate, userState);
        }
        
        /// <summary>
        /// The operation takes no inputs besides the callback and state, so its OnBegin adapter
        /// never reads inValues.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginPublishLdappl(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginPublishLdappl(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndPublishLdappl(System.IAsyncResult result) {
            // Returns no value, but the call is still required: it completes the asynchronous
            // operation and rethrows any fault the service sent back.
            base.Channel.EndPublishLdappl(result);
        }
        
        /// <summary>
        /// inValues is null here because PublishLdapplAsync passes null, so this adapter must not
        /// index into it.
        /// </summary>
        private System.IAsyncResult OnBeginPublishLdappl(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginPublishLdappl(callback, asyncState);
        }
        
        private object[] OnEndPublishLdappl(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndPublishLdappl(result);
            // Returns null because there is no result; the completion handler below therefore does
            // not read Results.
            return null;
        }
        
        private void OnPublishLdapplCompleted(object state) {
            if ((this.PublishLdapplCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Plain AsyncCompletedEventArgs carries only Error, Cancelled and UserState,
                // because the operation yields no value.
                this.PublishLdapplCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void PublishLdapplAsync() {
            this.PublishLdapplAsync(null);
        }
        
        public void PublishLdapplAsync(object userState) {
            if ((this.onBeginPublishLdapplDelegate == null)) {
                this.onBeginPublishLdapplDelegate = new BeginOperationDelegate(this.OnBeginPublishLdappl);
            }
            if ((this.onEndPublishLdapplDelegate == null)) {
                this.onEndPublishLdapplDelegate = new EndOperationDelegate(this.OnEndPublishLdappl);
            }
            if ((this.onPublishLdapplCompletedDelegate == null)) {
                this.onPublishLdapplCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnPublishLdapplCompleted);
            }
            // Passes null for inValues, which matches OnBeginPublishLdappl ignoring its input
            // array.
            base.InvokeAsync(this.onBeginPublishLdapplDelegate, null, this.onEndPublishLdapplDelegate, this.onPublishLdapplCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetPublishLdApplLastUpdate(System.AsyncCallback callback, object asyncState) {
            // Forwards to the channel with no input values; the name keeps its own casing, LdAppl,
            // which differs from PublishLdappl and must stay as the contract spells it.
            return base.Channel.BeginGetPublishLdApplLastUpdate(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LastUpdateResult IAdministrationService.EndGetPublishLdApplLastUpdate(System.IAsyncResult result) {
            return base.Channel.EndGetPublishLdApplLastUpdate(result);
        }
        
        private System.IAsyncResult OnBeginGetPublishLdApplLastUpdate(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginGetPublishLdApplLastUpdate(callback, asyncState);
        }
        
        private object[] OnEndGetPublishLdApplLastUpdate(System.IAsyncResult result) {
            // The LastUpdateResult is placed at index 0 of the returned array, where the typed
            // event args receive it through e.Results.
            LastUpdateResult retVal = ((IAdministrationService)(this)).EndGetPublishLdApplLastUpdate(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPublishLdApplLastUpdateCompleted(object state) {
            if ((this.GetPublishLdApplLastUpdateCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Builds the typed args from e.Results. When Error is set, Results is not filled,
                // so handlers should check Error before reading the result.
                this.GetPublishLdApplLastUpdateCompleted(this, new GetPublishLdApplLastUpdateCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPublishLdApplLastUpdateAsync() {
            this.GetPublishLdApplLastUpdateAsync(null);
        }
        
        /// <summary>
        /// Same lazy delegate setup as the other operations; no inputs are passed, so the inValues
        /// argument to InvokeAsync is null.
        /// </summary>
        public void GetPublishLdApplLastUpdateAsync(object userState) {
            if ((this.onBeginGetPublishLdApplLastUpdateDelegate == null)) {
                this.onBeginGetPublishLdApplLastUpdateDelegate = new BeginOperationDelegate(this.OnBeginGetPublishLdApplLastUpdate);
            }
            if ((this.onEndGetPublishLdApplLastUpdateDelegate == null)) {
                this.onEndGetPublishLdApplLastUpdateDelegate = new EndOperationDelegate(this.OnEndGetPublishLdApplLastUpdate);
            }
            if ((this.onGetPublishLdApplLastUpdateCompletedDelegate == null)) {
                this.onGetPublishLdApplLastUpdateCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPublishLdApplLastUpdateCompleted);
            }
            base.InvokeAsync(this.onBeginGetPublishLdApplLastUpdateDelegate, null, this.onEndGetPublishLdApplLastUpdateDelegate, this.onGetPublishLdApplLastUpdateCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginIsValidEmailAddressList(string emailAddressList, System.AsyncCallback callback, object asyncState) {
            // Forwards the raw address list string to the channel. A null string is passed on as
            // is, and the client does no check of its own.
            return base.Channel.BeginIsValidEmailAddressList(emailAddressList, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndIsValidEmailAddressList(System.IAsyncResult result) {
            // Returns the service's verdict for the whole list as one bool; the client does not
            // split the list itself.
            return base.Channel.EndIsValidEmailAddressList(result);
        }
        
        /// <summary>
        /// Reads the list string back from index 0, where IsValidEmailAddressListAsync placed it.
        /// </summary>
        private System.IAsyncResult OnBeginIsValidEmailAddressList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string emailAddressList = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginIsValidEmailAddressList(emailAddressList, callback, asyncState);
        }
        
        private object[] OnEndIsValidEmailAddressList(System.IAsyncResult result) {
            // The bool is boxed into the one-element array; the typed args later receive it
            // through e.Results.
            bool retVal = ((IAdministrationService)(this)).EndIsValidEmailAddressList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnIsValidEmailAddressListCompleted(object state) {
            if ((this.IsValidEmailAddressListCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers get the bool only through the typed args; if Error is set, there is no
                // valid result to read.
                this.IsValidEmailAddressListCompleted(this, new IsValidEmailAddressListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void IsValidEmailAddressListAsync(string emailAddressList) {
            this.IsValidEmailAddressListAsync(emailAddressList, null);
        }
        
        public void IsValidEmailAddressListAsync(string emailAddressList, object userState) {
            if ((this.onBeginIsValidEmailAddressListDelegate == null)) {
                this.onBeginIsValidEmailAddressListDelegate = new BeginOperationDelegate(this.OnBeginIsValidEmailAddressList);
            }
            if ((this.onEndIsValidEmailAddressListDelegate == null)) {
                this.onEndIsValidEmailAddressListDelegate = new EndOperationDelegate(this.OnEndIsValidEmailAddressList);
            }
            if ((this.onIsValidEmailAddressListCompletedDelegate == null)) {
                this.onIsValidEmailAddressListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnIsValidEmailAddressListCompleted);
            }
            // The single input goes at index 0 of inValues, which is the slot
            // OnBeginIsValidEmailAddressList reads back.
            base.InvokeAsync(this.onBeginIsValidEmailAddressListDelegate, new object[] {
                        emailAddressList}, this.onEndIsValidEmailAddressListDelegate, this.onIsValidEmailAddressListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginNormalizeEmailAddressList(string emailAddressList, System.AsyncCallback callback, object asyncState) {
            // Sends the address list string and gets back a string from the service; the client
            // does not change the text itself.
            return base.Channel.BeginNormalizeEmailAddressList(emailAddressList, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string IAdministrationService.EndNormalizeEmailAddressList(System.IAsyncResult result) {
            return base.Channel.EndNormalizeEmailAddressList(result);
        }
        
        private System.IAsyncResult OnBeginNormalizeEmailAddressList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Takes the list string from index 0, which NormalizeEmailAddressListAsync fills.
            string emailAddressList = ((string)(inValues[0]));
            return ((IAdministrationService)(this)).BeginNormalizeEmailAddressList(emailAddressList, callback, asyncState);
        }
        
        private object[] OnEndNormalizeEmailAddressList(System.IAsyncResult result) {
            // The normalized string, possibly null if the service returns null, becomes element 0
            // of the results array.
            string retVal = ((IAdministrationService)(this)).EndNormalizeEmailAddressList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnNormalizeEmailAddressListCompleted(object state) {
            if ((this.NormalizeEmailAddressListCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Typed args receive e.Results, so the normalized string is element 0 of that
                // array.
                this.NormalizeEmailAddressListCompleted(this, new NormalizeEmailAddressListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void NormalizeEmailAddressListAsync(string emailAddressList) {
            this.NormalizeEmailAddressListAsync(emailAddressList, null);
        }
        
        public void NormalizeEmailAddressListAsync(string emailAddressList, object userState) {
            if ((this.onBeginNormalizeEmailAddressListDelegate == null)) {
                this.onBeginNormalizeEmailAddressListDelegate = new BeginOperationDelegate(this.OnBeginNormalizeEmailAddressList);
            }
            if ((this.onEndNormalizeEmailAddressListDelegate == null)) {
                this.onEndNormalizeEmailAddressListDelegate = new EndOperationDelegate(this.OnEndNormalizeEmailAddressList);
            }
            if ((this.onNormalizeEmailAddressListCompletedDelegate == null)) {
                this.onNormalizeEmailAddressListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnNormalizeEmailAddressListCompleted);
            }
            // Wraps the input in a one-element array in the same order that
            // OnBeginNormalizeEmailAddressList reads it.
            base.InvokeAsync(this.onBeginNormalizeEmailAddressListDelegate, new object[] {
                        emailAddressList}, this.onEndNormalizeEmailAddressListDelegate, this.onNormalizeEmailAddressListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetEmailSettings(System.AsyncCallback callback, object asyncState) {
            // Reads the SMTP configuration; no inputs are sent besides the callback and state.
            return base.Channel.BeginGetEmailSettings(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SmtpConfig IAdministrationService.EndGetEmailSettings(System.IAsyncResult result) {
            // The SmtpConfig returned here is the object deserialized from the reply, and the
            // caller receives it through the completed event.
            return base.Channel.EndGetEmailSettings(result);
        }
        
        private System.IAsyncResult OnBeginGetEmailSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginGetEmailSettings(callback, asyncState);
        }
        
        private object[] OnEndGetEmailSettings(System.IAsyncResult result) {
            // The SmtpConfig becomes element 0 of the results array that InvokeAsync passes on.
            SmtpConfig retVal = ((IAdministrationService)(this)).EndGetEmailSettings(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEmailSettingsCompleted(object state) {
            if ((this.GetEmailSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Handlers receive the settings through the typed args; with no subscriber, the
                // fetched configuration is discarded.
                this.GetEmailSettingsCompleted(this, new GetEmailSettingsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEmailSettingsAsync() {
            this.GetEmailSettingsAsync(null);
        }
        
        public void GetEmailSettingsAsync(object userState) {
            if ((this.onBeginGetEmailSettingsDelegate == null)) {
                this.onBeginGetEmailSettingsDelegate = new BeginOperationDelegate(this.OnBeginGetEmailSettings);
            }
            if ((this.onEndGetEmailSettingsDelegate == null)) {
                this.onEndGetEmailSettingsDelegate = new EndOperationDelegate(this.OnEndGetEmailSettings);
            }
            if ((this.onGetEmailSettingsCompletedDelegate == null)) {
                this.onGetEmailSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEmailSettingsCompleted);
            }
            // No inputs, so inValues is null, matching OnBeginGetEmailSettings.
            base.InvokeAsync(this.onBeginGetEmailSettingsDelegate, null, this.onEndGetEmailSettingsDelegate, this.onGetEmailSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetEmailSettings(SmtpConfig smtpConfig, System.AsyncCallback callback, object asyncState) {
            // Sends the whole SmtpConfig to the service in one call.
            return base.Channel.BeginSetEmailSettings(smtpConfig, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetEmailSettings(System.IAsyncResult result) {
            // Completing this call is what surfaces a rejection from the service; until
            // SetEmailSettingsCompleted reports no Error, a save cannot be treated as done.
            base.Channel.EndSetEmailSettings(result);
        }
        
        private System.IAsyncResult OnBeginSetEmailSettings(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // Casts index 0 back to SmtpConfig; the array comes from SetEmailSettingsAsync.
            SmtpConfig smtpConfig = ((SmtpConfig)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSetEmailSettings(smtpConfig, callback, asyncState);
        }
        
        private object[] OnEndSetEmailSettings(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetEmailSettings(result);
            // No result to pass on, so the completion uses plain AsyncCompletedEventArgs.
            return null;
        }
        
        private void OnSetEmailSettingsCompleted(object state) {
            if ((this.SetEmailSettingsCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Only Error, Cancelled and UserState reach the handler, so a caller that needs
                // the stored settings has to call GetEmailSettingsAsync again.
                this.SetEmailSettingsCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetEmailSettingsAsync(SmtpConfig smtpConfig) {
            this.SetEmailSettingsAsync(smtpConfig, null);
        }
        
        public void SetEmailSettingsAsync(SmtpConfig smtpConfig, object userState) {
            if ((this.onBeginSetEmailSettingsDelegate == null)) {
                this.onBeginSetEmailSettingsDelegate = new BeginOperationDelegate(this.OnBeginSetEmailSettings);
            }
            if ((this.onEndSetEmailSettingsDelegate == null)) {
                this.onEndSetEmailSettingsDelegate = new EndOperationDelegate(this.OnEndSetEmailSettings);
            }
            if ((this.onSetEmailSettingsCompletedDelegate == null)) {
                this.onSetEmailSettingsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetEmailSettingsCompleted);
            }
            // The config object goes at index 0 of inValues for OnBeginSetEmailSettings.
            base.InvokeAsync(this.onBeginSetEmailSettingsDelegate, new object[] {
                        smtpConfig}, this.onEndSetEmailSettingsDelegate, this.onSetEmailSettingsCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginGetCalculateProductWhenSaving(System.AsyncCallback callback, object asyncState) {
            // Reads the calculate-product-when-saving flag from the service.
            return base.Channel.BeginGetCalculateProductWhenSaving(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool IAdministrationService.EndGetCalculateProductWhenSaving(System.IAsyncResult result) {
            return base.Channel.EndGetCalculateProductWhenSaving(result);
        }
        
        private System.IAsyncResult OnBeginGetCalculateProductWhenSaving(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((IAdministrationService)(this)).BeginGetCalculateProductWhenSaving(callback, asyncState);
        }
        
        private object[] OnEndGetCalculateProductWhenSaving(System.IAsyncResult result) {
            // The bool is boxed into a one-element array for e.Results.
            bool retVal = ((IAdministrationService)(this)).EndGetCalculateProductWhenSaving(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetCalculateProductWhenSavingCompleted(object state) {
            if ((this.GetCalculateProductWhenSavingCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Typed args wrap e.Results; the flag value is element 0.
                this.GetCalculateProductWhenSavingCompleted(this, new GetCalculateProductWhenSavingCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetCalculateProductWhenSavingAsync() {
            this.GetCalculateProductWhenSavingAsync(null);
        }
        
        public void GetCalculateProductWhenSavingAsync(object userState) {
            if ((this.onBeginGetCalculateProductWhenSavingDelegate == null)) {
                this.onBeginGetCalculateProductWhenSavingDelegate = new BeginOperationDelegate(this.OnBeginGetCalculateProductWhenSaving);
            }
            if ((this.onEndGetCalculateProductWhenSavingDelegate == null)) {
                this.onEndGetCalculateProductWhenSavingDelegate = new EndOperationDelegate(this.OnEndGetCalculateProductWhenSaving);
            }
            if ((this.onGetCalculateProductWhenSavingCompletedDelegate == null)) {
                this.onGetCalculateProductWhenSavingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetCalculateProductWhenSavingCompleted);
            }
            // No inputs are passed, so inValues is null.
            base.InvokeAsync(this.onBeginGetCalculateProductWhenSavingDelegate, null, this.onEndGetCalculateProductWhenSavingDelegate, this.onGetCalculateProductWhenSavingCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult IAdministrationService.BeginSetCalculateProductWhenSaving(bool calculateProductWhenSaving, System.AsyncCallback callback, object asyncState) {
            // Sends the new flag value; the operation returns nothing.
            return base.Channel.BeginSetCalculateProductWhenSaving(calculateProductWhenSaving, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void IAdministrationService.EndSetCalculateProductWhenSaving(System.IAsyncResult result) {
            base.Channel.EndSetCalculateProductWhenSaving(result);
        }
        
        private System.IAsyncResult OnBeginSetCalculateProductWhenSaving(object[] inValues, System.AsyncCallback callback, object asyncState) {
            // The bool was boxed when SetCalculateProductWhenSavingAsync put it into the object
            // array. Unboxing needs exactly a boxed bool at index 0, or the cast throws.
            bool calculateProductWhenSaving = ((bool)(inValues[0]));
            return ((IAdministrationService)(this)).BeginSetCalculateProductWhenSaving(calculateProductWhenSaving, callback, asyncState);
        }
        
        private object[] OnEndSetCalculateProductWhenSaving(System.IAsyncResult result) {
            ((IAdministrationService)(this)).EndSetCalculateProductWhenSaving(result);
            // Returns null because the operation has no result.
            return null;
        }
        
        private void OnSetCalculateProductWhenSavingCompleted(object state) {
            if ((this.SetCalculateProductWhenSavingCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                // Completion carries no value, only Error, Cancelled and UserState.
                this.SetCalculateProductWhenSavingCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SetCalculateProductWhenSavingAsync(bool calculateProductWhenSaving) {
            this.SetCalculateProductWhenSavingAsync(calculateProductWhenSaving, null);
        }
        
        public void SetCalculateProductWhenSavingAsync(bool calculateProductWhenSaving, object userState) {
            if ((this.onBeginSetCalculateProductWhenSavingDelegate == null)) {
                this.onBeginSetCalculateProductWhenSavingDelegate = new BeginOperationDelegate(this.OnBeginSetCalculateProductWhenSaving);
            }
            if ((this.onEndSetCalculateProductWhenSavingDelegate == null)) {
                this.onEndSetCalculateProductWhenSavingDelegate = new EndOperationDelegate(this.OnEndSetCalculateProductWhenSaving);
            }
            if ((this.onSetCalculateProductWhenSavingCompletedDelegate == null)) {
                this.onSetCalculateProductWhenSavingCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSetCalculateProductWhenSavingCompleted);
            }
            // The bool is boxed into inValues at index 0, which is the slot
            // OnBeginSetCalculateProductWhenSaving unboxes.
            base.InvokeAsync(this.onBeginSetCalculateProductWhenSavingDelegate, new object[] {
                        calculateProductWhenSaving}, this.onEndSetCalculateProductWhenSavingDelegate, this.onSetCalculateProductWhenSavingCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Opens the client's communication object through ICommunicationObject.BeginOpen. The
        /// adapter has the same shape as the service operations, so OpenAsync can reuse InvokeAsync
        /// and raise OpenCompleted on the captured context.
        /// </summary>
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        /// <summary>
        /// Completes the open and rethrows any failure, which InvokeAsync then reports as Error in
        /// OpenCompleted.
        /// </summary>
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                // Same completion handling as the operations: the posted args are read, and
                // OpenCompleted receives the error and cancellation state with no result.
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Lazy delegate setup like the operations. Opening first is optional, because the
        /// underlying channel opens on first use; an explicit open only moves that cost and any
        /// connection error earlier.
        /// </summary>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Closes the communication object through ICommunicationObject.BeginClose, using the same
        /// InvokeAsync path so CloseCompleted is raised on the captured context.
        /// </summary>
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        /// <summary>
        /// Completes the close; a failure here is reported as Error in CloseCompleted, not thrown
        /// to the caller of CloseAsync.
        /// </summary>
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAdministrationService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Starts an asynchronous close and returns at once; the client should not be used for new
        /// calls after this.
        /// </summary>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        /// <summary>
        /// ClientBase calls this to build the channel behind base.Channel. Returning the nested
        /// class routes every forwarded Begin/End call through its BeginInvoke and EndInvoke.
        /// </summary>
        protected override IAdministrationService CreateChannel() {
            return new AdministrationServiceClientChannel(this);
        }
        
        private partial class AdministrationServiceClientChannel : System.ServiceModel.ClientBase<IAdministrationService>.ChannelBase<IAdministrationService>, IAdministrationService {
            
            /// <summary>
            /// Passes the owning client to ChannelBase so that invocations go over that client's
            /// underlying channel and endpoint.
            /// </summary>
            public AdministrationServiceClientChannel(System.ServiceModel.ClientBase<IAdministrationService> client) : 
                    base(client) {
            }
            
            /// <summary>
            /// The string passed to BeginInvoke must match the operation name in the service
            /// contract; a mismatch shows up only at run time. The argument array is empty because
            /// the operation takes no inputs.
            /// </summary>
            public System.IAsyncResult BeginHasEditRights(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("HasEditRights", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// EndInvoke gets an empty array because the operation has no out or ref parameters.
            /// The returned object is unboxed to bool.
            /// </summary>
            public bool EndHasEditRights(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("HasEditRights", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Same pattern as HasEditRights: no inputs, with the operation named by string.
            /// </summary>
            public System.IAsyncResult BeginHasSoftwareDistributionRights(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("HasSoftwareDistributionRights", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply object is unboxed to bool, and the name must match the one used in the
            /// Begin call.
            /// </summary>
            public bool EndHasSoftwareDistributionRights(System.IAsyncResult result) {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("HasSoftwareDistributionRights", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// productIdn is boxed into a one-element argument array. The order of the array
            /// follows the contract's parameter order, which here is a single parameter at index 0.
            /// </summary>
            public System.IAsyncResult BeginGetProduct(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The End call needs only the IAsyncResult, because the inputs went with Begin. The
            /// reply is cast to Product.
            /// </summary>
            public Product EndGetProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                Product _result = ((Product)(base.EndInvoke("GetProduct", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// manufacturerIdn is sent as the only argument, at index 0.
            /// </summary>
            public System.IAsyncResult BeginGetProducts(int manufacturerIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = manufacturerIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProducts", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to an ObservableCollection of Product, so the collection can be
            /// bound directly to UI that watches for changes.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<Product> EndGetProducts(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<Product> _result = ((System.Collections.ObjectModel.ObservableCollection<Product>)(base.EndInvoke("GetProducts", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// productIdn is sent as the only argument of GetProductDefinitionFiles.
            /// </summary>
            public System.IAsyncResult BeginGetProductDefinitionFiles(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductDefinitionFiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// The reply is cast to an ObservableCollection of FileInfo. Here FileInfo is the
            /// service's data type, resolved in this namespace, and not necessarily
            /// System.IO.FileInfo, since System.IO is not imported.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<FileInfo> EndGetProductDefinitionFiles(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<FileInfo> _result = ((System.Collections.ObjectModel.ObservableCollection<FileInfo>)(base.EndInvoke("GetProductDefinitionFiles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// Same shape as GetProductDefinitionFiles, but for the GetProductUsageFiles operation.
            /// </summary>
            public System.IAsyncResult BeginGetProductUsageFiles(int productIdn, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = productIdn;
                System.IAsyncResult _result = base.BeginInvoke("GetProductUsageFiles", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Casts the reply to a FileInfo collection under the GetProductUsageFiles name, which
            /// must match the one used in the Begin call.
            /// </summary>
            public System.Collections.ObjectModel.ObservableCollection<FileInfo> EndGetProductUsageFiles(System.IAsyncResult result) {
                object[] _args = new object[0];
                System.Collections.ObjectModel.ObservableCollection<FileInfo> _result = ((System.Collections.ObjectModel.ObservableCollection<FileInfo>)(base.EndInvoke("GetProductUsageFiles", _args, result)));
                return _result;
            }
            
            /// <summary>
            /// The Product object is serialized as the single argument of SaveCustomProduct.
            /// </summary>
            public System.IAsyncResult BeginSaveCustomProduct(Product product, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = product;
                System.IAsyncResult _result = base.BeginInvoke("SaveCustomProduct", _args, callback, asyncState);
                return _result;
            }
            
            /// <summary>
            /// Returns the Product sent back by the service, so callers use this returned instance
            /// rather than the one they passed in.
            /// </summary>
            public Product EndSaveCustomProduct(System.IAsyncResult result) {
                object[] _args = new object[0];
                Product _result = ((Product)(base.EndInvoke("SaveCustomProduct", _args, result)));
                return _result;
            }
        }
    }
}
