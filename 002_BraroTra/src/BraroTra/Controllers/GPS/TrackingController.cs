/*
 * Exposes GPS tracking over HTTP: a POST reads tracking records matching a filter and a PUT stores
 * one tracking record. Both build a TrackingRepository from the caller's connection string and
 * wrap the outcome in a ReturnClass sent with Ok, so failures come back as success false with the
 * exception message rather than as an HTTP error status.
 */
using Dapper;
using BraroTra.Repository;
using BraroTra.Repository.GPS;
using Model;
using Model.GPS;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using VetWebApi.Attributes;
using System.Web.Http.Description;

namespace BraroTra.Controllers.GPS
{
    public class TrackingController : BaseController
    {
        [HttpPost]
        [ResponseType(typeof(List<UserTracking>))]
        [IncludeInApiExplorer]
        [Route("api/tracking")]
        public async Task<IHttpActionResult> GetTracking([FromBody] TrackingFilter filter)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                TrackingRepository trackingRepository = new TrackingRepository(GetSqlConnectionStringFromUser());
                var tracking = await trackingRepository.GetUserTracking(filter);
                // CreateResults is given the runtime type of the returned collection to fill rc.
                CreateResults(tracking, tracking.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/tracking")]
        public async Task<IHttpActionResult> PutUserTrackings([FromBody] UserTracking userTracking)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                TrackingRepository trackingRepository = new TrackingRepository(GetSqlConnectionStringFromUser());
                // success mirrors the Boolean returned by InsertGPSTracking; this call is not
                // awaited, so it runs synchronously inside the async action.
                rc.success = trackingRepository.InsertGPSTracking(userTracking);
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
