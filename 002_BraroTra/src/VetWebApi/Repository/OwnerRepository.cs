/*
 * Reads subject rows from tHE_SetSubj and company system parameters changed within a sync window,
 * and writes or deletes subjects and holdings through stored procedures. Each call opens and
 * disposes its own connection. The write methods return true once the procedure finishes and let
 * any database exception propagate.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using Model.Geometry;
using Model.People;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using VetWebApi.Models;

namespace VetWebApi.Repository
{
    public class OwnerRepository : BaseRepository
    {
        public OwnerRepository(String sqlConnection) : base(sqlConnection)
        {
        }

        public async Task<IEnumerable<Owner>> GetAllOwnersOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // Dapper maps each selected column onto the Owner property with the same name, and
                // silently ignores any column that has no matching property.
                var query = @" select anQId, acSupplier, acSubject, acAddress, acName2, acWarehouseCapacityUM, anWarehouseCapacity, acStockInMinus, acPost, acPhone, acName3, acCountry, acRegNo, acCode, acVATCodePrefix, acActivityCode, acWarehouse,acActive,acBuyer,acStockManage, acPriceRate
                                  from tHE_SetSubj
                                  WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync AND acSubject <> ''";
                // Awaiting inside the using block keeps the connection open until the query
                // completes. Rows with an empty acSubject are excluded, and BETWEEN includes both
                // ends of the window.
                return await conn.QueryAsync<Owner>(query, new { timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync });

            }
            
        }
        public Company GetCompanyOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                var query = @" SELECT acOurCompany, acCompanyPrtTextA, acCompanyPrtTextB, acPrimCurrency FROM dbo.tPA_SysParam
                                  WHERE  adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                // Returns null when the system parameters were not changed within the window.
                return conn.Query<Company>(query, new { timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync }).FirstOrDefault();
            }
        }

        /// <summary>
        /// Sends thirteen owner fields to pFA_M_DoPostSetSubj. cError is always set to an empty
        /// string, and failures surface as exceptions instead.
        /// </summary>
        public bool insertSubject(Owner subject, out string cError)
        {
            cError = "";
            using (var conn = GetOpenConnection())
            {
                var insertSubjectProcedure = @"pFA_M_DoPostSetSubj";
                var param = new DynamicParameters();
                param.Add("@anQId", subject.anQId);
                param.Add("@acSubject", subject.acSubject);
                param.Add("@acName2", subject.acName2);
                param.Add("@acName3", subject.acName3);
                param.Add("@acAddress", subject.acAddress);
                param.Add("@acPost", subject.acPost);
                param.Add("@acCountry", subject.acCountry);
                param.Add("@acSupplier", subject.acSupplier);
                param.Add("@acVeterinarian", subject.acVeterinarian);
                param.Add("@acBuyer", subject.acBuyer);
                param.Add("@acWarehouse", subject.acWarehouse);
                param.Add("@acStockManage", subject.acStockManage);
                param.Add("@acStockInMinus", subject.acStockInMinus);
                conn.Query(insertSubjectProcedure, param, commandType: System.Data.CommandType.StoredProcedure);
                return true;
            }
        }

        public bool insertHolding(Owner subject, out string cError)
        {
            cError = "";
            using (var conn = GetOpenConnection())
            {
                var insertHoldingProcedure = @"pFA_M_DoPostGmid";
                var param = new DynamicParameters();
                param.Add("@anQIdSubject", subject.anQId);
                param.Add("@acSubject", subject.acSubject);
                param.Add("@acName3", subject.acName3);
                param.Add("@acAddress", subject.acAddress);
                param.Add("@acPost", subject.acPost);
                param.Add("@acCountry", subject.acCountry);
                param.Add("@acActive", subject.acActive);
                conn.Query(insertHoldingProcedure, param, commandType: System.Data.CommandType.StoredProcedure);
                return true;
            }
        }

        /// <summary>
        /// Passes only anQId, typed as Int32, to the delete procedure; the affected-row count from
        /// Execute is discarded.
        /// </summary>
        public bool DeleteHolding(Gmid gmid)
        {
            using (var conn = GetOpenConnection())
            {
                var deleteHoldingProcedure = @"pFA_M_DoDeleteGmid";
                var param = new DynamicParameters();
                param.Add("anQId", gmid.anQId, System.Data.DbType.Int32);
                conn.Execute(deleteHoldingProcedure, param, commandType: System.Data.CommandType.StoredProcedure);
                return true;
            }
        }
        /// <summary>
        /// Deletes through pFA_M_DoDeleteSetSubj with anQId typed as Int32, and returns true or
        /// throws.
        /// </summary>
        public bool DeleteSubject(Owner owner)
        {
            using (var conn = GetOpenConnection())
            {
                var deleteSubjectProcedure = @"pFA_M_DoDeleteSetSubj";
                var param = new DynamicParameters();
                param.Add("anQId", owner.anQId, System.Data.DbType.Int32);
                conn.Execute(deleteSubjectProcedure, param, commandType: System.Data.CommandType.StoredProcedure);
                return true;
            }
        }
    }
}
