/*
 * Checks behaviour that applies in front of the routes: gzip compression of the liveness reply,
 * the Basic challenge on a protected route without credentials, and rejection of an Authorization
 * header that cannot be decoded. The first two tests go through ApiFixture.Send with the user and
 * Accept-Encoding given explicitly. The last test builds its own HttpClient so the malformed
 * header reaches the server as written.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    [Collection("api")]
    public class HostTests
    {
        private readonly ApiFixture api;

        public HostTests(ApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void LivenessAnswersGzippedWhenAccepted()
        {
            // With user null no credentials are sent, yet the liveness route answers 200.
            var response = api.Send(HttpMethod.Get, "api/test", null, user: null, acceptEncoding: "gzip");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("gzip", response.Content.Headers.ContentEncoding);
            // The body is wrapped in GZipStream because the reply declares gzip content encoding,
            // and it is parsed as JSON only after decompression.
            var body = JObject.Parse(new StreamReader(new GZipStream(response.Content.ReadAsStreamAsync().Result, CompressionMode.Decompress)).ReadToEnd());
            Assert.True((bool)body["success"]);
            Assert.Equal("OK Private server", (string)body["results"]);
        }

        [Fact]
        public void ProtectedRouteWithoutCredentialsIsChallenged()
        {
            // Neither a body nor credentials are sent, so the server must answer 401 with exactly
            // one challenge, of the Basic scheme.
            var response = api.Send(HttpMethod.Post, "api/owner/offline", new { }, user: null);
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Basic", response.Headers.WwwAuthenticate.Single().Scheme);
        }

        [Fact]
        public void CredentialsThatAreNotBase64AreInvalid()
        {
            using (var client = new HttpClient())
            {
                var request = new HttpRequestMessage(HttpMethod.Post, $"http://127.0.0.1:{api.ApiPort}/api/owner/offline");
                // TryAddWithoutValidation lets the malformed value through unchanged.
                request.Headers.TryAddWithoutValidation("Authorization", "Basic !!!notbase64");
                var response = client.SendAsync(request).Result;
                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                // The reason phrase separates a header that cannot be decoded from a missing one,
                // which gets the challenge above.
                Assert.Equal("Invalid credentials", response.ReasonPhrase);
            }
        }
    }
}
