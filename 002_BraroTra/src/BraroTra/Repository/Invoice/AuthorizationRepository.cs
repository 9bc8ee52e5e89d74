/*
 * Loads the FARMING functions that the current database user may read, joining function settings
 * to that user's acquired permissions. Dapper maps each row to Model.Authorization.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;


namespace BraroTra.Repository.Invoice
{
        public class AuthorizationRepository : BaseRepository
    {
            public AuthorizationRepository(string sqlConnection) : base(sqlConnection)
            {

            }

            public async Task<IEnumerable<Model.Authorization>> GetUserAuthorizations(VetWebApi.Models.SyncTime syncTime)
            {
          
                using (SqlConnection conn = GetOpenConnection())
                {

                    // The user is resolved inside the database by fPA_UserGetCurrentUserId, not
                    // taken from the caller. The WHERE test on UA.anUserId drops functions with no
                    // matching permission row, and only rows with anPermissionSelect = 1 remain.
                    string GetAuthorizationsSql = @"select SAF.acFuncAbove, SAF.acFunction, SAF.anQId, SAF.acName,SAF.acLicences,UA.anUserId,UA.anDaysForCha,UA.anPermissionSelect,UA.anPermissionUpdate,UA.anPermissionDelete,UA.adTimeChg from tpa_setauthofunc SAF
                                left join vpa_authorization_user_acquired_security UA on SAF.acFunction=UA.acFunction
                                where UA.anUserId=(select dbo.fPA_UserGetCurrentUserId()) and SAF.acFunction like 'FARMING%' and anPermissionSelect=1";

                    return await conn.QueryAsync<Model.Authorization>(GetAuthorizationsSql, syncTime);

                }

            }
          }
}
