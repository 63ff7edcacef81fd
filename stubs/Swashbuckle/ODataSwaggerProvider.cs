// Stand-in for Swashbuckle.OData: adds to a Swagger description the paths the site's OData routes serve, from the
// actions' [ODataRoute] templates and the controllers named after entity sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Web.Http.Controllers;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Query;
using Microsoft.AspNet.OData.Routing;
using Microsoft.OData.Edm;
using Newtonsoft.Json.Linq;
using Swashbuckle.Application;
using Swashbuckle.Swagger;

namespace Swashbuckle.OData
{
    public class ODataSwaggerDocsConfig
    {
        internal bool NavigationProperties { get; private set; }

        /// <summary>
        /// Also lists the navigation properties that a controller serves (Get{Property} with the key).
        /// </summary>
        public ODataSwaggerDocsConfig IncludeNavigationProperties()
        {
            NavigationProperties = true;
            return this;
        }
    }

    public class ODataSwaggerProvider : ISwaggerProvider
    {
        private static readonly string[] QueryOptions = { "$filter", "$orderby", "$top", "$skip", "$select", "$expand", "$count" };

        private readonly ISwaggerProvider defaultProvider;
        private readonly SwaggerDocsConfig swaggerDocsConfig;
        private readonly HttpConfiguration httpConfig;
        private readonly ODataSwaggerDocsConfig config = new ODataSwaggerDocsConfig();

        public ODataSwaggerProvider(ISwaggerProvider defaultProvider, SwaggerDocsConfig swaggerDocsConfig, HttpConfiguration httpConfig)
        {
            this.defaultProvider = defaultProvider;
            this.swaggerDocsConfig = swaggerDocsConfig;
            this.httpConfig = httpConfig;
        }

        public ODataSwaggerProvider Configure(Action<ODataSwaggerDocsConfig> configure)
        {
            configure(config);
            return this;
        }

        public JObject GetSwagger(string rootUrl, string apiVersion)
        {
            JObject swagger = defaultProvider.GetSwagger(rootUrl, apiVersion);
            JObject paths = (JObject)swagger["paths"];
            // Not OfType: the web host's route collection lists its routes through its typed enumerator alone.
            foreach (ODataRoute route in httpConfig.Routes.Where(r => r is ODataRoute))
            {
                IEdmModel model = Model(route.PathRouteConstraint.RouteName);
                string prefix = "/" + (string.IsNullOrEmpty(route.RoutePrefix) ? string.Empty : route.RoutePrefix.Trim('/') + "/");
                foreach (HttpControllerDescriptor controller in httpConfig.Services.GetHttpControllerSelector().GetControllerMapping().Values)
                {
                    if (!typeof(ODataController).IsAssignableFrom(controller.ControllerType))
                    {
                        continue;
                    }
                    IEdmEntitySet entitySet = model.EntityContainer.FindEntitySet(controller.ControllerName);
                    foreach (HttpActionDescriptor action in httpConfig.Services.GetActionSelector().GetActionMapping(controller).SelectMany(a => a))
                    {
                        foreach (string template in Templates(action, entitySet))
                        {
                            string path = prefix + template.TrimStart('/');
                            List<JObject> parameters = new List<JObject>();
                            foreach (HttpParameterDescriptor parameter in action.GetParameters())
                            {
                                if (typeof(ODataQueryOptions).IsAssignableFrom(parameter.ParameterType))
                                {
                                    parameters.AddRange(QueryOptions.Select(o => SwaggerGenerator.Parameter(o, "query", o == "$top" || o == "$skip" ? typeof(int) : typeof(string), false)));
                                }
                                else if (path.Contains("{" + parameter.ParameterName + "}"))
                                {
                                    parameters.Add(SwaggerGenerator.Parameter(parameter.ParameterName, "path", parameter.ParameterType, true));
                                }
                            }
                            foreach (HttpMethod method in action.SupportedHttpMethods)
                            {
                                SwaggerGenerator.AddOperation(paths, path, method.Method, SwaggerGenerator.Operation(action, parameters, swaggerDocsConfig.Comments));
                            }
                        }
                    }
                }
            }
            return swagger;
        }

        /// <summary>
        /// The model of the OData route, from the route's own container of services.
        /// </summary>
        private IEdmModel Model(string routeName)
        {
            using (HttpRequestMessage request = new HttpRequestMessage())
            {
                request.SetConfiguration(httpConfig);
                request.CreateRequestContainer(routeName);
                IEdmModel model = request.GetModel();
                request.DeleteRequestContainer(true);
                return model;
            }
        }

        /// <summary>
        /// The OData paths an action serves: its [ODataRoute] templates, else, in the controller of an entity set,
        /// Get or Get{EntitySet} (the set, or with a key one entity) and Get{NavigationProperty} with a key.
        /// </summary>
        private IEnumerable<string> Templates(HttpActionDescriptor action, IEdmEntitySet entitySet)
        {
            List<string> templates = action.GetCustomAttributes<ODataRouteAttribute>().Select(a => a.PathTemplate).ToList();
            if (templates.Count > 0 || entitySet == null)
            {
                return templates;
            }
            HttpParameterDescriptor key = action.GetParameters().FirstOrDefault(p => !typeof(ODataQueryOptions).IsAssignableFrom(p.ParameterType));
            string name = action.ActionName;
            // Only Get actions get a path by naming convention in this stub: an action such as
            // Post, Put, Patch or Delete without an [ODataRoute] attribute is not listed at all,
            // while Swashbuckle.OData also documents the create, update and delete operations of
            // an entity set.
            if (name == "Get" || name == "Get" + entitySet.Name)
            {
                templates.Add(key == null ? entitySet.Name : entitySet.Name + "({" + key.ParameterName + "})");
            }
            else if (config.NavigationProperties && key != null && name.StartsWith("Get"))
            {
                IEdmNavigationProperty navigation = entitySet.EntityType().FindProperty(name.Substring(3)) as IEdmNavigationProperty;
                if (navigation != null)
                {
                    templates.Add(entitySet.Name + "({" + key.ParameterName + "})/" + navigation.Name);
                }
            }
            return templates;
        }
    }
}
