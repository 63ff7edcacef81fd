namespace SAM.Client.UI.LoggingService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.1586.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/Core.DataTypes.Logging")]
    public partial class ExceptionValues : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string ApplicationNameField;
        
        private string DataTypeField;
        
        private string DateTimeField;
        
        private string ErrorTypeField;
        
        private string ExceptionMessageField;
        
        private string ExceptionTypeField;
        
        private string FullResponseField;
        
        private string GUIDField;
        
        private string InnerExceptionField;
        
        private string PartialResponseField;
        
        private string ServiceClientDataField;
        
        private int ServiceCodeField;
        
        private string ServiceMessageField;
        
        private string SourceField;
        
        private string StackTraceField;
        
        private string TargetSiteField;
        
        private string UserNameField;
        
        private string UsernameField;
        
        private System.DateTime WhenOccurredField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ApplicationName {
            get {
                return this.ApplicationNameField;
            }
            set
            {
                if (object.ReferenceEquals(this.ApplicationNameField, value) != true)
                {
                    this.ApplicationNameField = value;
                    this.RaisePropertyChanged("ApplicationName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string DataType {
            get {
                return this.DataTypeField;
            }
            set
            {
                if (object.ReferenceEquals(this.DataTypeField, value) != true)
                {
                    this.DataTypeField = value;
                    this.RaisePropertyChanged("DataType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string DateTime {
            get {
                return this.DateTimeField;
            }
            set
            {
                if (object.ReferenceEquals(this.DateTimeField, value) != true)
                {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ErrorType {
            get {
                return this.ErrorTypeField;
            }
            set
            {
                if (object.ReferenceEquals(this.ErrorTypeField, value) != true)
                {
                    this.ErrorTypeField = value;
                    this.RaisePropertyChanged("ErrorType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ExceptionMessage {
            get {
                return this.ExceptionMessageField;
            }
            set
            {
                if (object.ReferenceEquals(this.ExceptionMessageField, value) != true)
                {
                    this.ExceptionMessageField = value;
                    this.RaisePropertyChanged("ExceptionMessage");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ExceptionType {
            get {
                return this.ExceptionTypeField;
            }
            set
            {
                if (object.ReferenceEquals(this.ExceptionTypeField, value) != true)
                {
                    this.ExceptionTypeField = value;
                    this.RaisePropertyChanged("ExceptionType");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string FullResponse {
            get {
                return this.FullResponseField;
            }
            set
            {
                if (object.ReferenceEquals(this.FullResponseField, value) != true)
                {
                    this.FullResponseField = value;
                    this.RaisePropertyChanged("FullResponse");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string GUID {
            get {
                return this.GUIDField;
            }
            set
            {
                if (object.ReferenceEquals(this.GUIDField, value) != true)
                {
                    this.GUIDField = value;
                    this.RaisePropertyChanged("GUID");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string InnerException {
            get {
                return this.InnerExceptionField;
            }
            set
            {
                if (object.ReferenceEquals(this.InnerExceptionField, value) != true)
                {
                    this.InnerExceptionField = value;
                    this.RaisePropertyChanged("InnerException");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string PartialResponse {
            get {
                return this.PartialResponseField;
            }
            set
            {
                if (object.ReferenceEquals(this.PartialResponseField, value) != true)
                {
                    this.PartialResponseField = value;
                    this.RaisePropertyChanged("PartialResponse");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ServiceClientData {
            get {
                return this.ServiceClientDataField;
            }
            set
            {
                if (object.ReferenceEquals(this.ServiceClientDataField, value) != true)
                {
                    this.ServiceClientDataField = value;
                    this.RaisePropertyChanged("ServiceClientData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int ServiceCode {
            get {
                return this.ServiceCodeField;
            }
            set
            {
                if ((this.ServiceCodeField.Equals(value) != true))
                {
                    this.ServiceCodeField = value;
                    this.RaisePropertyChanged("ServiceCode");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string ServiceMessage {
            get {
                return this.ServiceMessageField;
            }
            set
            {
                if (object.ReferenceEquals(this.ServiceMessageField, value) != true)
                {
                    this.ServiceMessageField = value;
                    this.RaisePropertyChanged("ServiceMessage");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Source {
            get {
                return this.SourceField;
            }
            set
            {
                if (object.ReferenceEquals(this.SourceField, value) != true)
                {
                    this.SourceField = value;
                    this.RaisePropertyChanged("Source");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string StackTrace {
            get {
                return this.StackTraceField;
            }
            set
            {
                if (object.ReferenceEquals(this.StackTraceField, value) != true)
                {
                    this.StackTraceField = value;
                    this.RaisePropertyChanged("StackTrace");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string TargetSite {
            get {
                return this.TargetSiteField;
            }
            set
            {
                if (object.ReferenceEquals(this.TargetSiteField, value) != true)
                {
                    this.TargetSiteField = value;
                    this.RaisePropertyChanged("TargetSite");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set
            {
                if (object.ReferenceEquals(this.UserNameField, value) != true)
                {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
                }
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public string Username {
            get {
                return this.UsernameField;
            }
            set
            {
                if (object.ReferenceEquals(this.UsernameField, value) != true)
                {
                    this.UsernameField = value;
                    this.RaisePropertyChanged("Username");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public System.DateTime WhenOccurred {
            get {
                return this.WhenOccurredField;
            }
            set
            {
                if ((this.WhenOccurredField.Equals(value) != true))
                {
                    this.WhenOccurredField = value;
                    this.RaisePropertyChanged("WhenOccurred");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

namespace SAM.Client.UI.LoggingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LoggingService.ILoggingService")]
    public interface ILoggingService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/GetLoggingLevel", ReplyAction="http://tempuri.org/ILoggingService/GetLoggingLevelResponse")]
        System.IAsyncResult BeginGetLoggingLevel(System.AsyncCallback callback, object asyncState);
        
        SAM.Client.UI.LoggingService.LoggingLevel EndGetLoggingLevel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Debug", ReplyAction="http://tempuri.org/ILoggingService/DebugResponse")]
        System.IAsyncResult BeginDebug(string value, System.AsyncCallback callback, object asyncState);
        
        void EndDebug(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/DebugException", ReplyAction="http://tempuri.org/ILoggingService/DebugExceptionResponse")]
        System.IAsyncResult BeginDebugException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndDebugException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Error", ReplyAction="http://tempuri.org/ILoggingService/ErrorResponse")]
        System.IAsyncResult BeginError(string value, System.AsyncCallback callback, object asyncState);
        
        void EndError(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/ErrorException", ReplyAction="http://tempuri.org/ILoggingService/ErrorExceptionResponse")]
        System.IAsyncResult BeginErrorException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndErrorException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Fatal", ReplyAction="http://tempuri.org/ILoggingService/FatalResponse")]
        System.IAsyncResult BeginFatal(string value, System.AsyncCallback callback, object asyncState);
        
        void EndFatal(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/FatalException", ReplyAction="http://tempuri.org/ILoggingService/FatalExceptionResponse")]
        System.IAsyncResult BeginFatalException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndFatalException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Info", ReplyAction="http://tempuri.org/ILoggingService/InfoResponse")]
        System.IAsyncResult BeginInfo(string value, System.AsyncCallback callback, object asyncState);
        
        void EndInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/InfoException", ReplyAction="http://tempuri.org/ILoggingService/InfoExceptionResponse")]
        System.IAsyncResult BeginInfoException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndInfoException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Warn", ReplyAction="http://tempuri.org/ILoggingService/WarnResponse")]
        System.IAsyncResult BeginWarn(string value, System.AsyncCallback callback, object asyncState);
        
        void EndWarn(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/WarnException", ReplyAction="http://tempuri.org/ILoggingService/WarnExceptionResponse")]
        System.IAsyncResult BeginWarnException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndWarnException(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ILoggingServiceChannel : SAM.Client.UI.LoggingService.ILoggingService, System.ServiceModel.IClientChannel {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LoggingServiceClient : System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>, SAM.Client.UI.LoggingService.ILoggingService {
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginGetLoggingLevelDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndGetLoggingLevelDelegate;
        
        private System.Threading.SendOrPostCallback onGetLoggingLevelCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginDebugDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndDebugDelegate;
        
        private System.Threading.SendOrPostCallback onDebugCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginDebugExceptionDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndDebugExceptionDelegate;
        
        private System.Threading.SendOrPostCallback onDebugExceptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginErrorDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndErrorDelegate;
        
        private System.Threading.SendOrPostCallback onErrorCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginErrorExceptionDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndErrorExceptionDelegate;
        
        private System.Threading.SendOrPostCallback onErrorExceptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginFatalDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndFatalDelegate;
        
        private System.Threading.SendOrPostCallback onFatalCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginFatalExceptionDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndFatalExceptionDelegate;
        
        private System.Threading.SendOrPostCallback onFatalExceptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginInfoDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndInfoDelegate;
        
        private System.Threading.SendOrPostCallback onInfoCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginInfoExceptionDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndInfoExceptionDelegate;
        
        private System.Threading.SendOrPostCallback onInfoExceptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginWarnDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndWarnDelegate;
        
        private System.Threading.SendOrPostCallback onWarnCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginWarnExceptionDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndWarnExceptionDelegate;
        
        private System.Threading.SendOrPostCallback onWarnExceptionCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public LoggingServiceClient() {
        }
        
        public LoggingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LoggingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LoggingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LoggingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<GetLoggingLevelCompletedEventArgs> GetLoggingLevelCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DebugCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> DebugExceptionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ErrorCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> ErrorExceptionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FatalCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> FatalExceptionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InfoCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> InfoExceptionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> WarnCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> WarnExceptionCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginGetLoggingLevel(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetLoggingLevel(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SAM.Client.UI.LoggingService.LoggingLevel SAM.Client.UI.LoggingService.ILoggingService.EndGetLoggingLevel(System.IAsyncResult result) {
            return base.Channel.EndGetLoggingLevel(result);
        }
        
        private System.IAsyncResult OnBeginGetLoggingLevel(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginGetLoggingLevel(callback, asyncState);
        }
        
        private object[] OnEndGetLoggingLevel(System.IAsyncResult result) {
            SAM.Client.UI.LoggingService.LoggingLevel retVal = ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndGetLoggingLevel(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetLoggingLevelCompleted(object state) {
            if ((this.GetLoggingLevelCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetLoggingLevelCompleted(this, new GetLoggingLevelCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetLoggingLevelAsync() {
            this.GetLoggingLevelAsync(null);
        }
        
        public void GetLoggingLevelAsync(object userState) {
            if ((this.onBeginGetLoggingLevelDelegate == null)) {
                this.onBeginGetLoggingLevelDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginGetLoggingLevel);
            }
            if ((this.onEndGetLoggingLevelDelegate == null)) {
                this.onEndGetLoggingLevelDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndGetLoggingLevel);
            }
            if ((this.onGetLoggingLevelCompletedDelegate == null)) {
                this.onGetLoggingLevelCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetLoggingLevelCompleted);
            }
            base.InvokeAsync(this.onBeginGetLoggingLevelDelegate, null, this.onEndGetLoggingLevelDelegate, this.onGetLoggingLevelCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginDebug(string value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDebug(value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndDebug(System.IAsyncResult result) {
            base.Channel.EndDebug(result);
        }
        
        private System.IAsyncResult OnBeginDebug(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginDebug(value, callback, asyncState);
        }
        
        private object[] OnEndDebug(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndDebug(result);
            return null;
        }
        
        private void OnDebugCompleted(object state) {
            if ((this.DebugCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.DebugCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DebugAsync(string value) {
            this.DebugAsync(value, null);
        }
        
        public void DebugAsync(string value, object userState) {
            if ((this.onBeginDebugDelegate == null)) {
                this.onBeginDebugDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginDebug);
            }
            if ((this.onEndDebugDelegate == null)) {
                this.onEndDebugDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndDebug);
            }
            if ((this.onDebugCompletedDelegate == null)) {
                this.onDebugCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDebugCompleted);
            }
            base.InvokeAsync(this.onBeginDebugDelegate, new object[] {
                        value}, this.onEndDebugDelegate, this.onDebugCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginDebugException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDebugException(value, exception, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndDebugException(System.IAsyncResult result) {
            base.Channel.EndDebugException(result);
        }
        
        private System.IAsyncResult OnBeginDebugException(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            SAM.Client.UI.LoggingService.ExceptionValues exception = ((SAM.Client.UI.LoggingService.ExceptionValues)(inValues[1]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginDebugException(value, exception, callback, asyncState);
        }
        
        private object[] OnEndDebugException(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndDebugException(result);
            return null;
        }
        
        private void OnDebugExceptionCompleted(object state) {
            if ((this.DebugExceptionCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.DebugExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void DebugExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception) {
            this.DebugExceptionAsync(value, exception, null);
        }
        
        public void DebugExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, object userState) {
            if ((this.onBeginDebugExceptionDelegate == null)) {
                this.onBeginDebugExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginDebugException);
            }
            if ((this.onEndDebugExceptionDelegate == null)) {
                this.onEndDebugExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndDebugException);
            }
            if ((this.onDebugExceptionCompletedDelegate == null)) {
                this.onDebugExceptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnDebugExceptionCompleted);
            }
            base.InvokeAsync(this.onBeginDebugExceptionDelegate, new object[] {
                        value,
                        exception}, this.onEndDebugExceptionDelegate, this.onDebugExceptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginError(string value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginError(value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndError(System.IAsyncResult result) {
            base.Channel.EndError(result);
        }
        
        private System.IAsyncResult OnBeginError(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginError(value, callback, asyncState);
        }
        
        private object[] OnEndError(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndError(result);
            return null;
        }
        
        private void OnErrorCompleted(object state) {
            if ((this.ErrorCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.ErrorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ErrorAsync(string value) {
            this.ErrorAsync(value, null);
        }
        
        public void ErrorAsync(string value, object userState) {
            if ((this.onBeginErrorDelegate == null)) {
                this.onBeginErrorDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginError);
            }
            if ((this.onEndErrorDelegate == null)) {
                this.onEndErrorDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndError);
            }
            if ((this.onErrorCompletedDelegate == null)) {
                this.onErrorCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnErrorCompleted);
            }
            base.InvokeAsync(this.onBeginErrorDelegate, new object[] {
                        value}, this.onEndErrorDelegate, this.onErrorCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginErrorException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginErrorException(value, exception, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndErrorException(System.IAsyncResult result) {
            base.Channel.EndErrorException(result);
        }
        
        private System.IAsyncResult OnBeginErrorException(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            SAM.Client.UI.LoggingService.ExceptionValues exception = ((SAM.Client.UI.LoggingService.ExceptionValues)(inValues[1]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginErrorException(value, exception, callback, asyncState);
        }
        
        private object[] OnEndErrorException(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndErrorException(result);
            return null;
        }
        
        private void OnErrorExceptionCompleted(object state) {
            if ((this.ErrorExceptionCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.ErrorExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ErrorExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception) {
            this.ErrorExceptionAsync(value, exception, null);
        }
        
        public void ErrorExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, object userState) {
            if ((this.onBeginErrorExceptionDelegate == null)) {
                this.onBeginErrorExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginErrorException);
            }
            if ((this.onEndErrorExceptionDelegate == null)) {
                this.onEndErrorExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndErrorException);
            }
            if ((this.onErrorExceptionCompletedDelegate == null)) {
                this.onErrorExceptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnErrorExceptionCompleted);
            }
            base.InvokeAsync(this.onBeginErrorExceptionDelegate, new object[] {
                        value,
                        exception}, this.onEndErrorExceptionDelegate, this.onErrorExceptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginFatal(string value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFatal(value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndFatal(System.IAsyncResult result) {
            base.Channel.EndFatal(result);
        }
        
        private System.IAsyncResult OnBeginFatal(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginFatal(value, callback, asyncState);
        }
        
        private object[] OnEndFatal(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndFatal(result);
            return null;
        }
        
        private void OnFatalCompleted(object state) {
            if ((this.FatalCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.FatalCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FatalAsync(string value) {
            this.FatalAsync(value, null);
        }
        
        public void FatalAsync(string value, object userState) {
            if ((this.onBeginFatalDelegate == null)) {
                this.onBeginFatalDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginFatal);
            }
            if ((this.onEndFatalDelegate == null)) {
                this.onEndFatalDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndFatal);
            }
            if ((this.onFatalCompletedDelegate == null)) {
                this.onFatalCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFatalCompleted);
            }
            base.InvokeAsync(this.onBeginFatalDelegate, new object[] {
                        value}, this.onEndFatalDelegate, this.onFatalCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginFatalException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginFatalException(value, exception, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndFatalException(System.IAsyncResult result) {
            base.Channel.EndFatalException(result);
        }
        
        private System.IAsyncResult OnBeginFatalException(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            SAM.Client.UI.LoggingService.ExceptionValues exception = ((SAM.Client.UI.LoggingService.ExceptionValues)(inValues[1]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginFatalException(value, exception, callback, asyncState);
        }
        
        private object[] OnEndFatalException(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndFatalException(result);
            return null;
        }
        
        private void OnFatalExceptionCompleted(object state) {
            if ((this.FatalExceptionCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.FatalExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void FatalExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception) {
            this.FatalExceptionAsync(value, exception, null);
        }
        
        public void FatalExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, object userState) {
            if ((this.onBeginFatalExceptionDelegate == null)) {
                this.onBeginFatalExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginFatalException);
            }
            if ((this.onEndFatalExceptionDelegate == null)) {
                this.onEndFatalExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndFatalException);
            }
            if ((this.onFatalExceptionCompletedDelegate == null)) {
                this.onFatalExceptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnFatalExceptionCompleted);
            }
            base.InvokeAsync(this.onBeginFatalExceptionDelegate, new object[] {
                        value,
                        exception}, this.onEndFatalExceptionDelegate, this.onFatalExceptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginInfo(string value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInfo(value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndInfo(System.IAsyncResult result) {
            base.Channel.EndInfo(result);
        }
        
        private System.IAsyncResult OnBeginInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginInfo(value, callback, asyncState);
        }
        
        private object[] OnEndInfo(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndInfo(result);
            return null;
        }
        
        private void OnInfoCompleted(object state) {
            if ((this.InfoCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.InfoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InfoAsync(string value) {
            this.InfoAsync(value, null);
        }
        
        public void InfoAsync(string value, object userState) {
            if ((this.onBeginInfoDelegate == null)) {
                this.onBeginInfoDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginInfo);
            }
            if ((this.onEndInfoDelegate == null)) {
                this.onEndInfoDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndInfo);
            }
            if ((this.onInfoCompletedDelegate == null)) {
                this.onInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInfoCompleted);
            }
            base.InvokeAsync(this.onBeginInfoDelegate, new object[] {
                        value}, this.onEndInfoDelegate, this.onInfoCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginInfoException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInfoException(value, exception, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndInfoException(System.IAsyncResult result) {
            base.Channel.EndInfoException(result);
        }
        
        private System.IAsyncResult OnBeginInfoException(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            SAM.Client.UI.LoggingService.ExceptionValues exception = ((SAM.Client.UI.LoggingService.ExceptionValues)(inValues[1]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginInfoException(value, exception, callback, asyncState);
        }
        
        private object[] OnEndInfoException(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndInfoException(result);
            return null;
        }
        
        private void OnInfoExceptionCompleted(object state) {
            if ((this.InfoExceptionCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.InfoExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InfoExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception) {
            this.InfoExceptionAsync(value, exception, null);
        }
        
        public void InfoExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, object userState) {
            if ((this.onBeginInfoExceptionDelegate == null)) {
                this.onBeginInfoExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginInfoException);
            }
            if ((this.onEndInfoExceptionDelegate == null)) {
                this.onEndInfoExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndInfoException);
            }
            if ((this.onInfoExceptionCompletedDelegate == null)) {
                this.onInfoExceptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInfoExceptionCompleted);
            }
            base.InvokeAsync(this.onBeginInfoExceptionDelegate, new object[] {
                        value,
                        exception}, this.onEndInfoExceptionDelegate, this.onInfoExceptionCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginWarn(string value, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWarn(value, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndWarn(System.IAsyncResult result) {
            base.Channel.EndWarn(result);
        }
        
        private System.IAsyncResult OnBeginWarn(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginWarn(value, callback, asyncState);
        }
        
        private object[] OnEndWarn(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndWarn(result);
            return null;
        }
        
        private void OnWarnCompleted(object state) {
            if ((this.WarnCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.WarnCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void WarnAsync(string value) {
            this.WarnAsync(value, null);
        }
        
        public void WarnAsync(string value, object userState) {
            if ((this.onBeginWarnDelegate == null)) {
                this.onBeginWarnDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginWarn);
            }
            if ((this.onEndWarnDelegate == null)) {
                this.onEndWarnDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndWarn);
            }
            if ((this.onWarnCompletedDelegate == null)) {
                this.onWarnCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWarnCompleted);
            }
            base.InvokeAsync(this.onBeginWarnDelegate, new object[] {
                        value}, this.onEndWarnDelegate, this.onWarnCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SAM.Client.UI.LoggingService.ILoggingService.BeginWarnException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginWarnException(value, exception, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        void SAM.Client.UI.LoggingService.ILoggingService.EndWarnException(System.IAsyncResult result) {
            base.Channel.EndWarnException(result);
        }
        
        private System.IAsyncResult OnBeginWarnException(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string value = ((string)(inValues[0]));
            SAM.Client.UI.LoggingService.ExceptionValues exception = ((SAM.Client.UI.LoggingService.ExceptionValues)(inValues[1]));
            return ((SAM.Client.UI.LoggingService.ILoggingService)(this)).BeginWarnException(value, exception, callback, asyncState);
        }
        
        private object[] OnEndWarnException(System.IAsyncResult result) {
            ((SAM.Client.UI.LoggingService.ILoggingService)(this)).EndWarnException(result);
            return null;
        }
        
        private void OnWarnExceptionCompleted(object state) {
            if ((this.WarnExceptionCompleted != null)) {
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.WarnExceptionCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void WarnExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception) {
            this.WarnExceptionAsync(value, exception, null);
        }
        
        public void WarnExceptionAsync(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, object userState) {
            if ((this.onBeginWarnExceptionDelegate == null)) {
                this.onBeginWarnExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginWarnException);
            }
            if ((this.onEndWarnExceptionDelegate == null)) {
                this.onEndWarnExceptionDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndWarnException);
            }
            if ((this.onWarnExceptionCompletedDelegate == null)) {
                this.onWarnExceptionCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnWarnExceptionCompleted);
            }
            base.InvokeAsync(this.onBeginWarnExceptionDelegate, new object[] {
                        value,
                        exception}, this.onEndWarnExceptionDelegate, this.onWarnExceptionCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override SAM.Client.UI.LoggingService.ILoggingService CreateChannel() {
            return new LoggingServiceClientChannel(this);
        }
        
        private class LoggingServiceClientChannel : System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService>.ChannelBase<SAM.Client.UI.LoggingService.ILoggingService>, SAM.Client.UI.LoggingService.ILoggingService {
            public LoggingServiceClientChannel(System.ServiceModel.ClientBase<SAM.Client.UI.LoggingService.ILoggingService> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginGetLoggingLevel(System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[0];
                System.IAsyncResult _result = base.BeginInvoke("GetLoggingLevel", _args, callback, asyncState);
                return _result;
            }
            
            public SAM.Client.UI.LoggingService.LoggingLevel EndGetLoggingLevel(System.IAsyncResult result) {
                object[] _args = new object[0];
                SAM.Client.UI.LoggingService.LoggingLevel _result = ((SAM.Client.UI.LoggingService.LoggingLevel)(base.EndInvoke("GetLoggingLevel", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginDebug(string value, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = value;
                System.IAsyncResult _result = base.BeginInvoke("Debug", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDebug(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Debug", _args, result);
            }
            
            public System.IAsyncResult BeginDebugException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = value;
                _args[1] = exception;
                System.IAsyncResult _result = base.BeginInvoke("DebugException", _args, callback, asyncState);
                return _result;
            }
            
            public void EndDebugException(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("DebugException", _args, result);
            }
            
            public System.IAsyncResult BeginError(string value, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = value;
                System.IAsyncResult _result = base.BeginInvoke("Error", _args, callback, asyncState);
                return _result;
            }
            
            public void EndError(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Error", _args, result);
            }
            
            public System.IAsyncResult BeginErrorException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = value;
                _args[1] = exception;
                System.IAsyncResult _result = base.BeginInvoke("ErrorException", _args, callback, asyncState);
                return _result;
            }
            
            public void EndErrorException(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("ErrorException", _args, result);
            }
            
            public System.IAsyncResult BeginFatal(string value, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = value;
                System.IAsyncResult _result = base.BeginInvoke("Fatal", _args, callback, asyncState);
                return _result;
            }
            
            public void EndFatal(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Fatal", _args, result);
            }
            
            public System.IAsyncResult BeginFatalException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = value;
                _args[1] = exception;
                System.IAsyncResult _result = base.BeginInvoke("FatalException", _args, callback, asyncState);
                return _result;
            }
            
            public void EndFatalException(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("FatalException", _args, result);
            }
            
            public System.IAsyncResult BeginInfo(string value, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = value;
                System.IAsyncResult _result = base.BeginInvoke("Info", _args, callback, asyncState);
                return _result;
            }
            
            public void EndInfo(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Info", _args, result);
            }
            
            public System.IAsyncResult BeginInfoException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = value;
                _args[1] = exception;
                System.IAsyncResult _result = base.BeginInvoke("InfoException", _args, callback, asyncState);
                return _result;
            }
            
            public void EndInfoException(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("InfoException", _args, result);
            }
            
            public System.IAsyncResult BeginWarn(string value, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = value;
                System.IAsyncResult _result = base.BeginInvoke("Warn", _args, callback, asyncState);
                return _result;
            }
            
            public void EndWarn(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("Warn", _args, result);
            }
            
            public System.IAsyncResult BeginWarnException(string value, SAM.Client.UI.LoggingService.ExceptionValues exception, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[2];
                _args[0] = value;
                _args[1] = exception;
                System.IAsyncResult _result = base.BeginInvoke("WarnException", _args, callback, asyncState);
                return _result;
            }
            
            public void EndWarnException(System.IAsyncResult result) {
                object[] _args = new object[0];
                base.EndInvoke("WarnException", _args, result);
            }
        }
    }
}
