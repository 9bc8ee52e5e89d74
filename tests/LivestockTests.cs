/*
 * Runs the livestock routes against seeded rows. It covers sync routes filtered by a bounded
 * window, lookups, and posted events that must show up in the matching sync. It also covers moves,
 * meals, herds, tasks, calendar events, farm registration and an error from the server. Write
 * tests send through api.Succeed or api.Call and then read back through a sync route with the
 * shared Window, so what they add stays visible to later syncs in the same run. Sync uses a
 * recursive JSONPath query, so it also collects the field from replies that are objects of nested
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Livestock, livestock tasks, calendar and farm registration against tests/data/livestock.sql:
    /// the rows changed inside the sync window carry SI1001 or *-IN, those changed before it SI1009
    /// or *-OUT.
    /// </summary>
    [Collection("api")]
    public class LivestockTests
    {
        /// <summary>
        /// timeToSync lies far ahead, so the write tests can find the rows they add inside the same
        /// window the theory uses.
        /// </summary>
        private static readonly object Window = new { timeFromSync = "2024-03-01 00:00:00.000", timeToSync = "2999-12-31 00:00:00.000" };
        private readonly ApiFixture api;

        public LivestockTests(ApiFixture api)
        {
            this.api = api;
        }

        /// <summary>
        /// Each row gives a route, the field searched, a value changed inside the window and one
        /// changed before it. Most routes key on acAnimal, with SI1001 inside and SI1009 outside.
        /// The mealswrapper reply is an object of lists, which the recursive Sync still reaches.
        /// </summary>
        [Theory]
        [InlineData("api/livestock/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestock/offline/new", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockhealth/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockhealthmedical/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockmovement/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockweighing/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestoclactation/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockreproduction/offline", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestockpasture/offline", "acNote", "P-IN", "P-OUT")]
        [InlineData("api/eggpacking/offline", "acPackingItem", "EGG-IN", "EGG-OUT")]
        [InlineData("api/livestock/bulls/register", "acAnimal", "SI1001", "SI1009")]
        [InlineData("api/livestock/nutritypes", "acCode", "NT-IN", "NT-OUT")]
        [InlineData("api/livestock/animalbreedtypes", "acCode", "BR-IN", "BR-OUT")]
        [InlineData("api/livestock/gmids", "acGMID", "G-IN", "G-OUT")]
        [InlineData("api/livestock/mealswrapper", "acMeal", "M-IN", "M-OUT")]
        public void SyncReturnsTheRowsChangedInsideTheWindow(string path, string field, string inside, string outside)
        {
            var values = Sync(path, field);

            Assert.Contains(inside, values);
            Assert.DoesNotContain(outside, values);
        }

        [Fact]
        public void LookupsAnswerFromTheirTables()
        {
            // The filter reply can hold rows of several filters, so it is narrowed to anQIdFilter
            // 7001 before animals 7001 and 7002 are checked.
            var filter = api.Succeed(HttpMethod.Get, "api/livestock/filter?filterAnQId=7001");
            var animals = filter["results"].Where(row => (int)row["anQIdFilter"] == 7001).Select(row => (int)row["anQIdAnimal"]).ToList();
            Assert.Contains(7001, animals);
            Assert.DoesNotContain(7002, animals);

            // The estimated price is looked up from birth date, sex, orientation and animal type.
            // This combination must yield 850.5.
            var price = api.Succeed(HttpMethod.Post, "api/livestock/estimatedprice", new { adDateOfBirth = "2023-01-01T00:00:00", acSex = "F", acOrientation = "M", acAnimalType = "903" });
            Assert.Equal(850.5, (double)price["results"]["anEstimatedPrice"]);

            var items = api.Succeed(HttpMethod.Post, "api/livestock/feeding/items", new { acMeal = "M-IN", acGmid = "G100" });
            var hay = items["results"].Single();
            // The difference is what is available minus what is needed: 100.0 - 4.0 = 96.0.
            Assert.Equal(new[] { 4.0, 100.0, 96.0 }, new[] { (double)hay["anNeedQty"], (double)hay["anAvailTotalWHQty"], (double)hay["anDiffQty"] });
        }

        /// <summary>
        /// Each case is the route to send to, the body, the sync route that must show the change,
        /// the field to search and the expected value. Some dates go as ISO text and others as
        /// digit strings, each in the form its route receives. Bodies are anonymous objects or
        /// arrays that reach the theory typed as object.
        /// </summary>
        public static IEnumerable<object[]> Events()
        {
            yield return new object[] { "api/livestock/card", new { acIsInsert = "T", acSetOfAnimalType = "903", acAnimal = "SI2001", acName = "Card", acSex = "F", acGMID = "G200", adDateBirth = "2024-01-01T00:00:00", adDateMarking = "1704153600" }, "api/livestock/offline", "acAnimal", "SI2001" };
            yield return new object[] { "api/livestock/weight", new[] { new { acSetOfAnimalType = "903", acAnimal = "SI2002", adDate = "2024-05-01T00:00:00", anWeight = 321.5, acUM = "kg" } }, "api/livestockweighing/offline", "acAnimal", "SI2002" };
            // The sale is found by its destination, acToLocation BUYER1, rather than by the animal
            // code.
            yield return new object[] { "api/moveanimalsout", new { acMoveType = "SALE", acSetOfAnimalType = "903", adDateOfElim = "1714608000", acMovedFromSubject = "G300", acMovedToSubject = "BUYER1", anAnimalCount = 1, acAnimalsList = "SI3002" }, "api/livestockmovement/offline", "acToLocation", "BUYER1" };
            // Recoding SI3006 to SI3007 is confirmed by the new code appearing in the livestock
            // sync.
            yield return new object[] { "api/livestock/animalID", new { acSetOfAnimalType = "903", acAnimal_old = "SI3006", acAnimal_new = "SI3007", adDateMarking = "1714608000" }, "api/livestock/offline", "acAnimal", "SI3007" };
            // The storno sends only the move key. SI3009 is the animal that must then appear in
            // the livestock sync.
            yield return new object[] { "api/livestock/storno/elimination", new { acMoveKeyElim = "EL-9" }, "api/livestock/offline", "acAnimal", "SI3009" };
            yield return new object[] { "api/livestock/cancel/elimination", new { acKey = "EL-10", acSetOfAnimalType = "903", anAnimalCount = "1", acAnimalList = "SI3010" }, "api/livestock/offline", "acAnimal", "SI3010" };
            // The calf route takes c- and n-prefixed keys. The new calf SI3005 of mother SI1001
            // must appear in the livestock sync.
            yield return new object[] { "api/livestock/calf", new { cSetOfAnimalType = "903", cMotherID = "SI1001", nReprodNo = "1", cCalfID = "SI3005", cCalfName = "Calf", cCalfSex = "M" }, "api/livestock/offline", "acAnimal", "SI3005" };
            yield return new object[] { "api/livestock/reproduction", new { acIsUpdate = "F", acSetOfAnimalType = "903", acAnimal = "SI3004", anNo = 0, adDateStart = "2024-05-01", acNote = "Repro" }, "api/livestockreproduction/offline", "acAnimal", "SI3004" };
            // A health entry nests a header, an empty animal selection and one medicine line. It
            // is found afterwards by its diagnosis text.
            yield return new object[] { "api/livestockhealth", new
            {
                temp_LivestockHealth = new { acSetOfAnimalType = "903", acAnimal = "SI3003", acIsInsert = "T", acIsGroupInput = "F", acType = "V1", acCode = "HS1", acDiagnosis = "Mastitis", adDate = "1714608000" },
                temp_SelectedLivestock = new object[0],
                temp_LivestockHealthMedical = new[] { new { acMedical = "MED1", anQty = 2.0, acUM = "ml", anRepetitions = 1 } }
            }, "api/livestockhealth/offline", "acDiagnosis", "Mastitis" };
            // Egg production is found by the packing item code it introduces, EGG-NEW.
            yield return new object[] { "api/addeggproduction", new { acGmid = "G100", acSubject = "S1", acType = "P", isEggCollecting = false, packingItemsList = new[] { new { acPackingItem = "EGG-NEW", anQty = 30 } } }, "api/eggpacking/offline", "acPackingItem", "EGG-NEW" };
        }

        [Theory]
        [MemberData(nameof(Events))]
        public void PostedEventShowsInItsSync(string path, object body, string syncPath, string field, string value)
        {
            // The reply is not examined. The check is that the value appears among the field's
            // values anywhere in the sync reply.
            var rc = api.Succeed(HttpMethod.Put, path, body);

            Assert.Contains(value, Sync(syncPath, field));
        }

        [Fact]
        public void MoveTakesTheListedAnimalsOnly()
        {
            // acAnimalsList names only SI3001, which the movement sync must show moved to G301.
            var rc = api.Succeed(HttpMethod.Put, "api/livestock/move", new { acSetOfAnimalType = "903", acAnimalsList = "SI3001", anMoveDate = "2024-05-02", acMovedFromSubject = "G300", acMovedToSubject = "G301", acMoveCode = "MV" });

            var movements = api.Succeed(HttpMethod.Post, "api/livestockmovement/offline", Window)["results"];
            Assert.Contains(movements, m => (string)m["acAnimal"] == "SI3001" && (string)m["acToLocation"] == "G301");
            // SI300's number is the start of SI3001's, but it is not in the list.
            Assert.DoesNotContain(movements, m => (string)m["acAnimal"] == "SI300");
        }

        [Fact]
        public void MealsAndHerdsArePostedAndDeleted()
        {
            // A meal and one meal item are added. The wrapper sync then supplies the anQId keys
            // that the delete routes take.
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/addmeal", new { acMeal = "M-NEW", acMealName = "Spring", acAnimalType = "903" })["success"]);
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/addmealitem", new { acMeal = "M-NEW", anNo = 1, acIdent = "FEED1", anQty = 3.0, acUm = "kg" })["success"]);
            var wrapper = api.Call(HttpMethod.Post, "api/livestock/mealswrapper", Window)["results"];
            // Single requires exactly one M-NEW row in listMeal and in listMealItem.
            int meal = (int)wrapper["listMeal"].Single(m => (string)m["acMeal"] == "M-NEW")["anQId"];
            int item = (int)wrapper["listMealItem"].Single(m => (string)m["acMeal"] == "M-NEW")["anQId"];

            // Feeding takes the chosen diet with its food lines, the selected animals, the
            // resources with workers and tools, the GMID and the number of meals per day.
            var feeding = api.Call(HttpMethod.Put, "api/livestock/feeding", new
            {
                tempSelectedDiet = new { acMeal = "M-NEW", foodList = new[] { new { acIdent = "FEED1", anNeedQty = 6.0, acWarehouse = "WH1" } } },
                selectedAnimals = new[] { new { acAnimal = "SI1001", acSetOfAnimalType = "903" } },
                feedingResources = new { adDate = "1714608000", acOperation = "FEED", feedingWorkerArrayList = new[] { new { acWorker = "W1", anTime = 0.5 } }, feedingToolArrayList = new[] { new { acToolID = "O1" } } },
                acGmid = "G100",
                anNoOfMealsPerDay = 2
            });
            Assert.True((bool)feeding["success"], (string)feeding["error"]);

            // The item is deleted first, then the meal. After both deletes the recursive Sync
            // finds M-NEW in neither list.
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/mealitem/delete", new { anQId = item })["success"]);
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/meal/delete", new { anQId = meal })["success"]);
            Assert.DoesNotContain("M-NEW", Sync("api/livestock/mealswrapper", "acMeal"));

            // Herds are read back from the bookcoded sync under ListLivestockHerd, and the herd's
            // anQId is the key for its delete.
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/herd/add", new { acHerdCode = "H-NEW", acHerdName = "North", acSetOfAnimalType = "903", acGmid = "G100" })["success"]);
            var herd = api.Call(HttpMethod.Post, "api/bookcoded/offline", Window)["results"]["ListLivestockHerd"].Single(h => (string)h["acHerdCode"] == "H-NEW");
            Assert.True((bool)api.Call(HttpMethod.Put, "api/livestock/herd/delete", new { anQId = (int)herd["anQId"] })["success"]);
            Assert.DoesNotContain(api.Call(HttpMethod.Post, "api/bookcoded/offline", Window)["results"]["ListLivestockHerd"], h => (string)h["acHerdCode"] == "H-NEW");
        }

        [Fact]
        public void PostedTaskShowsWithItsWorkers()
        {
            // The task carries one worker line, which must then be linked to the task through
            // anQIdTask.
            var rc = api.Call(HttpMethod.Put, "api/insertlivestocktask", new
            {
                livestockTask = new { acSetOfAnimalType = "903", acAnimal = "SI1001", acEvent = "Vaccinate", adDate = "2024-05-03T00:00:00", anTotalHours = 1.5 },
                workersList = new[] { new { acWorker = "W1", anTime = 1.5 } }
            });
            Assert.True((bool)rc["success"], (string)rc["error"]);

            var task = api.Call(HttpMethod.Post, "api/livestocktask", Window)["results"].Single(t => (string)t["acEvent"] == "Vaccinate");
            // The new task is expected to be stored with anNo 1.
            Assert.Equal(1, (int)task["anNo"]);
            // Workers come from a separate sync and are matched to the task by its anQId.
            Assert.Contains(api.Call(HttpMethod.Post, "api/livestocktask/workers", Window)["results"], w => (int)w["anQIdTask"] == (int)task["anQId"] && (string)w["acWorker"] == "W1");
        }

        [Fact]
        public void SavedCalendarEventShowsInTheCalendarSync()
        {
            // The event type goes as a number and must come back named in acEventTypeName. The
            // start time has milliseconds and the finish time has none.
            var rc = api.Succeed(HttpMethod.Put, "api/calendar", new { acIsUpdate = "F", anEventType = 701, acCaption = "Vet visit", adStart = "2024-05-06T09:00:00.250", adFinish = "2024-05-06T10:00:00" });

            var calendarEvent = api.Call(HttpMethod.Post, "api/calendarevent/offline", Window)["results"].Single(e => (string)e["acEventDescription"] == "Vet visit");
            Assert.Equal("Vet", (string)calendarEvent["acEventTypeName"]);
        }

        [Fact]
        public void FarmRegistrationShowsInTheOwnerSync()
        {
            // Animal counts are sent as strings. The owner sync is then checked on subject and
            // address together.
            var rc = api.Succeed(HttpMethod.Put, "api/veon/farmregistration", new { acSubject = "FARM1", acName3 = "Farm One", acAddress = "Main 1", acPost = "1000", acCountry = "SI", acAnimalsOnFarmCattle = "12", acOrientationCattle = "M" });

            Assert.Contains(api.Call(HttpMethod.Post, "api/owner/offline", Window)["results"], o => (string)o["acSubject"] == "FARM1" && (string)o["acAddress"] == "Main 1");
        }

        [Fact]
        public void ProcedureErrorReachesTheResult()
        {
            // NO-SUCH-KEY matches no arrival, so the server's message, naming the key, must arrive
            // in the error field with success false.
            var rc = api.Call(HttpMethod.Put, "api/livestock/storno/arrival", new { acMoveKeyArrival = "NO-SUCH-KEY" });

            Assert.False((bool)rc["success"]);
            Assert.Equal("No arrival with the key NO-SUCH-KEY", (string)rc["error"]);
        }

        /// <summary>
        /// SelectTokens with "$.." plus the field name collects that field at any depth. The same
        /// helper therefore serves flat arrays and objects of lists, and each match is cast to
        /// string.
        /// </summary>
        private List<string> Sync(string path, string field)
        {
            return api.Succeed(HttpMethod.Post, path, Window)["results"].SelectTokens("$.." + field).Select(v => (string)v).ToList();
        }
    }
}
