using System.Linq;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Device registration and the deleted-row sync by row version: subject OWN-DEL (5105) of tests/data/owners.sql
    /// is deleted after the device registered.
    /// </summary>
    [Collection("api")]
    public class OfflineTests
    {
        private readonly ApiFixture api;

        public OfflineTests(ApiFixture api)
        {
            this.api = api;
        }

        [Fact]
        public void RowDeletedAfterTheDevicesLastSyncIsReported()
        {
            var dbts = api.Call(HttpMethod.Post, "api/offline/dbts");
            Assert.True((bool)dbts["success"], (string)dbts["error"]);
            string lastRowVersion = (string)dbts["results"], body = "\"" + lastRowVersion + "\"";
            Assert.Equal(lastRowVersion, (string)dbts["syncDateTime"]);

            // The first call with a row version sets up the change tracking of the tables.
            var before = api.Call(HttpMethod.Post, "api/offline/deleted", body);
            Assert.True((bool)before["success"], (string)before["error"]);
            Assert.Equal(27, before["results"].Count());
            Assert.All(before["results"], d => Assert.Empty(d["deletedAnQids"]));

            var register = api.Call(HttpMethod.Put, "api/register", new { acUsername = ApiFixture.User, adLastDateTimeSync = "2024-06-10T10:00:00", abLastRowVersionSync = long.Parse(lastRowVersion), acDeviceId = "DEVICE-1", acAppId = "farm", acInstallId = "INSTALL-1" });
            Assert.True((bool)register["success"], (string)register["error"]);

            Assert.True((bool)api.Call(HttpMethod.Put, "api/subject/delete", new { anQId = 5105 })["success"]);

            var after = api.Call(HttpMethod.Post, "api/offline/deleted", body);
            Assert.True((bool)after["success"], (string)after["error"]);
            Assert.Contains(5105, after["results"].Single(d => (string)d["name"] == "the_setsubj")["deletedAnQids"].Select(id => (int)id));
            Assert.True(long.Parse((string)after["syncDateTime"]) > long.Parse(lastRowVersion));
        }
    }
}
