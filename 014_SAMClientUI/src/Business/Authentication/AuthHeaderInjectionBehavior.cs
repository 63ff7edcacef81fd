/*
 * Endpoint behavior that stores a security token and, when applied on the client, registers a
 * message inspector built from it; the binding, dispatch and validation hooks do nothing.
 */
using System.ServiceModel.Description;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;

namespace SAM.Client.UI.Business.Authentication
{
    public class AuthHeaderInjectionBehavior : IEndpointBehavior
    {
        private string _securityToken;

        public AuthHeaderInjectionBehavior(string securityToken)
        {
            _securityToken = securityToken;
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            //Not Used
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Each client runtime this behavior is applied to gets a new inspector that starts
            // with the token passed to the constructor.
            clientRuntime.MessageInspectors.Add(new AuthHeaderInjector(_securityToken));
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Not used at client side
        }

        public void Validate(ServiceEndpoint endpoint)
        {
            // Not Used
        }
    }
}
