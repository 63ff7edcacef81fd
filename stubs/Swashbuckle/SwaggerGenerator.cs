// Stand-in for Swashbuckle's generator (Swashbuckle.Swagger): the Swagger 2.0 description of the actions Web API's
// ApiExplorer finds on the site's routes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Swashbuckle.Application;
using Swashbuckle.Swagger.Annotations;

namespace Swashbuckle.Swagger
{
    public interface ISwaggerProvider
    {
        JObject GetSwagger(string rootUrl, string apiVersion);
    }

    public class SwaggerGenerator : ISwaggerProvider
    {
        private readonly HttpConfiguration httpConfig;
        private readonly SwaggerDocsConfig docsConfig;

        public SwaggerGenerator(HttpConfiguration httpConfig, SwaggerDocsConfig docsConfig)
        {
            this.httpConfig = httpConfig;
            this.docsConfig = docsConfig;
        }

        public JObject GetSwagger(string rootUrl, string apiVersion)
        {
            if (apiVersion != docsConfig.Version)
            {
                throw new HttpResponseException(HttpStatusCode.NotFound);
            }
            Uri root = new Uri(rootUrl);
            JObject paths = new JObject();
            foreach (ApiDescription api in httpConfig.Services.GetApiExplorer().ApiDescriptions.OrderBy(a => a.RelativePath))
            {
                string path = "/" + api.RelativePath.Split('?')[0];
                IEnumerable<JObject> parameters = api.ParameterDescriptions.Where(p => p.ParameterDescriptor != null).Select(p => Parameter(
                    p.Name, path.Contains("{" + p.Name + "}") ? "path" : p.Source == ApiParameterSource.FromBody ? "body" : "query",
                    p.ParameterDescriptor.ParameterType, !p.ParameterDescriptor.IsOptional));
                AddOperation(paths, path, api.HttpMethod.Method, Operation(api.ActionDescriptor, parameters, docsConfig.Comments));
            }
            return new JObject(
                new JProperty("swagger", "2.0"),
                new JProperty("info", new JObject(new JProperty("version", docsConfig.Version), new JProperty("title", docsConfig.Title))),
                new JProperty("host", root.Authority),
                new JProperty("basePath", root.AbsolutePath),
                new JProperty("schemes", new JArray(root.Scheme)),
                new JProperty("paths", paths));
        }

        internal static void AddOperation(JObject paths, string path, string method, JObject operation)
        {
            JObject item = paths[path] as JObject;
            if (item == null)
            {
                paths[path] = item = new JObject();
            }
            item[method.ToLowerInvariant()] = operation;
        }

        /// <summary>
        /// An operation: its controller as tag, the XML comments' texts, the parameters and the responses (200 and
        /// those [SwaggerResponse] names).
        /// </summary>
        internal static JObject Operation(HttpActionDescriptor action, IEnumerable<JObject> parameters, XmlComments comments)
        {
            MethodInfo method = (action as ReflectedHttpActionDescriptor)?.MethodInfo;
            XElement member = method == null ? null : comments.Member(method);
            JArray parameterArray = new JArray();
            foreach (JObject parameter in parameters)
            {
                string text = comments.Text(member?.Elements("param").FirstOrDefault(p => (string)p.Attribute("name") == (string)parameter["name"]));
                if (text != null)
                {
                    parameter["description"] = text;
                }
                parameterArray.Add(parameter);
            }
            JObject responses = new JObject { ["200"] = new JObject { ["description"] = "OK" } };
            foreach (SwaggerResponseAttribute attribute in action.GetCustomAttributes<SwaggerResponseAttribute>())
            {
                responses[attribute.StatusCode.ToString()] = new JObject { ["description"] = attribute.Description ?? ((HttpStatusCode)attribute.StatusCode).ToString() };
            }
            foreach (XElement response in member?.Elements("response") ?? Enumerable.Empty<XElement>())
            {
                responses[(string)response.Attribute("code")] = new JObject { ["description"] = comments.Text(response) };
            }
            JObject operation = new JObject
            {
                ["tags"] = new JArray(action.ControllerDescriptor.ControllerName),
                ["operationId"] = action.ControllerDescriptor.ControllerName + "_" + action.ActionName,
            };
            string summary = comments.Text(member?.Element("summary"));
            string remarks = comments.Text(member?.Element("remarks"));
            if (summary != null)
            {
                operation["summary"] = summary;
            }
            if (remarks != null)
            {
                operation["description"] = remarks;
            }
            // Always JSON in this stub, whereas Swashbuckle lists the media types of the
            // formatters that can write the action's response.
            operation["produces"] = new JArray("application/json");
            operation["parameters"] = parameterArray;
            operation["responses"] = responses;
            return operation;
        }

