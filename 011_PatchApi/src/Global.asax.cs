/*
 * At application start, sets up Swagger first and then registers the OData routes on the global
 * Web API configuration.
 */
using System.Web.Http;
using PatchApi.App_Start;

namespace PatchApi
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            SwaggerConfig.Register();
            GlobalConfiguration.Configure(config =>
            {
                ODataConfig.Register(config);
            });
        }
    }
}
