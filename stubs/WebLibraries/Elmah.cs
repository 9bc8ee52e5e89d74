// Stand-in for the Elmah error-logging library (not served by any registry here): ErrorSignal.Raise
// writes each raised error, with the request it came from, to the host's error output.
using System;
using System.Web;

namespace Elmah
{
    public sealed class ErrorSignal
    {
        private readonly HttpContext context;

        private ErrorSignal(HttpContext context)
        {
            this.context = context;
        }

        public static ErrorSignal FromCurrentContext()
        {
            return new ErrorSignal(HttpContext.Current);
        }

        public static ErrorSignal FromContext(HttpContext context)
        {
            return new ErrorSignal(context);
        }

        public void Raise(Exception e)
        {
            string url = null;
            try { url = context?.Request.RawUrl; } catch (HttpException) { }
            Console.Error.WriteLine("{0:u} ERROR {1} {2}", DateTime.UtcNow, url, e);
        }
    }
}
