/*
 * Exposes calendar events to the client. A POST returns events for offline sync, stamped with the
 * database time that is read before the query. A PUT saves one event through the stored procedure
 * pFA_M_saveCalendar. Both actions report success and error inside a ReturnClass returned with Ok,
 * so a failure does not change the HTTP status.
 */
using Common;
using System;
using System.Timers;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using Model;
using Model.Calendar;
using VetWebApi.Models;
using VetWebApi.Repository.Invoice;
using BraroTra.Repository.Invoice;

namespace BraroTra.Controllers
{
    /// <summary>
    /// CalendarController
    /// </summary>
    public class CalendarController : BaseController
    {
        /// <summary>
        /// GetOffline
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(List<CalendarEvent>)), IncludeInApiExplorer, Route("api/calendarevent/offline")]
        public async Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();

            try
            {
                var repository = new CalendarRepository(GetSqlConnectionStringFromUser());
                // The timestamp is taken before GetCalendarEventsOffline runs, and the same
                // SyncTime object, now carrying it, is handed to the query.
                syncTime.timeToSync = repository.getDBTimeString();

                var result = await repository.GetCalendarEventsOffline(syncTime);

                // CreateResults receives the event list, two null arguments and the sync time that
                // is sent back to the client.
                CreateResults(result, result.GetType(), ref rc, null,null, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// SaveCalendarEvent
        /// </summary>
        /// <param name="saveCalendar"></param>
        /// <returns></returns>
        [HttpPut, ResponseType(typeof(SaveCalendar)), IncludeInApiExplorer, Route("api/calendar")]
        public async Task<IHttpActionResult> SaveCalendarEvent([FromBody] SaveCalendar saveCalendar)
        {
            ReturnClass rc = new ReturnClass();

            try
            {
                string sp = "pFA_M_saveCalendar";
                string error = "";
                string procId = "";
                bool result = false;
                // Cuts the millisecond part from both times before they reach the procedure, so
                // 10:15:30.457 becomes 10:15:30.000. If either date is null, .Value throws, and
                // the catch block reports the error.
                saveCalendar.adStart = saveCalendar.adStart.Value.AddMilliseconds(-saveCalendar.adStart.Value.Millisecond);
                saveCalendar.adFinish = saveCalendar.adFinish.Value.AddMilliseconds(-saveCalendar.adFinish.Value.Millisecond);


                // The save runs through LivestockRepository, even though this is a calendar
                // endpoint.
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // GenericProceduredCall takes the whole SaveCalendar object and the procedure
                // name. Its boolean result and its out error text become rc.success and rc.error.
                result = repository.GenericProceduredCall(saveCalendar, sp, out error, out procId);
                rc.success = result;
                rc.error = error;
            }
            catch (Exception e)
            {
                // Exceptions from the date trimming or the procedure call end here as success
                // false with the exception message.
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }
    }

}
