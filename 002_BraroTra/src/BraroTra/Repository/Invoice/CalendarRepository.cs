/*
 * Returns the calendar events changed within a sync window, each with its event type name and,
 * where the animal is found, its sex and name, mapped to CalendarEvent by Dapper.
 */
using Dapper;
using Model.Calendar;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace BraroTra.Repository.Invoice
{
    public class CalendarRepository : BaseRepository
    {
        public CalendarRepository(string sqlConnection) : base(sqlConnection)
        {

        }

        public async Task<IEnumerable<CalendarEvent>> GetCalendarEventsOffline(VetWebApi.Models.SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // The inner join drops events whose anResourceID has no resource row, while the
                // outer join leaves acSex and acAnimalName null for unknown animals. BETWEEN
                // includes both ends, so a change exactly at TimeToSync is returned.
                string GetCalendarEventsSql = @"select C.anQId, C.anID as anEventID, C.acCaption as acEventDescription, C.adStart, C.adFinish, 
                                        C.anResourceID as anEventTypeID, CR.acName as acEventTypeName, C.acSetOfAnimalType,
	                                    RTRIM(C.acAnimal) as acAnimal, C.acMessage, LS.acSex, LS.acName as acAnimalName
                                 from tFA_Calendar C 
	                                  join tFA_SetCalendarResource CR on CR.anResourceID = C.anResourceID 
                                      left outer join tFA_LiveStock LS on LS.acSetOfAnimalType=C.acSetOfAnimalType and LS.acAnimal=C.acAnimal where C.adTimeChg BETWEEN @TimeFromSync AND @TimeToSync";


                // syncTime must expose TimeFromSync and TimeToSync, which Dapper binds by name.
                return await conn.QueryAsync<CalendarEvent>(GetCalendarEventsSql, syncTime);


            }
        }
    }

}
