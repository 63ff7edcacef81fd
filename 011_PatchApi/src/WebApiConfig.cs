/*
 * Turns on attribute routing for Web API controllers in the given configuration.
 */
using System.Web.Http;

namespace PatchApi
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
        }
    }
}
