using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
namespace BraroTra.Handlers
{
    /// <summary>
    /// Message handler that logs a request together with its response whenever the response JSON
    /// contains "success":false.
    /// </summary>
    public class LogRequestAndResponseHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The request's context is kept before the awaits: Mono's host does not restore
            // HttpContext.Current after an await that really waited.
            var context = HttpContext.Current;
            // The request body is read before the pipeline runs. Web API buffers the content, so
            // controllers can still bind it afterwards.
            var requestBody = await request.Content.ReadAsStringAsync();
            var response = await base.SendAsync(request, cancellationToken);
            var responseBody = response.Content == null ? null :
                await response.Content.ReadAsStringAsync();

            // This is a plain text match, so it depends on the exact serialization with no space
            // after the colon.
            if ((responseBody != null) && (responseBody.Contains("\"success\":false")))
            {
                // Under self-hosting there is no context. In that case nothing is logged, but the
                // response is still returned.
                if (context != null)
                {
                    var ex = new HttpException((int)HttpStatusCode.BadRequest, "Request body:" + requestBody + "------------------------>>>>>\nResponse body" + responseBody);
                    Elmah.ErrorSignal.FromContext(context).Raise(ex);
                }

            }
            return response;
        }
    }
}
