/*
 * Reads planning rows changed within a sync window from the worker-plan tables, and writes an
 * uploaded daily task with its child rows back through stored procedures. Each method opens its
 * own connection through the base class and disposes it before returning. Dapper's buffered Query
 * loads all rows first, so the returned sequences stay usable after the connection is closed.
 * Insert posts the parent row and then each child list inside one transaction, committing only
 * when every procedure reports success.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using Model.Manifacturing;
using VetWebApi.Models;

namespace BraroTra.Repository
{
    public class DailyTaskRepository : BaseRepository
    {
        public DailyTaskRepository(string sqlConnection) : base(sqlConnection)
        {
        }

        public IEnumerable<WorkerItemMaterial> GetWorkerItemMaterial(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query ="select anQId,acPlanLocalId,acTask,anDone,anPlan,acUM,acMaterial,acMaterialName,acNote,acWarehousePlan,acWarehouseDone,anWorkerItemQID from tFA_PLN_WorkerItemMaterial WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return conn.Query<WorkerItemMaterial>(query, syncTime);
            }
        }

        public IEnumerable<DailyTask> GetDailyWorkerPlan(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                var query =
                    "select anQid,acWorker,acPlanStatus,acPlanLocalID from tFA_PLN_Worker WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return conn.Query<DailyTask>(query, syncTime);
            }
        }

        public IEnumerable<WorkerItemCA> GetWorkerItemCAs(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query =
                    "select acWOKey,acCA,anWONo,acField,anArea,anShareAffected,anQid,anWorkerItemQId from  tFA_PLN_WorkerItemCAs WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return conn.Query<WorkerItemCA>(query, syncTime);
            }
        }

        public IEnumerable<WorkerItemMainResource> GetWorkerItemMainResource(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query =
                    "select anQid, acPlanLocalID, acTask,anNoTask,anPlan,acNote, anWorkerItemQID,acResourceKey,acResourceName from tFA_PLN_WorkerItemMainResource WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return conn.Query<WorkerItemMainResource>(query, syncTime);
            }
        }

        /// <summary>
        /// Secondary resources share the main-resource type, but this query selects no anNoTask or
        /// anPlan, so those members keep their default values in each returned item.
        /// </summary>
        public IEnumerable<WorkerItemMainResource> GetWorkerItemSecondaryResources(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var query =
                    "select anQid, acPlanLocalID, acTask,acNote, anWorkerItemQID,acResourceKey,acResourceName from tFA_PLN_WorkerItemSecRes WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return conn.Query<WorkerItemMainResource>(query, syncTime);
            }
        }

        /// <summary>
        /// Joins each work item to its plan header by acPlanLocalID and keeps only plans whose
        /// worker matches the one the database functions resolve from the current user, so two
        /// users syncing the same window get different rows.
        /// </summary>
        public IEnumerable<DailyTask> GetDailyTasks(SyncTime syncTime)
        {
            using (SqlConnection conn =GetOpenConnection())
            {
                var query =
                    @"select	WI.anQid,WI.acWo,WI.anNo,WI.acTask,WI.acWorker ,WI.adStartDate ,WI.adStartHour ,WI.adFinishHour ,WI.acPlanLocalID ,acCostDrv ,acCultivationArea,acCA ,anCalculatedArea,WI.anAssignedArea,anWorkerQId,acCAList,adStartHourR ,adFinishHourR ,WI.acPlanType ,acConfirmed from tFA_PLN_WorkerItem WI
								 join tFA_PLN_Worker W on W.acPlanLocalID=WI.acPlanLocalID
                                 WHERE WI.adTimeChg BETWEEN @timeFromSync AND @timeToSync AND W.acWorker=dbo.fHR_GetWorkerFromUserId([dbo].[fPA_UserGetCurrentUserId]())";
                return conn.Query<DailyTask>(query, syncTime);
            }
        }

        /// <summary>
        /// Returns true only after the parent row and every child row were accepted and the
        /// transaction committed. On the first rejection it returns false, with acError and
        /// acStatus holding that call's outputs, and disposing the uncommitted transaction rolls
        /// back everything written before it.
        /// </summary>
        public bool Insert(DailyTaskUpload dailyTask, out string acError)
        {
            acError = "";
            var acStatus="F";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    // Child rows are posted only if the parent procedure succeeded; otherwise
                    // acError and acStatus come from the parent call.
                    if (InsertDailyTask(dailyTask, out acError, out acStatus, conn, trans))
                    {
                        // A null list is skipped, and an empty one posts nothing; the lists are
                        // processed in order: materials, main resources, secondary resources, then
                        // cultivation areas.
                        if (dailyTask.materialList != null)
                        {
                            foreach (WorkerItemMaterial material in dailyTask.materialList)
                            {
                                var rawProc = "pFA_PLN_DoPostPlanWorkerItemMaterial";
                                // Each child is linked to the parent through the anQId and
                                // acPlanLocalID carried in the upload, replacing whatever values
                                // the child itself held.
                                material.anWorkerItemQID = dailyTask.anQId;
                                material.acPlanLocalID = dailyTask.acPlanLocalID;
                                var itemParams = SetBasicOutputParametersForSqlProcedure(material);

                                // Runs inside the shared transaction; the procedure's outputs are
                                // read back from the same parameter object after execution.
                                conn.Query(rawProc, itemParams, trans, true, null, CommandType.StoredProcedure);
                                acError = itemParams.Get<string>("@acError");
                                acStatus = itemParams.Get<string>("@acStatus");
                                // For example, a call returning status "F" with an empty error, or
                                // status "T" with any message, counts as a failure and stops the
                                // whole upload.
                                if (!string.IsNullOrEmpty(acError) || acStatus != "T")
                                {
                                    return false;
                                }
                            }
                        }

                        if (dailyTask.mainResourceList != null)
                        {
                            foreach (var workerItemResource in dailyTask.mainResourceList)
                            {
                                var rawProc = "pFA_PLN_DoPostPlanWorkerItemMainResource";
                                workerItemResource.anWorkerItemQID = dailyTask.anQId;
                                workerItemResource.acPlanLocalID = dailyTask.acPlanLocalID;
                                var itemParms = SetBasicOutputParametersForSqlProcedure(workerItemResource);

                                conn.Query(rawProc, itemParms, trans, true, null, CommandType.StoredProcedure);
                                acError = itemParms.Get<string>("@acError");
                                acStatus = itemParms.Get<string>("@acStatus");
                                if (!string.IsNullOrEmpty(acError) || acStatus != "T")
                                {
                                    return false;
                                }
                            }
                        }

                        if (dailyTask.secResourceList != null)
                        {
                            foreach (var workerItemResource in dailyTask.secResourceList)
                            {
                                var rawProc = "pFA_PLN_DoPostPlanWorkerItemSecRes";
                                workerItemResource.anWorkerItemQID = dailyTask.anQId;
                                workerItemResource.acPlanLocalID = dailyTask.acPlanLocalID;
                                var itemParms = SetBasicOutputParametersForSqlProcedure(workerItemResource);

                                conn.Query(rawProc, itemParms, trans, true, null, CommandType.StoredProcedure);
                                acError = itemParms.Get<string>("@acError");
                                acStatus = itemParms.Get<string>("@acStatus");
                                if (!string.IsNullOrEmpty(acError) || acStatus != "T")
                                {
                                    return false;
                                }
                            }
                        }
                        // Cultivation-area rows receive only the parent key; their acPlanLocalID
                        // is left as uploaded.
                        if (dailyTask.workerItemCAs != null)
                        {
                            foreach (var workerItemCA in dailyTask.workerItemCAs)
                            {
                                var rawProc = "pFA_PLN_DoPostPlanWorkerItemCAs";
                                //adding the missing workeritem we just inserted -- not passed in JSON to avoid conn lost problem longer to passtrough
                                workerItemCA.anWorkerItemQId = dailyTask.anQId;
                                var itemParms = SetBasicOutputParametersForSqlProcedure(workerItemCA);

                                conn.Query(rawProc, itemParms, trans, true, null, CommandType.StoredProcedure);
                                acError = itemParms.Get<string>("@acError");
                                acStatus = itemParms.Get<string>("@acStatus");
                                if (!string.IsNullOrEmpty(acError) || acStatus != "T")
                                {
                                    return false;
                                }
                            }
                        }
                        //All inserts or updates were successful
                        trans.Commit();
                        return true;
                    }
                    //Main post failed no sense to continiue
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts the parent row, passing every public property of dailyTask as an input parameter
        /// plus two outputs: an error text of up to 4000 characters and a one-character status.
        /// Success means a null or empty error and a status of exactly "T".
        /// </summary>
        private static bool InsertDailyTask(DailyTaskUpload dailyTask, out string acError, out string acStatus, SqlConnection conn, SqlTransaction trans)
        {
            var rawProc = "pFA_PLN_DoPostPlanWorkerItem";
            var rawParms = new DynamicParameters(dailyTask);
            rawParms.Add("@acError", null, DbType.String, ParameterDirection.Output, 4000);
            rawParms.Add("@acStatus", null, DbType.String, ParameterDirection.Output, 1);

            // Executes with the caller's transaction, so a later child failure also undoes this
            // row.
            conn.Query(rawProc, rawParms, trans, true, null, CommandType.StoredProcedure);
            acError = rawParms.Get<string>("@acError");
            acStatus = rawParms.Get<string>("@acStatus");
            if (string.IsNullOrEmpty(acError) && acStatus == "T")
            {
                return true;
            }
            return false;
        }
    }
}
