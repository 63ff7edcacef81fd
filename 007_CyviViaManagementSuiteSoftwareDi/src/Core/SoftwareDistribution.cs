/*
 * Wraps two synchronous operations of the core in a SOAP client. Each method calls Invoke with the
 * operation name and its arguments in the service's order, then casts the first element of the
 * reply to the return type. The three event-argument types carry only the base error, cancel and
 * user-state fields.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Core
{
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the core's anonymous software distribution web service (softwaredistribution.asmx); the
    /// caller sets its Url.
    /// </summary>
    [WebServiceBinding(Name = "SoftwareDistributionSoap", Namespace = "http://tempuri.org/")]
    public class SoftwareDistribution : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/CoreGMTTimeZone", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string CoreGMTTimeZone()
        {
            // An empty argument array sends a request with no parameters; a reply of another type
            // fails at the cast with InvalidCastException.
            object[] results = this.Invoke("CoreGMTTimeZone", new object[0]);
            return (string)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/ListAvailableScripts", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string[] ListAvailableScripts(int userId, bool hasOSDRights)
        {
            // The arguments must stay in the order userId, hasOSDRights to line up with the
            // wrapped request.
            object[] results = this.Invoke("ListAvailableScripts", new object[] { userId, hasOSDRights });
            return (string[])results[0];
        }
    }

    public class CoreFQDNameCompletedEventArgs : AsyncCompletedEventArgs { internal CoreFQDNameCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class CoreGMTTimeZoneCompletedEventArgs : AsyncCompletedEventArgs { internal CoreGMTTimeZoneCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }

    public class ListAvailableScriptsCompletedEventArgs : AsyncCompletedEventArgs { internal ListAvailableScriptsCompletedEventArgs(System.Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { } }
}
