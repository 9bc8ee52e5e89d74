using System.Linq;
using System.Net.Http;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The third-party item import against the code-list service stand-in (stubs/CodeListService) that
    /// start.sh starts and Web.config's CodeListServiceAddress points at.
    /// </summary>
    [Collection("api")]
    public class ThirdPartyTests
    {
        private readonly ApiFixture api;

        public ThirdPartyTests(ApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void ImportAddsTheLocalizationsItemsWithAKnownClassification()
        {
            var import = api.Succeed(HttpMethod.Post, "api/third_party/item?acLocalization=SI");
            // The batch's row count, as SQL Server counts it: the 4 SI rows put into @x plus the 3 items merged.
            Assert.Equal(7, (int)import["results"]);

            var idents = api.Succeed(HttpMethod.Post, "api/ident/", new { timeFromSync = "2000-01-01 00:00:00.000", timeToSync = "" });
            var codes = idents["results"].Select(i => ((string)i["acIdent"]).Trim()).ToList();
            Assert.Contains("SI-CB-LIM", codes);
            Assert.Contains("SI-CB-SIM", codes);
            Assert.Contains("SI-PB-KRS", codes);
            Assert.DoesNotContain("SI-HB-LIP", codes);
            Assert.DoesNotContain("HR-CB-SIM", codes);
        }

        [Fact]
        public void ServiceHttpErrorGivesItsReasonAndIsRecordedInTheHostsErrorOutput()
        {
            // A localization with a character XML does not allow makes a request the service can't read;
            // the action fails after awaiting it.
            var import = api.Call(HttpMethod.Post, "api/third_party/item?acLocalization=%01");
            Assert.False((bool)import["success"]);
            Assert.Equal("Internal Server Error", (string)import["error"]);
            // The host writes the line before it answers, but it reaches this process through a pipe read on another thread.
            const string line = "ERROR /api/third_party/item?acLocalization=%01";
            for (int i = 0; i < 50 && !api.ErrorOutput.Contains(line); i++)
                Thread.Sleep(100);
            Assert.Contains(line, api.ErrorOutput);
        }
    }
}
