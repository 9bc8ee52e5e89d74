/*
 * Reads licensing data from two system parameter tables, each method using its own short-lived
 * connection.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using Model;

namespace BraroTra.Repository
{
    public class LicenseRepository : BaseRepository
    {
        public LicenseRepository(string sqlConnection) : base(sqlConnection)
        {
        }

        /// <summary>
        /// Returns one License per row of tPA_SysParamInst; an empty table gives an empty sequence.
        /// </summary>
        public IEnumerable<License> GetLicenses()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query = @"select acCode
                                         from tPA_SysParamInst";
                return conn.Query<License>(query);
            }
        }

        public RegUser GetRegUser()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query = @"select acSerialNo, acRegUser
                                              from tPA_SysParamSys";
                // Only the first row is used; with no rows the result is the type's default value.
                return conn.Query<RegUser>(query).FirstOrDefault();
            }
        }
    }
}
