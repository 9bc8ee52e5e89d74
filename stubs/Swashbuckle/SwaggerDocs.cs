// Stand-in for Swashbuckle.Core's document side (not served by any registry here): EnableSwagger and the
// SwaggerDocsConfig calls of SwaggerConfig. GET swagger/docs/{apiVersion} answers a Swagger 2.0 document built
// at request time from the API explorer (so it sees the routes registered after SwaggerConfig.Register), with
// the <summary> texts of the XML documentation file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Swashbuckle.Application
{
    /// <summary>
    /// EnableSwagger maps the docs route to SwaggerDocsHandler, which checks the requested version
    /// against the one set by SingleApiVersion and then has a fresh SwaggerGenerator build the
    /// JSON. The generator turns each API description into an operation and each model type into a
    /// definitions entry keyed by SchemaId. It finds XML documentation by MemberId. Unlike
    /// Swashbuckle, it reads only summary and param texts: remarks, returns and property comments
    /// never reach the document.
    /// </summary>
    public static class HttpConfigurationExtensions
    {
        public static SwaggerEnabledConfiguration EnableSwagger(this HttpConfiguration httpConfig, Action<SwaggerDocsConfig> configure)
        {
            var config = new SwaggerDocsConfig();
            configure(config);
            httpConfig.Routes.MapHttpRoute("swagger_docs", "swagger/docs/{apiVersion}", null, null, new SwaggerDocsHandler(config));
            return new SwaggerEnabledConfiguration(httpConfig, config);
        }
    }

    public class SwaggerDocsConfig
    {
        internal InfoBuilder Info { get; private set; }
        internal string XmlCommentsPath { get; private set; }
        internal bool FullTypeNameInSchemaIds { get; private set; }

        public InfoBuilder SingleApiVersion(string version, string title)
        {
            Info = new InfoBuilder(version, title);
            return Info;
        }

        public void IncludeXmlComments(string filePath)
        {
            XmlCommentsPath = filePath;
        }

        public void UseFullTypeNameInSchemaIds()
        {
            FullTypeNameInSchemaIds = true;
        }
    }

    public class InfoBuilder
    {
        internal readonly JObject Info;

        internal InfoBuilder(string version, string title)
        {
            Info = new JObject { ["version"] = version, ["title"] = title };
        }

        internal string Version { get { return (string)Info["version"]; } }

        public InfoBuilder Description(string description)
        {
            Info["description"] = description;
            return this;
        }

        public InfoBuilder TermsOfService(string termsOfService)
        {
            Info["termsOfService"] = termsOfService;
            return this;
        }

        public InfoBuilder Contact(Action<ContactBuilder> contact)
        {
            var builder = new ContactBuilder();
            contact(builder);
            Info["contact"] = builder.Contact;
            return this;
        }
    }

    public class ContactBuilder
    {
        internal readonly JObject Contact = new JObject();

        public ContactBuilder Name(string name)
        {
            Contact["name"] = name;
            return this;
        }

        public ContactBuilder Url(string url)
        {
            Contact["url"] = url;
            return this;
        }

        public ContactBuilder Email(string email)
        {
            Contact["email"] = email;
            return this;
        }
    }

    internal class SwaggerDocsHandler : HttpMessageHandler
    {
        private readonly SwaggerDocsConfig config;

        public SwaggerDocsHandler(SwaggerDocsConfig config)
        {
            this.config = config;
        }

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if ((string)request.GetRouteData().Values["apiVersion"] != config.Info.Version)
                return Task.FromResult(request.CreateResponse(HttpStatusCode.NotFound, "Unknown API version"));
            string document = new SwaggerGenerator(config).Document(request).ToString(Formatting.None);
            return Task.FromResult(new HttpResponseMessage { Content = new StringContent(document, Encoding.UTF8, "application/json") });
        }
    }

    internal class SwaggerGenerator
    {
        private readonly SwaggerDocsConfig config;
        private readonly JObject definitions = new JObject();
        private readonly Dictionary<string, XElement> members;

        public SwaggerGenerator(SwaggerDocsConfig config)
        {
            this.config = config;
            members = config.XmlCommentsPath == null || !File.Exists(config.XmlCommentsPath) ? new Dictionary<string, XElement>()
                : XDocument.Load(config.XmlCommentsPath).Descendants("member").GroupBy(m => (string)m.Attribute("name")).ToDictionary(g => g.Key, g => g.First());
        }

        public JObject Document(HttpRequestMessage request)
        {
            var paths = new JObject();
            // Where two actions share a path and a method, the first in RelativePath order is kept
            // and the others are dropped, whereas Swashbuckle throws unless
            // ResolveConflictingActions is configured.
            foreach (var api in request.GetConfiguration().Services.GetApiExplorer().ApiDescriptions.OrderBy(a => a.RelativePath))
            {
                string path = "/" + Regex.Replace(api.RelativePath.Split('?')[0], @"\{\*?([^}:?=]+)[^}]*\}", "{$1}");
                var item = (JObject)(paths[path] ?? (paths[path] = new JObject()));
                string method = api.HttpMethod.Method.ToLowerInvariant();
                if (item[method] == null)
                    item[method] = Operation(api, path);
            }
            // The document has no host, schemes, consumes or produces, which Swashbuckle fills
            // from the request and from the formatters.
            return new JObject
            {
                ["swagger"] = "2.0",
                ["info"] = config.Info.Info,
                ["basePath"] = request.GetRequestContext().VirtualPathRoot,
                ["paths"] = paths,
                ["definitions"] = definitions
            };
        }

        private JObject Operation(ApiDescription api, string path)
        {
            var action = api.ActionDescriptor;
            XElement member = null;
            var method = (action as ReflectedHttpActionDescriptor)?.MethodInfo;
            if (method != null)
                members.TryGetValue(MemberId(method), out member);

            var operation = new JObject
            {
                ["tags"] = new JArray(action.ControllerDescriptor.ControllerName),
                ["operationId"] = action.ControllerDescriptor.ControllerName + "_" + action.ActionName
            };
            if (member?.Element("summary") != null)
                operation["summary"] = Text(member.Element("summary"));
            operation["parameters"] = new JArray(api.ParameterDescriptions.Select(p => Parameter(p, path, member)));
            var response = new JObject { ["description"] = "OK" };
            var schema = Schema(api.ResponseDescription.ResponseType ?? api.ResponseDescription.DeclaredType);
            if (schema != null)
                response["schema"] = schema;
            operation["responses"] = new JObject { ["200"] = response };
            return operation;
        }

        private JObject Parameter(ApiParameterDescription description, string path, XElement member)
        {
            string location = description.Source == ApiParameterSource.FromBody ? "body"
                : path.Contains("{" + description.Name + "}") ? "path" : "query";
            var parameter = new JObject
            {
                ["name"] = description.Name,
                ["in"] = location,
                ["required"] = location == "path" || description.ParameterDescriptor == null || !description.ParameterDescriptor.IsOptional
            };
            var documentation = member?.Elements("param").FirstOrDefault(p => (string)p.Attribute("name") == description.Name);
            if (documentation != null && Text(documentation) != "")
                parameter["description"] = Text(documentation);
            var schema = Schema(description.ParameterDescriptor?.ParameterType ?? typeof(string)) ?? new JObject { ["type"] = "string" };
            if (location == "body")
                parameter["schema"] = schema;
            else
                parameter.Merge(schema["$ref"] == null ? schema : new JObject { ["type"] = "string" });
            return parameter;
        }

        private JObject Schema(Type type)
        {
            if (type == null || type == typeof(void) || typeof(IHttpActionResult).IsAssignableFrom(type) || typeof(HttpResponseMessage).IsAssignableFrom(type))
                return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(char) || type == typeof(TimeSpan))
                return new JObject { ["type"] = "string" };
            if (type == typeof(Guid))
                return new JObject { ["type"] = "string", ["format"] = "uuid" };
            if (type == typeof(DateTime) || type == typeof(DateTimeOffset))
                return new JObject { ["type"] = "string", ["format"] = "date-time" };
            if (type == typeof(byte[]))
                return new JObject { ["type"] = "string", ["format"] = "byte" };
            if (type == typeof(bool))
                return new JObject { ["type"] = "boolean" };
            if (type.IsEnum)
                return new JObject { ["type"] = "integer", ["format"] = "int32", ["enum"] = new JArray(Enum.GetValues(type).Cast<object>().Select(v => Convert.ToInt64(v))) };
            if (type == typeof(long) || type == typeof(ulong))
                return new JObject { ["type"] = "integer", ["format"] = "int64" };
            if (type.IsPrimitive && type != typeof(float) && type != typeof(double))
                return new JObject { ["type"] = "integer", ["format"] = "int32" };
            if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                return new JObject { ["type"] = "number", ["format"] = type == typeof(float) ? "float" : "double" };

            var dictionary = Implemented(type, typeof(IDictionary<,>));
            if (dictionary != null)
                return new JObject { ["type"] = "object", ["additionalProperties"] = Schema(dictionary.GetGenericArguments()[1]) ?? new JObject() };
            var enumerable = Implemented(type, typeof(IEnumerable<>));
            if (enumerable != null)
                return new JObject { ["type"] = "array", ["items"] = Schema(enumerable.GetGenericArguments()[0]) ?? new JObject() };
            if (type == typeof(object) || type.Namespace == null || type.Namespace.StartsWith("System") || type.Namespace.StartsWith("Newtonsoft"))
                return new JObject { ["type"] = "object" };

            string id = SchemaId(type);
            if (definitions[id] == null)
            {
                var properties = new JObject();
                definitions[id] = new JObject { ["type"] = "object", ["properties"] = properties };
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<JsonIgnoreAttribute>() == null))
                {
                    properties[property.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName ?? property.Name] = Schema(property.PropertyType) ?? new JObject();
                }
            }
            return new JObject { ["$ref"] = "#/definitions/" + id };
        }

        private static Type Implemented(Type type, Type genericInterface)
        {
            return new[] { type }.Concat(type.GetInterfaces())
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericInterface);
        }

        private string SchemaId(Type type)
        {
            string name = config.FullTypeNameInSchemaIds ? type.FullName ?? type.Name : type.Name;
            if (!type.IsGenericType)
                return name.Replace('+', '.');
            return name.Substring(0, name.IndexOf('`')).Replace('+', '.') + "[" + string.Join(",", type.GetGenericArguments().Select(SchemaId)) + "]";
        }

        /// <summary>
        /// The member id of a method in the XML documentation file: M:Namespace.Type.Method(ParameterTypes).
        /// </summary>
        private static string MemberId(MethodInfo method)
        {
            var parameters = method.GetParameters();
            return "M:" + XmlTypeName(method.DeclaringType) + "." + method.Name
                + (parameters.Length == 0 ? "" : "(" + string.Join(",", parameters.Select(p => XmlTypeName(p.ParameterType))) + ")");
        }

        private static string XmlTypeName(Type type)
        {
            if (type.IsByRef)
                return XmlTypeName(type.GetElementType()) + "@";
            if (type.IsArray)
                return XmlTypeName(type.GetElementType()) + "[]";
            string name = (type.IsGenericType ? type.GetGenericTypeDefinition().FullName : type.FullName).Replace('+', '.');
            if (!type.IsGenericType || type.IsGenericTypeDefinition)
                return name;
            return name.Substring(0, name.IndexOf('`')) + "{" + string.Join(",", type.GetGenericArguments().Select(XmlTypeName)) + "}";
        }

        private static string Text(XElement element)
        {
            return Regex.Replace(element.Value, @"\s+", " ").Trim();
        }
    }
}
