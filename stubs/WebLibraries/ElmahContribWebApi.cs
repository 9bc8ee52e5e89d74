// Stand-in for Elmah.Contrib.WebApi (not served by any registry here): an exception logger that
// raises every unhandled Web API exception through Elmah's ErrorSignal.
using System.Web;
using System.Web.Http.ExceptionHandling;
using Elmah;

namespace Elmah.Contrib.WebApi
{
    public class ElmahExceptionLogger : ExceptionLogger
    {
        public override void Log(ExceptionLoggerContext context)
        {
            ErrorSignal.FromContext(HttpContext.Current).Raise(context.Exception);
        }
    }
}
