/*
 * Reads and writes GPS points in tFA_UserTracking through Dapper, and each method opens its own
 * connection from the base class. A point is stored as a geometry in SRID 3857 whose X, Y, Z and M
 * hold longitude, latitude, altitude and accuracy. The insert packs the four values into that
 * shape, and the query unpacks them into same-named UserTracking properties.
 */
using Dapper;
using Model.GPS;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VetWebApi.Models;

namespace BraroTra.Repository.GPS
{
    public class TrackingRepository : BaseRepository
    {

            public TrackingRepository(string sqlConnection) : base(sqlConnection)
            {

            }

            public async Task<IEnumerable<UserTracking>> GetUserTracking(TrackingFilter filter)
            {
            using (SqlConnection conn = GetOpenConnection())
                {
                    StringBuilder sql = new StringBuilder();

                    // An empty @timeFrom or @timeTo widens the window to 00:00 or 23:59:59. When
                    // @onlyGpsProvider is not 'true', acProvider = acProvider keeps any row whose
                    // provider is not NULL. The max(anQId) subquery keeps one row per date and
                    // user: two rows for user 5 at 10:00:00 with ids 40 and 41 leave only 41.
                    sql.Append("SELECT acGeometryTransformed.STX AS [anLongitude],\r\n" +
                               "                                     acGeometryTransformed.STY AS [anLatitude],\r\n " +
                               "                                    acGeometryTransformed.Z AS [anAltitude],\r\n " +
                               "                                    acGeometryTransformed.M AS [anAccuracy],\r\n" +
                               "                                     adDate,\r\n" +
                               "                                     anQId,\r\n" +
                               "                                     anUserIns\r\n" +
                               "                                 FROM tfa_UserTracking\r\n" +
                               "                                 WHERE cast(adDate as date) = cast(@date as date)\r\n" +
                               "                                    and cast(adDate as time)>=case @timeFrom when '' then '00:00' else @timeFrom end\r\n" +
                               "                                    and cast(adDate as time)<=case @timeTo when '' then '23:59:59' else @timeTo end \r\n" +
                               "                                    and acProvider = case @onlyGpsProvider when 'true' then 'g' else acProvider end\r\n" +
                               "\t\t\t\t\t\t\t\t\tand anQId in (select max(anQId) from tFA_UserTracking group by adDate, anUserIns)\r\n" +
                               "                                    and anUserIns IN ");

                // A non-empty acWorkersUserId is bound as the IN operand. A null or empty value
                // falls back to the single id returned by fPA_UserGetCurrentUserId, so only that
                // user's points come back.
                sql.Append(filter.acWorkersUserId != null && filter.acWorkersUserId.Length != 0 ? " @acWorkersUserId" : " ([dbo].[fPA_UserGetCurrentUserId] (  ))");
                
                sql.Append(" ORDER BY adDate ASC");

                    // The filter supplies date, timeFrom, timeTo, onlyGpsProvider and
                    // acWorkersUserId by name.
                    return await conn.QueryAsync<UserTracking>(sql.ToString(), filter);

                }
            
        }


        public bool InsertGPSTracking(UserTracking userTracking)
     {
         bool result = false;
         using (SqlConnection conn = GetOpenConnection())
         {
             using (var transaction = conn.BeginTransaction())
             {
                 // Both geometry columns get the same WKT text built from the four numbers. For
                 // example, longitude 15.5, latitude 46.1, altitude 300 and accuracy 5 give
                 // 'Point(15.5 46.1 300 5)'.
                 string sqlInsertUserTracking = @"INSERT INTO [dbo].[tFA_UserTracking]
                                            ([adDate]
                                             ,[acGeometryOriginal]
                                             ,[acGeometryTransformed]
                                             ,[acProvider])
                                      VALUES
                                            (@adDate
                                            ,(geometry::STGeomFromText('Point(' + CONVERT(VARCHAR(30),@anLongitude ) + ' ' + CONVERT(VARCHAR(30),@anLatitude) +' '+CONVERT(VARCHAR(30),@anAltitude)+' '+CONVERT(VARCHAR(30),@anAccuracy)+')' , 3857))
                                            ,(geometry::STGeomFromText('Point(' + CONVERT(VARCHAR(30),@anLongitude ) + ' ' + CONVERT(VARCHAR(30),@anLatitude) +' '+CONVERT(VARCHAR(30),@anAltitude)+' '+CONVERT(VARCHAR(30),@anAccuracy)+')' , 3857))
                                            ,@provider)";

                 // The transaction must be passed because SqlClient rejects a command that is not
                 // enlisted in the connection's open transaction. If Execute throws, nothing is
                 // committed and the exception leaves the method instead of returning false.
                 conn.Execute(sqlInsertUserTracking, userTracking, transaction);

                 transaction.Commit();
                 result = true;

             }
         }
         return result;

     }
    }

}
