/*
 * Remote-support endpoints that save an ISL survey and look up session and supporter identifiers.
 * The survey and session actions go through RemoteSupportRepository on the caller's connection
 * string. The supporter lookup instead opens its own connection from the "dbNeuromancer"
 * configuration entry and queries with Dapper. Every action wraps its outcome in a ReturnClass and
 * maps exceptions to success=false with the message, so the response is always 200 OK.
 */
using Common;
using Dapper;
using Model;
using BraroTra.Repository;
using Model.RemoteSupport;
using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;

namespace BraroTra.Controllers
{
    public class RemoteSupportController : BaseController
    {


        /// <summary>
        /// Save the isl survey
        /// </summary>
        /// <param name="survey"></param>
        /// <returns>true| | false|Message</returns>
        [HttpPut]
        [ResponseType(typeof(ISLSurvey))]
        [IncludeInApiExplorer]
        [Route("api/remotesupport/survey")]
        public async Task<IHttpActionResult> SetIslSurvey([FromBody] ISLSurvey survey)
        {
            var r = new ReturnClass();
            try
            {
                string error = "";
                RemoteSupportRepository repo = new RemoteSupportRepository(GetSqlConnectionStringFromUser());
                // The repository reports its failure text through the out parameter. r.error
                // receives it even when res is true.
                bool res = repo.setIslSurvey(survey, out error);
                r.success = res;
                r.error = error;

            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

        /// <summary>
        /// Gets a IslSession ( userID )
        /// </summary>
        /// <param name="cDescription"></param>
        /// <returns>true| UserID | false|Message</returns>
        [HttpGet]
        [ResponseType(typeof(IslSession))]
        [IncludeInApiExplorer]
        [Route("api/remotesupport/userid")]
        public async Task<IHttpActionResult> GetISLSessionUserID(string cDescription)
        {
            var r = new ReturnClass();
            // The authenticated caller's name is passed to the repository together with the
            // description to pick the session.
            var c =  this.User.Identity.Name;
            try
            {
                RemoteSupportRepository repo = new RemoteSupportRepository(GetSqlConnectionStringFromUser());
                IslSession res = repo.getIslSession(cDescription,c);
                // If the repository returns null, res.GetType() throws. The catch block then
                // returns success=false with that message.
                CreateResult(res, res.GetType(), ref r);

            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

        /// <summary>
        /// Gets a SupporterID
        /// </summary>
        /// <param name="userID"></param>
        /// <returns>true| UserID | false|Message</returns>
        [HttpGet]
        [ResponseType(typeof(SupporterID))]
        [IncludeInApiExplorer]
        [Route("api/remotesupport/supporterid")]
        public async Task<IHttpActionResult> GetISLSessionSupporterID(string userID)
        {
            var r = new ReturnClass();
            try
            {
                // This connection ignores the per-user connection string and always uses the named
                // configuration entry.
                using (var connection = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ToString()))
                {
                    connection.Open();
                    // The transaction wraps a single SELECT and is committed straight after the
                    // read.
                    using (var tran = connection.BeginTransaction())
                    {
                        // The query names the weblogins database explicitly and binds @userID from
                        // the anonymous object as a string.
                        string qstr = @"SELECT ISL_USR_CODE as islUsrCode FROM [weblogins].[dbo].[ISL_LOG] where INT_ID=@userID";
                        // FirstOrDefault gives null when no row matches. The GetType call below
                        // then throws, and the caller gets success=false.
                        var res = connection.Query<SupporterID>(qstr, new { userID = userID }, tran).FirstOrDefault();
                        tran.Commit();
                        CreateResult(res, res.GetType(), ref r);
                    }
                }

            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }


    }
}
