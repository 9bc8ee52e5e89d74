/*
 * Tests the wine cellar endpoints against the rows of the wine seed script. Two theories GET a
 * reference or cellar-state path and pick one value with a JSONPath filter. The facts post a
 * container, wine tasks, a temperature reading and analyses, and read back the result where a read
 * endpoint exists. WineTask builds the racking body used by three tests, and only the task ident
 * and the issued-materials list differ.
 */
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Wine cellar (api/wine) against the rows of tests/data/wine.sql: cellar KLET1 with tank SOD1 (Malvazija lot L23-01,
    /// 400 of 1000 L) and the empty tank SOD2, the free warehouse SOD9 and the store SKL1.
    /// </summary>
    [Collection("api")]
    public class WineTests
    {
        private readonly ApiFixture api;

        public WineTests(ApiFixture api)
        {
            this.api = api;
        }

        [Theory]
        [InlineData("cellar", "results[?(@.acWineCellarSubject == 'KLET1')].acWineCellarSubjectName", "Main cellar")]
        [InlineData("usedmaterial", "results[?(@.acIdent == 'KVASAC')].acWarehouse", "SKL1")]
        [InlineData("sort", "results[?(@.acIdent == 'MALV')].acName", "Malvazija")]
        [InlineData("warehouse", "results[?(@.acSubject == 'SOD1')].acName2", "Tank 1")]
        [InlineData("bottled", "results[?(@.acIdent == 'MALV075')].acName", "Malvazija 0.75")]
        [InlineData("bottled/types", "results[?(@.acIdent == 'BOCA075')].acCapacityUM", "L")]
        [InlineData("winescale", "results.wineScale[?(@.acSetOfWineScale == 'OE')].acName", "Oechsle")]
        [InlineData("type", "results[?(@.anWineType == 1)].acWineType", "Quality wine")]
        [InlineData("origin", "results[?(@.acCode == 'IST')].acName", "Istria")]
        [InlineData("ident?identPosition=3", "results[0].acCaption", "Bottling")]
        [InlineData("bookcodedanalysis", "results[0].AnalysisType[?(@.acCode == 'CHEM')].acName", "Chemical analysis")]
        [InlineData("bookcodedwineedit", "results.fixedAssets[?(@.acInventNum == 'T001')].acToolID", "OT001")]
        [InlineData("receivingwarehouses", "results[?(@.acSubject == 'SKL1')].acName2", "Main store")]
        [InlineData("sortwithstock", "results[?(@.acIdent == 'MALV')].acSerialNo", "L23-01")]
        [InlineData("productitems", "results[?(@.acIdent == 'MALV')].acClassif", "VINO")]
        [InlineData("taskusedmaterial?identPosition=8", "results[?(@.acIdent == 'KVASAC')].acDosageUM", "g/hL")]
        [InlineData("winespecification?acIdent=MALV075", "results[0].acIdentChild", "BOCA075")]
        [InlineData("analysisitems?acContainerType=O", "results[?(@.acIdent == 'MALV')].acWineContainerSubject", "SOD1")]
        public void ReferenceDataHoldsTheTestRows(string path, string field, string expected)
        {
            // Paths may carry their own query string, such as identPosition=3, appended after
            // api/wine/.
            var rc = api.Call(HttpMethod.Get, "api/wine/" + path);

            Assert.True((bool)rc["success"], (string)rc["error"]);
            // SelectToken throws if the filter matches more than one token and returns null if it
            // matches none, so each path must select exactly one value.
            Assert.Equal(expected, (string)rc.SelectToken(field));
        }

        [Theory]
        [InlineData("containersanddocuments?acWineCellarSubject=KLET1", "results[?(@.acWineContainerSubject == 'SOD1')].Documents[0].acWineCellarSubjet", "KLET1")]
        [InlineData("blending", "results[?(@.acIdent == 'MALV')].acWarehouse", "SOD1")]
        [InlineData("processed?acIdent=MALV&acSerialNo=L23-01", "results[0].acWineContainerSubject", "SOD1")]
        [InlineData("getwine?acWineType=1&acSerialNo=L23-01", "results[?(@.acWineContainerSubject == 'SOD1')].anImageID", "7")]
        public void CellarStateHoldsTheTestRows(string path, string field, string expected)
        {
            var rc = api.Call(HttpMethod.Get, "api/wine/" + path);

            Assert.True((bool)rc["success"], (string)rc["error"]);
            // A numeric token cast to string gives its text, so anImageID 7 compares equal to "7".
            Assert.Equal(expected, (string)rc.SelectToken(field));
        }

        [Fact]
        public void AddedContainerShowsInTheCellar()
        {
            // SOD9 is a free warehouse in the seed script, so it can become a container of KLET1.
            var rc = api.Call(HttpMethod.Put, "api/wine/addwinecontainer", new
            {
                acWineCellarSubject = "KLET1", acWineCellarSubjectName = "Main cellar", acWineContainerSubject = "SOD9",
                acWineContainerSubjectName = "Tank 9 (steel)", acWineContainerType = "INOX", anCapacity = 800.0, acCapacityUM = "L", acModule = "1", anNo = 3
            });
            Assert.True((bool)rc["success"], (string)rc["error"]);

            var containers = api.Call(HttpMethod.Get, "api/wine/containersanddocuments?acWineCellarSubject=KLET1");
            // The filter must match exactly one row, so SOD9 must appear once after the add.
            var added = containers.SelectToken("results[?(@.acWineContainerSubject == 'SOD9')]");
            Assert.Equal("Tank 9 (steel)", (string)added["acWineContainerSubjectName"]);
            // The new SOD9 and the seeded SOD1 report the same acName1.
            Assert.Equal("Stainless tank", (string)added["acName1"]);
            var filled = containers.SelectToken("results[?(@.acWineContainerSubject == 'SOD1')]");
            // SOD1 reports acName Malvazija, the sort of the wine it holds.
            Assert.Equal("Malvazija", (string)filled["acName"]);
            Assert.Equal("Stainless tank", (string)filled["acName1"]);
        }

        [Fact]
        public void WarehouseAlreadyAContainerIsRefused()
        {
            // SOD1 is already a container, so the add is refused with an error that names it.
            var rc = api.Call(HttpMethod.Put, "api/wine/addwinecontainer",
                new { acWineCellarSubject = "KLET1", acWineContainerSubject = "SOD1", acWineContainerType = "INOX", anNo = 1 });

            Assert.False((bool)rc["success"]);
            Assert.Equal("Warehouse SOD1 is already a container.", (string)rc["error"]);
        }

        [Fact]
        public void WineTaskShowsInTheWorkOrderDataOfTheIssuingContainer()
        {
            // Issues 300 of MALV from SOD1 with task PRETOK; WineTask receives the same 300 into
            // SOD2.
            var rc = api.Call(HttpMethod.Put, "api/wine/setwinetask", WineTask("PRETOK", "MALV;SOD1;300"));
            Assert.True((bool)rc["success"], (string)rc["error"]);

            var data = api.Succeed(HttpMethod.Get, "api/wine/workorderdata?acWineContainerSubject=SOD1");
            // The work order data for the issuing container returns WineTask's anSugarLevel of 20
            // and returns its acNote2 under the name acNote.
            Assert.Equal(20.0, (double)data["results"]["anSugarLevel"]);
            Assert.Equal("after racking", (string)data["results"]["acNote"]);
        }

        [Fact]
        public void WineTaskWithAnUnknownTaskIsRefused()
        {
            // The task ident NOPE is unknown, so the post is refused with an error that names the
            // item.
            var rc = api.Call(HttpMethod.Put, "api/wine/setwinetask", WineTask("NOPE", "MALV;SOD1;300"));

            Assert.False((bool)rc["success"]);
            Assert.Equal("Item NOPE does not exist.", (string)rc["error"]);
        }

        [Fact]
        public void WineTaskWithAnUnknownMaterialIsRolledBack()
        {
            // The task is valid, but the issued material NOPE is unknown, and the error is the
            // same as for an unknown task.
            var rc = api.Call(HttpMethod.Put, "api/wine/setwinetask", WineTask("PRETOK", "NOPE;SOD2;5"));
            Assert.False((bool)rc["success"]);
            Assert.Equal("Item NOPE does not exist.", (string)rc["error"]);

            // Nothing was posted for SOD2, so its work order data is null and GetType fails on it.
            var data = api.Call(HttpMethod.Get, "api/wine/workorderdata?acWineContainerSubject=SOD2");
            Assert.False((bool)data["success"]);
        }

        [Fact]
        public void ContainerTemperatureShowsInItsReadings()
        {
            // Succeed's result goes unused; the reading is checked through the GET below for the
            // same container id.
            var rc = api.Succeed(HttpMethod.Put, "api/wine/container/temp", new { anContainerQid = 9002, adDate = "2024-06-03T09:30:00", anTemp = 12.25 });

            var readings = api.Call(HttpMethod.Get, "api/wine/container/9002/temp");
            // The reading is found by its exact adDate text, so the API must return the date in
            // the same form it was posted.
            Assert.Equal(12.25, (double)readings.SelectToken("results[?(@.adDate == '2024-06-03T09:30:00')].anTemp"));
        }

        [Fact]
        public void WineAnalysisIsPosted()
        {
            // Each count matches its semicolon list here: one item list and one worker.
            var rc = api.Call(HttpMethod.Put, "api/wine/setwineanalysis", new
            {
                acAnalysis = "A-1", adDate = "2024-06-02T10:00:00", acAnalysisKind = "LAB", acAnalysisType = "CHEM", anNo = 1, anActualAlcohol = 12.5,
                acWineQuality = "VRH", acItemsList = "KLET1;SOD1;MALV;L23-01", anItemsCount = 1, acWorkersList = "W01", anWorkersCount = 1
            });

            Assert.True((bool)rc["success"], (string)rc["error"]);
        }

        [Fact]
        public void OilAnalysisIsPosted()
        {
            // The oil analysis has no read endpoint in these tests, so only the success flag is
            // checked.
            var rc = api.Call(HttpMethod.Put, "api/wine/setoilanalysis",
                new { acAnalysis = "O-1", adDate = "2024-11-02", anNo = 1, anFreeMassAcids = 0.3, anPeroxide = 8.5, anK232 = 1.9 });

            Assert.True((bool)rc["success"], (string)rc["error"]);
        }

        /// <summary>
        /// Racking with task acIdent: the issued materials as given, received into SOD2, with a yeast dose.
        /// </summary>
        private static object WineTask(string acIdent, string acIssuedMaterialsList)
        {
            // The anonymous member acIdent takes the parameter's name and is also sent as the
            // item's acTask. The yeast dose works out as 15 g/hL × 300 L (3 hL) = 45.
            return new
            {
                wineWorkOrder = new
                {
                    acModule = "1", acWineIdent = "MALV", acSerialNo = "L23-01", acWineType = "1", anWineQty = 300, acWineIdentUM = "L", acIdent, anQty = 300,
                    acWOStatus = "N", adDate = "2024-06-01", adDateStartPlan = "2024-06-01 08:00", anSugarLevel = 20, acSugarLevelUM = "Oe",
                    anAcidLevel = 6, anPHLevel = 3, acInitialSulph = "S30", acNote2 = "after racking", adTempStart = "2024-06-01 08:00", anTempStart = 14
                },
                wineWorkOrderItems = new
                {
                    acTask = acIdent, acOperation = "Racking", adDate = "2024-06-01", acIssuedMaterialsList, anIssuedMaterialsCount = 1,
                    acReceivedMaterialsList = "MALV;SOD2;300", anReceivedMaterialsCount = 1
                },
                arrayListUsedContainerMaterial = new[]
                {
                    new { acIdent = "KVASAC", acIssuer = "SKL1", acSubject = "SOD2", anQtySel = 300.0, anDosage = 15.0, acDosageUM = "g/hL", anDose = 45.0 }
                }
            };
        }
    }
}
