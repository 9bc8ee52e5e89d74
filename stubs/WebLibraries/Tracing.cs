// Stand-in for Microsoft.AspNet.WebApi.Tracing (not served by any registry here): EnableSystemDiagnosticsTracing
// installs a trace writer that writes Web API's trace records to System.Diagnostics.Trace.
using System.Net.Http;
using System.Web.Http.Tracing;

namespace System.Web.Http
{
    public static class SystemDiagnosticsTracingExtensions
    {
        public static void EnableSystemDiagnosticsTracing(this HttpConfiguration configuration)
        {
            configuration.Services.Replace(typeof(ITraceWriter), new SystemDiagnosticsTraceWriter());
        }

        private class SystemDiagnosticsTraceWriter : ITraceWriter
        {
            public void Trace(HttpRequestMessage request, string category, TraceLevel level, Action<TraceRecord> traceAction)
            {
                if (level < TraceLevel.Info)
                    return;
                var record = new TraceRecord(request, category, level);
                traceAction(record);
                Diagnostics.Trace.WriteLine(string.Format("{0} {1} {2} {3} {4}", record.Level, record.Category,
                    record.Operator, record.Operation, record.Message), category);
            }
        }
    }
}
