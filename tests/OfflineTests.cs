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
            var dbts = api.Succeed(HttpMethod.Post, "api/offline/dbts");
            string lastRowVersion = (string)dbts["results"], body = "\"" + lastRowVersion + "\"";
            Assert.Equal(lastRowVersion, (string)dbts["syncDateTime"]);

            // The first call with a row version sets up the change tracking of the tables.
            var before = api.Succeed(HttpMethod.Post, "api/offline/deleted", body);
            Assert.Equal(27, before["results"].Count());
            Assert.All(before["results"], d => Assert.Empty(d["deletedAnQids"]));

            var device = new { acUsername = ApiFixture.User, adLastDateTimeSync = "2024-06-10T10:00:00", abLastRowVersionSync = long.Parse(lastRowVersion), acDeviceId = "DEVICE-1", acAppId = "farm", acInstallId = "INSTALL-1" };
            api.Succeed(HttpMethod.Put, "api/register", device);

            Assert.True((bool)api.Call(HttpMethod.Put, "api/subject/delete", new { anQId = 5105 })["success"]);
            // Registering again before the next sync prunes only what every device has seen.
            api.Succeed(HttpMethod.Put, "api/register", device);

            var after = api.Succeed(HttpMethod.Post, "api/offline/deleted", body);
            Assert.Contains(5105, after["results"].Single(d => (string)d["name"] == "the_setsubj")["deletedAnQids"].Select(id => (int)id));
            Assert.True(long.Parse((string)after["syncDateTime"]) > long.Parse(lastRowVersion));
        }
    }
}
