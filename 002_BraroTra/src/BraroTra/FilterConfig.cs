/*
 * Registers MVC's HandleErrorAttribute as a global filter, so every controller action gets its
 * error handling.
 */
using System.Web;
using System.Web.Http.Filters;
using VetWebApi.Attributes;

namespace BraroTra
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(System.Web.Mvc.GlobalFilterCollection filters)
        {
            filters.Add(new System.Web.Mvc.HandleErrorAttribute());
        }
    }
}
