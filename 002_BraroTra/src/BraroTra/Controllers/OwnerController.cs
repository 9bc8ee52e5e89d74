/*
 * Supplies owner and company data for offline sync. Each action stamps the posted SyncTime with
 * the database time before reading through OwnerRepository, then returns that stamp along with the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Model;
using Model.People;
using VetWebApi.Attributes;
using VetWebApi.Models;
using VetWebApi.Repository;

namespace BraroTra.Controllers
{
    public class OwnerController : BaseController
    {
        [HttpPost, ResponseType(typeof(List<Owner>))]
        [IncludeInApiExplorer]
        [Route("api/owner/offline")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                OwnerRepository repository = new OwnerRepository(GetSqlConnectionStringFromUser());
                // This overwrites the client's timeToSync. A missing body makes syncTime null, so
                // this line throws into the catch.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var owners = await repository.GetAllOwnersOffline(syncTime);

                // Owners go through CreateResults as a list, with the stamp in the last position.
                CreateResults(owners, owners.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        [HttpPost, ResponseType(typeof(Company))]
        [IncludeInApiExplorer]
        [Route("api/owner/company/offline")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineCompany([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                OwnerRepository repository = new OwnerRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                // This call is synchronous and returns a single Company, or null when it did not
                // change within the window.
                var company = repository.GetCompanyOffline(syncTime);
                // typeof(Company) is passed instead of company.GetType(), so a null company still
                // reaches CreateResult rather than throwing a NullReferenceException.
                CreateResult(company, typeof(Company), ref rc, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }
    }
}
