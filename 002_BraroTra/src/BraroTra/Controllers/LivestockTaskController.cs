/*
 * Syncs livestock tasks with the client. Two POST endpoints return tasks and task workers for
 * offline use, and each stamps SyncTime with the database time read before the query. A PUT
 * inserts a task together with its workers. All three actions use LivestockRepository and return a
 * ReturnClass through Ok, with exceptions turned into success false and the exception message.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Models;
using VetWebApi.Repository.Invoice;
using Model;
using Model.Animals;

namespace BraroTra.Controllers
{
    /// <summary>
    /// LivestockTaskController
    /// </summary>
    public class LivestockTaskController : BaseController
    {
        /// <summary>
        /// GetOfflineLivestockTask
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(List<LivestockTask>)), IncludeInApiExplorer, Route("api/livestocktask")]
        public async Task<IHttpActionResult> GetOfflineLivestockTask([FromBody] SyncTime syncTime)
        {
            // The ReturnClass is created before the try block, so the catch block can record the
            // error on it.
            ReturnClass returnClass = new ReturnClass();

            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The database time is stored in syncTime first, so the query receives it and
                // CreateResults returns the same value.
                syncTime.timeToSync = repository.getDBTimeString();

                // The repository result is used directly, without await, and its runtime type is
                // passed on to CreateResults.
                var result = repository.GetOfflineLivestockTask(syncTime);
                // The two nulls fill the CreateResults arguments that are not needed for a plain
                // list, and the sync time goes last.
                CreateResults(result, result.GetType(), ref returnClass, null, null, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);
        }



        /// <summary>
        /// GetOfflineLivestockTaskWorkers
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(List<Model.Animals.tasks.LivestockTaskWorker>)), IncludeInApiExplorer, Route("api/livestocktask/workers")]
        public async Task<IHttpActionResult> GetOfflineLivestockTaskWorkers([FromBody] SyncTime syncTime)
        {
            ReturnClass returnClass = new ReturnClass();

            try
            {
                // Workers are read through the same repository type and in the same order as
                // tasks: stamp the time, then query.
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString();

                // GetOfflineLivestockTaskWorkers receives the SyncTime that carries the fresh
                // database time.
                var result = repository.GetOfflineLivestockTaskWorkers(syncTime);
                CreateResults(result, result.GetType(), ref returnClass, null, null, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);
        }
        /// <summary>
        /// InsertLivestockTask
        /// </summary>
        /// <param name="livestockTask"></param>
        /// <returns></returns>
        [HttpPut, ResponseType(typeof(LivestockTaskWithWorkers)), IncludeInApiExplorer, Route("api/insertlivestocktask")]
        public async Task<IHttpActionResult> InsertLivestockTask([FromBody] LivestockTaskWithWorkers livestockTask)
        {
            // For the insert, returnClass is changed only in the catch block.
            ReturnClass returnClass = new ReturnClass();

            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The insert's outcome is known only through exceptions, because its return value
                // is not used. Without an exception, rc.success keeps ReturnClass's initial value.
                repository.InsertLivestockTask( livestockTask);
            }
            catch (Exception e)
            {
                // Any failure in creating the repository or in the insert ends here as success
                // false with the exception message.
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            // The client gets Ok in both cases and must check returnClass.success.
            return Ok(returnClass);
        }


    }


}
