/*
 * Looks up, in a shared host database, which databases a user is assigned to and the IP of the
 * host server that holds them. Both methods run on a connection and optional transaction that the
 * caller opens and owns.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace VetWebApi.Repository
{
    public class LoginRepository : BaseRepository
    {
        public LoginRepository ()
	    {
	    }

        public IEnumerable<DatabaseUser> GetUsersFromDBWithLicense(string username, SqlConnection conn, SqlTransaction trans = null)
        {
            var query = @"SELECT DatabaseId as dbid,acDatabase as name,d.anHostServerID,anBuildNo
                                          FROM [Hermes].[dbo].[_Host_Db_Users] u join [Hermes].[dbo]._Host_Databases d on u.DatabaseId=d.ID
                                          where acUserId=@username";
            // ToList materializes the rows here, so the query finishes inside the caller's
            // transaction.
            return conn.Query<DatabaseUser>(query, new { username }, transaction: trans).ToList();
            
        }

        public string getServerHostIp(int hostId, SqlConnection conn, SqlTransaction trans = null)
        {
            string query = @"select acHostIP from [Hermes].[dbo]._Host_server 
                            where ID=@hostId";
            // First throws if no host server has that id, rather than returning null.
            return conn.Query<string>(query, new { hostId }, transaction: trans).First();
        }
    }
}
