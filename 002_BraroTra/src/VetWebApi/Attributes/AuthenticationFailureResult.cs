/*
 * Builds the 401 results for Web API authentication. AuthenticationFailureResult returns a plain
 * Unauthorized response whose reason phrase is the failure text. ChallengeWith wraps whatever
 * result the challenge context already holds. When the framework later runs that wrapper, it first
 * runs the inner result and then adds a WWW-Authenticate header, but only if the response is a
 * 401. Nothing is checked when ChallengeWith is called; the check happens only when the result
 * executes.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Filters;

namespace VetWebApi.Attributes
{
    /// <summary>
    /// 401 with the failure reason as the reason phrase.
    /// </summary>
    public class AuthenticationFailureResult : IHttpActionResult
    {
        private readonly string reasonPhrase;
        private readonly HttpRequestMessage request;

        public AuthenticationFailureResult(string reasonPhrase, HttpRequestMessage request)
        {
            this.reasonPhrase = reasonPhrase;
            this.request = request;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            // Nothing here is awaited, so the response is handed back as an already completed
            // task. RequestMessage ties the response to the request it answers.
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.Unauthorized) { ReasonPhrase = reasonPhrase, RequestMessage = request });
        }
    }

    public static class HttpAuthenticationChallengeContextExtensions
    {
        /// <summary>
        /// Adds a WWW-Authenticate challenge of the scheme to the response when it is a 401.
        /// </summary>
        public static void ChallengeWith(this HttpAuthenticationChallengeContext context, string scheme, string parameter)
        {
            // The current result becomes the inner one. Calling ChallengeWith twice therefore
            // nests two wrappers, and each wrapper can add its own scheme.
            context.Result = new ChallengeOnUnauthorizedResult(new AuthenticationHeaderValue(scheme, parameter), context.Result);
        }

        private class ChallengeOnUnauthorizedResult : IHttpActionResult
        {
            private readonly AuthenticationHeaderValue challenge;
            private readonly IHttpActionResult innerResult;

            public ChallengeOnUnauthorizedResult(AuthenticationHeaderValue challenge, IHttpActionResult innerResult)
            {
                this.challenge = challenge;
                this.innerResult = innerResult;
            }

            public async Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
            {
                HttpResponseMessage response = await innerResult.ExecuteAsync(cancellationToken);
                // The header goes only on a 401 and only when no challenge of the same scheme is
                // already present. Nested wrappers of one scheme therefore add it once.
                if (response.StatusCode == HttpStatusCode.Unauthorized && !response.Headers.WwwAuthenticate.Any(h => h.Scheme == challenge.Scheme))
                {
                    response.Headers.WwwAuthenticate.Add(challenge);
                }
                return response;
            }
        }
    }
}
