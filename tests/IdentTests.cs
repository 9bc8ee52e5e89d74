/*
 * Tests item, classification, unit, stock, warehouse and product structure routes against seeded
 * rows. A theory checks that each sync route returns the row changed inside a fixed window and not
 * the one changed before it. Other tests cover a material search by name, adding and deleting
 * items, and a price calculation. All sync calls post the shared Window, and Sync reduces each
 * reply to one string field per row so that membership can be asserted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Items, classifications, units, item types, stock, warehouses and product structures against
    /// tests/data/idents.sql: the rows changed inside the sync window carry *-IN, those changed before it *-OUT.
    /// </summary>
    [Collection("api")]
    public class IdentTests
    {
        /// <summary>
        /// timeToSync is an empty string, so these assertions rest only on the start bound: rows
        /// changed after timeFromSync are expected back.
        /// </summary>
        private static readonly object Window = new { timeFromSync = "2024-06-01 00:00:00.000", timeToSync = "" };
        private readonly ApiFixture api;

        public IdentTests(ApiFixture api)
        {
            this.api = api;
        }

        /// <summary>
        /// Each row gives a route, the field read from every result row, a value seeded inside the
        /// window and a value seeded before it.
        /// </summary>
        [Theory]
        [InlineData("api/ident/", "acIdent", "ID-IN", "ID-OUT")]
        [InlineData("api/classifications/", "acClassif", "CL-IN", "CL-OUT")]
        [InlineData("api/unitmeasures/", "acUM", "LIT", "TON")]
        [InlineData("api/setitemtypes", "acSetOfItem", "TI", "TO")]
        [InlineData("api/stocks/", "acIdent", "ID-IN", "ID-OUT")]
        [InlineData("api/warehouse/", "acSubject", "WH-IN", "WH-OUT")]
        [InlineData("api/offline/prodst", "acNote", "in", "out")]
        public void SyncReturnsTheRowsChangedInsideTheWindow(string path, string field, string inside, string outside)
        {
            var values = Sync(path, field);

            Assert.Contains(inside, values);
            Assert.DoesNotContain(outside, values);
        }

        [Fact]
        public void MaterialSearchFindsItemsByNameWithTheirStockPerWarehouse()
        {
            // The search term is a name fragment, yet the match has the code ID-IN, so the search
            // runs on item names.
            var rc = api.Succeed(HttpMethod.Get, "api/ident/searchusedmaterial?acIdent=maize");

            // Single requires one matching row, which pairs the item with warehouse WH-IN and its
            // stock of 5.0.
            var material = rc["results"].Single();
            Assert.Equal("ID-IN", (string)material["acIdent"]);
            Assert.Equal("WH-IN", (string)material["acWarehouse"]);
            Assert.Equal(5.0, (double)material["anStock"]);
            Assert.Equal("T", (string)material["acStockInMinus"]);
        }

        [Fact]
        public void AddedItemComesBackInTheItemSyncUntilDeleted()
        {
            // No anQId is sent, so this call inserts ID-NEW. The next call sends an explicit
            // anQId.
            var added = api.Succeed(HttpMethod.Put, "api/ident/add", new { acIdent = "ID-NEW", acName = "Seed oats", acClassif = "CL-IN", acSetOfItem = "TI", acUm = "KG" });
            // An item whose anQId is above 32767 is updated too.
            var updated = api.Succeed(HttpMethod.Put, "api/ident/add", new { anQId = 40000, acIdent = "ID-BIG", acName = "Seed spelt", acClassif = "CL-IN", acSetOfItem = "TI", acUm = "KG" });

            // Both added items must appear in the item sync because they were written just now,
            // inside the open-ended window.
            var items = api.Call(HttpMethod.Post, "api/ident/", Window)["results"];
            var item = items.Single(i => (string)i["acIdent"] == "ID-NEW");
            Assert.Equal("Seed oats", (string)item["acName"]);
            Assert.Equal("KG", (string)item["acUm"]);
            Assert.Equal("Seed spelt", (string)items.Single(i => (string)i["acIdent"] == "ID-BIG")["acName"]);

            // The delete route is keyed by the anQId the sync returned, so that id is read back
            // before deleting.
            Assert.True((bool)api.Call(HttpMethod.Put, "api/ident/delete", new { anQId = (int)item["anQId"] })["success"]);
            Assert.DoesNotContain("ID-NEW", Sync("api/ident/", "acIdent"));
        }

        [Fact]
        public void PriceCalculationReturnsTheItemPriceWithAndWithoutVat()
        {
            // The price is calculated for subject, warehouse and item with an empty price rate and
            // quantity 2.
            var rc = api.Succeed(HttpMethod.Post, "api/ident/priceCalcForItemResult", new { cSubject = "OWN-IN", cPriceRate = "", cWarehouse = "WH-IN", cIdent = "ID-IN", nQty = 2 });

            var price = rc["results"];
            // The price with VAT is 12.2 against 10.0 without it: 12.2 / 10.0 = 1.22.
            Assert.Equal(12.2, (double)price["nVrniCenaMP"]);
            Assert.Equal(10.0, (double)price["nVrniCena"]);
            // All three discount fields are zero, so no discount enters the price.
            Assert.Equal(new[] { 0.0, 0.0, 0.0 }, new[] { (double)price["nVrniRabat"], (double)price["nVrniRabat2"], (double)price["nVrniRabat3"] });
        }

        /// <summary>
        /// Posts Window to the route and casts the given field of each result row to string. The
        /// results must be an array of rows.
        /// </summary>
        private List<string> Sync(string path, string field)
        {
            return api.Succeed(HttpMethod.Post, path, Window)["results"].Select(r => (string)r[field]).ToList();
        }
    }
}
