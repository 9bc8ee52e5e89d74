/*
 * Serves two POST endpoints that return book-coded data for offline sync: the book-coded records
 * and their wine variant. Each action creates a BookcodedRepository on the caller's connection
 * string. It then writes the database's current time string into the incoming SyncTime before it
 * runs the query, and passes the result and that time to CreateResult to fill a ReturnClass.
 * Exceptions are caught into the same ReturnClass, so the action answers with Ok(rc) whether the
 * call succeeded or not.
 */
using Common;
using BraroTra.Repository;
using Model;
using Model.BookCodedModel;
using Model.BookCodedWine;
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Models;

namespace BraroTra.Controllers
{
    /// <summary>
    /// BookCodedController
    /// </summary>
    public class BookCodedController : BaseController
    {
        /// <summary>
        /// GetOffline
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(BookCoded)), IncludeInApiExplorer, Route("api/bookcoded/offline")]
        public async Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                var repository = new BookcodedRepository(GetSqlConnectionStringFromUser());
                // The sync mark comes from the database and is read before the query runs. It is
                // returned to the client through CreateResult. If the body is missing, syncTime is
                // null, this line throws, and the catch block reports the failure.
                syncTime.timeToSync = repository.getDBTimeString();
                var result = await repository.GetBookCodedOffline(syncTime);
                // CreateResult receives the runtime type of the result along with the timestamp
                // that was just set.
                CreateResult(result, result.GetType(), ref rc, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                // Only the exception message is passed back, and success false marks the failure
                // while the HTTP status stays 200.
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }


        /// <summary>
        /// GetOfflineBookcodedWine
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(BookCodedWine)), IncludeInApiExplorer, Route("api/bookcoded/wine/offline"), Stopwatch]
        public async Task<IHttpActionResult> GetOfflineBookcodedWine([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                var repository = new BookcodedRepository(GetSqlConnectionStringFromUser());
                // The wine endpoint follows the same order: stamp the database time first, then
                // query with that SyncTime.
                syncTime.timeToSync = repository.getDBTimeString();
                var result = await repository.GetBookCodedWineOffline(syncTime);
                CreateResult(result, result.GetType(), ref rc, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }
    }
}
