/*
 * Reads and writes documents (tHE_Move headers and tHE_MoveItem lines) for offline mobile sync
 * through Dapper, on connections opened by BaseRepository. Each sync read first sets
 * syncTime.timeToSync from the database clock on the same connection, then selects rows whose
 * adTimeChg lies in the inclusive window from timeFromSync to that time, so the caller can hand
 * timeToSync back as the next starting point. Writing goes the other way: Insert opens a
 * transaction, copies the posted document into session temporary tables, runs
 * pFA_TranDocumentFromMobile and commits only when the procedure reports no error.
 * GetDocumentSettings derives the last document number for two fixed document types.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using Model.Documents;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using VetWebApi.Models;

namespace VetWebApi.Repository.Document
{
    public class DocumentRepository : BaseRepository
    {
        public DocumentRepository(String sqlConnection) : base(sqlConnection)
        {

        }

        /// <summary>
        /// The database's serial number from tPA_SysParamSys, as stored; the serialNo given is
        /// returned when the table has no row.
        /// </summary>
        public string GetSerialNo(string serialNo)
        {
            using (var conn = GetOpenConnection())
            {
                return conn.Query<string>("SELECT acSerialNo FROM tPA_SysParamSys").FirstOrDefault() ?? serialNo;
            }
        }

		/// <summary>
		/// Returns document headers for a sync. acDocType is matched in reverse, because the
		/// parameter must contain the row's type: a request value of 3500,1700 returns rows of type
		/// 3500 and of type 1700, and a single type still matches itself.
		/// </summary>
		public IEnumerable<Move> GetDocuments(SyncTime syncTime, string acDocType, int limitDays)
        {
            using (var conn = GetOpenConnection())
            {
                // The database time is taken before the query, on the same connection, so the
                // upper bound and the value given back to the caller are the same instant; rows
                // changed after it fall into the next window.
                syncTime.timeToSync = getDBTimeString(conn);
                // limitDays counts back from the current date and time, so with the default 90 a
                // document dated 91 days ago is skipped even if it changed inside the window.
                // BETWEEN includes both ends, so a row whose adTimeChg equals either bound is
                // included, and rows come highest acKey first.
                return conn.Query<Move>(@"select * from tHE_Move 
                                where @acDocType like '%'+acDocType+'%' and adDate >= DATEADD(day,-(@limitDays), GETDATE()) and adTimeChg BETWEEN @timeFromSync AND @timeToSync 
                                order by acKey desc", new { acDocType, timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync, limitDays });
            }
        }

        /// <summary>
        /// Returns item lines under the same header filters as GetDocuments, with the extra rule
        /// that the item row must also have changed within the window; an item edited while its
        /// header was not is left out.
        /// </summary>
        public IEnumerable<MoveItem> GetMoveItemsForDocument(SyncTime syncTime, string acDocType, int limitDays)
        {
            using (var conn = GetOpenConnection())
            {
                syncTime.timeToSync = getDBTimeString(conn);
                var sql = @"select MI.* from the_moveitem MI 
                                      join the_move M on M.acKey=MI.acKey 
                                      where 
                                      @acDocType like '%'+M.acDocType+'%' and M.adDate >= DATEADD(day,-(@limitDays), GETDATE()) 
                                      and MI.adTimeChg BETWEEN @timeFromSync AND @timeToSync 
                                      and M.adTimeChg BETWEEN @timeFromSync AND @timeToSync
                                      order by M.acKey desc";
                return conn.Query<MoveItem>(sql, new { acDocType, timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync, limitDays });
            }
        }

        public bool Insert(Move move, out String cError, bool isUnicode = false)
        {
            // cError is assigned up front because an out parameter must be set on every normal
            // return path.
            cError = "";
            using (var conn = GetOpenConnection())
            {
                using (var trans = conn.BeginTransaction())
                { 
                    // insertIntoTempTable either returns true or throws, so a false result comes
                    // from the procedure's error.
                    if (insertIntoTempTable(move, conn, trans, isUnicode))
                    {
                        var storedProc = "pFA_TranDocumentFromMobile";
                        var output = new DynamicParameters();
                        // Size 4000 caps the length of the message read back from the output
                        // parameter.
                        output.Add("@cError", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);
                        // The buffered result set is discarded; only the output parameter is used.
                        conn.Query(storedProc, output, trans, true, commandType: CommandType.StoredProcedure);
                        cError = output.Get<string>("@cError");
                        // When cError is set, the method falls through without Commit, and
                        // disposing the transaction at the end of the using block rolls back the
                        // temporary rows and anything the procedure wrote.
                        if (String.IsNullOrEmpty(cError))
                        {
                            trans.Commit();
                            return true;
                        }
                    }
                }
            }
            // Reached when the procedure returned an error, with cError holding its text for the
            // caller.
            return false;
        }

        /// <summary>
        /// Builds numbering settings for document types 3500 (anQId 1) and 1700 (anQId 2). Each
        /// half unions the real tHE_Move rows (sort 0) with one synthetic key for the current year
        /// (sort 1), keeps only keys whose first two characters match the current two-digit year,
        /// and takes the top row by sort and then by key descending. A real key therefore wins when
        /// one exists; otherwise the synthetic row yields anLastDocumentNumber 0.
        /// </summary>
        internal IEnumerable<DocumentSettings> GetDocumentSettings()
        {
            using (var conn = GetOpenConnection())
            {
                // Keys are read as two year digits, four type characters and a counter starting at
                // position 7. substring(acKey,7,8) of YY35000000123 gives 0000123, which casts to
                // 123, and the synthetic YY35000000000 gives 0. The year test prefixes 20 to the
                // first two characters and compares the result with YEAR(GETDATE()), so keys from
                // earlier years are ignored.
                var sql = @"select * from (
                    SELECT top 1 1 as anQId,acKey, m.acDocType, YEAR(GETDATE())%100 as anCurrentYear, cast(substring(acKey,7,8) as int) as anLastDocumentNumber, dt.acIssuer
                    from (SELECT acKey, acDocType, 0 AS sort from the_move
                    UNION ALL SELECT CAST(YEAR(GETDATE())%100 AS VARCHAR(2))+'35000000000', '3500', 1) m
                    LEFT JOIN tPA_SetDocType dt ON dt.acDocType=m.acDocType
                    where m.acDocType='3500' and '20'+SUBSTRING(acKey,1,2)=year(GETDATE())
                    order by Sort, acKey DESC) a

                    union all

                    select * from (
                    SELECT top 1 2 as anQId,acKey, m.acDocType, YEAR(GETDATE())%100 as anCurrentYear, cast(substring(acKey,7,8) as int) as anLastDocumentNumber, dt.acIssuer
                    from (SELECT acKey, acDocType, 0 AS sort from the_move
                    UNION ALL SELECT CAST(YEAR(GETDATE())%100 AS VARCHAR(2))+'17000000000', '1700', 1) m
                    LEFT JOIN tPA_SetDocType dt ON dt.acDocType=m.acDocType
                    where m.acDocType='1700' and '20'+SUBSTRING(acKey,1,2)=year(GETDATE())
                    order by Sort, acKey DESC) b
                    ";
                // acIssuer comes from a LEFT JOIN on tPA_SetDocType, so it is null when the type
                // has no row there; at most two rows are returned.
                return conn.Query<DocumentSettings>(sql);
            }
        }

		/// <summary>
		/// Returns vFA_Param rows changed within the sync window, after setting timeToSync from the
		/// database clock as GetDocuments does.
		/// </summary>
		public IEnumerable<TfaParameters> GetTfaParameters(SyncTime syncTime)
		{
			using (var conn = GetOpenConnection())
			{
                syncTime.timeToSync = getDBTimeString(conn);
                // Dapper maps each selected column onto the TfaParameters property with the same
                // name, and columns with no matching property are skipped.
                return conn.Query<TfaParameters>(@"SELECT acActiveWorker, 
																anQId, acIdentWinePressingMash, acSetOfItemOilExternalTasks,
                                                                acSetOfItemWineExternalTasks, acSetOfItemKind, acSetOfItemCattle,
                                                                acSetOfItemMedical, acSetOfItemPig, acSetOfItemFertilizer, acSetOfItemFFS, 
                                                                acSetOfItemSeed,acSetOfItemLStockActivities, acSetOfItemSapling, acSetOfItemAgroActivities, acAgroDocType_IntMoveIN,
                                                                acAgroDocType_IntMoveOUT, acAgroDocType_IntWork, acIdentCowMilk, acSetOfItemLStockActivities,
                                                                acLStockDocType_IntWork, acIdent_Milking, acSetOfItemSmallCattle, acIdentSheepMilk, acIdentGoatMilk,
                                                                acClassifCattle, acClassifSheep, acClassifGoat, acGmidDocType_MatUsed, acGmidDocType_MatProduced,
                                                                acGmidDocType_IntWork, acSetOfItemGmidActivities, acIsFA, acAgroDocType_WO, acDocType_FadnRepost, 
                                                                acFadnRepostDocType, acAutoPostDocType_IssDoc, acAutoPostDocType_RecvDoc, acAutoPostDocType_POS,
                                                                acAutoPostDocType_CashReg, acAutoPostDocType_Duty, acAutoPostDocType_MatConsum,
                                                                acAutoPostDocType_RateDiff, acAutoPostDocType_Slry, acAutoPostDocType_Trvl,
                                                                acFadnRepostContraAcct, acSetOfItemEquine, acClassifHorse, acClassifDonkey, 
                                                                acClassifEquineOther, acAnimalDeprecGrp, acClassifAnimal, acDocType_LiveStockDeprec,
                                                                acCroRegImport_FilePath, acCroRegImport_Provider, acCroRegImport_Password, 
                                                                acCroRegImport_ConnectionString, acUseFixedAssetsForAnimals, acClassifCrop, acClassifFruit,
                                                                acClassifGrape, acClassifWine, acSetOfItemNutrition, acCostDrvClassifAnimal, acVetServiceHealth,
                                                                acVetServiceReprod, acSetOfItemMeal, acVATCodeMeal, 
                                                                acUMMeal, acNutriClassif, acNutriClassif2, acLandRent, acFDNWOArt,
                                                                acFDNDocumentFeeding, acCostDrvClassifAgroCycle, acCostDrvClassifFieldCA, 
                                                                 acClassifWineBottled, acClassifWineMust, acClassifWineMustConc, acClassifWineMustRect, 
                                                                acClassifWineMustBottled, acPestMonLastUserName, acPestMonLastPassword, acIsShowAnimalOwnership, acMilkingWarehouse,
                                                                acAgroClimLastUserName, acAgroClimLastPassword, acMilkDiaryLastTab, acAnimalGroupDistribution, acFuelClassifPri, 
                                                                 acSetOfItemPoultry, acMilkControlType, acSetOfItemWineActivities, acVolosUsername, acVolosPassword, CRP_acDocTypeExternalServices, 
                                                                CRP_acExternalServicesVAT, CRP_acAgroMFDocType_MainWO, CRP_acAgroMFDocType_SubWO, acClassifGrass, acClassifGrassGenSor, acClassifGrapeGenSor, 
                                                                acClassifCropGenSor, acClassifFruitGenSor, GRS_acDocTypeExternalServices, GRS_acExternalServicesVAT, 
                                                                GRS_acAgroMFDocType_MainWO, GRS_acAgroMFDocType_SubWO, GRS_acCostDrvClassifAgroCycle, CRP_acClassifTask, GRS_acClassifTask, acClassifOlive,
                                                                acClassifOliveOil, acClassifOliveOilBottled, acAllowCollectivePostings, acSetOfItemOliveOilActivities, acIdentOilPressing, acIdentOilCleaning,
                                                                acIdentOilFiltering, acIdentAddingOilMaterial, acIdentOilRacking, acIdentOilBlending, acIdentOilBottling, acIdentGrapePressing, acIdentWineCleaning,
                                                                acIdentWineFiltering, acIdentWineAddingEnzymes, acIdentWineAddingYeast, acIdentWineCondensing, acIdentWineAcidityAdj, acIdentWineChaptalizarion, acIdentWineRacking,
                                                                acIdentWineBottling, acIdentWineBlending, acIdentWineTartrateStabilization, acIdentWineSulfering, acIdentWineRiddling, acIdentWineDisgorging, acIdentWineLabeling, 
                                                                acFUELClassifPri, acFUELWarehouse, acFUELTask, acFUELDocType1, acFUELDocType2, acFUELDocType3, acAgroItUsername, acAgroItPassword, acCostDrvClassifField, acFUELWarehouseForProduction,
                                                                acSetOfItemEquine, acFUELDocType4, acMedicineDefaultWarehouse, acEggProductionWarehouse, anEggProductionXLIdent, anEggProductionMIdent, anEggProductionLIdent, anEggProductionSIdent, 
                                                                acEggProductionPackedEggsItemType, acEggProductionTypeOfPicking, anEggProductionUnsortedIdent,acFuelPartListArticle, acSetOfItemPoultry, acSetOfItemGmidActivities, acMilkingWarehouse, acVetServiceHealth, acSetOfItemMeal, acFDNWOArt, 
                                                                acLiveStockTaskInsemination, acLiveStockTaskPregnancyCheck, acLiveStockTaskDryOff, acLiveStockTaskBirth, acLiveStockTaskEcoliTreatment, acLiveStockTaskDehermetization, acLivestockTaskDocType 
                                                            FROM dbo.vFA_Param 
                                                            WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync ", new { timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync });

			}
		}
        /// <summary>
        /// Creates four session temporary tables, #tHE_Move, #tHE_MoveItem, #tHE_MoveCash and
        /// #tHE_MoveItemSerialNo, inside the caller's transaction, and fills the first two from the
        /// posted document; the cash and serial-number tables are left empty here. The # prefix
        /// makes each table private to this connection's session, so posts on other connections do
        /// not see each other's rows. Any SQL error propagates to Insert and then to the controller
        /// action.
        /// </summary>
        private bool insertIntoTempTable(Move move, SqlConnection conn, SqlTransaction trans, bool isUnicode = false)
        {
            // The column types set the sizes that posted values must fit: acKey char(13),
            // acDocType char(4), acIdent char(16), acName varchar(80), and quantities
            // decimal(19,6).
            var queryForCreatingTempTables = @"CREATE TABLE [dbo].[#tHE_Move](                 
                                                          [acKey] [char](13) NOT NULL,
                                                          [acDocType] [char](4)  NULL,
                                                          [adDate] [smalldatetime] NULL,
                                                          [acReceiver] [char](30)  NULL,
                                                          [acPrsn3] [char](30)  NULL,
                                                          [acPayMethod] [char](3)  NULL,
                                                          [acDept] [char](30)  NULL,
                                                          [adDateVAT] [smalldatetime] NULL,
                                                          [anForPay] [money] NOT NULL,
                                                          [anVAT] [money] NOT NULL,
                                                          [anValue] [money] NOT NULL,
                                                          [anClerk] int NULL,
                                                          [acIssuer] [char] (30) NULL,
                                                          [acZIK] [char] (100) NULL,
                                                          [acJIR] [char] (100) NULL,
                                                          [anFiscalNumber] [int]  NULL,
                                                          [acWorkPlace] [char] (100) NULL,
                                                          [acFiscalDevice] [char] (100) NULL,
                                                          [adTimePrint] [datetime] NULL) 
                                
                                          CREATE TABLE [dbo].[#tHE_MoveItem](
                                                          [acKey] [char](13)  NOT NULL,
                                                          [anNo] [int] NOT NULL,
                                                          [acLnkKey] [char](13) NULL,
                                                          [anLnkNo] [int] NULL,
                                                          [acIdent] [char](16)  NULL,
                                                          [acName] [varchar](80)  NULL,
                                                          [anQty] [decimal](19, 6) NOT NULL,
                                                          [acUM] [char](3)  NULL,
                                                          [anPrice] [float] NOT NULL,
                                                          [anRebate] [float] NOT NULL,            
                                                          [acVATCode] [char](2) NULL)
                                        
                                          CREATE TABLE [dbo].[#tHE_MoveCash](     
                                                          [acKey] [char](13)  NOT NULL,
                                                          [anNo] [int] NOT NULL,
                                                          [acPayMethod] [char](3) NULL,
                                                          [anAmount] [money] NULL)

	                                   CREATE TABLE  [dbo].[#tHE_MoveItemSerialNo](
	                                                   [acKey] [char](13)  NOT NULL,
	                                                   [anNo] [int] NOT NULL,
	                                                   [acType] [char](1)  NOT NULL,
	                                                   [acSerialNo] [varchar](100) NOT NULL,
	                                                   [acIdent] [char](16)  NULL,
	                                                   [anQty] [decimal](19, 6) NOT NULL,
	                                                   [adDateDue] [smalldatetime] NOT NULL)";
            // Only the CREATE TABLE text goes through replaceTextForUnicode; the INSERT statements
            // below are used unchanged in either case.
            if (isUnicode)
            {
                queryForCreatingTempTables = replaceTextForUnicode(queryForCreatingTempTables);
            }
            // The tables must exist before the inserts, and the command must carry the transaction
            // because SqlClient rejects commands on a connection with a pending transaction that
            // is not attached to them.
            conn.Query(queryForCreatingTempTables, null, trans);
            // Parameters are bound by name from the MoveItem object, so each @name needs a
            // matching property.
            var queryForMoveItemInsert = @"INSERT INTO [dbo].[#tHE_MoveItem]
                                                     ([acKey],                           
                                                      [anNo],
                                                      [acLnkKey],                           
                                                      [anLnkNo],
                                                      [acIdent],
                                                      [acName],
                                                      [anQty],
                                                      [acUM],
                                                      [anPrice],
                                                      [anRebate],
                                                      [acVATCode])
                                               VALUES
                                                     (@acKey
                                                     , @anNo
                                                     , @acLnkKey
                                                     , @anLnkNo
                                                     , @acIdent
                                                     , @acName
                                                     , @anQty
                                                     , @acUM
                                                     , @anPrice
                                                     , @anRebate
                                                     , @acVATCode)";

            // anClerk is not taken from the posted Move: it is filled on the server from
            // dbo.fPA_UserGetCurrentUserId(), whatever the Move carries.
            var queryForMoveInsert = @"INSERT INTO [dbo].[#tHE_Move]
                                                     (   [acKey] 
                                                        ,[acDocType] 
                                                        ,[adDate]
                                                        ,[acReceiver]
                                                        ,[acPrsn3]
                                                        ,[acPayMethod] 
                                                        ,[acDept] 
                                                        ,[adDateVAT]
                                                        ,[anForPay]
                                                        ,[anVAT] 
                                                        ,[anValue] 
                                                        ,[anClerk] 
                                                        ,[acIssuer] 
                                                        ,[acZIK] 
                                                        ,[acJIR] 
                                                        ,[acWorkPlace]
                                                        ,[anFiscalNumber]
                                                        ,[acFiscalDevice]
                                                        ,[adTimePrint] 
                                                        )
                                               VALUES
                                                     ( @acKey
                                                     , @acDocType
                                                     , @adDate
                                                     , @acReceiver
                                                     , @acPrsn3
                                                     , @acPayMethod 
                                                     , @acDept
                                                     , @adDateVAT
                                                     , @anForPay
                                                     , @anVAT
                                                     , @anValue
                                                     , (select dbo.fPA_UserGetCurrentUserId())
                                                     , @acIssuer
                                                     , @acZIK 
                                                     , @acJIR 
                                                     , @acWorkPlace
                                                     , @anFiscalNumber
                                                     , @acFiscalDevice
                                                     , @adTimePrint
                                                            )";
            try
            {
                // The header goes in first, with Dapper binding @acKey and the other parameters
                // from the Move's properties.
                conn.Execute(queryForMoveInsert, move, trans);
                // move.moveItems must not be null, since Count() on null throws; an empty list
                // inserts only the header.
                for(int i = 0; i < move.moveItems.Count(); i++)
                {
                    var mi = move.moveItems.ElementAt(i);
                    // Each item is given the header's acKey before its insert, so items always
                    // carry the document key whatever the client sent; with three items the loop
                    // runs three inserts, all keyed to move.acKey.
                    mi.acKey = move.acKey;
                    conn.Execute(queryForMoveItemInsert, mi, trans);
                }
            }
            catch (Exception)
            {
                throw;
            }
            var moveItemsOn = conn.Query<MoveItem>("Select * from #the_moveitem", null, trans);
            var moveOn = conn.Query<Move>("Select * from #the_move", null, trans).FirstOrDefault();
            
            // true only means every statement ran without an exception; Insert decides whether the
            // document is accepted from the procedure's @cError.
            return true;
        }

    }
}
