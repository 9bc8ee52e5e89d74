/*
 * Loads the Swagger UI page and the script it references without credentials. It reads the
 * document version from the page and checks it against the built assembly's version. It then
 * fetches the document under that version and checks selected paths, parameters, response schemas,
 * a summary and the title.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Shares the api collection's ApiFixture, and so the running host, with the other test
    /// classes.
    /// </summary>
    [Collection("api")]
    public class SwaggerTests
    {
        private readonly ApiFixture api;

        public SwaggerTests(ApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void UiPageAndDocumentAnswerWithoutCredentials()
        {
            // Passing user: null makes Send go without credentials, so the page must be reachable
            // anonymously.
            var page = api.Send(HttpMethod.Get, "swagger/ui/index", null, user: null);
            string html = page.Content.ReadAsStringAsync().Result;
            Assert.Equal(HttpStatusCode.OK, page.StatusCode);
            Assert.Contains("<script src=\"ext/BraroTra.Custom.database-id-header.js\"></script>", html);
            var script = api.Send(HttpMethod.Get, "swagger/ui/ext/BraroTra.Custom.database-id-header.js", null, user: null);
            Assert.Contains("dbid", script.Content.ReadAsStringAsync().Result);

            // The version is read from the built DLL's metadata under ApiFixture.Root, so the
            // check follows each rebuild.
            string assemblyVersion = AssemblyName.GetAssemblyName(Path.Combine(ApiFixture.Root, "002_BraroTra", "bin", "BraroTra.dll")).Version.ToString();
            // Captures the quoted argument of encodeURIComponent that starts with v, or an empty
            // string if the page has none.
            string version = Regex.Match(html, @"encodeURIComponent\(""(v[^""]*)""\)").Groups[1].Value;
            // The version must be v, then the assembly version, then one parenthesised part with
            // no nested parentheses.
            Assert.Matches(@"^v" + Regex.Escape(assemblyVersion) + @"\([^()]+\)$", version);

            // The same version string names the document URL, so a wrong capture also fails here.
            var response = api.Send(HttpMethod.Get, "swagger/docs/" + version, null, user: null);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            var document = JObject.Parse(response.Content.ReadAsStringAsync().Result);
            Assert.Equal("2.0", (string)document["swagger"]);
            Assert.Equal(version, (string)document["info"]["version"]);
            Assert.Equal("Private BraroTra server", (string)document["info"]["title"]);

            var test = document["paths"]["/api/test"]["get"];
            Assert.Empty(test["parameters"]);
            Assert.Equal("string", (string)test["responses"]["200"]["schema"]["type"]);

            // The owner sync takes one body parameter of type SyncTime and answers an array of
            // Owner items.
            var offline = document["paths"]["/api/owner/offline"]["post"];
            var body = offline["parameters"].Single();
            Assert.Equal("body", (string)body["in"]);
            Assert.Equal("#/definitions/VetWebApi.Models.SyncTime", (string)body["schema"]["$ref"]);
            Assert.Equal("#/definitions/Model.People.Owner", (string)offline["responses"]["200"]["schema"]["items"]["$ref"]);
            Assert.NotNull(document["definitions"]["VetWebApi.Models.SyncTime"]["properties"]["timeToSync"]);

            var authorization = document["paths"]["/api/authorization"]["post"];
            Assert.Equal("Returns the user's authorizations changed within the sync time window", (string)authorization["summary"]);

            // The container id is bound from the route template, not from the query or body.
            var container = document["paths"]["/api/wine/container/{anContainerQid}/temp"]["get"]["parameters"].Single();
            Assert.Equal("path", (string)container["in"]);
            var processed = document["paths"]["/api/wine/processed"]["get"]["parameters"];
            // Assert.Equal compares the sequences in order, so the parameter order is checked as
            // well.
            Assert.Equal(new[] { "acIdent", "acSerialNo" }, processed.Select(p => (string)p["name"]));
            Assert.All(processed, p => Assert.Equal("query", (string)p["in"]));
        }
    }
}
