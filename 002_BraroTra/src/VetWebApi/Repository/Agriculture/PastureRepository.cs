using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using BraroTra.Repository;
using Model.Agriculture;
using Model.Pasture;

namespace VetWebApi.Repository.Agriculture
{
    public class PastureRepository : BaseRepository
    {
        public PastureRepository(string sqlConnection)
            : base(sqlConnection)
        {
        }

        /// <summary>
        /// The fields of pasture anNoPasture: its acFieldList, whose items are separated by "\r",
        /// one crop area each.
        /// </summary>
        public IEnumerable<CycleCA> GetSelectedPastureCA(string anNoPasture)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                string sql = SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.getPasture);
                var pasture = conn.Query(sql).FirstOrDefault(p => Convert.ToString(p.anNo) == anNoPasture);
                string acFieldList = pasture == null ? null : (string)pasture.acFieldList;
                return (acFieldList ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(acField => new CycleCA { acField = acField.Trim() }).ToList();
            }
        }

        /// <summary>
        /// Posts a pasture work item through pFA_DoPostPasture inside one transaction. It commits
        /// only when the procedure reports no error; otherwise it returns false with cError set.
        /// </summary>
        public bool InsertPastureWorkItem(PastureModel pasture, out string cError)
        {
            cError = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (var transaction = conn.BeginTransaction())
                {
                    string sp = SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.addPasture);
                    DynamicParameters p = SetBasicOutputParametersForSqlProcedure(pasture);

                    conn.Query(sp, p, transaction, commandType: CommandType.StoredProcedure);

                    cError = p.Get<string>("acError");
                    if (String.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;
                    }
                    return false;
                }
            }
        }
    }
}
