/*
 * Posts fattening events for pig and poultry groups and checks their effect directly in PA_Demo
 * through Rows, which opens its own SQL connection. Group builds one group's fields as a
 * dictionary, so single entries can be changed, and Arrival wraps a modified group together with
 * its purchase document. Theories run the same flow for both types; Item and Table pick the
 * product ident and the group table by type. Each job posts into its own herd code. The refusal
 * tests count tHE_Move before and after, to show that a refused body leaves no document, including
 * from entries that came before the failing one.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Fattening groups of pigs and poultry against tests/data/fattening.sql: each job updates its own
    /// seeded group (herd PIG-FEED, POULTRY-FEED, ...), and what it posted is read back from the stand-in.
    /// </summary>
    [Collection("api")]
    public class FatteningTests
    {
        private readonly ApiFixture api;

        public FatteningTests(ApiFixture api)
        {
            this.api = api;
        }

        [Theory]
        [InlineData("PIG", 1, 23)]
        [InlineData("POULTRY", 0, 20)]
        public void ArrivalPostsTheDocumentAndTheGroup(string type, int serialRows, double stock)
        {
            // One arrival of 20 animals under serial FS200 into a new herd named after the type.
            var rc = api.Succeed(HttpMethod.Put, "api/fatteningarrival", new { fatteningType = type, fatteningArrivals = new[] { Arrival(type, type + "-NEW", "FS200", 20) } });

            // The document runs from SUPPLIER1 to the herd: 20 pieces (KOS) at price 120. Rows
            // prints numbers through double, so the quantity reads "20".
            Assert.Equal(new[] { "SUPPLIER1|" + Item(type) + "|20|KOS|120" }, Rows("select M.acIssuer, I.acIdent, I.anQty, I.acUM, I.anPrice from tHE_Move M join tHE_MoveItem I on I.acKey = M.acKey where M.acReceiver = @herd", new { herd = type + "-NEW" }));
            // The arrival weight is 25 per animal: 25 × 20 = 500.
            Assert.Equal(new[] { "ARRIVAL|20|500" }, Rows("select acEventType, anNoOfanimalsCurrent, anWeightCurrent from " + Table(type) + " where acHerdCode = @herd", new { herd = type + "-NEW" }));
            // Pigs get one serial number line on the document and poultry none.
            Assert.Equal(new[] { serialRows.ToString() }, Rows("select count(*) from tHE_MoveItemSerialNo S join tHE_Move M on M.acKey = S.acKey where M.acReceiver = @herd", new { herd = type + "-NEW" }));
            var stocks = api.Succeed(HttpMethod.Post, "api/stocks/", new { timeFromSync = "2024-01-01 00:00:00.000", timeToSync = "" })["results"];
            // The expected stock differs by type, 23 for pigs and 20 for poultry, although both
            // arrivals post 20 animals.
            Assert.Equal(stock, (double)stocks.Single(row => (string)row["acWarehouse"] == type + "-NEW" && (string)row["acIdent"] == Item(type))["anStock"]);
        }

        [Fact]
        public void TwoArrivalsInOneBodyArePostedTogether()
        {
            // Two arrivals for the same herd in one body, under serials FS301 and FS302.
            var rc = api.Succeed(HttpMethod.Put, "api/fatteningarrival", new { fatteningType = "PIG", fatteningArrivals = new[] { Arrival("PIG", "PIG-TWO", "FS301", 20), Arrival("PIG", "PIG-TWO", "FS302", 15) } });

            // Each serial gets its own group row, joined to its own serial number line with its
            // own quantity, and the rows are ordered by serial.
            Assert.Equal(new[] { "FS301|20", "FS302|15" }, Rows("select G.acSerialNo, S.anQty from tFA_PigGroups G join tHE_MoveItemSerialNo S on S.acSerialNo = G.acSerialNo where G.acHerdCode = 'PIG-TWO' order by G.acSerialNo", new { }));
        }

        [Fact]
        public void ProcedureErrorReachesTheErrorAndPostsNothingOfTheBody()
        {
            int documents = DocumentCount();

            // The first arrival (PIG-LOST, FS400) is valid. The second repeats the group PIG-FEED
            // FS100, which a procedure refuses, and its message comes through as error.
            var rc = api.Call(HttpMethod.Put, "api/fatteningarrival", new { fatteningType = "PIG", fatteningArrivals = new[] { Arrival("PIG", "PIG-LOST", "FS400", 20), Arrival("PIG", "PIG-FEED", "FS100", 15) } });

            Assert.False((bool)rc["success"]);
            Assert.Equal("Pig group G900 PIG-FEED FS100 already exists.", (string)rc["error"]);
            // No new document and no PIG-LOST group, so the valid first arrival was not kept
            // either.
            Assert.Equal(documents, DocumentCount());
            Assert.Empty(Rows("select acSerialNo from tFA_PigGroups where acHerdCode = 'PIG-LOST'", new { }));
        }

        [Theory]
        [InlineData("api/fatteningfeeding?fatteningType=PIG")]
        [InlineData("api/fatteningweighing?fatteningType=PIG")]
        [InlineData("api/fattening/treatment?fatteningType=PIG")]
        [InlineData("api/fattening/disposal?fatteningType=PIG")]
        public void ListWhoseFirstGroupIsMissingPostsNothing(string path)
        {
            int documents = DocumentCount();
            // Weighing takes bare groups, while the other three endpoints take a wrapper holding
            // fatteningGroup and event fields. The wrapper carries the fields of feeding,
            // treatment and disposal alike, so one shape serves all three.
            Func<string, object> posting = herd => path.Contains("weighing") ? Group("PIG", herd, "WEIGHING", 40, 1500)
                : (object)new { fatteningGroup = Group("PIG", herd, "EVENT", 40, 1500), adEventDate = "2024-05-10", acMeal = "FAT-MEAL", acGroup = herd, anNoOfAnimals = 40, anQty = 1, adDate = "2024-05-10" };

            // Herd PIG-NONE has no group, and it comes first in the body, ahead of a seeded herd.
            var rc = api.Call(HttpMethod.Put, path, new[] { posting("PIG-NONE"), posting("PIG-TREAT") });

            Assert.False((bool)rc["success"]);
            Assert.Equal("Pig group G900 PIG-NONE FS100 does not exist.", (string)rc["error"]);
            // Nothing from either entry is posted.
            Assert.Equal(documents, DocumentCount());
        }

        [Theory]
        [InlineData("api/fatteningfeeding?fatteningType=PIG", "acMeal", "NO-MEAL", "Meal NO-MEAL does not exist.")]
        [InlineData("api/fattening/treatment?fatteningType=PIG", "adMeatWidhrawlEnd", "2024-05-01", "The meat withdrawal ends before the treatment.")]
        [InlineData("api/fattening/disposal?fatteningType=PIG", "acBreed", "NO-ITEM", "Item NO-ITEM does not exist.")]
        [InlineData("api/fatteningweighing?fatteningType=PIG", "acBreed", "NO-ITEM", "Item NO-ITEM does not exist.")]
        public void ProcedureErrorBeforeTheGroupUpdatePostsNothing(string path, string field, string value, string error)
        {
            int documents = DocumentCount();
            var group = Group("PIG", "PIG-ERR", "EVENT", 40, 1500);
            // The value to break goes into the group when the field is acBreed and into the
            // wrapper otherwise; the conditional picks which dictionary the indexer writes to.
            var posting = new Dictionary<string, object> { ["fatteningGroup"] = group, ["adEventDate"] = "2024-05-10", ["acMeal"] = "FAT-MEAL", ["acGroup"] = "PIG-ERR", ["anQty"] = 1 };
            (field == "acBreed" ? group : posting)[field] = value;

            // Weighing sends the group itself, so the broken acBreed travels in it.
            var rc = api.Call(HttpMethod.Put, path, new[] { path.Contains("weighing") ? group : posting });

            Assert.False((bool)rc["success"]);
            // Each case expects the error of its own check, for example a meat withdrawal end
            // before the event date.
            Assert.Equal(error, (string)rc["error"]);
            Assert.Equal(documents, DocumentCount());
        }

        [Theory]
        [InlineData("api/fatteningarrival", "NO-ITEM", "FS500", "Item NO-ITEM does not exist.")]
        [InlineData("api/fatteningarrival/transfer", "NO-ITEM", "FS100;10;400", "Item NO-ITEM does not exist.")]
        [InlineData("api/fatteningarrival/transfer", "FAT-PIG", "", "No animals to move.")]
        public void ArrivalOrTransferRefusedByAProcedurePostsNothing(string path, string item, string serialOrAnimals, string error)
        {
            int documents = DocumentCount();
            bool transfer = path.EndsWith("transfer");
            // A transfer sends a null serial plus the animals list, while an arrival sends the
            // serial. A non-null item replaces the product ident in the document.
            var arrival = transfer ? Arrival("PIG", "PIG-REFUSED", null, 10, serialOrAnimals, item) : Arrival("PIG", "PIG-REFUSED", serialOrAnimals, 10, null, item);

            // A transfer body is a single arrival object, not wrapped with fatteningType and a
            // list.
            var rc = api.Call(HttpMethod.Put, path, transfer ? arrival : new { fatteningType = "PIG", fatteningArrivals = new[] { arrival } });

            Assert.False((bool)rc["success"]);
            Assert.Equal(error, (string)rc["error"]);
            Assert.Equal(documents, DocumentCount());
            Assert.Empty(Rows("select acSerialNo from tFA_PigGroups where acHerdCode = 'PIG-REFUSED'", new { }));
        }

        [Fact]
        public void TransferPostsTheMovedGroupUnderANewSerial()
        {
            // Moves animals out of serial FS100 into herd PIG-MOVED.
            var rc = api.Call(HttpMethod.Put, "api/fatteningarrival/transfer", Arrival("PIG", "PIG-MOVED", null, 10, "FS100;10;400"));
            Assert.True((bool)rc["success"], (string)rc["error"]);

            // The new group row holds 10 animals and is linked through its serial number line to a
            // document received by PIG-MOVED.
            Assert.Equal(new[] { "10|PIG-MOVED" }, Rows("select G.anNoOfanimalsCurrent, M.acReceiver from tFA_PigGroups G join tHE_MoveItemSerialNo S on S.acSerialNo = G.acSerialNo join tHE_Move M on M.acKey = S.acKey where G.acHerdCode = 'PIG-MOVED'", new { }));
            // The movement row is found by the exact animals list that was sent.
            Assert.Equal(new[] { "906|EO|G900|G900" }, Rows("select acSetOfAnimalType, acMoveType, acFromLocation, acToLocation from tFA_LiveStockMovement where acMovedAnimalsList = 'FS100;10;400'", new { }));
        }

        [Theory]
        [InlineData("PIG")]
        [InlineData("POULTRY")]
        public void FeedingIssuesTheMealAndPostsTheWork(string type)
        {
            string herd = type + "-FEED";
            var rc = api.Call(HttpMethod.Put, "api/fatteningfeeding?fatteningType=" + type, new[]
            {
                new { fatteningGroup = Group(type, herd, "FEEDING", 40, 1100), adEventDate = "2024-05-10", acTask = "FEED", acWorker = "W1", acGmid = "G900", acGroup = herd, acMeal = "FAT-MEAL", anTotalHours = 2, anNoOfAnimals = 40 }
            });
            Assert.True((bool)rc["success"], (string)rc["error"]);

            // Two documents, ordered by key. The meal issue has item FAT-FEED with quantity 100
            // and no work row, so the left join gives an empty worker. The work document has item
            // FEED, quantity 40 and worker W1.
            Assert.Equal(new[] { "FAT-FEED|100|", "FEED|40|W1" }, Rows("select I.acIdent, I.anQty, W.acWorker from tHE_Move M join tHE_MoveItem I on I.acKey = M.acKey left join tHE_MoveItemWork W on W.acKey = M.acKey where M.acReceiver = @herd order by M.acKey", new { herd }));
            // The group row now shows the FEEDING event and the 1100 weight from the body.
            Assert.Equal(new[] { "FEEDING|1100" }, Rows("select acEventType, anWeightCurrent from " + Table(type) + " where acHerdCode = @herd", new { herd }));
        }

        [Theory]
        [InlineData("PIG")]
        [InlineData("POULTRY")]
        public void WeighingPostsTheGroupWeight(string type)
        {
            string herd = type + "-WEIGH";
            var rc = api.Succeed(HttpMethod.Put, "api/fatteningweighing?fatteningType=" + type, new[] { Group(type, herd, "WEIGHING", 40, 1500) });

            Assert.Equal(new[] { "WEIGHING|1500" }, Rows("select acEventType, anWeightCurrent from " + Table(type) + " where acHerdCode = @herd", new { herd }));
            // Weighing also posts a document for the animal item: 40 pieces.
            Assert.Equal(new[] { Item(type) + "|40|KOS" }, Rows("select I.acIdent, I.anQty, I.acUM from tHE_Move M join tHE_MoveItem I on I.acKey = M.acKey where M.acReceiver = @herd", new { herd }));
        }

        [Theory]
        [InlineData("PIG", new[] { "TREAT|40|80.5" })]
        [InlineData("POULTRY", new[] { "TREAT|40|80.5", "FAT-MED|250|" })]
        public void TreatmentPostsTheHealthRecordAndTheWork(string type, string[] lines)
        {
            string herd = type + "-TREAT";
            // The group says 38 current animals and the wrapper says 40; the group table
            // afterwards shows 38.
            var group = Group(type, herd, "TREATMENT", 38, 1400);
            group["acMedicine"] = "FAT-MED";
            // Medicine and quantity are set on the group, not on the wrapper.
            group["anQty"] = 250;
            var rc = api.Call(HttpMethod.Put, "api/fattening/treatment?fatteningType=" + type, new[]
            {
                new { fatteningGroup = group, adEventDate = "2024-05-20T00:00:00", adMeatWidhrawlEnd = "2024-06-03T00:00:00", acVetService = "VET1", acTask = "TREAT", acWorker = "W2", acGmid = "G900", acGroup = herd, acDisease = "PRRS", acDiseaseType = "V", anTotalHours = 1, anNoOfAnimals = 40, anVetNo = 3, anCost = 80.5 }
            });
            Assert.True((bool)rc["success"], (string)rc["error"]);

            // One health record, kept as a group input (T) with type V, disease PRRS, service VET1
            // and number 3.
            Assert.Equal(new[] { "T|V|PRRS|VET1|3" }, Rows("select acIsGroupInput, acType, acCode, acVetService, anVetNo from tFA_LiveStockHealth where acAnimal = @herd", new { herd }));
            // Lines are ordered by item number. Both types get the TREAT line priced 80.5, the
            // anCost of the body. Poultry also gets a FAT-MED line of 250 with no price.
            Assert.Equal(lines, Rows("select I.acIdent, I.anQty, I.anPrice from tHE_Move M join tHE_MoveItem I on I.acKey = M.acKey where M.acReceiver = @herd order by I.anNo", new { herd }));
            Assert.Equal(new[] { "TREATMENT|38" }, Rows("select acEventType, anNoOfanimalsCurrent from " + Table(type) + " where acHerdCode = @herd", new { herd }));
        }

        [Theory]
        [InlineData("PIG", 1)]
        [InlineData("POULTRY", 0)]
        public void DisposalIssuesTheAnimalsFromTheGroup(string type, int serialRows)
        {
            string herd = type + "-DISP";
            // Sells 5 animals to BUYER1 at 210.5 with document type T.
            var rc = api.Call(HttpMethod.Put, "api/fattening/disposal?fatteningType=" + type, new[]
            {
                new { fatteningGroup = Group(type, herd, "DISPOSAL", 35, 1300), anQty = 5, acIssuer = "BUYER1", adDate = "2024-06-01T00:00:00", anPrice = 210.5, acDocType = "T" }
            });
            Assert.True((bool)rc["success"], (string)rc["error"]);

            // Here the herd is the issuer and the buyer the receiver, the reverse of an arrival.
            Assert.Equal(new[] { "T|BUYER1|" + Item(type) + "|5|210.5" }, Rows("select M.acDocType, M.acReceiver, I.acIdent, I.anQty, I.anPrice from tHE_Move M join tHE_MoveItem I on I.acKey = M.acKey where M.acIssuer = @herd", new { herd }));
            Assert.Equal(new[] { serialRows.ToString() }, Rows("select count(*) from tHE_MoveItemSerialNo S join tHE_Move M on M.acKey = S.acKey where M.acIssuer = @herd", new { herd }));
            // The group row takes the 35 current animals from the body.
            Assert.Equal(new[] { "DISPOSAL|35" }, Rows("select acEventType, anNoOfanimalsCurrent from " + Table(type) + " where acHerdCode = @herd", new { herd }));
        }

        private static string Item(string type) => type == "PIG" ? "FAT-PIG" : "FAT-BROILER";

        private static string Table(string type) => type == "PIG" ? "tFA_PigGroups" : "tFA_PoultryGroups";

        /// <summary>
        /// IsInsert F by default, so every post updates an existing group; all groups use gmid G900
        /// and serial FS100 unless changed.
        /// </summary>
        private static Dictionary<string, object> Group(string type, string herd, string eventType, int animals, decimal weight)
        {
            return new Dictionary<string, object>
            {
                ["IsInsert"] = "F", ["acGMID"] = "G900", ["acHerdCode"] = herd, ["acSerialNo"] = "FS100", ["acWarehouse"] = herd,
                ["acBreed"] = Item(type), ["acIdent"] = Item(type), ["acEventType"] = eventType, ["acEventName"] = eventType,
                ["adDocumentDate"] = "2024-05-01", ["adDateOfArrival"] = "2024-05-01", ["anNoOfAnimalsArrival"] = 40,
                ["anNoOfAnimalsCurrent"] = animals, ["anWeightArrival"] = 1000, ["anWeightCurrent"] = weight
            };
        }

        private static object Arrival(string type, string herd, string serial, int animals, string animalsList = null, string item = null)
        {
            // Arrival weights are 25 per animal, for example 25 × 20 = 500. IsInsert T makes the
            // post create the group.
            var group = Group(type, herd, "ARRIVAL", animals, 25 * animals);
            group["IsInsert"] = "T";
            group["acSerialNo"] = serial;
            group["anNoOfAnimalsArrival"] = animals;
            group["anWeightArrival"] = 25 * animals;
            group["acGmidArrival"] = "G900";
            group["acAnimalsList"] = animalsList;
            // The document's quantity equals the number of animals, and the herd code also serves
            // as its warehouse.
            var document = new { acIdent = item ?? Item(type), anQty = animals, acWarehouse = herd, acDocType = "1000", acIssuer = "SUPPLIER1", adDate = "2024-05-01", anPrice = 120 };
            return new { document, group };
        }

        /// <summary>
        /// Counts every document in tHE_Move, so a test takes it right before its call; tests of
        /// the collection run one at a time.
        /// </summary>
        private int DocumentCount() => int.Parse(Rows("select count(*) from tHE_Move", new { }).Single());

        /// <summary>
        /// Rows of PA_Demo read as the API reads them (the farmer login with the password the API sends for
        /// Farmer2026, stubs/SqlServer/seed.sql), each as its values joined by "|".
        /// </summary>
        private List<string> Rows(string sql, object param)
        {
            // Uses the login the API uses: a fixed prefix followed by ApiFixture.Password, on
            // catalog PA_Demo.
            var builder = new SqlConnectionStringBuilder { DataSource = "127.0.0.1," + api.SqlPort, UserID = ApiFixture.User, Password = "aF98AC00BA63CCFF6DB8" + ApiFixture.Password, InitialCatalog = "PA_Demo" };
            using (var conn = new SqlConnection(builder.ConnectionString))
            using (var command = new SqlCommand(sql, conn))
            {
                // Each public property of param becomes an @ parameter of the same name; new { }
                // adds none.
                foreach (var property in param.GetType().GetProperties())
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(param));
                conn.Open();
                var rows = new List<string>();
                // NULL becomes an empty string and strings stay as they are. Any other value is
                // converted to double and printed invariantly, so 20, 20m and 20.0 all read "20"
                // and 210.5 reads "210.5".
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? "" : reader.GetValue(i) is string text ? text
                            : Convert.ToDouble(reader.GetValue(i)).ToString(CultureInfo.InvariantCulture))));
                return rows;
            }
        }
    }
}
