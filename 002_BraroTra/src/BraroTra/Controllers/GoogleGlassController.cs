/*
 * Provides one GET endpoint that returns every fertilization plan fertilizer row as
 * FertilizationPlanItem objects, wrapped in a ReturnClass.
 */
using Common;
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;

namespace BraroTra.Controllers
{
    /// <summary>
    /// GoogleGlassController
    /// </summary>
    public class GoogleGlassController : BaseController
    {
        /// <summary>
        /// GetFertPlanFertilizer
        /// </summary>
        /// <returns></returns>
        [HttpGet, ResponseType(typeof(List<FertilizationPlanItem>)), IncludeInApiExplorer, Route("api/googleglass/fertplan")]
        public async Task<IHttpActionResult> GetFertPlanFertilizer()
        {
            // Errors are reported through this ReturnClass rather than through the HTTP status.
            ReturnClass rc = new ReturnClass();
            try
            {
                var repository = new BaseRepository(GetSqlConnectionStringFromUser());
                // The query has no WHERE clause and gets null for its parameters, so it returns
                // the whole of tFA_FertPlanFertilizer. It runs through the synchronous
                // GenericSelect.
                var result = repository.GenericSelect<FertilizationPlanItem>("select anSeqNo, acCA, anPlanNo, acCycleID, acFertilizer, adDateUse, anQtyFertilizer, acUMFertilizer from tFA_FertPlanFertilizer", null);
                // No sync time applies here, so the last three CreateResults arguments are null.
                CreateResults(result, result.GetType(), ref rc, null, null, null);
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
