/*
 * Serves item master data to offline clients and writes item changes back through stored
 * procedures. Most read methods follow one pattern: open a connection from the base repository,
 * select rows whose adTimeChg falls inside the caller's sync window, and map them with Dapper. The
 * remaining methods search item stock by name, run the pricing procedure for one item, and post or
 * delete an item. Each method opens and disposes its own connection, so no state is shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using BraroTra.Repository;
using Model.Documents;
using System.Data;
using System.Data.SqlClient;
using Model.Agriculture;
using VetWebApi.Models;

namespace VetWebApi.Repository.Document
{
    public class IdentRepository : BaseRepository
    {
        public IdentRepository(string sqlConnectionString)
            : base(sqlConnectionString)
        {
        }

        public async Task<IEnumerable<Ident>> GetAllIdentsOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // BETWEEN includes both bounds, so a row changed exactly at either bound is
                // returned; rows with an empty item code are skipped.
                string identsSql = @"select anQId, acClassif, acIdent, acSetOfItem, acName, anRTPrice, acSerialNo, acUm, anWarrenty, acVatCode, anVat, acDateDue from tHE_SetItem
                                  where acIdent <> '' AND adTimeChg BETWEEN @timeFromSync AND @timeToSync
                                  order by acIdent";
                // Dapper binds @timeFromSync and @timeToSync from the SyncTime properties of the
                // same names; here timeToSync is used as the caller supplied it and is not
                // refreshed.
                return await conn.QueryAsync<Ident>(identsSql, syncTime);
            }
        }

        public async Task<IEnumerable<Classif>> GetAllClassificationOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // Only categories of type P or O with a non-empty code are returned.
                string classSql = @"SELECT anQId, acUM, acClassif, acName, acSetOfItem 
                                    FROM tHE_SetItemCateg 
                                    WHERE acType in ('P', 'O') AND ACCLASSIF <> '' AND adTimeChg BETWEEN @timeFromSync AND @timeToSync
                                    ORDER BY acClassif
                                ";
                return await conn.QueryAsync<Classif>(classSql, syncTime);
            }
        }

        public async Task<IEnumerable<UnitMeasures>> GetAllUnitMeasures(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                string umSql = @"SELECT anQId, acUM, acName from tHE_SetUM
                                WHERE acUM <> '' AND adTimeChg BETWEEN @timeFromSync AND @timeToSync
                                ORDER BY acUM";

                return await conn.QueryAsync<UnitMeasures>(umSql, syncTime);
            }
        }

        public async Task<IEnumerable<SetItemType>> GetAllItemTypes(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // Sorted by acSetOfItem descending, unlike the other ordered lists here, which
                // sort ascending by their code.
                string itemTypeSql = @"SELECT
		                            [acSetOfItem],
		                            [acType],
		                            [acName],
		                            [anQId]
	                            FROM dbo.tHE_SetItemType 
	                            WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync
	                            ORDER BY acSetOfItem DESC";


                return await conn.QueryAsync<SetItemType>(itemTypeSql, syncTime);
            }
        }

        public async Task<IEnumerable<Model.BookCodedModel.Stock>> GetAllIStockOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // There is no ORDER BY, so stock rows come back in whatever order the server
                // returns them.
                string stockSql = @"select anQId, acWarehouse, acIdent, anStock, anValue from tHE_Stock
                                 where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                return await conn.QueryAsync<Model.BookCodedModel.Stock>(stockSql, syncTime);
            }
        }

        /// <summary>
        /// Finds stock of items whose name contains the given text, although the parameter is
        /// called acIdent. It returns one row per item and warehouse pair, with the warehouse's
        /// acStockInMinus flag alongside the stock.
        /// </summary>
        public async Task<IEnumerable<Model.Agriculture.UsedMaterial>> getSearchIssuedMaterial(string acIdent)
        {

            using (var conn = GetOpenConnection())
            {
                // Inner joins drop items with no stock row and stock in warehouses missing from
                // tHE_SetSubj. An empty search string matches every name; a null one makes the
                // pattern NULL, so no rows come back.
                string sql = @"select anStock,Su.acStockInMinus, I.acIdent, I.acName, I.acUM, 
                                                            I.acClassif, I.acSetOfItem, S.acWarehouse 
                                                    from tHE_SetItem I 
                                                    join tHE_Stock S on S.acIdent = I.acIdent  
                                                    join tHE_SetSubj Su on Su.acSubject = S.acWarehouse 
                                                    where I.acName like '%'+@acIdent+'%'
                                                    order by I.acName, S.acWarehouse";
                return await conn.QueryAsync<Model.Agriculture.UsedMaterial>(sql, new
                {
                    acIdent = acIdent
                });
            }

        }

        /// <summary>
        /// Runs pHe_PriceCalcForItem for one item and returns the five values it reports through
        /// output parameters.
        /// </summary>
        public async Task<PriceCalcForItemResult> getPriceCalcForItemResult(PriceCalcForItem item)
        {
            Model.Documents.PriceCalcForItemResult priceCalcResult = new PriceCalcForItemResult();
            using (var conn = GetOpenConnection())
            {
                string proc = "pHe_PriceCalcForItem";

                // The item's public properties become the input parameters; the fixed inputs below
                // are added on top of them, including the currency EUR.
                var p = new DynamicParameters(item);
                p.Add("cType", "I", DbType.String);
                // Today's local date is passed as a yyyyMMdd string, so the price is computed for
                // the web server's current day.
                p.Add("dgDate", System.DateTime.Now.ToString("yyyyMMdd"));
                p.Add("cgCurrency", "EUR", DbType.String);
                p.Add("cQty", "F", DbType.String);
                p.Add("cIsReport", "F", DbType.String);
                p.Add("cVrniReport", "", DbType.String);
                p.Add("nRokPlacila", -1, DbType.Int16);

                p.Add("nVrniCena", dbType: DbType.Double, direction: ParameterDirection.Output);
                p.Add("nVrniRabat", dbType: DbType.Double, direction: ParameterDirection.Output);
                p.Add("nVrniRabat2", dbType: DbType.Double, direction: ParameterDirection.Output);
                p.Add("nVrniRabat3", dbType: DbType.Double, direction: ParameterDirection.Output);
                p.Add("nVrniCenaMP", dbType: DbType.Double, direction: ParameterDirection.Output);
                // Output parameters are only filled once the procedure has finished, so they are
                // read after this await.
                await conn.ExecuteAsync(proc, p, commandType: CommandType.StoredProcedure);

                // Get<double> throws if the procedure leaves an output NULL, because a double
                // cannot hold null.
                priceCalcResult.nVrniCena = p.Get<double>("nVrniCena");
                priceCalcResult.nVrniRabat = p.Get<double>("nVrniRabat");
                priceCalcResult.nVrniRabat2 = p.Get<double>("nVrniRabat2");
                priceCalcResult.nVrniRabat3 = p.Get<double>("nVrniRabat3");
                priceCalcResult.nVrniCenaMP = p.Get<double>("nVrniCenaMP");

                return priceCalcResult;
            }
        }
        public async Task<IEnumerable<Model.Documents.Warehouse>> GetAllWarehouseOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // Only warehouses with stock management R and active flag T are listed.
                string warehouseSql = @"select anQId, acSubject, acStockInMinus from tHE_SetSubj 
                                 where acStockManage = 'R' and acActive = 'T' and 
                                 adTimeChg BETWEEN @timeFromSync AND @timeToSync 
                                order by acSubject";
                return await conn.QueryAsync<Model.Documents.Warehouse>(warehouseSql, syncTime);
            }
        }

        public async Task<IEnumerable<SetProdSt>> GetAllIProdStOffline(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                string prodStSql = "select acIdent, anNo, acIdentChild, anQty, acUM, anQId, acNote from tHE_SetProdSt where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                // An anonymous object carries the same two bounds that the other methods bind
                // straight from syncTime.
                return await conn.QueryAsync<SetProdSt>(prodStSql, new { timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync });
            }
        }

        /// <summary>
        /// Posts an item through pFA_M_DoPostSetItem with its code, name, classification, item set,
        /// unit and anQId. It runs synchronously and returns true whenever the call does not throw;
        /// procedure errors reach the caller as exceptions.
        /// </summary>
        public bool InsertIdent(Ident ident)
        {
            using (IDbConnection cn = GetOpenConnection())
            {
                string sp = @"pFA_M_DoPostSetItem";
                DynamicParameters p = new DynamicParameters();
                p.Add("acIdent", ident.acIdent, DbType.String);
                p.Add("acName", ident.acName, DbType.String);
                p.Add("acClassif", ident.acClassif, DbType.String);
                p.Add("acSetOfItem", ident.acSetOfItem, DbType.String);
                // The model's acUm property feeds the acUM parameter.
                p.Add("acUM", ident.acUm, DbType.String);
                p.Add("anQId", ident.anQId, DbType.Int32);

                cn.Execute(sp, p, commandType: CommandType.StoredProcedure);
                return true;
            }
        }

        /// <summary>
        /// Removes an item by anQId alone through pFA_M_DoDeleteSetItem; the other Ident fields are
        /// ignored. Returns true unless the call throws.
        /// </summary>
        public bool DeleteIdent(Ident ident)
        {
            using (IDbConnection cn = GetOpenConnection())
            {
                string sp = @"pFA_M_DoDeleteSetItem";
                DynamicParameters p = new DynamicParameters();
                p.Add("anQId", ident.anQId, DbType.Int32);

                cn.Execute(sp, p, commandType: CommandType.StoredProcedure);
                return true;
            }
        }
    }
}
