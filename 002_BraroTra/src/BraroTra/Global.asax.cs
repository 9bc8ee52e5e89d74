/*
 * Starts the ASP.NET application. Application_Start registers areas, the Web API settings, MVC
 * filters and routes, and then adds gzip and deflate response compression. For each request under
 * the API prefix, Application_PostAuthorizeRequest turns on session state so that Web API code can
 * use the session.
 */
using System.Net.Http;
using System.Net.Http.Extensions.Compression.Core.Compressors;
using System.Net.Http.Extensions.Compression.Core.Interfaces;
using System.Web;
using Microsoft.AspNet.WebApi.Extensions.Compression.Server;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using System.Web.Http;

namespace BraroTra
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();

            GlobalConfiguration.Configure(WebApiConfig.Register);
            BraroTra.FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);

            //ROUTE CONFIG
            RouteConfig.RegisterRoutes(RouteTable.Routes);

            //COMPRESSION
            GlobalConfiguration.Configuration.MessageHandlers.Insert(0, new ServerCompressionHandler(new GZipCompressor(), new DeflateCompressor()));
        }
        protected  void Application_PostAuthorizeRequest()
        {
            if (IsWebApiRequest())
            {
                // Web API requests get no session by default. This event runs before ASP.NET
                // acquires session state, so marking the request Required here is what makes the
                // session load.
                HttpContext.Current.SetSessionStateBehavior(SessionStateBehavior.Required);
            }
        }

        private bool IsWebApiRequest()
        {
            // The test is a case-sensitive prefix match against "~/api", so a path such as
            // "~/api/animals" qualifies.
            return HttpContext.Current.Request.AppRelativeCurrentExecutionFilePath.StartsWith(WebApiConfig.UrlPrefixRelative);
        }
    }
}
