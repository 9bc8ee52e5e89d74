/*
 * Gives offline clients the database's current sync marker from getDBTS and the deleted objects
 * since a row version they supply. Both answers are wrapped in a ReturnClass, and failures become
 * an error message.
 */
using Common;
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Repository;

namespace BraroTra.Controllers
{
    public class OfflineController : BaseController
    {
        #region Offline  synchronisation

        [HttpPost, ResponseType(typeof(List<DeletedObject>))]
        [IncludeInApiExplorer]
        [Route("api/offline/deleted")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetAllDeletedAnQIdOffline([FromBody] string lastRowVersion)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                OfflineRepository repository = new OfflineRepository(GetSqlConnectionStringFromUser());
                // The marker is read first and then used twice: it goes to GetDeletedAnQIds along
                // with lastRowVersion, and it comes back to the client as the stamp.
                // lastRowVersion arrives as a bare JSON string in the body.
                string syncTime = repository.getDBTS();
                var deletedAnQidModel = repository.GetDeletedAnQIds(lastRowVersion,syncTime);
                CreateResults(deletedAnQidModel, deletedAnQidModel.GetType(), ref rc,null, null, syncTime);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }        


        [HttpPost, ResponseType(typeof(List<DeletedObject>))]
        [IncludeInApiExplorer]
        [Route("api/offline/dbts")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetDTBS()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                OfflineRepository repository = new OfflineRepository(GetSqlConnectionStringFromUser());
                string syncTime = repository.getDBTS();
                // The marker is both the payload and the stamp argument. If getDBTS returns null,
                // syncTime.GetType() throws and the catch reports it.
                CreateResult(syncTime, syncTime.GetType(), ref rc, syncTime);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        #endregion

    }
}
