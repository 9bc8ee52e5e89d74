/*
 * Stores calf and reproduction records through stored procedures, each inside its own transaction
 * that is committed only when the procedure reports no error. The error text goes back to the
 * caller through an out parameter. A false result means the transaction was left uncommitted, so
 * disposing it rolls the work back.
 */
using System;
using System.Data;
using Dapper;
using BraroTra.Repository;
using Model.Animals;
using VetWebApi.Models;

namespace VetWebApi.Repository.Invoice
{
   public class LivestockReproductionRepository : BaseRepository
    {
        public LivestockReproductionRepository(string sqlConnection)
            : base(sqlConnection)
        {
        }

        public bool InsertLivestockCalf(LivestockCalf calf, out string cError)
        {
            cError = ""; 
             
            using (IDbConnection cn = GetOpenConnection())
            {
                using (var transaction = cn.BeginTransaction())
                {
                    string sp = @"pFA_M_AddLiveStockReprodCalf";
                    // The base helper builds the parameters from the calf; they must include the
                    // acError and acStatus outputs read below.
                    DynamicParameters p = SetBasicOutputParametersForSqlProcedure(calf);

                    cn.Query(sp, p, commandType: CommandType.StoredProcedure, transaction: transaction);
                   
                    
                    cError = p.Get<string>("acError");
                    string acStatus = p.Get<string>("acStatus");
                    // Success is judged by the error text alone: a null or empty acError commits.
                    if (String.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;
                    }
                }

            }
            return false;
        }

        public bool AddOrUpdateReproduction(Reproduction reproduction, out string cError)
        {
            cError = "";
           
            using (IDbConnection cn = GetOpenConnection())
            {
                using (var transaction = cn.BeginTransaction())
                {
                    string sp = @"pFA_M_insertLiveStockReprod";
                    DynamicParameters p = new DynamicParameters(reproduction);

                    p.Add("acStatus", dbType: DbType.String, direction: ParameterDirection.Output, size: 1);
                    // acStatus holds one character and acError up to 1000 characters.
                    p.Add("acError", dbType: DbType.String, direction: ParameterDirection.Output, size: 1000);

                    cn.Query(sp, p, commandType: CommandType.StoredProcedure, transaction: transaction);
                    string acStatus = p.Get<string>("acStatus");
                    cError = p.Get<string>("acError");
                    // Both conditions are needed, status T and no error text; otherwise the method
                    // falls through to false without committing.
                    if(acStatus == "T" && String.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;
                    }
                    
                }

            }
            return false;
        }

    }
}
