/*
 * Times each action. OnActionExecuting stores a started Stopwatch in the request's Properties,
 * keyed by this type's full name. OnActionExecuted reads it back and traces the request path with
 * the elapsed milliseconds. Keeping the stopwatch per request lets concurrent requests through one
 * attribute instance keep separate timings.
 */
using System.Diagnostics;
using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace VetWebApi.Attributes
{
    /// <summary>
    /// Times the action and writes its duration to the trace.
    /// </summary>
    public class StopwatchAttribute : ActionFilterAttribute
    {
        private static readonly string StopwatchKey = typeof(StopwatchAttribute).FullName;

        public override void OnActionExecuting(HttpActionContext actionContext)
        {
            actionContext.Request.Properties[StopwatchKey] = Stopwatch.StartNew();
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            object stopwatch;
            // When no stopwatch was stored for this request, nothing is traced.
            if (actionExecutedContext.Request.Properties.TryGetValue(StopwatchKey, out stopwatch))
            {
                Trace.WriteLine(string.Format("{0} took {1} ms", actionExecutedContext.Request.RequestUri.AbsolutePath,
                    ((Stopwatch)stopwatch).ElapsedMilliseconds), "Stopwatch");
            }
        }
    }
}
