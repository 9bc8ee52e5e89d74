/*
 * Exercises the agriculture endpoints through the ApiFixture shared by the "api" collection, so
 * rows written here stay visible to every later test in the collection. Reads go through Results,
 * which asserts success and returns the "results" token. Tests that expect a refusal use api.Call,
 * so they can read success and error themselves. PostedWorkItemComesBack inserts a work item under
 * task AGSOW and then updates it. CyclesComeInStatusOrderAndOpenReopensOne sets the status of
 * cycle AG24000000001. The other tests rely on the seeded rows of that cycle.
 */
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Agriculture (api/agriculture, api/cycle, work items, pastures, stable tasks) against the rows of
    /// tests/data/agriculture.sql: production cycle AG24000000001 with crop areas AGCA1 and AGCA2 and work item 1,
    /// pastures 81 and 82.
    /// </summary>
    [Collection("api")]
    public class AgricultureTests
    {
        /// <summary>
        /// Used both as acWOKey in query strings and as a path segment (api/{key}/workitem), so
        /// both route styles address the same seeded cycle.
        /// </summary>
        private const string CycleKey = "AG24000000001";
        /// <summary>
        /// xUnit injects one instance into every class of the "api" collection, so the host and its
        /// database are the same for all of them.
        /// </summary>
        private readonly ApiFixture api;

        public AgricultureTests(ApiFixture api)
        {
            this.api = api;
        }

        /// <summary>
        /// Through Succeed, a call that answers success false fails the test here with the path and
        /// error text, before any field of the answer is read.
        /// </summary>
        private JToken Results(string path)
        {
            return api.Succeed(HttpMethod.Get, path)["results"];
        }

        [Theory]
        [InlineData("api/ecostatus", "acCode", "AGECO")]
        [InlineData("api/ca/orientation", "acOrientation", "AGN")]
        [InlineData("api/agriculture/protectiontype", "acName", "Copper spray")]
        [InlineData("api/agriculture/arrivaltype", "acCode", "AGBUY")]
        [InlineData("api/agriculture/mainworker", "acWorker", "AGW1")]
        public void CodeListHoldsItsRows(string path, string field, string value)
        {
            // Only membership of one seeded value is checked, so other rows in the same list do
            // not affect the result.
            Assert.Contains(value, Results(path).Select(row => (string)row[field]));
        }

        [Fact]
        public void AgricultureCodeBookHoldsEachList()
        {
            // The code book is one object whose properties are the separate lists, so each list is
            // taken by its property name rather than by row.
            var book = Results("api/agriculture/bookcodedagriculture");

            Assert.Contains("AGPLOUGH", book["SetOfItemAgroActivities"].Select(i => (string)i["acIdent"]));
            // The DoesNotContain checks show each list is filtered. AGNPK is the ident that
            // issuedmaterial returns below, yet it is not an activity item. Tool AGT2 and AGF1 (a
            // field code in the crop area tests) must be left out too.
            Assert.DoesNotContain("AGNPK", book["SetOfItemAgroActivities"].Select(i => (string)i["acIdent"]));
            Assert.Contains("AGS", book["SetOfAgroActivities"].Select(t => (string)t["acType"]));
            Assert.Contains("Novak", book["WorkersList"].Select(w => (string)w["acSurname"]));
            Assert.Contains("AGT1", book["ToolList"].Select(t => (string)t["acInventNum"]));
            Assert.DoesNotContain("AGT2", book["ToolList"].Select(t => (string)t["acInventNum"]));
            Assert.Contains("AGFU", book["AgroTrmtType"].Select(t => (string)t["acCode"]));
            Assert.Contains("Downy mildew", book["ProtectOnForecast"].Select(p => (string)p["acDescription"]));
            Assert.Contains("AGWH", book["WareHouse"].Select(w => (string)w["acSubject"]));
            Assert.DoesNotContain("AGF1", book["WareHouse"].Select(w => (string)w["acSubject"]));
        }

        [Fact]
        public void CyclesComeInStatusOrderAndOpenReopensOne()
        {
            // Exact order is asserted for the AGRO module: AG24000000001 comes before
            // AG24000000002.
            Assert.Equal(new[] { CycleKey, "AG24000000002" }, Results("api/cycle?acModule=AGRO").Select(c => (string)c["acWOKey"]));

            // Call rather than Succeed, so the assertion below can show the server's error text as
            // its message.
            var rc = api.Call(HttpMethod.Get, "api/cycle/" + CycleKey + "/open");

            Assert.True((bool)rc["success"], (string)rc["error"]);
            // The open action is verified from two sides: the manufacturing work order list and
            // the cycle list must both show status D for this key. The early timeFromSync lets the
            // seeded work order fall inside the window.
            var workOrders = api.Call(HttpMethod.Post, "api/manufacturing/workorder", new { timeFromSync = "2020-01-01 00:00:00.000" })["results"];
            Assert.Equal("D", (string)workOrders.Single(w => (string)w["acKey"] == CycleKey)["acStatus"]);
            Assert.Equal("D", (string)Results("api/cycle?acModule=AGRO").Single(c => (string)c["acWOKey"] == CycleKey)["acCycleStatus"]);
        }

        [Fact]
        public void CropAreasOfTheCycleThePasturesAndAWorkItem()
        {
            Assert.Equal(new[] { "AGCA1", "AGCA2" }, Results("api/agriculture/ca?acWOKey=" + CycleKey).Select(ca => (string)ca["acCA"]));
            // isPasture=T lists the fields that belong to a pasture: AGF2 does and AGF1 does not.
            var pastureFields = Results("api/agriculture/ca?isPasture=T").Select(f => (string)f["acField"]).ToList();
            Assert.Contains("AGF2", pastureFields);
            Assert.DoesNotContain("AGF1", pastureFields);
            // Here the pasture number is a path segment: pasture 81 owns AGF1 and AGF2, in that
            // order. Only pasture 82 is rewritten by PostedPastureComesBackWithItsFields, so this
            // list stays as seeded.
            Assert.Equal(new[] { "AGF1", "AGF2" }, Results("api/81/ca").Select(ca => (string)ca["acField"]));

            // selectedCa returns every crop area of the cost driver, each with acIsSelected T or F
            // for the given work item. Work item 1 picks AGCA1 only.
            var selected = Results($"api/agriculture/selectedCa?acWOKey={CycleKey}&anWONo=1&acCostDrv=AGC1");

            Assert.Equal("T", (string)selected.Single(ca => (string)ca["acCA"] == "AGCA1")["acIsSelected"]);
            Assert.Equal("F", (string)selected.Single(ca => (string)ca["acCA"] == "AGCA2")["acIsSelected"]);
        }

        [Fact]
        public void WorkItemComesWithItsWorkersAndMaterial()
        {
            // Single on anWONo lets other items exist under task AGS, while item 1 must carry
            // operation AGPLOUGH.
            Assert.Equal("AGPLOUGH", (string)Results($"api/{CycleKey}/workitem?acTask=AGS").Single(i => (int)i["anWONo"] == 1)["acOperation"]);
            var detail = Results($"api/{CycleKey}/workitem/1").Single();
            Assert.Equal("First pass", (string)detail["acNote"]);
            // Worker hours travel as a string list. With a single worker the list is just its
            // value, 6.5.
            Assert.Equal("6.5", (string)detail["acWorkersHrsList"]);

            var workers = Results($"api/agriculture/selectedworkers?acWOKey={CycleKey}&anWONo=1");
            // selectedworkers lists every worker with a flag. Exactly one is selected for item 1,
            // and its anTime equals the 6.5 of the detail. AGW2 is listed but not selected.
            Assert.Equal(6.5, (double)workers.Single(w => (string)w["acIsSelected"] == "T")["anTime"]);
            Assert.Equal("F", (string)workers.Single(w => (string)w["acWorker"] == "AGW2")["acIsSelected"]);

            // Used material is found by anLnkWONoOperation, which takes the work item number.
            var used = Results($"api/agriculture/selectedusedmaterial?acWOKey={CycleKey}&anLnkWONoOperation=1").Single();
            Assert.Equal("AGWH", (string)used["acWarehouse"]);
            Assert.Equal(50, (double)used["anQty"]);
            // The stock search uses a name fragment, NPK, and finds ident AGNPK with 500 in stock.
            var stock = Results("api/agriculture/issuedmaterial?acIdentName=NPK").Single();
            Assert.Equal("AGNPK", (string)stock["acIdent"]);
            Assert.Equal(500, (double)stock["anStock"]);
        }

        [Fact]
        public void PostedWorkItemComesBack()
        {
            // Both lists are separated by carriage returns and paired by position, so AGW1 gets 3
            // hours and AGW2 gets 4.5. anCAsCount and anWorkersCount give the number of entries.
            var rc = api.Call(HttpMethod.Put, "api/agriculture/workitem", new
            {
                IsInsert = "T", acWOKey = CycleKey, acCostDrv = "AGC1", acTask = "AGSOW", acOperation = "AGPLOUGH", adDate = "2024-06-20T00:00:00",
                acNote = "Sowing", acCAList = "AGCA2", anCAsCount = 1, acWorkersList = "AGW1\rAGW2", acWorkersHrsList = "3\r4.5", anWorkersCount = 2
            });

            Assert.True((bool)rc["success"], (string)rc["error"]);
            // This is the only successful insert under task AGSOW in the class, so Single finds
            // the new item.
            var item = Results($"api/{CycleKey}/workitem?acTask=AGSOW").Single();
            // The hours sum is derived from the list: 3 + 4.5 = 7.5.
            Assert.Equal(7.5, (double)item["anWorkersHrsSum"]);
            // The new operation number is taken from the list row and reused for every later read
            // and for the update.
            var detail = Results($"api/{CycleKey}/workitem/{item["anWONo"]}").Single();
            Assert.Equal("Sowing", (string)detail["acNote"]);
            Assert.Equal("AGCA2", (string)detail["acCAList"]);
            Assert.Equal("3\r4.5", (string)detail["acWorkersHrsList"]);

            // The item was inserted with AGCA2 only, so AGCA1 is F and AGCA2 is T, listed in area
            // code order.
            var areas = Results($"api/agriculture/selectedCa?acWOKey={CycleKey}&anWONo={item["anWONo"]}&acCostDrv=AGC1");
            Assert.Equal(new[] { "AGCA1|F", "AGCA2|T" }, areas.Select(ca => ca["acCA"] + "|" + ca["acIsSelected"]));
            var workers = Results($"api/agriculture/selectedworkers?acWOKey={CycleKey}&anWONo={item["anWONo"]}");
            // Each worker is looked up among the selected rows by code, so the hours list must
            // have been split per worker in list order.
            Assert.Equal(new[] { 3.0, 4.5 }, new[] { "AGW1", "AGW2" }.Select(w => (double)workers.Single(x => (string)x["acWorker"] == w && (string)x["acIsSelected"] == "T")["anTime"]));

            // An update (its operation number sent as a JSON number) replaces the item's crop areas and workers.
            api.Succeed(HttpMethod.Put, "api/agriculture/workitem", new
            {
                IsInsert = "F", anNoOperation = (int)item["anWONo"], acWOKey = CycleKey, acCostDrv = "AGC1", acTask = "AGSOW", acOperation = "AGPLOUGH",
                acCAList = "AGCA1", anCAsCount = 1, acWorkersList = "AGW2", acWorkersHrsList = "5", anWorkersCount = 1
            });
            // After the update with AGCA1 only, the flags swap. The old link to AGCA2 has been
            // removed, not kept beside the new one.
            areas = Results($"api/agriculture/selectedCa?acWOKey={CycleKey}&anWONo={item["anWONo"]}&acCostDrv=AGC1");
            Assert.Equal(new[] { "AGCA1|T", "AGCA2|F" }, areas.Select(ca => ca["acCA"] + "|" + ca["acIsSelected"]));
            workers = Results($"api/agriculture/selectedworkers?acWOKey={CycleKey}&anWONo={item["anWONo"]}");
            // Only AGW2 stays selected, with 5 hours; AGW1 from the insert no longer counts.
            // JToken concatenation renders the time 5 as "5".
            Assert.Equal(new[] { "AGW2|5" }, workers.Where(w => (string)w["acIsSelected"] == "T").Select(w => w["acWorker"] + "|" + w["anTime"]));
        }

        [Fact]
        public void WorkItemOfAnUnknownCycleIsRefused()
        {
            // A refusal still comes back as HTTP 200, because Call asserts the status code;
            // success is false and the error names the missing key.
            var rc = api.Call(HttpMethod.Put, "api/agriculture/workitem", new { IsInsert = "T", acWOKey = "AG99999999999", acTask = "AGSOW" });

            Assert.False((bool)rc["success"]);
            Assert.Equal("Production cycle AG99999999999 does not exist.", (string)rc["error"]);
        }

        [Fact]
        public void WorkItemWithoutBodyIsRefused()
        {
            // Without a body the action answers 200 with the .NET null reference message.
            // StartsWith allows text after that message.
            var rc = api.Call(HttpMethod.Put, "api/agriculture/workitem");

            Assert.False((bool)rc["success"]);
            Assert.StartsWith("Object reference not set to an instance of an object", (string)rc["error"]);
        }

        [Fact]
        public void PostedPastureComesBackWithItsFields()
        {
            // An update (IsInsert F) of pasture 82 with two fields separated by a carriage return.
            // The read back shows the field list replaced by exactly AGF2 and AGF5.
            var rc = api.Call(HttpMethod.Put, "api/pasture/workitem", new
            {
                anNo = 82, IsInsert = "F", adDate = "2024-06-01", adDateEnd = "2024-06-30", acCA = "AGF2\rAGF5", acSetOfAnimalType = "903",
                acAnimalClassif = "AGCOW", anLStockUnits = 12.5, acNote = "Summer"
            });

            Assert.True((bool)rc["success"], (string)rc["error"]);
            Assert.Equal(new[] { "AGF2", "AGF5" }, Results("api/82/ca").Select(ca => (string)ca["acField"]));
        }

        [Fact]
        public void StableTaskMaterialAndResourceArePosted()
        {
            // Both requests share acGmid and are sent before either is asserted, so a failed
            // material post does not keep the resource post from being sent.
            var material = api.Call(HttpMethod.Put, "api/stabletask/material", new
            {
                acGmid = "AGGMID1", anMaterialDirection = 1, acIdent = "AGNPK", adDate = "2024-06-20", acWarehouse = "AGWH", anQty = 20.0, acUM = "kg"
            });
            var resource = api.Call(HttpMethod.Put, "api/stabletask/resource", new
            {
                acGmid = "AGGMID1", adDateStart = "2024-06-20", acOperation = "AGPLOUGH", acWorkersList = "AGW1", acWorkersHrsList = "2", anWorkHours = 2.0,
                anWorkersCount = 1, acFAInventNum = "AGT1", anToolsCount = 1
            });

            Assert.True((bool)material["success"], (string)material["error"]);
            Assert.True((bool)resource["success"], (string)resource["error"]);
        }
    }
}
