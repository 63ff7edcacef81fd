// Stand-in for Swashbuckle's set-up (Swashbuckle.Application): serves the site's Swagger 2.0 description at
// swagger/docs/{apiVersion} and a plain page listing its operations at swagger/ui/index.
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using Newtonsoft.Json.Linq;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            SwaggerDocsConfig config = new SwaggerDocsConfig();
            configure?.Invoke(config);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null,
                new SwaggerHandler(request => config.GetProvider(httpConfig).GetSwagger(RootUrl(request), (string)request.GetRouteData().Values["apiVersion"]).ToString(),
                    "application/json"));
            return new SwaggerEnabledConfiguration(httpConfig, config);
        }

        internal static string RootUrl(HttpRequestMessage request)
        {
            return request.RequestUri.GetLeftPart(UriPartial.Authority) + request.GetRequestContext().VirtualPathRoot.TrimEnd('/');
        }
    }

    public class SwaggerDocsConfig
    {
        private Func<ISwaggerProvider, ISwaggerProvider> customProvider = provider => provider;

        internal string Version { get; private set; } = "v1";

        internal string Title { get; private set; }

        internal XmlComments Comments { get; private set; } = new XmlComments(null);

        /// <summary>
        /// Returns nothing in this stub, unlike Swashbuckle, whose SingleApiVersion returns a
        /// builder for further info about the API.
        /// </summary>
        public void SingleApiVersion(string version, string title)
        {
            Version = version;
            Title = title;
        }

        /// <summary>
        /// The compiler's XML documentation file, whose summaries, remarks and parameter and response texts go into
        /// the description.
        /// </summary>
        public void IncludeXmlComments(string filePath)
        {
            Comments = new XmlComments(filePath);
        }

        public void CustomProvider(Func<ISwaggerProvider, ISwaggerProvider> customProviderFactory)
        {
            customProvider = customProviderFactory;
        }

        internal ISwaggerProvider GetProvider(HttpConfiguration httpConfig)
        {
            return customProvider(new SwaggerGenerator(httpConfig, this));
        }
    }

    public class SwaggerEnabledConfiguration
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        internal SwaggerEnabledConfiguration(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        /// <summary>
        /// A page listing each operation of the description (the stand-in for the Swagger UI).
        /// </summary>
        public void EnableSwaggerUi(Action<SwaggerUiConfig> configure = null)
        {
            configure?.Invoke(new SwaggerUiConfig());
            httpConfig.Routes.MapHttpRoute("swagger_ui", "swagger/ui/{*assetPath}", null, null,
                new SwaggerHandler(request => Page(docsConfig.GetProvider(httpConfig).GetSwagger(HttpConfigurationExtensions.RootUrl(request), docsConfig.Version)),
                    "text/html"));
        }

        private static string Page(JObject swagger)
        {
            StringBuilder html = new StringBuilder();
            string title = WebUtility.HtmlEncode((string)swagger["info"]["title"] + " " + (string)swagger["info"]["version"]);
            html.Append("<!DOCTYPE html><html><head><title>").Append(title).Append("</title></head><body><h1>").Append(title).Append("</h1>");
            html.Append("<p><a href=\"../docs/").Append(WebUtility.HtmlEncode((string)swagger["info"]["version"])).Append("\">Swagger description (JSON)</a></p><table>");
            foreach (JProperty path in ((JObject)swagger["paths"]).Properties())
            {
                foreach (JProperty operation in ((JObject)path.Value).Properties())
                {
                    html.Append("<tr><td>").Append(operation.Name.ToUpperInvariant()).Append("</td><td>").Append(WebUtility.HtmlEncode(path.Name))
                        .Append("</td><td>").Append(WebUtility.HtmlEncode((string)operation.Value["summary"] ?? string.Empty)).Append("</td></tr>");
                }
            }
            return html.Append("</table></body></html>").ToString();
        }
    }

    public class SwaggerUiConfig
    {
        /// <summary>
        /// The page links to no online validator: nothing to turn off.
        /// </summary>
        public void DisableValidator()
        {
        }
    }

    /// <summary>
    /// Answers a route's GET requests with the text made for the request.
    /// </summary>
    internal class SwaggerHandler : HttpMessageHandler
    {
        private readonly Func<HttpRequestMessage, string> content;
        private readonly string mediaType;

        public SwaggerHandler(Func<HttpRequestMessage, string> content, string mediaType)
        {
            this.content = content;
            this.mediaType = mediaType;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            HttpResponseMessage response = request.Method == HttpMethod.Get
                ? new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(content(request), Encoding.UTF8, mediaType) }
                : new HttpResponseMessage(HttpStatusCode.MethodNotAllowed);
            return Task.FromResult(response);
        }
    }
}
