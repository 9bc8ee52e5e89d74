/*
 * Exercises the field routes over HTTP through the shared ApiFixture and compares the replies with
 * the seeded rows. The routes covered are the field list with geometry, the geometry detail of one
 * field, the offline sync lists bounded by a start time, and adding and then deleting a field.
 * Each check reads the "results" member of a reply. The add test removes the field it creates, so
 * the field list ends as it began.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Fields (api/field, api/offline/...) against the rows of tests/data/agriculture.sql: field AGF1 with its
    /// geometry; of the synced rows 8101 was changed inside the window the tests send, 8102 before it.
    /// </summary>
    [Collection("api")]
    public class FieldTests
    {
        private readonly ApiFixture api;

        public FieldTests(ApiFixture api)
        {
            this.api = api;
        }

        /// <summary>
        /// Returns only the "results" member of what api.Succeed gives back. Tests that must look
        /// at the success flag or the error text use api.Call instead.
        /// </summary>
        private JToken Results(HttpMethod method, string path, object body = null)
        {
            return api.Succeed(method, path, body)["results"];
        }

        /// <summary>
        /// Projects each result row to its anQId as an int, so the seeded ids 8101 and 8102 can be
        /// checked for membership.
        /// </summary>
        private static int[] Ids(JToken rows)
        {
            return rows.Select(row => (int)row["anQId"]).ToArray();
        }

        [Fact]
        public void FieldsComeWithTheirGeometry()
        {
            // Single both locates AGF1 and fails the test if the list holds it zero times or more
            // than once.
            var field = Results(HttpMethod.Get, "api/field").Single(f => (string)f["acField"] == "AGF1");
            Assert.Equal("POLYGON ((0 0, 20 0, 20 20, 0 0))", (string)field["acGeometry"]);

            // The detail route filters by the acField query string. Single requires exactly one
            // row for AGF1, and that row carries the same polygon as the list.
            var detail = Results(HttpMethod.Get, "api/field/geometry?acField=AGF1").Single();

            Assert.Equal("POLYGON ((0 0, 20 0, 20 20, 0 0))", (string)detail["acGeometry"]);
            Assert.Equal(46.05m, (decimal)detail["anLatitude"]);
            Assert.Equal(14.5m, (decimal)detail["anLongitude"]);
            Assert.Equal("North meadow subject", (string)detail["acName2"]);
        }

        [Fact]
        public void OfflineSyncReturnsTheRowsChangedInsideTheWindow()
        {
            // Only timeFromSync is sent. Rows changed after this instant are expected back, so
            // 8101 qualifies and 8102 does not.
            var window = new { timeFromSync = "2024-06-01 00:00:00.000" };

            var cropAreas = Results(HttpMethod.Post, "api/offline/croparea", window);
            var geometry = Results(HttpMethod.Post, "api/offline/geometry", window);
            var setsOfUse = Results(HttpMethod.Post, "api/offline/setofuse", window);

            // The crop area polygon differs from AGF1's polygon, so crop areas carry their own
            // geometry rather than their field's.
            Assert.Equal("POLYGON ((0 0, 10 0, 10 10, 0 0))", (string)cropAreas.Single(ca => (int)ca["anQId"] == 8101)["acGeometry"]);
            Assert.DoesNotContain(8102, Ids(cropAreas));
            // The geometry reply is an object of four lists, each filtered by the same window, so
            // both ids are checked against every list.
            foreach (var list in new[] { "listField", "listFieldDetail", "listFieldCA", "listLinkFieldCA" })
            {
                Assert.Contains(8101, Ids(geometry[list]));
                Assert.DoesNotContain(8102, Ids(geometry[list]));
            }
            Assert.Contains(8101, Ids(setsOfUse));
            Assert.DoesNotContain(8102, Ids(setsOfUse));
        }

        [Fact]
        public void AddedFieldComesBackUntilItIsDeleted()
        {
            // Call returns the whole reply, so a failed add reports the server's error text as the
            // assertion message.
            var added = api.Call(HttpMethod.Put, "api/field/add", new { acField = "AGF5", acName = "East field", anArea = 2.5, acActive = "T", acSetOfUse = "AGC" });

            Assert.True((bool)added["success"], (string)added["error"]);
            Assert.Contains("AGF5", Results(HttpMethod.Get, "api/field").Select(f => (string)f["acField"]));
            // The acName sent on add comes back from the detail route as acName2.
            Assert.Equal("East field", (string)Results(HttpMethod.Get, "api/field/geometry?acField=AGF5").Single()["acName2"]);

            var deleted = api.Call(HttpMethod.Put, "api/field/delete", new { acField = "AGF5" });

            Assert.True((bool)deleted["success"], (string)deleted["error"]);
            Assert.DoesNotContain("AGF5", Results(HttpMethod.Get, "api/field").Select(f => (string)f["acField"]));
            // Once the field is deleted, the detail route answers with an empty results array
            // rather than failing.
            Assert.Empty(Results(HttpMethod.Get, "api/field/geometry?acField=AGF5"));
        }

        [Fact]
        public void DeletingAnUnknownFieldIsRefused()
        {
            // AGNONE is not among the seeded fields. The delete must be refused with a message
            // that repeats the code.
            var rc = api.Call(HttpMethod.Put, "api/field/delete", new { acField = "AGNONE" });

            Assert.False((bool)rc["success"]);
            Assert.Equal("Field AGNONE does not exist.", (string)rc["error"]);
        }
    }
}
