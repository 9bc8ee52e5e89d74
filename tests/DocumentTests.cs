/*
 * Exercises document posting and several read-only endpoints against rows from documents.sql. Sync
 * endpoints take the shared Window, whose start lies far in the past and whose end is empty. Ok
 * wraps Succeed, while api.Call or api.Send is used where a refusal is expected.
 * PostedDocumentComesBackInTheSyncAndTheNumbering posts a document keyed by the current year. It
 * then finds it in the document sync, the item sync and the numbering settings, and finally posts
 * it again to check the duplicate refusal.
 */
using System;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Documents, Bluetooth filters, charts, GPS tracking, weather locations and the fertilisation plan
    /// against tests/data/documents.sql (the farmer login is ERP user 7).
    /// </summary>
    [Collection("api")]
    public class DocumentTests
    {
        /// <summary>
        /// Reused by every sync call in this class; the empty timeToSync is sent as an empty
        /// string.
        /// </summary>
        private static readonly object Window = new { timeFromSync = "2000-01-01 00:00:00.000", timeToSync = "" };
        private readonly ApiFixture api;

        public DocumentTests(ApiFixture api)
        {
            this.api = api;
        }

        private JObject Ok(HttpMethod method, string path, object body = null)
        {
            return api.Succeed(method, path, body);
        }

        [Fact]
        public void SerialNumberComesPlainAndEncoded()
        {
            Assert.Equal("DEMO-0001", (string)Ok(HttpMethod.Get, "api/serialno")["results"]["acSerialNo"]);

            string encoded = (string)Ok(HttpMethod.Get, "api/serialnumber")["results"]["acSerialNo"];
            // The encoded value is checked only for shape: twice the length of "SN=DEMO-0001;" (13
            // characters, so 26) and upper-case hex digits only.
            Assert.Equal("SN=DEMO-0001;".Length * 2, encoded.Length);
            Assert.Matches("^[0-9A-F]+$", encoded);
        }

        [Fact]
        public void PostedDocumentComesBackInTheSyncAndTheNumbering()
        {
            // The key is the two-digit year, then type 3500, then the seven-digit number 0009041,
            // 13 characters in all. The numbering check below expects 9041, the number inside this
            // key.
            string key = DateTime.Now.ToString("yy") + "3500" + "0009041";
            var document = new
            {
                acKey = key, acDocType = "3500", adDate = DateTime.Now.ToString("s"), acReceiver = "KUPEC-9", anForPay = 12.5, anVAT = 2.5, anValue = 10.0,
                moveItems = new[] { new { anNo = 1, acIdent = "MILK", acName = "Milk 1l", anQty = 2.0, acUM = "l", anPrice = 5.0, anRebate = 0.0, acVATCode = "1" } }
            };
            // A successful post reports an empty string as error, not null.
            var posted = Ok(HttpMethod.Post, "api/document/", document);
            Assert.Equal("", (string)posted["error"]);

            // The posted key must appear in this sync with its receiver and clerk 7, the ERP user
            // of the farmer login.
            var moves = Ok(HttpMethod.Post, "api/document/offline/35001700", Window);
            Assert.False(string.IsNullOrEmpty((string)moves["syncDateTime"]));
            var move = moves["results"].Single(m => (string)m["acKey"] == key);
            Assert.Equal("KUPEC-9", (string)move["acReceiver"]);
            Assert.Equal("7", (string)move["anClerk"]);

            // The item sync for type 3500 must hold the posted line; its quantity is compared as
            // decimal 2.
            var item = Ok(HttpMethod.Post, "api/document/offline/3500/moveitem", Window)["results"].Single(i => (string)i["acKey"] == key);
            Assert.Equal("MILK", (string)item["acIdent"]);
            Assert.Equal(2m, (decimal)item["anQty"]);

            // After the post, queue 1 (issuer SHOP-1) reports 9041 as its last number, while queue
            // 2 still reports 0.
            var settings = Ok(HttpMethod.Get, "api/document/settings")["results"];
            var shop = settings.Single(s => (int)s["anQId"] == 1);
            Assert.Equal(9041, (int)shop["anLastDocumentNumber"]);
            Assert.Equal("SHOP-1", (string)shop["acIssuer"]);
            Assert.Equal(0, (int)settings.Single(s => (int)s["anQId"] == 2)["anLastDocumentNumber"]);

            // The same key posted again answers 200 with success false, and the error names the
            // key.
            var again = api.Call(HttpMethod.Post, "api/document/", document);
            Assert.False((bool)again["success"]);
            Assert.Equal("Document " + key + " already exists.", (string)again["error"]);
        }

        [Fact]
        public void WholeAmountsPassTheDecimalPlacesRule()
        {
            // Amounts sent as JSON integers (5, 1, 4) pass the decimal places rule.
            var document = new
            {
                acKey = "2335000000005", acDocType = "3500", adDate = "2023-05-02T10:00:00", acReceiver = "KUPEC-5", anForPay = 5, anVAT = 1, anValue = 4,
                moveItems = new[] { new { anNo = 1, acIdent = "MILK", acName = "Milk 1l", anQty = 1, acUM = "l", anPrice = 4, anRebate = 0, acVATCode = "1" } }
            };
            Assert.Equal("", (string)Ok(HttpMethod.Post, "api/document/", document)["error"]);

            // Send, not Call, because the expected answer is HTTP 400: anForPay 5.125 has three
            // decimal places.
            var rejected = api.Send(HttpMethod.Post, "api/document/", new { acKey = "2335000000006", acDocType = "3500", adDate = "2023-05-02T10:00:00", anForPay = 5.125 });
            Assert.Equal(System.Net.HttpStatusCode.BadRequest, rejected.StatusCode);
        }

        [Fact]
        public void ParametersSync()
        {
            // The seeded parameter row is picked by its active worker W-07.
            var parameters = Ok(HttpMethod.Post, "api/document/parameters", Window)["results"].Single(p => (string)p["acActiveWorker"] == "W-07");
            Assert.Equal("FEED-1", (string)parameters["acMealClassif"]);
            Assert.Equal("FEED-2", (string)parameters["acMealClassif2"]);
        }

        [Fact]
        public void BluetoothFiltersSync()
        {
            var filter = Ok(HttpMethod.Post, "api/bluetooth/filters/", Window)["results"].Single(f => (string)f["acAnimalGroupFilterName"] == "Heifers");
            Assert.Equal("H1", (string)filter["acHerdCode"]);
            Assert.Equal(300, (int)filter["anAgeInDaysFrom"]);
        }

        [Fact]
        public void ChartsAnswerInTheSystemLanguage()
        {
            // The expected captions are in the system language: Mleko for sqlFAMilk and Stroski
            // for sqlCosts.
            var captions = Ok(HttpMethod.Post, "api/chart/bookcodedVariableName/")["results"];
            Assert.Equal("Mleko", (string)captions.Single(c => (string)c["acVarName"] == "sqlFAMilk")["acCaption"]);
            Assert.Equal("Stroski", (string)captions.Single(c => (string)c["acVarName"] == "sqlCosts")["acCaption"]);

            var chart = Ok(HttpMethod.Post, "api/chart/")["results"].Single(c => (string)c["acKey"] == "MILK");
            Assert.Equal("Mleko", (string)chart["acTitle"]);
            Assert.Equal("anMonth", (string)chart["acFilterField"]);

            var data = Ok(HttpMethod.Post, "api/chart/detaildata?graphAnQId=1")["results"];
            // Chart 1's detail data must give anLiters 250.5 and then 270.0, in that order.
            Assert.Equal(new[] { 250.5, 270.0 }, data.Select(d => (double)d["anLiters"]));

            var panel = Ok(HttpMethod.Post, "api/chart/dashpanels")["results"].Single(p => (string)p["acName"] == "Dairy");
            // A dash panel's acKey is an array of chart keys; Dairy holds only MILK.
            Assert.Equal(new[] { "MILK" }, panel["acKey"].Select(k => (string)k));

            // An unknown chart number answers with success false rather than an empty list.
            Assert.False((bool)api.Call(HttpMethod.Post, "api/chart/detaildata?graphAnQId=99")["success"]);
        }

        [Fact]
        public void TrackedPositionsAreReadBack()
        {
            // Two positions an hour apart: one from provider g with accuracy 4.2, one from
            // provider n with accuracy 30.
            Ok(HttpMethod.Put, "api/tracking", new { adDate = "2024-05-06T08:30:00", anLongitude = 15.6458, anLatitude = 46.5547, anAltitude = 270.5, anAccuracy = 4.2, provider = "g" });
            Ok(HttpMethod.Put, "api/tracking", new { adDate = "2024-05-06T09:30:00", anLongitude = 15.7, anLatitude = 46.6, anAltitude = 271.0, anAccuracy = 30.0, provider = "n" });

            // onlyGpsProvider true leaves only the g position, stored under anUserIns 7, the
            // farmer's ERP user.
            var gps = Ok(HttpMethod.Post, "api/tracking", new { date = "2024-05-06T00:00:00", timeFrom = "", timeTo = "", onlyGpsProvider = true })["results"].Single();
            Assert.Equal(15.6458, (double)gps["anLongitude"]);
            Assert.Equal(46.5547, (double)gps["anLatitude"]);
            Assert.Equal(4.2, (double)gps["anAccuracy"]);
            Assert.Equal(7, (int)gps["anUserIns"]);

            // With all providers and timeFrom 09:00, only the later position is returned, as its
            // accuracy of 30 shows. acWorkersUserId limits the rows to user 7.
            var worker = Ok(HttpMethod.Post, "api/tracking", new { date = "2024-05-06T00:00:00", timeFrom = "09:00", timeTo = "", onlyGpsProvider = false, acWorkersUserId = new[] { 7 } })["results"].Single();
            Assert.Equal(30.0, (double)worker["anAccuracy"]);
        }

        [Fact]
        public void WeatherLocationsAndFertilisationPlanAreRead()
        {
            var location = Ok(HttpMethod.Post, "api/weather/location")["results"].Single(l => (string)l["acLocation"] == "Ptuj");
            Assert.Equal(46.42, (double)location["anLat"]);
            Assert.Equal("ACTIVE", (string)location["acOrderStatus"]);

            // The plan row is picked by crop area CA-12; anSecNo is compared as the string "3".
            var plan = Ok(HttpMethod.Get, "api/googleglass/fertplan")["results"].Single(p => (string)p["acCA"] == "CA-12");
            Assert.Equal("3", (string)plan["anSecNo"]);
            Assert.Equal("NPK 15-15-15", (string)plan["acFertilizer"]);
            Assert.Equal(250.0, (double)plan["anQtyFertilizer"]);
        }
    }
}
