namespace SAM.Client.UI.LoggingService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LoggingService.ILoggingService")]
    public interface ILoggingService {
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/GetLoggingLevel", ReplyAction="http://tempuri.org/ILoggingService/GetLoggingLevelResponse")]
        System.IAsyncResult BeginGetLoggingLevel(System.AsyncCallback callback, object asyncState);
        
        LoggingLevel EndGetLoggingLevel(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Debug", ReplyAction="http://tempuri.org/ILoggingService/DebugResponse")]
        System.IAsyncResult BeginDebug(string value, System.AsyncCallback callback, object asyncState);
        
        void EndDebug(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/DebugException", ReplyAction="http://tempuri.org/ILoggingService/DebugExceptionResponse")]
        System.IAsyncResult BeginDebugException(string value, ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndDebugException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Error", ReplyAction="http://tempuri.org/ILoggingService/ErrorResponse")]
        System.IAsyncResult BeginError(string value, System.AsyncCallback callback, object asyncState);
        
        void EndError(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/ErrorException", ReplyAction="http://tempuri.org/ILoggingService/ErrorExceptionResponse")]
        System.IAsyncResult BeginErrorException(string value, ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndErrorException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Fatal", ReplyAction="http://tempuri.org/ILoggingService/FatalResponse")]
        System.IAsyncResult BeginFatal(string value, System.AsyncCallback callback, object asyncState);
        
        void EndFatal(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/FatalException", ReplyAction="http://tempuri.org/ILoggingService/FatalExceptionResponse")]
        System.IAsyncResult BeginFatalException(string value, ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndFatalException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Info", ReplyAction="http://tempuri.org/ILoggingService/InfoResponse")]
        System.IAsyncResult BeginInfo(string value, System.AsyncCallback callback, object asyncState);
        
        void EndInfo(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/InfoException", ReplyAction="http://tempuri.org/ILoggingService/InfoExceptionResponse")]
        System.IAsyncResult BeginInfoException(string value, ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndInfoException(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/Warn", ReplyAction="http://tempuri.org/ILoggingService/WarnResponse")]
        System.IAsyncResult BeginWarn(string value, System.AsyncCallback callback, object asyncState);
        
        void EndWarn(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/WarnException", ReplyAction="http://tempuri.org/ILoggingService/WarnExceptionResponse")]
        System.IAsyncResult BeginWarnException(string value, ExceptionValues exception, System.AsyncCallback callback, object asyncState);
        
        void EndWarnException(System.IAsyncResult result);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Flags()]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoggingLevel", Namespace="http://schemas.datacontract.org/2004/07/SAM.Services")]
    public enum LoggingLevel : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Off = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fatal = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warn = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 16,
    }
}
