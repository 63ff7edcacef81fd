/*
 * Client message inspector that adds a SAML Authorization HTTP header to outgoing requests. Before
 * each send it asks Globals whether the held token has expired and, if so, requests a new one and
 * keeps it for later requests. The header is written into the message's HTTP request property, and
 * that property is created when the message lacks one. Replies are not inspected.
 */
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace SAM.Client.UI.Business.Authentication
{
    public class AuthHeaderInjector : IClientMessageInspector
    {
        private const string AUTHORIZATION_HEADER_NAME = "Authorization";

        private string _authToken;
        public string AuthToken { get { return _authToken; } }

        public AuthHeaderInjector(string securityToken)
        {
            _authToken = securityToken;
            // At construction a null or empty token is replaced by a fixed non-empty string.
            if (string.IsNullOrEmpty(_authToken))
            {
                _authToken = "HeyWhereIsMyToken";
            }
        }
        public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
        {
            //Not Used
        }

        public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel)
        {
            if (Globals.CheckSecurityTokenExpiration(this._authToken))
            {
                _authToken = UI.Authentication.RequestSAMToken(Globals.Instance.CoreName);
                Globals.Instance.Logger.Info("AuthHeaderInjector: renew SAML token");
            }

            HttpRequestMessageProperty httpRequestMessage;
            object httpRequestObject;
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out httpRequestObject))
            {
                httpRequestMessage = httpRequestObject as HttpRequestMessageProperty;
                // A header already set on the request is left as it is; only a missing or empty
                // one is filled in.
                if (string.IsNullOrEmpty(httpRequestMessage.Headers[AUTHORIZATION_HEADER_NAME]))
                {
                    httpRequestMessage.Headers[AUTHORIZATION_HEADER_NAME] = string.Concat("SAML ", _authToken);
                }
            }
            else
            {
                httpRequestMessage = new HttpRequestMessageProperty();
                httpRequestMessage.Headers[AUTHORIZATION_HEADER_NAME] = string.Concat("SAML ", _authToken);
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestMessage);
            }

            // No correlation state is returned because AfterReceiveReply does nothing with it.
            return null;
        }
    }
}
