/*
 * Sets up Web API routing, JSON output, API discovery, global filters, request logging and
 * exception logging. Register runs once at start-up through GlobalConfiguration.Configure.
 */
using System.Net.Http.Formatting;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Http.ExceptionHandling;
using Elmah.Contrib.WebApi;
using BraroTra.Handlers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using VetWebApi.Attributes;

namespace BraroTra
{
    public static class WebApiConfig
    {
        public static string UrlPrefix { get { return "api"; } }
        /// <summary>
        /// The application class uses this value to pick requests for session state, so it must
        /// match the "api/" start of the route template.
        /// </summary>
        public static string UrlPrefixRelative { get { return "~/api"; } }

        public static void Register(HttpConfiguration config)
        {
            // Web API configuration and services
            config.MapHttpAttributeRoutes();
            // Web API routes
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional }
            );

            // removing null fields 
            config.Formatters.JsonFormatter.SerializerSettings = new JsonSerializerSettings()
            {
                NullValueHandling = NullValueHandling.Ignore,
                Formatting = Newtonsoft.Json.Formatting.None
            };
            // Added after the settings object is replaced, because assigning new settings would
            // drop any converter added earlier.
            config.Formatters.JsonFormatter.SerializerSettings.Converters.Add(new TrimmingConverter());

            config.Services.Replace(typeof(IApiExplorer), new OptInApiExplorer(config));
            config.EnableSystemDiagnosticsTracing();


            config.Filters.Add(new ValidateModelAttribute());
            // Web API runs authentication filters, then authorization filters, then action
            // filters, whatever order they are added in. Credentials are therefore read before the
            // global AuthorizeAttribute rejects unauthenticated callers, and model validation
            // comes last.
            config.Filters.Add(new IdentityBasicAuthenticationAttribute());            
            config.Filters.Add(new AuthorizeAttribute());
            config.MessageHandlers.Add(new LogRequestAndResponseHandler());
            config.Services.Add(typeof(IExceptionLogger), new ElmahExceptionLogger());

        }
    }
}
