/*
 * Registers Swagger generation for a single v1 PatchApi document, reading XML comments from
 * bin\patchapi.xml under the application's base directory, and turns off the Swagger UI's spec
 * validator.
 */
using System;
using System.Web;
using System.Web.Http;
using PatchApi;
using Swashbuckle.Application;
using Swashbuckle.OData;
using Swashbuckle.Swagger;

namespace PatchApi
{
    public class SwaggerConfig
    {
        public static void Register()
        {
            var thisAssembly = typeof(SwaggerConfig).Assembly;

            GlobalConfiguration.Configuration
                .EnableSwagger(c =>
                    {
                        c.SingleApiVersion("v1", "PatchApi");
                        string binPath = $@"{AppDomain.CurrentDomain.BaseDirectory}\bin\patchapi.xml";
                        c.IncludeXmlComments(binPath);
                        
                        // The OData provider wraps the default one, so OData routes are described
                        // too, including navigation properties.
                        c.CustomProvider(defaultProvider => new ODataSwaggerProvider(defaultProvider, c, GlobalConfiguration.Configuration).Configure(odataConfig =>
                        {
                            odataConfig.IncludeNavigationProperties();
                        }));
                    })
                .EnableSwaggerUi(c =>
                    {
                        c.DisableValidator();
                    });
        }
    }
}
