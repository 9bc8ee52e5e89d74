/*
 * Tests owner, company, code book and authorisation sync endpoints against one shared window, and
 * the add and delete endpoints for subjects and holdings. Sync tests check that a seeded row from
 * inside the window is returned and one from before it is not. The posting test adds a subject and
 * a holding and finds both in the owner sync. It then deletes them by the anQId read back and
 * checks that they are gone. Other tests pin the error text for a failing procedure or a missing
 * body, and Subjects collects the acSubject codes of a result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Owners, subjects and holdings, code books and authorisations against tests/data/owners.sql: the rows
    /// changed inside the sync window carry *-IN (or the first of a pair), those changed before it *-OUT.
    /// </summary>
    [Collection("api")]
    public class OwnerTests
    {
        /// <summary>
        /// One static object serves every window-based test; timeToSync is sent as an empty string
        /// rather than left out.
        /// </summary>
        private static readonly object Window = new { timeFromSync = "2024-06-01 00:00:00.000", timeToSync = "" };
        private readonly ApiFixture api;

        public OwnerTests(ApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void OwnerAndCompanySyncReturnTheRowsChangedInsideTheWindowWithTheDatabaseClock()
        {
            var owners = api.Succeed(HttpMethod.Post, "api/owner/offline", Window);
            Assert.Contains("OWN-IN", Subjects(owners));
            Assert.DoesNotContain("OWN-OUT", Subjects(owners));
            // ParseExact throws if the server's format differs, so the check also pins the
            // millisecond format of syncDateTime.
            var clock = DateTime.ParseExact((string)owners["syncDateTime"], "yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            // Passes only if the server's clock is within five minutes of this machine's local
            // time.
            Assert.InRange(clock, DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(5));

            var company = api.Succeed(HttpMethod.Post, "api/owner/company/offline", Window);
            // Company sync answers a single object, not a list, so fields are read straight from
            // results.
            Assert.Equal("Demo Farm d.o.o.", (string)company["results"]["acOurCompany"]);
            Assert.Equal("EUR", (string)company["results"]["acPrimCurrency"]);

            // A window start after the company row changed gives null results instead of an empty
            // list.
            var unchanged = api.Succeed(HttpMethod.Post, "api/owner/company/offline", new { timeFromSync = "2024-07-01 00:00:00.000" });
            Assert.Null(unchanged["results"]);
        }

        [Fact]
        public void PostedSubjectAndHoldingComeBackInTheOwnerSyncUntilDeleted()
        {
            var subject = api.Succeed(HttpMethod.Put, "api/add/subject", new { acSubject = "OWN-NEW", acName2 = "Kmetija Zupan", acAddress = "Vas 5", acPost = "1000", acCountry = "SI", acSupplier = "T", acBuyer = "T" });
            // The holding carries its own acSubject code and is later found in the owner sync
            // result, next to the subject.
            var holding = api.Succeed(HttpMethod.Put, "api/add/holding", new { acSubject = "SI100200", acName3 = "Hlev Zupan", acAddress = "Vas 5", acPost = "1000", acCountry = "SI", acActive = "T" });

            var owners = api.Call(HttpMethod.Post, "api/owner/offline", Window)["results"];
            // Single also fails if the code came back twice or not at all.
            var posted = owners.Single(o => (string)o["acSubject"] == "OWN-NEW");
            Assert.Equal("Kmetija Zupan", (string)posted["acName2"]);
            var postedHolding = owners.Single(o => (string)o["acSubject"] == "SI100200");
            Assert.Equal("Hlev Zupan", (string)postedHolding["acName3"]);

            // Deletes use the anQId that the sync returned, because the add calls' results are not
            // read for it.
            Assert.True((bool)api.Call(HttpMethod.Put, "api/subject/delete", new { anQId = (int)posted["anQId"] })["success"]);
            Assert.True((bool)api.Call(HttpMethod.Put, "api/holding/delete", new { anQId = (int)postedHolding["anQId"] })["success"]);

            // After both deletes, neither code may appear in a fresh sync with the same window.
            var after = Subjects(api.Call(HttpMethod.Post, "api/owner/offline", Window));
            Assert.DoesNotContain("OWN-NEW", after);
            Assert.DoesNotContain("SI100200", after);
        }

        [Fact]
        public void ProcedureErrorReachesTheResult()
        {
            // No acSubject is sent, so the procedure's own message must reach the error field;
            // Contains allows extra text around it.
            var rc = api.Call(HttpMethod.Put, "api/add/subject", new { acName2 = "No code" });

            Assert.False((bool)rc["success"]);
            Assert.Contains("The subject has no code (acSubject).", (string)rc["error"]);
        }

        [Theory]
        [InlineData("api/owner/offline")]
        [InlineData("api/owner/company/offline")]
        [InlineData("api/ident/")]
        [InlineData("api/bookcoded/offline")]
        [InlineData("api/bookcoded/wine/offline")]
        [InlineData("api/authorization")]
        public void SyncWithoutBodyReportsTheError(string path)
        {
            // No body at all is sent to each path, not an empty object.
            var rc = api.Call(HttpMethod.Post, path);

            Assert.False((bool)rc["success"]);
            // The exact text expected in the error field for every path in the list.
            Assert.Equal("Object reference not set to an instance of an object", (string)rc["error"]);
        }

        [Theory]
        [InlineData("api/bookcoded/offline", "ListCountries", "acCountry", "Slovenija", "Hrvaska")]
        [InlineData("api/bookcoded/wine/offline", "oilQuality", "acOilQuality", "EV", "LA")]
        public void CodeBookSyncFillsEachListFromItsResultSet(string path, string list, string field, string inside, string outside)
        {
            // For these paths, results is an object holding one list per name, so a list is picked
            // by key before its field values are read.
            var rc = api.Succeed(HttpMethod.Post, path, Window);

            // For the first case, Slovenija lies inside the window and Hrvaska before it, so one
            // must appear and the other must not.
            var values = rc["results"][list].Select(r => (string)r[field]).ToList();
            Assert.Contains(inside, values);
            Assert.DoesNotContain(outside, values);
        }

        [Theory]
        [InlineData("api/bookcoded/offline", "ListPigDisposal")]
        [InlineData("api/bookcoded/offline", "ListPoultryMeat")]
        [InlineData("api/bookcoded/wine/offline", "bottleTypes")]
        [InlineData("api/bookcoded/wine/offline", "wineWorkOrder")]
        public void FullCodeBookSyncWithoutATimeFillsEachList(string path, string list)
        {
            // An explicit null start asks for the full code book, so each named list must be
            // non-empty whatever the row times.
            var rc = api.Succeed(HttpMethod.Post, path, new { timeFromSync = (string)null });

            Assert.NotEmpty(rc["results"][list]);
        }

        [Fact]
        public void AuthorisationSyncReturnsTheFarmingFunctionsTheUserMaySelect()
        {
            var rc = api.Succeed(HttpMethod.Post, "api/authorization", Window);

            // Only FARMING_LIVESTOCK of the three functions checked is expected back for the
            // signed-in user.
            var functions = rc["results"].Select(r => (string)r["acFunction"]).ToList();
            Assert.Contains("FARMING_LIVESTOCK", functions);
            Assert.DoesNotContain("FARMING_WINE", functions);
            Assert.DoesNotContain("INVOICES", functions);
            Assert.NotNull(rc["syncDateTime"]);
        }

        private static List<string> Subjects(JObject rc)
        {
            // Used on owner sync results only, where results is a list of rows each carrying
            // acSubject.
            return rc["results"].Select(o => (string)o["acSubject"]).ToList();
        }
    }
}