        internal static JObject Parameter(string name, string location, Type type, bool required)
        {
            JObject parameter = new JObject { ["name"] = name, ["in"] = location, ["required"] = required || location == "path" };
            Type plain = Nullable.GetUnderlyingType(type) ?? type;
            if (location == "body")
            {
                // Body parameters get a bare object schema in this stub, whereas Swashbuckle
                // builds a schema for the parameter's type and refers to it from the description's
                // definitions.
                parameter["schema"] = new JObject { ["type"] = "object" };
            }
            else if (plain == typeof(int) || plain == typeof(long) || plain == typeof(short))
            {
                // No format is set in this stub, unlike Swashbuckle, which adds one such as int32
                // or int64 to integer and number parameters.
                parameter["type"] = "integer";
            }
            else if (plain == typeof(bool))
            {
                parameter["type"] = "boolean";
            }
            else if (plain == typeof(double) || plain == typeof(float) || plain == typeof(decimal))
            {
                parameter["type"] = "number";
            }
            else
            {
                parameter["type"] = "string";
            }
            return parameter;
        }
    }

    /// <summary>
    /// The members of a compiler XML documentation file, by their documentation IDs; none when there is no file.
    /// </summary>
    public class XmlComments
    {
        private readonly Dictionary<string, XElement> members = new Dictionary<string, XElement>();

        public XmlComments(string filePath)
        {
            // The path may be written with Windows separators.
            string path = filePath?.Replace('\\', Path.DirectorySeparatorChar);
            if (path != null && File.Exists(path))
            {
                foreach (XElement member in XDocument.Load(path).Descendants("member"))
                {
                    members[(string)member.Attribute("name")] = member;
                }
            }
        }

        public XElement Member(MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            string id = "M:" + TypeId(method.DeclaringType) + "." + method.Name +
                (parameters.Length == 0 ? string.Empty : "(" + string.Join(",", parameters.Select(p => TypeId(p.ParameterType))) + ")");
            XElement member;
            return members.TryGetValue(id, out member) ? member : null;
        }

        /// <summary>
        /// An element's text on one line, or null.
        /// </summary>
        public string Text(XElement element)
        {
            if (element == null)
            {
                return null;
            }
            string text = string.Join(" ", element.Value.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries));
            return text.Length == 0 ? null : text;
        }

        private static string TypeId(Type type)
        {
            if (type.IsGenericType)
            {
                string name = type.GetGenericTypeDefinition().FullName;
                return name.Substring(0, name.IndexOf('`')).Replace('+', '.') + "{" + string.Join(",", type.GetGenericArguments().Select(TypeId)) + "}";
            }
            return type.FullName.Replace('+', '.');
        }
    }
}

namespace Swashbuckle.Swagger.Annotations
{
    /// <summary>
    /// A response the action may give, beside 200.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = true)]
    public class SwaggerResponseAttribute : Attribute
    {
        public SwaggerResponseAttribute(HttpStatusCode statusCode)
        {
            StatusCode = (int)statusCode;
        }

        public int StatusCode { get; private set; }

        public string Description { get; set; }
    }
}
