/*
 * Accepts fattening records from the client through six PUT endpoints: arrivals, feedings,
 * weighings, internal transfers, treatments and disposals. Every action follows the same steps. It
 * creates a FatteningRepository on the user's connection string and passes the request body to one
 * Add method; the list endpoints also pass fatteningType. It then copies the method's boolean
 * result and out error text into a ReturnClass. Nothing is awaited, so each repository call
 * finishes before the action's task completes. An exception becomes success false with its
 * message, and every action returns Ok(rc).
 */
using Common;
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using System.Collections.Generic;
using Model.Animals.Fattening;
using BraroTra.Repository.Animal;
using Model;

namespace BraroTra.Controllers
{
    /// <summary>
    /// FatteningController
    /// </summary>
    public class FatteningController : BaseController
    {

        /// <summary>
        /// PutMove
        /// </summary>
        /// <param name="fatteningArrivalWrapper"></param>
        /// <returns></returns>
        [HttpPut, ResponseType(typeof(FatteningArrivalWrapper)), IncludeInApiExplorer, Route("api/fatteningarrival")]
        public async Task<IHttpActionResult> PutMove([FromBody] FatteningArrivalWrapper fatteningArrivalWrapper)
        {
            // ReturnClass carries the outcome, because the HTTP response is Ok on both the success
            // and the failure path.
            ReturnClass rc = new ReturnClass();
            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // AddFatteningArrival receives the whole wrapper in one call. Its out error text
                // is copied to rc.error whatever the boolean result is.
                var result = repository.AddFatteningArrival(fatteningArrivalWrapper, out error);
                rc.success = result;
                // The repository's error text is passed on as is, even when result is true.
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// PutFatteningFeeding
        /// </summary>
        /// <param name="fatteningFeeding"></param>
        /// <param name="fatteningType"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/fatteningfeeding")]
        public async Task<IHttpActionResult> PutFatteningFeeding([FromBody] IEnumerable<FatteningFeeding> fatteningFeeding, string fatteningType)
        {
            // fatteningType is not marked [FromBody], so Web API binds it from the URI query
            // string. The request body holds only the feeding list.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // The whole feeding list and the type go to the repository in one call, and one
                // boolean covers the whole list.
                var result = repository.AddFatteningFeeding(fatteningFeeding, fatteningType, out error);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// PutFatteningWeighing
        /// </summary>
        /// <param name="fatteningWeighinglist"></param>
        /// <param name="fatteningType"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/fatteningweighing")]
        public async Task<IHttpActionResult> PutFatteningWeighing([FromBody] IEnumerable<FatteningGroup> fatteningWeighinglist, string fatteningType)
        {
            // The weighing body is a list of FatteningGroup objects, unlike the FatteningFeeding
            // list of the feeding endpoint.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // As with feeding, one call handles the whole list, and fatteningType again comes
                // from the query string.
                var result = repository.AddFatteningWeighing(fatteningWeighinglist, fatteningType, out error);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// PutFatteningInternalTransfer
        /// </summary>
        /// <param name="fatteningArrival"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/fatteningarrival/transfer")]
        public async Task<IHttpActionResult> PutFatteningInternalTransfer([FromBody] FatteningArrival fatteningArrival)
        {
            // An internal transfer takes a single FatteningArrival, not the wrapper that PutMove
            // uses.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // AddFatteningInternalTransfers takes no fatteningType, unlike the list endpoints.
                var result = repository.AddFatteningInternalTransfers(fatteningArrival, out error);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// PutFatteningTreatment
        /// </summary>
        /// <param name="fatteningTreatmentList"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/fattening/treatment")]
        public async Task<IHttpActionResult> PutFatteningTreatment([FromBody]IEnumerable<FatteningTreatment> fatteningTreatmentList, string fatteningType)
        {
           
            // The treatment list comes from the body and fatteningType from the query string, as
            // in the other list endpoints.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // AddFatteningTreatments receives the full list at once. Its single boolean and
                // error text describe the whole batch.
                var result = repository.AddFatteningTreatments(fatteningTreatmentList, fatteningType, out error);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// PutFatteningDisposal
        /// </summary>
        /// <param name="fatteningDisposelList"></param>
        /// <param name="fatteningType"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/fattening/disposal")]
        public async Task<IHttpActionResult> PutFatteningDisposal([FromBody]IEnumerable<FatteningDisposal> fatteningDisposelList, string fatteningType)
        {
            // The disposal endpoint follows the same steps as treatment, with its list and the
            // fatteningType query value.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new FatteningRepository(GetSqlConnectionStringFromUser());
                // AddFatteningDisposal handles the disposal list in one call, and the result sets
                // success for the whole request.
                var result = repository.AddFatteningDisposal(fatteningDisposelList, fatteningType, out error);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            // Callers must read rc.success and rc.error to detect failure, because the status code
            // stays 200.
            return Ok(rc);
        }
    }

}
