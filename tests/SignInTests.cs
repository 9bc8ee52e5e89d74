/*
 * Checks the database list and the detail and licence endpoints, which take a database id through
 * the dbid argument, and the refusal of a wrong password. DatabaseId turns a database name from
 * the list into its dbid, so no test hardcodes an id. One test derives an id the login may not
 * open from a known id and checks the fallback answer.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Test classes in the api collection share one ApiFixture instance.
    /// </summary>
    [Collection("api")]
    public class SignInTests
    {
        private readonly ApiFixture api;

        public SignInTests(ApiFixture api)
        {
            this.api = api;
        }

        private string DatabaseId(string name)
        {
            // Single fails the test if the name is missing from the list or appears twice.
            return (string)api.Call(HttpMethod.Get, "api/database")["results"].Single(d => (string)d["name"] == name)["dbid"];
        }

        [Fact]
        public void DatabaseListHoldsOnlyTheDatabasesTheLoginMayOpen()
        {
            var databases = (JArray)api.Call(HttpMethod.Get, "api/database")["results"];
            // Sorting the names makes the check independent of list order and requires exactly
            // these two.
            Assert.Equal(new[] { "PA_Demo", "PA_Licensed" }, databases.Select(d => (string)d["name"]).OrderBy(n => n));
            Assert.All(databases, d => Assert.False(string.IsNullOrEmpty((string)d["dbid"])));
            Assert.All(databases, d => Assert.NotNull(d["minMobileVersionCode"]));
        }

        [Fact]
        public void DetailAnswersFromTheChosenDatabase()
        {
            var detail = api.Succeed(HttpMethod.Get, "api/database/detail", dbid: DatabaseId("PA_Demo"));
            Assert.Equal("1000", (string)detail["results"]["anBuildNo"]);
            Assert.Equal("SI", (string)detail["results"]["acLocalisation"]);
            Assert.NotNull(detail["results"]["minMobileVersionCode"]);
            // PA_Demo's detail has an empty licenseList, matching the empty licence list checked
            // further down.
            Assert.Empty(detail["results"]["licenseList"]);
        }

        [Fact]
        public void DatabaseTheLoginMayNotOpenFallsBackToTheFirstItMayOpen()
        {
            // tests/data/signin.sql makes PA_Other right before PA_Licensed.
            string otherId = (int.Parse(DatabaseId("PA_Licensed")) - 1).ToString();
            // With PA_Other's id the detail still reports build 1000, the same as PA_Demo's
            // detail.
            var detail = api.Call(HttpMethod.Get, "api/database/detail", dbid: otherId);
            Assert.Equal("1000", (string)detail["results"]["anBuildNo"]);
        }

        [Fact]
        public void LicenceListIsEmptyWithoutLicenceRows()
        {
            // PA_Demo has no licence rows, so the call succeeds with an empty list.
            var licences = api.Succeed(HttpMethod.Get, "api/license", dbid: DatabaseId("PA_Demo"));
            Assert.Empty(licences["results"]);
        }

        [Fact]
        public void InvalidLicenceCodeEndsInTheLicenceCheck()
        {
            // PA_Licensed's licence row fails the check, and its error code comes back as the
            // error text.
            var licences = api.Call(HttpMethod.Get, "api/license", dbid: DatabaseId("PA_Licensed"));
            Assert.False((bool)licences["success"]);
            Assert.Equal("LicenseErrorInvalidSerialNumber", (string)licences["error"]);
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            // Send returns the raw response, so status and reason phrase can be checked before any
            // JSON is read.
            var response = api.Send(HttpMethod.Get, "api/database", null, password: "wrong");
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Equal("Invalid username or password", response.ReasonPhrase);
        }
    }
}
