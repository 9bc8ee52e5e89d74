using System.Web.Mvc;
using System.Web.Routing;

namespace BraroTra
{
    public class RouteConfig
    {
        /// <summary>
        /// The API has no MVC controllers: Web API maps its own routes in WebApiConfig, so only the
        /// handler resources are kept out of routing here.
        /// </summary>
        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
        }
    }
}
