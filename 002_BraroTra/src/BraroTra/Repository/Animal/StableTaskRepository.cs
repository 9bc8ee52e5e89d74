/*
 * Writes one material row or one work row for a record identified by acGmid. Each write runs
 * inside its own transaction on a new open connection. It first computes the next line number for
 * that acGmid, then passes the model's properties plus fixed extra parameters to a stored
 * procedure. It commits only when the procedure's acError output comes back empty. The bool result
 * and cError tell the caller which way it went.
 */
using Dapper;
using Model.StableTask;
using System.Data.SqlClient;
using System.Linq;

namespace BraroTra.Repository.Animal
{
    public class StableTaskRepository : BaseRepository
    {
        public StableTaskRepository(string sqlConnection)
        : base(sqlConnection)
        {
        }

        /// <summary>
        /// Returns true and an empty cError on success; on failure returns false and cError holds
        /// the procedure's message.
        /// </summary>
        public bool InsertStableTaskMaterial(StableTaskMaterial_Temp stableTask, out string cError)
        {
            cError = "";
            using (SqlConnection conn = this.GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    // The updlock and holdlock hints keep the range locked until the transaction
                    // ends, so two concurrent inserts for the same acGmid cannot get the same
                    // number. For example, existing anNo 1, 2 and 5 give 6, and no rows give 0 + 1
                    // = 1.
                    string xSql = "select isNull (MAX (anNo),0) + 1 from tFA_GmidActivityMaterial with (updlock, holdlock) where acGmid = @acGmid";
                    int xanNo = conn.Query<int>(xSql, new { acGmid = stableTask.acGmid }, tran, true).FirstOrDefault();
                    // The model's public properties become named parameters, and the Add calls
                    // below append the values the procedure also expects.
                    DynamicParameters xParam = new DynamicParameters(stableTask);
                    xParam.Add("anNo", xanNo, System.Data.DbType.Int32);
                    xParam.Add("acIdent_old", "", System.Data.DbType.String);
                    xParam.Add("acKEy", "", System.Data.DbType.String);
                    xParam.Add("IsInsert", 'T', System.Data.DbType.String, size: 1);
                    xParam.Add("doUpdateStock", 'T', System.Data.DbType.String);
                    // Output parameters need an explicit size so the provider can hold the
                    // returned text; the procedure's message must fit in 1000 characters.
                    xParam.Add("acStatus", null, System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 50);
                    xParam.Add("acError", null, System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 1000);
                    //ejecucion de store procedure
                    conn.Query("pFA_DoPostGmidActivityMaterial", xParam, tran, commandType: System.Data.CommandType.StoredProcedure);
                    //variables que pueden devolver valor
                    cError = xParam.Get<string>("@acError");
                    //si hay error va para atras
                    if (string.IsNullOrEmpty(cError))
                    {
                        // Only this path commits; when acError is set, leaving the using block
                        // disposes the uncommitted transaction, which rolls back the number lookup
                        // and whatever the procedure wrote.
                        tran.Commit();
                        return
                           true;
                    }
                    else
                    {
                        return
                          false;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as the material insert, but targets the work table and procedure.
        /// </summary>
        public bool InsertStableTaskResource(StableTaskResource stableTaskResource, out string cError)
        {
            cError = "";
            using (SqlConnection conn = this.GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    // Numbering is per acGmid and separate from the material table, so each table
                    // has its own sequence.
                    string xSql = "select isNull (MAX (anNo),0) + 1 from tFA_GmidActivityWork with (updlock, holdlock) where acGmid = @acGmid";
                    int xanNo = conn.Query<int>(xSql, new { acGmid = stableTaskResource.acGmid }, tran, true).FirstOrDefault();
                    DynamicParameters xParam = new DynamicParameters(stableTaskResource);
                    xParam.Add("anNo", xanNo, System.Data.DbType.Int32);

                    xParam.Add("acOperation_old", "", System.Data.DbType.String);
                    xParam.Add("acFAType", 'O', System.Data.DbType.String, size: 1);
                    // The end date is sent as the start date, so the posted work spans a single
                    // point in time.
                    xParam.Add("adDateEnd", stableTaskResource.adDateStart, System.Data.DbType.String);
                    xParam.Add("acKEy", "", System.Data.DbType.String);
                    xParam.Add("anKeyNo", null, System.Data.DbType.Int32);
                    xParam.Add("IsInsert", 'T', System.Data.DbType.String, size: 1);
                    xParam.Add("acStatus", null, System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 50);
                    xParam.Add("acError", null, System.Data.DbType.String, direction: System.Data.ParameterDirection.Output, size: 1000);
                    //ejecucion de store procedure
                    conn.Query("pFA_DoPostGmidActivityWork", xParam, tran, commandType: System.Data.CommandType.StoredProcedure);
                    //variables que pueden devolver valor
                    cError = xParam.Get<string>("@acError");
                    //si hay error va para atras
                    if (string.IsNullOrEmpty(cError))
                    {
                        // As in the material insert, commit happens only on an empty error;
                        // otherwise the using block rolls the work back.
                        tran.Commit();
                        return
                           true;
                    }
                    else
                    {
                        return
                          false;
                    }
                }
            }
        }
    }
}
