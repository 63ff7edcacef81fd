/*
 * Gives a SOAP client with one operation that asks the core for a token, plus the Result type that
 * reports its outcome and a set of completion event-argument types. RequestSWDToken returns both
 * the Result and the token through one Invoke call. The reply array holds the return value first
 * and the out parameter after it. The event-argument types add nothing to AsyncCompletedEventArgs.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Core_Secure
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the core's authenticated request web service (corerequest.asmx); the caller sets its Url
    /// and credentials.
    /// </summary>
    [WebServiceBinding(Name = "CoreRequestSoap", Namespace = "http://tempuri.org/")]
    public class CoreRequest : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/RequestSWDToken", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Result RequestSWDToken(out string token)
        {
            // With an out parameter the reply holds two elements: results[0] is the return value
            // and results[1] the token, so the out value is set before the Result is returned.
            object[] results = this.Invoke("RequestSWDToken", new object[0]);
            token = (string)results[1];
            // The token is set from the reply whatever rv says, so rv has to be checked before the
            // token is used.
            return (Result)results[0];
        }
    }

    /// <summary>
    /// A core request's outcome: an HRESULT and its message.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
    public class Result
    {
        /// <summary>
        /// Under the HRESULT convention 0 means success, and any value with the top bit set
        /// (0x80000000 and above as a uint) means failure.
        /// </summary>
        public uint rv;
        /// <summary>
        /// These public fields are serialized under their own names in the XmlType namespace, so
        /// renaming rv or message changes the XML the client reads.
        /// </summary>
        public string message;
    }

    /// <summary>
    /// These types derive from AsyncCompletedEventArgs without adding a result, so a handler that
    /// receives one sees only Error, Cancelled and UserState. Their internal constructors let only
    /// this assembly create them.
    /// </summary>
    public class AVScanMacWithInfoCompletedEventArgs : AsyncCompletedEventArgs { internal AVScanMacWithInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class AVScanWithInfoCompletedEventArgs : AsyncCompletedEventArgs { internal AVScanWithInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class ApproveAVPilotDefinitionsCompletedEventArgs : AsyncCompletedEventArgs { internal ApproveAVPilotDefinitionsCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class EBACheckinWithInfoCompletedEventArgs : AsyncCompletedEventArgs { internal EBACheckinWithInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class EncryptStringCompletedEventArgs : AsyncCompletedEventArgs { internal EncryptStringCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class ExecuteMobileActionCompletedEventArgs : AsyncCompletedEventArgs { internal ExecuteMobileActionCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class ExecuteSecureMailActionCompletedEventArgs : AsyncCompletedEventArgs { internal ExecuteSecureMailActionCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetAndDecryptClientDataCompletedEventArgs : AsyncCompletedEventArgs { internal GetAndDecryptClientDataCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    /// <summary>
    /// Because each is a distinct type, a single handler can only take them all through the
    /// AsyncCompletedEventArgs base.
    /// </summary>
    public class GetCredentialsSecureCompletedEventArgs : AsyncCompletedEventArgs { internal GetCredentialsSecureCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetLDMainPathCompletedEventArgs : AsyncCompletedEventArgs { internal GetLDMainPathCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetPrinterDesignatorCompletedEventArgs : AsyncCompletedEventArgs { internal GetPrinterDesignatorCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetRevisionsCompletedEventArgs : AsyncCompletedEventArgs { internal GetRevisionsCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    /// <summary>
    /// This type and GetTargetCoreInfoCompletedEventArgs below are separate classes with identical
    /// members.
    /// </summary>
    public class GetTargetCoreInfo2CompletedEventArgs : AsyncCompletedEventArgs { internal GetTargetCoreInfo2CompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetTargetCoreInfoCompletedEventArgs : AsyncCompletedEventArgs { internal GetTargetCoreInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class GetWakeOnLanPortCompletedEventArgs : AsyncCompletedEventArgs { internal GetWakeOnLanPortCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class InventoryScanLinuxWithInfoCompletedEventArgs : AsyncCompletedEventArgs { internal InventoryScanLinuxWithInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    /// <summary>
    /// The Ex and non-Ex inventory types are likewise distinct classes with the same three base
    /// fields.
    /// </summary>
    public class InventoryScanLinuxWithInfoExCompletedEventArgs : AsyncCompletedEventArgs { internal InventoryScanLinuxWithInfoExCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class InventoryScanWithInfoCompletedEventArgs : AsyncCompletedEventArgs { internal InventoryScanWithInfoCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class InventoryScanWithInfoExCompletedEventArgs : AsyncCompletedEventArgs { internal InventoryScanWithInfoExCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }
}
