/*
 * Calls the remote support endpoints and, for the two that write, reads the written value back
 * from the NEURO database. Scalar opens a connection to the fixture's SQL port for each query and
 * binds a single @id parameter. The other two tests check the supporter lookup for a logged
 * session and the error for a session without a log row.
 */
using System.Data.SqlClient;
using System.Net.Http;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Remote support sessions on Web.config's dbNeuromancer connection (NEURO, weblogins).
    /// </summary>
    [Collection("api")]
    public class RemoteSupportTests
    {
        private readonly ApiFixture api;

        public RemoteSupportTests(ApiFixture api)
        {
            this.api = api;
        }

        /// <summary>
        /// Returns the first column of the first row, or null when no row matches; connection and
        /// command are disposed when it returns.
        /// </summary>
        private object Scalar(string sql, object id)
        {
            using (var connection = new SqlConnection($"Data Source=127.0.0.1,{api.SqlPort};Initial Catalog=NEURO;User ID=neuromancer;Password=neuromancer"))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@id", id);
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void SurveyIsSaved()
        {
            var rc = api.Succeed(HttpMethod.Put, "api/remotesupport/survey", new { INT_ID = 4711, SATISFACTION = 5, PROFESIONALISM = 4, SOLVED = 1, SUGGESTION = "Quick help" });
            // Filtering on SATISFACTION = 5 as well as the id ties the row to this post's values.
            Assert.Equal("Quick help", Scalar("SELECT SUGGESTION FROM [weblogins].[dbo].[ISL_SURVEY] WHERE INT_ID = @id AND SATISFACTION = 5", 4711));
        }

        [Fact]
        public void SessionStartsForTheHostUser()
        {
            var rc = api.Succeed(HttpMethod.Get, "api/remotesupport/userid?cDescription=Printer%20setup");
            // The id the endpoint answers is the new session's INT_ID, used next to find the row.
            long id = long.Parse((string)rc["results"]["anuserid"]);
            // USER_ID = 7 checks that the session was stored for the host user, and the
            // URL-encoded description arrives decoded.
            Assert.Equal("Printer setup", Scalar("SELECT DESCRIPTION FROM [weblogins].[dbo].[ISL_SESSION] WHERE INT_ID = @id AND USER_ID = 7", id));
        }

        [Fact]
        public void SupporterOfTheSessionIsReturned()
        {
            var rc = api.Succeed(HttpMethod.Get, "api/remotesupport/supporterid?userID=9001");
            // Session 9001 has a log row whose supporter code is returned.
            Assert.Equal("SUP-ANA", (string)rc["results"]["islUsrCode"]);
        }

        [Fact]
        public void SessionWithoutLogRowAnswersTheControllersError()
        {
            // Session 9002 has no log row, so the call fails with the error text checked below.
            var rc = api.Call(HttpMethod.Get, "api/remotesupport/supporterid?userID=9002");
            Assert.False((bool)rc["success"]);
            Assert.Equal("Object reference not set to an instance of an object", (string)rc["error"]);
        }
    }
}
