/*
 * Serves POST api/authorization by building an AuthorizationRepository on the connection string
 * from the base controller's GetSqlConnectionStringFromUser. It replaces the request's timeToSync
 * with the repository's getDBTimeString value and loads the authorizations for that window. It
 * then hands them to CreateResults along with that same time.
 */
using BraroTra.Repository.Invoice;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Controllers;
using VetWebApi.Models;

namespace BraroTra.Controllers
{
    public class AuthorizationController : BaseController
    {
        /// <summary>
        /// Returns the user's authorizations changed within the sync time window
        /// </summary>
        /// <param name="syncTime">Sync time window</param>
        [HttpPost]
        [ResponseType(typeof(System.Collections.Generic.List<Model.Authorization>))]
        [IncludeInApiExplorer]
        [Route("api/authorization")]
        public async Task<IHttpActionResult> GetUserAuthorizations([FromBody] SyncTime syncTime)
        {
            Model.ReturnClass rc = new Model.ReturnClass();
            try
            {
                AuthorizationRepository authorizationRepository = new AuthorizationRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = authorizationRepository.getDBTimeString();
                var authorizations = await authorizationRepository.GetUserAuthorizations(syncTime);
                CreateResults(authorizations, authorizations.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                // Failures appear only in the body and the status stays 200. A missing request
                // body leaves syncTime null, so the first access throws and ends up here too.
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }
    }
}
