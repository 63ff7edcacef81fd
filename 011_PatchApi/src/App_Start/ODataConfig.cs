/*
 * Configures Web API for OData with attribute routes, a replacement controller selector, global
 * query options and a single OData route at api/v1. That route's services are a prebuilt EDM
 * model, routing conventions that honour attribute routing, and a URI resolver that accepts
 * unqualified names. The model exposes Devices, Groups and Vulnerabilities, plus Compliance
 * functions bound to one Device, one Group and the Device collection. The selector can send a
 * request to a suffixed controller when the request's OData route name has an entry in its suffix
 * map.
 */
using CyviVia.ManagementSuite.Data;
using Microsoft.OData;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;
using PatchApi.Common;
using PatchApi.Controllers;
using PatchApi.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Dispatcher;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Builder;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Routing.Conventions;

namespace PatchApi.App_Start
{
    public class ODataConfig
    {
        public const string ODataRoutePrefix = "api";
        public static void Register(HttpConfiguration config)
        {
            ConfigureWebApiOData(config);
        }

        static void ConfigureWebApiOData(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();

            var controllerSelector = new ODataVersionControllerSelector(config); //Install custom controller selector
            config.Services.Replace(typeof(IHttpControllerSelector), controllerSelector);

            // Turns on count, filter, orderby, expand and select for every route, and MaxTop(null)
            // sets no upper limit on $top.
            config.Count().Filter().OrderBy().Expand().Select().MaxTop(null);
            var model = GetVersionedModel();
            config.MapODataServiceRoute(
                "V1RouteVersioning", "api/v1", builder =>
                builder.AddService<IEdmModel>(Microsoft.OData.ServiceLifetime.Singleton, sp => model).
                    AddService<IEnumerable<IODataRoutingConvention>>(Microsoft.OData.ServiceLifetime.Singleton,
                    sp => ODataRoutingConventions.CreateDefaultWithAttributeRouting("V1RouteVersioning", config)).
                    AddService<ODataUriResolver>(Microsoft.OData.ServiceLifetime.Singleton, sp => new UnqualifiedODataUriResolver()));

            // Must run after every registration above, because it finishes building the routes and
            // services.
            config.EnsureInitialized();
        }

        private static IEdmModel GetVersionedModel()
        {
            ODataConventionModelBuilder builder = new ODataConventionModelBuilder();

            builder.EntitySet<Device>("Devices");
            builder.EntitySet<Group>("Groups");
            builder.EntitySet<Vulnerability>("Vulnerabilities");
            builder.EntityType<Device>().Function("Compliance").Returns<Compliance>();
            builder.EntityType<Group>().Function("Compliance").Returns<Compliance>();
            // The same function name is also bound to the Device collection, where it returns a
            // list instead of a single Compliance.
            builder.EntityType<Device>().Collection.Function("Compliance").ReturnsCollection<Compliance>();

            return builder.GetEdmModel();
        }
    }

    public class ODataVersionControllerSelector : DefaultHttpControllerSelector 
    {
        /// <summary>
        /// Maps an OData route name to the suffix appended to controller names. It starts empty, so
        /// every lookup falls back to the base name until entries are added through
        /// RouteVersionSuffixMapping.
        /// </summary>
        private readonly Dictionary<string, string> _routeVersionSuffixMapping = new Dictionary<string, string>();

        public ODataVersionControllerSelector(HttpConfiguration configuration)
            : base(configuration) { }

        public Dictionary<string, string> RouteVersionSuffixMapping
        {
            get { return _routeVersionSuffixMapping; }
        }

        /// <summary>
        /// Falls back to the base name when the base name is empty, when there is no OData route
        /// name, when the route has no suffix entry, or when no controller has the suffixed name.
        /// Example: base name Devices with route V1RouteVersioning mapped to V1 returns DevicesV1,
        /// but only if that controller is registered.
        /// </summary>
        public override string GetControllerName(System.Net.Http.HttpRequestMessage request)
        {
            string controllerName = base.GetControllerName(request);
            if (string.IsNullOrEmpty(controllerName))
            {
                return controllerName;
            }

            string routeName = request.ODataProperties().RouteName;
            if (string.IsNullOrEmpty(routeName))
            {
                return controllerName;
            }

            var controllers = GetControllerMapping();

            string versionedControllerName;
            if (!_routeVersionSuffixMapping.ContainsKey(routeName))
            {
                return controllerName;
            }
            versionedControllerName = controllerName + _routeVersionSuffixMapping[routeName];

            if (!controllers.ContainsKey(versionedControllerName))
            {
                return controllerName;
            }

            return versionedControllerName;
        }
    }
}
