/*
 * Drives the manufacturing endpoints through the shared ApiFixture and checks results against the
 * seeded rows. The sync theory posts one window start to each table path and checks which rows
 * come back. The remaining tests put a machine breakdown or a work order item. One checks that a
 * posted item then appears in the item sync, and another that an empty crop-area list is refused.
 * Wrapper builds the item body that both item tests share, and only its resourcesCAList differs.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Manufacturing work orders (api/manufacturing) against the rows of tests/data/manufacturing.sql:
    /// in each table row 8001 was changed inside the sync window and row 8002 before it.
    /// </summary>
    [Collection("api")]
    public class ManufacturingTests
    {
        /// <summary>
        /// Shared by Wrapper's header, item and resource rows and by the lookup after posting, so
        /// the posted item can be found by this key.
        /// </summary>
        private const string WorkOrderKey = "2400000000001";
        private readonly ApiFixture api;

        public ManufacturingTests(ApiFixture api)
        {
            this.api = api;
        }

        [Theory]
        [InlineData("resources")]
        [InlineData("resourcestypes")]
        [InlineData("workorder")]
        [InlineData("workorderitems")]
        [InlineData("itemresourcesmaterial")]
        [InlineData("itemresources")]
        [InlineData("itemresourcesca")]
        [InlineData("setholdup")]
        [InlineData("getlinkitemres")]
        [InlineData("resourcegroup")]
        public void SyncReturnsTheRowsChangedInsideTheWindow(string path)
        {
            // Only the window start is sent; by the class summary, row 8001 was changed after it
            // and row 8002 before it.
            var rc = api.Call(HttpMethod.Post, "api/manufacturing/" + path, new { timeFromSync = "2020-01-01 00:00:00.000" });

            // The API's error text is the assertion message, so a failed call shows its reason
            // rather than just false.
            Assert.True((bool)rc["success"], (string)rc["error"]);
            var ids = rc["results"].Select(row => (int)row["anQId"]).ToList();
            Assert.Contains(8001, ids);
            Assert.DoesNotContain(8002, ids);
            Assert.NotNull((string)rc["syncDateTime"]);
        }

        [Fact]
        public void MachineBreakdownIsPosted()
        {
            var rc = api.Call(HttpMethod.Put, "api/manufacturing/machinebreakdown",
                new { anQIdResource = 8001, anQIdState = 3, adPeriodFrom = "2024-05-02T08:00:00", adPeriodTo = "2024-05-02T12:00:00" });

            Assert.True((bool)rc["success"], (string)rc["error"]);
        }

        [Fact]
        public void PostedWorkOrderItemShowsInTheItemSync()
        {
            // One crop-area row ties resource 11 (the tractor in Wrapper) to crop area 8001;
            // Succeed's result goes unused because only the later sync is checked.
            var rc = api.Succeed(HttpMethod.Put, "api/manufacturing/workorderitem", Wrapper(new[] { new { anQIdRes = 11, anQIdCA = 8001, anPlanArea = 2.0, anArea = 1.5, anQId = 21 } }));

            var items = api.Call(HttpMethod.Post, "api/manufacturing/workorderitems", new { timeFromSync = "2020-01-01 00:00:00.000" })["results"];
            // Key, item number 7 and ident SPRAYING all come from Wrapper's woExItem, so a match
            // means the posted item itself came back.
            Assert.Contains(items, item => (string)item["acKey"] == WorkOrderKey && (int)item["anNo"] == 7 && (string)item["acIdent"] == "SPRAYING");
        }

        [Fact]
        public void ResourcesWithoutCropAreaRowsAreRefused()
        {
            // An empty crop-area list with two resources in Wrapper is the case the API rejects;
            // the exact error text is pinned.
            var rc = api.Call(HttpMethod.Put, "api/manufacturing/workorderitem", Wrapper(new object[0]));

            Assert.False((bool)rc["success"]);
            Assert.Equal("Resources do not have coresponding resourceCAs", (string)rc["error"]);
        }

        /// <summary>
        /// Item 7 of the test work order: a tractor (ACT) with its driver (LBR) as a child resource.
        /// </summary>
        private static object Wrapper(object[] resourcesCAList)
        {
            // Header, item 7, no materials, two resources and one link with 11 as parent of 12;
            // the anonymous member resourcesCAList takes the parameter's name, so that is the JSON
            // property name sent.
            return new
            {
                woEx = new { acKey = WorkOrderKey, anNo = 1, anQIdCA = 8001, acIdent = "WHEAT", acName = "Wheat" },
                woExItem = new { acIdent = "SPRAYING", anNo = 7, acKey = WorkOrderKey, acDescr = "Spraying" },
                materials = new object[0],
                resources = new[]
                {
                    new { acKey = WorkOrderKey, anNo = 7, anQId = 11, acResursID = "TRACTOR1", acResourceTypeGroup = "ACT", anQty = 1.0, anPlanQty = 4.0, adStartDate = "2024-05-02T08:00:00", adEndDate = "2024-05-02T12:00:00" },
                    new { acKey = WorkOrderKey, anNo = 7, anQId = 12, acResursID = "DRIVER1", acResourceTypeGroup = "LBR", anQty = 1.0, anPlanQty = 4.0, adStartDate = "2024-05-02T08:00:00", adEndDate = "2024-05-02T12:00:00" }
                },
                resourcesCAList,
                linkWoExItemResList = new[] { new { anQIdParentRes = 11, anQIdChildRes = 12 } }
            };
        }
    }
}
