/*
 * Collects anQid values recorded in the _deleted companion of each tracked table between two row
 * versions, and prunes change-tracking rows that every registered user has already synced. Each
 * tracked table T has companions T_action, T_deleted and T_inserted, and each action row's
 * sequence orders the changes. The constructor builds the per-table query list once.
 * GetDeletedAnQids then registers any tracked table missing from tpa_change_tracking_table, runs
 * all queries in one batch, and reads one result set per table in list order.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using Model.Offline;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace VetWebApi.Repository
{
    public class OfflineRepository : BaseRepository
    {
        /// <summary>
        /// Per-table entries whose queries GetDeletedAnQIds runs and whose id lists it fills; their
        /// order here is the order of result sets in the batch.
        /// </summary>
        List<DeletedObject> listForDeleted = new List<DeletedObject>();
        public OfflineRepository(String sqlConnection) : base(sqlConnection)
        {
           
 // The list must be filled before GetValuesStatementForTableCheck and GetMultiSelectQueryString
 // run, since both index or iterate it.
 listForDeleted = getDeletedObjectsList();
        }
        /// <summary>
        /// Builds one entry for each of the 27 names below. For tFA_Herd the query is "select anQid
        /// from tFA_Herd_action a join tFA_Herd_deleted d on a.id=d.action_id where", followed by
        /// rowVersionCheck.
        /// </summary>
        public List<DeletedObject> getDeletedObjectsList()
        {
            List<String> tables = new List<string> {
                "tHE_MoveItem",
                "tfa_livestock",
            "tfa_livestockhealth",
            "the_move",
            "the_setitem",
            "the_setsubj",
            "tFA_Calendar",
            "tFA_LiveStockWeighIn",
            "tFA_GMID",
            "tFA_LiveStockReprod",

            "tFA_LiveStockHealthMedical",
            "tHF_WOExItem",
            "tHF_WOExItemResourcesMaterial",
            "tHF_WOExItemResources",
            "tHF_WOExItemResourcesCA",
            "tHF_WOEx",
            "tHF_LinkWoExItemResWoExItemRes",
            "tHF_ResourceGroup",
            "tFA_AnimalGroupsFilter",
            "tFA_Field",
            "tFA_FieldCA",
            "tFA_FieldDetail",
            "tFA_LinkFieldCA",
            "tFA_FD_Meal",
            "tFA_FD_MealItem",
            "tFA_Herd" ,
"tFA_LiveStockTaskWorkers"
            };
            List<DeletedObject> retObHelperList = new List<DeletedObject>();
            foreach (string tablename in tables)
            {
                // rowVersionCheck is a static field, so it is already set when the constructor
                // calls this method. The window parameters stay unbound until the batch runs.
                retObHelperList.Add(new DeletedObject(tablename, null, "select anQid from " + tablename + "_action a join " + tablename + "_deleted d on a.id=d.action_id where " + rowVersionCheck, tablename));
            }
            return retObHelperList;
        }

        /// <summary>
        /// Finds tracked names not yet in tpa_change_tracking_table with an EXCEPT against a VALUES
        /// list of all of them, then registers each missing one. Once every name is present,
        /// repeated calls add nothing.
        /// </summary>
        private void CreateTableIfNotExists(SqlConnection conn)
        {
            var getQuery = @"select * from ( " + GetValuesStatementForTableCheck() + @")v (name)
                                            except
                                        select distinct actable_name from tpa_change_tracking_table";
            var list = conn.Query<string>(getQuery).ToList();
            foreach (var name in list)
            {
                TrackNewTable(name, conn);
                CreateAdditionalTables(name, conn);
            }

        }

        /// <summary>
        /// Prunes every tracked table in one transaction. If any delete fails, the exception
        /// escapes before Commit, and disposing the transaction rolls back all the tables. The list
        /// is rebuilt here rather than read from the field.
        /// </summary>
        public void DeleteOldDataFromAllTrackingTables()
        {
            using (var conn = GetOpenConnection())
            {
                using (var trans = conn.BeginTransaction())
                {
                    List<DeletedObject> deletedObject = getDeletedObjectsList();
                    foreach (var deletedObj in deletedObject)
                    {
                        DeleteOldDataFromTrackingTable(deletedObj.pantheonTableName, conn, trans);
                    }
                    trans.Commit();
                }
            }
        }

        private void DeleteOldDataFromTrackingTable(string tableName,SqlConnection conn,SqlTransaction trans)
        {
            // The cutoff is the smallest abLastRowVersionSync in tFA_M_UserRegistry, so only
            // changes that every registered user has synced past are removed. Rows in _deleted and
            // _inserted are deleted first because they are found through a join to _action;
            // deleting _action first would leave them unmatched and kept.
            string deleteFromDeleted = @"delete d from " + tableName + @"_action a
                                               join " + tableName + @"_deleted d on a.id = d.action_id
                                               where a.sequence <= (select MIN(abLastRowVersionSync) from dbo.tFA_M_UserRegistry) ";
            string deleteFromInserted = @"delete i from " + tableName + @"_action a
                                                join " + tableName + @"_inserted i on a.id = i.action_id
                                                where a.sequence <= (select MIN(abLastRowVersionSync) from dbo.tFA_M_UserRegistry) ";
            string deleteFromAction = @"delete  a from " + tableName + @"_action a
                                             where a.sequence <= (select MIN(abLastRowVersionSync) from dbo.tFA_M_UserRegistry) ";
            try
            {
                // The three statements reach the server as one batch inside the caller's
                // transaction.
                conn.Query(deleteFromDeleted + deleteFromInserted + deleteFromAction, null,trans);
            }
            catch (Exception ex)
            {
                throw new Exception("When trying to delete old data from tracking tables",ex);
            }
        }

        /// <summary>
        /// Runs the change-tracking create procedure with the current database id from
        /// fpa_database_id. Any failure is rethrown wrapped with a fixed message.
        /// </summary>
        private void CreateAdditionalTables(string tableName, SqlConnection conn)
        {
            var createQuery = @"ppa_change_tracking_create";
            var getDBQuery = @"select [dbo].[fpa_database_id](NULL,NULL)";
            try
            {
                int id = conn.Query<int>(getDBQuery).First();
                DynamicParameters param = new DynamicParameters();
                param.Add("p_database_id", id);
                conn.Query(createQuery,param, commandType: System.Data.CommandType.StoredProcedure);
            }
            catch (Exception ex)
            {
                throw new Exception("When trying to insert new change track table to sql", ex);
            }

        }

        private void TrackNewTable(string tableName, SqlConnection conn)
        {
            var insertTrackingTableQuery = @"ppa_change_tracking_table_save";
            conn.Query(insertTrackingTableQuery, new { actable_name = tableName, acschema_name = "dbo" }, commandType: System.Data.CommandType.StoredProcedure);
        }


        /// <summary>
        /// Turns the list into a SQL VALUES row list, so names A and B give "values('A'),('B')". It
        /// indexes the first entry and therefore needs a non-empty list.
        /// </summary>
        private string GetValuesStatementForTableCheck()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"values('").Append(listForDeleted[0].pantheonTableName).Append(@"')");
            for (int i = 1; i < listForDeleted.Count; i++)
            {
                sb.Append(",('").Append(listForDeleted[i].pantheonTableName).Append(@"')");
            }
            return sb.ToString();
        }

        /// <summary>
        /// An empty or "0" lastRowVersion returns the list without touching the database. Otherwise
        /// both strings must convert to bigint on the server. The returned objects belong to this
        /// instance's own list, so the ids written here stay on them afterwards.
        /// </summary>
        public IEnumerable<DeletedObject> GetDeletedAnQIds(string lastRowVersion, string newRowVersion)
        {
            List<DeletedObject> returnObj = listForDeleted;
            if (lastRowVersion == "" || lastRowVersion == "0")
            {
                return returnObj;
            }
            else
            {
                using (var conn = GetOpenConnection())
                {
                    CreateTableIfNotExists(conn);
                    var getQuery = GetMultiSelectQueryString();
                    using (var result = conn.QueryMultiple(getQuery, new { lastRowVersion, newRowVersion }))
                    {
                        try
                        {
                            // Result sets arrive in the order the queries were appended, so the
                            // nth Read belongs to the nth entry. Reordering either loop would pair
                            // tables with the wrong ids.
                            foreach (var item in returnObj)
                            {
                                item.deletedAnQids = result.Read<Int32>(true).ToList();
                            }
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }
                }

            }
            return returnObj;
        }

        /// <summary>
        /// Joins every entry's query with spaces into one batch, and all statements share the two
        /// row-version parameters.
        /// </summary>
        private string GetMultiSelectQueryString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DeletedObject obj in listForDeleted)
            {
                sb.Append(obj.query).Append(" ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Registers a table for change tracking; the TrackChangeTable properties actable_name and
        /// acschema_name bind the insert. The LEFT JOIN with IS NULL inserts only when that table
        /// and schema pair is absent, so a repeated call adds no duplicate. Returns true or throws
        /// a wrapped exception.
        /// </summary>
        public bool CreateTrackChangeSQLTables(TrackChangeTable trackChangeTable, SqlConnection conn)
        {
            var insertTrackingTableQuery = @"INSERT INTO [dbo].[tpa_change_tracking_table](
                         actable_name
                        , acschema_name
                        )
                        SELECT
                         insert_values.table_name
                        , insert_values.schema_name
                        FROM
                         (
                         SELECT
                         @actable_name AS table_name
                         , @acschema_name AS schema_name
                         ) insert_values
                         LEFT JOIN [dbo].[tpa_change_tracking_table] existing ON (insert_values.table_name = existing.actable_name AND insert_values.schema_name = existing.acschema_name)
                        WHERE
                         existing.actable_name IS NULL";
            var createQuery = @"ppa_change_tracking_create";
            var getDBQuery = @"select [dbo].[fpa_database_id](NULL,NULL)";
            try
            {
                int id = conn.Query<int>(getDBQuery).First();
                conn.Execute(insertTrackingTableQuery, trackChangeTable);
                DynamicParameters param = new DynamicParameters();
                param.Add("p_database_id", id);
                conn.Query(createQuery, param, commandType: System.Data.CommandType.StoredProcedure);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception("When trying to insert new change track table to sql", ex);

            }

        }

        /// <summary>
        /// Selects type-4 actions after lastRowVersion, up to and including newRowVersion. Each
        /// string is cast to bigint and then to varbinary(8) for comparison with sequence, so
        /// "1000" becomes 0x00000000000003E8.
        /// </summary>
        static string rowVersionCheck = "a.sequence >CAST(CAST(@lastRowVersion AS bigint) as varbinary(8)) and a.sequence <= CAST(CAST(@newRowVersion AS bigint) as varbinary(8)) and a.type=4";
    }
}
