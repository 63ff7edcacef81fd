namespace SAM.Client.UI.LoggingService {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class GetLoggingLevelCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetLoggingLevelCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SAM.Client.UI.LoggingService.LoggingLevel Result {
            get {
                base.RaiseExceptionIfNecessary();
                return ((SAM.Client.UI.LoggingService.LoggingLevel)(this.results[0]));
            }
        }
    }
}
