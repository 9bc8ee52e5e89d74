/*
 * Offers the same two lookups as LoginRepository, but lists databases on the connected server
 * instead of reading stored assignments.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace VetWebApi.Repository
{
    public class PrivateLoginRepository : BaseRepository
    {
        public PrivateLoginRepository()
        {
        }

        public IEnumerable<DatabaseUser> GetUsersFromDBWithLicense(string username, SqlConnection conn, SqlTransaction trans = null)
        {
            // A database qualifies when the login has access to it, it is not a system or
            // report-server database, and it contains a dbo.tPA_SysParamSys table.
            var query = @"SELECT name,dbid
FROM sys.sysdatabases 
WHERE HAS_DBACCESS(name) = 1 and [name] NOT IN ('master', 'tempdb', 'model', 'msdb','reportserver','reportservertempdb')  
AND OBJECT_ID(QUOTENAME(name) + '.[dbo].[tPA_SysParamSys]', 'U') IS NOT NULL ";
            return conn.Query<DatabaseUser>(query, new { username }, transaction: trans).ToList();

        }

        public string getServerHostIp(int hostId, SqlConnection conn, SqlTransaction trans = null)
        {
            string query = @"select acHostIP from [Hermes].[dbo]._Host_server 
                            where ID=@hostId";
            // First throws when no host server row has that id.
            return conn.Query<string>(query, new { hostId }, transaction: trans).First();
        }
    }
}
