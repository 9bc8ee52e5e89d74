/*
 * Loads winery cellar data from SQL Server with Dapper and posts new containers, work orders and
 * analyses through stored procedures. Each method opens its own connection with GetOpenConnection
 * inside a using block and disposes it before returning, so calls share nothing but the connection
 * string. The read methods run fixed, parameterised SQL and map the rows onto model types.
 * GetWineContainers also runs one document query for each container it loads. The write methods
 * run inside a transaction, read the procedure's acError output and commit only when it is empty;
 * otherwise the transaction is disposed uncommitted, which rolls its work back.
 */
using Dapper;
using Model.Agriculture;
using Model.General;
using Model.Wine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace BraroTra.Repository.Wine
{
    /// <summary>
    /// The class declares no fields of its own, and no connection or transaction stays open between
    /// calls, so one instance can serve consecutive calls.
    /// </summary>
    public class WineRepository : BaseRepository
    {
        /// <summary>
        /// The connection string goes to BaseRepository; every method below gets its connection
        /// through GetOpenConnection.
        /// </summary>
        public WineRepository(string sqlConnectionString)
            : base(sqlConnectionString)
        { }
        /// <summary>
        /// Returns every container registered in the given cellar, each with its document history
        /// attached. The container query runs once, then the document query runs once for each
        /// container on the same open connection, so a cellar with 30 containers costs 31 round
        /// trips. The awaits are sequential, which keeps only one command active on the connection
        /// at a time.
        /// </summary>
        public async Task<IEnumerable<WineContainer>> GetWineContainers(string acWineCellarSubject)
        {

            using (SqlConnection conn = GetOpenConnection())

            {

                // anTemp is the newest reading from tFA_WineContainerTemp for the container,
                // ordered by adDate, or null when there is none. anGroupCount falls back to 1 when
                // it is null. The three inner joins drop containers whose cellar, container
                // subject or container type has no master row. The stock and item joins are left
                // joins, so an empty container still appears, with null ident, name, stock and
                // serial. Rows are ordered by cellar, container number and then the double flag.
                string query = @"select anTemp = (select top 1 anTemp from tFA_WineContainerTemp where anContainerQid = WC.anQId order by adDate desc),
                                                     WC.anQID, WC.acWineCellarSubject, WC.acWineContainerSubject, WC.anNo, WC.acWineContainerType, TSS.acIdent, SI.acName, WC.anVintage, TSS.anStock,
                                                     WC.acWineType, WC.anDispPosX, WC.anDispPosY, WC.anWineColor, WC.anGroupId, WC.anPairId, anGroupCount = isnull(WC.anGroupCount, 1), CL.acName2 as acWineCellarSubjectName,
                                                     BR.acSubject as acBarrelCode, BR.acName2 as acWineContainerSubjectName, BR.anWarehouseCapacity, BR.acWarehouseCapacityUM,
                                                     CT.acName, CT.acType, CT.acIsDouble, CT.anImageID, CT.anDispImageListID, CT.anDispImageID, CT.anDispFillStart, CT.anDispFillEnd,
                                                     CT.anDispTag, CT.anDispPercentage, TSS.acSerialNo, WC.acModule
                                       from tFA_WineCellar WC
                                                     join tHE_SetSubj CL on (WC.acWineCellarSubject = CL.acSubject)
                                                     join tHE_SetSubj BR on (WC.acWineContainerSubject = BR.acSubject)
                                                     join tFA_SetWineContainerType CT on (WC.acWineContainerType = CT.acCode)
                                                     left outer join tHE_StockSerialNo TSS on (WC.acWineContainerSubject = TSS.acWarehouse) and (TSS.acIdent = WC.acIdent) and (TSS.acSerialNo = WC.acSerialNo)
                                                     left outer join tHE_SetItem SI on (TSS.acIdent = SI.acIdent)
                                                     where WC.acWineCellarSubject = @acWineCellarSubject
                                                     order by WC.acWineCellarSubject, WC.anNo, CT.acIsDouble";

                // Lists stock moves received into one container, newest first: date descending,
                // then key descending for moves on the same date. Only moves that are linked to a
                // work order through tHF_LinkMoveItemWOExItem and received into an active subject
                // (acActive = 'T') are returned. The work order supplies the scheduled start and
                // end times and the service ident. The serial join matches on warehouse and ident,
                // and the cellar row is then matched through that serial.
                string queryForDocuments = @"select M.acKey, M.acDocType, M.adDate, WO.ADSCHEDSTARTTIME as adDateStart, WO.ADSCHEDENDTIME as adDateEnd, M.acReceiver, WB.acName2 as acWineContainerSubjectName, M.acIssuer, MI.acIdent, WC.anVintage, 
                             MI.anQty, ST.anStock, WB.anWarehouseCapacity, MI.acUM, WC.acWineCellarSubject, WC.anNo, WC.anWineColor, WC.acWineType, 
                             WC.acWineContainerType, anGroupCount = isnull(WC.anGroupCount, 1), TSS.acSerialNo, WO.ACIDENT as acServiceIdent
                    from vHE_Move M
                    join vHE_MoveItem MI on MI.acKey = M.acKey

                    join tHE_SetSubj WB on WB.acSubject = M.acReceiver
                    join tHF_LinkMoveItemWOExItem LXI on LXI.ACKEY = M.acKey
                    join tHF_WOEx WO on WO.ACKEY = LXI.ACLNKKEY
                    left outer join tHE_Stock ST on ST.acWarehouse = M.acReceiver and ST.acIdent = MI.acIdent
                    join tHE_StockSerialNo TSS on (TSS.acWarehouse = M.acReceiver) and(TSS.acIdent = MI.acIdent)
                    left outer join tFA_WineCellar WC on(WC.acWineContainerSubject = M.acReceiver and WC.acSerialNo = TSS.acSerialNo)
                    where(WB.acActive = 'T') and WC.acWineCellarSubject = @acWineCellarSubject and acWineContainerSubject = @acWineContainerSubject
                    order by adDate desc, acKey desc";


                // The cellar code is the only filter. An unknown code yields an empty sequence,
                // and the loop below then does nothing.
                var responses = await conn.QueryAsync<WineContainer>(query, new
                {
                    acWineCellarSubject = acWineCellarSubject
                });

                // QueryAsync buffers rows by default, so the objects iterated here are the same
                // instances returned at the end, and the Documents assigned below stay on them.
                foreach (WineContainer c in responses)
                {
                    // Each call is filtered by this container and by the same cellar code passed
                    // into the method. A container with no linked moves gets an empty sequence
                    // from Dapper rather than null.
                    var documents = await conn.QueryAsync<WineContainerDocument>(queryForDocuments, new
                    {
                        acWineContainerSubject = c.acWineContainerSubject,
                        acWineCellarSubject = acWineCellarSubject
                    });

                    // The assignment replaces whatever Documents held after mapping; the container
                    // query itself selects no document columns.
                    c.Documents = documents;
                }

                // Returned only after every document query has finished, while the connection is
                // still inside its using block.
                return responses;
            }
        }

        /// <summary>
        /// Returns the scale sets and the full scale table side by side. The two queries are
        /// independent and unfiltered, so this method does not link content rows to any set.
        /// </summary>
        public WineScaleWrapper getWineScaleData()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                string query = @"select acSetOfWineScale, acName from tFA_SetOfWineScale";

                string queryContent = @"select anOechsle, anBaume, anBrix, anSugar, anAlcohol, anDensity from tFA_SetWineScale";

                // The synchronous Query calls buffer both result sets before the connection closes
                // at the end of the using block, so the wrapper stays usable after return.
                var responsesTypes = conn.Query<WineScale>(query, commandType: CommandType.Text);
                var responsesContent = conn.Query<WineScaleContent>(queryContent, commandType: CommandType.Text);

                return new WineScaleWrapper()
                {
                    wineScale = responsesTypes,
                    wineScaleContent = responsesContent
                };
            }

        }

        /// <summary>
        /// Gathers three independent lookup lists on one connection: items of the grape
        /// classification that have stock, fixed assets marked as work equipment, and workers.
        /// </summary>
        public GrapesDetailsData getBookCodedWineEdit()
        {
            // The grape query keeps only stock rows above zero, so an item yields one row per
            // warehouse that holds it. Its classification comes from the top row of tFA_Param, and
            // it returns acIsSelfProduced as 'F' and acStockInMinus from the warehouse subject.
            // The asset query builds acToolID as 'O' plus the right-trimmed inventory number, so
            // "AB12  " becomes "OAB12", and it returns only type 'O' assets flagged as work
            // equipment.
            using (SqlConnection conn = GetOpenConnection())
            {
                // acClassif = z tFA_Param.acClassifGrape!
                string queryGetReceivedGrapes = @"select SI.acIdent, SI.acName, ST.anStock, acUM, ST.acWarehouse, 'F' as acIsSelfProduced, SU.acStockInMinus
                                            from tHE_SetItem SI
                                            join tHE_Stock ST on (SI.acIdent = ST.acIdent)
                                            join tHE_SetSubj SU on (SU.acSubject = ST.acWarehouse)
                                            where ST.anStock > 0 and acClassif = (select top 1 acClassifGrape from tFA_Param)";

                // fixed assets = only tools, equipment wirh type=’O’ and 
                string queryFixedAssets = @"select distinct 'O'+ RTrim(T.acInventNum) as acToolID, T.acInventNum, T.acName as acToolName 
                                        from tHE_FA as T  
                                        left outer join vFA_WOItemTools WT on (WT.acType=T.acType and WT.acInventNum=T.acInventNum)
                                        where T.acType = 'O' and T.acIsWorkEquip ='T'  
                                        order by T.acInventNum";

                // Rows with an empty acWorker fail the comparison, and so do rows where it is
                // null, because a comparison with null is not true.
                string queryWorkers = "select acWorker from tHR_Prsn where acWorker <> ''";



                // The three queries run one after another on the same connection. Each Query call
                // buffers its rows, so the returned object holds complete lists.
                var receivedGrapes = conn.Query<CellarGrapes>(queryGetReceivedGrapes, commandType: CommandType.Text);
                var fixedAssets = conn.Query<FixedAsset>(queryFixedAssets, commandType: CommandType.Text);
                var workers = conn.Query<Worker>(queryWorkers, commandType: CommandType.Text);

                return new GrapesDetailsData()
                {
                    receivedGrapes = receivedGrapes,
                    fixedAssets = fixedAssets,
                    workers = workers
                };

            }
        }

        /// <summary>
        /// Returns the parameter levels for the most recently changed work-order item whose
        /// acIssuer equals the container subject, or null when there is none. The join keeps only
        /// work-order item rows with a negative quantity. ORDER BY ADTIMECHG DESC with TOP 1 picks
        /// the latest of them, and FirstOrDefault turns an empty result into null.
        /// </summary>
        public WineWorkOrderData getWineWorkOrderData(string acWineContainerSubject)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                string query = @"SELECT TOP 1 WPL.acWoKey, WPL.anSugarLevel, WPL.acSugarLevelUM, WPL.anAcidLevel, WPL.anPHLevel, 
                                        WPL.acInitialSulph, WPL.acNote, WPL.adTempStart, WPL.adTempEnd, WPL.anTempStart, WPL.anTempEnd
                                    FROM tFA_WineParamLevels WPL
                                    JOIN tHF_WOExItem WOI ON (WPL.acWoKey = WOI.ACKEY) and (WOI.ANQTY < 0)
                                    WHERE acIssuer = @acWineContainerSubject                                               
                                    ORDER BY WOI.ADTIMECHG DESC";

                // Dapper binds the anonymous property to @acWineContainerSubject by its name, so
                // the two names have to stay identical.
                return conn.Query<WineWorkOrderData>(query, new
                {
                    acWineContainerSubject = acWineContainerSubject
                }, commandType: CommandType.Text).FirstOrDefault();

            }
        }

        /// <summary>
        /// Lists warehouse subjects (acWarehouse = 'T') that are not yet registered as a wine
        /// container in tFA_WineCellar, ordered by subject code. Subjects already in use as
        /// containers are therefore left out.
        /// </summary>
        public async Task<IEnumerable<WineWarehouse>> getReceivingWarehouse()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                string query = @"select acSubject, acName2 from tHE_SetSubj 
                                 where (acWarehouse = 'T') and (acSubject not in (select acWineContainerSubject from tFA_WineCellar)) 
                                 order by acSubject";

                return await conn.QueryAsync<WineWarehouse>(query, commandType: CommandType.Text);

            }
        }

        // acIdent, acName, anStock anStock is not needed, acIsSelfProduced = 'F'
        public async Task<IEnumerable<WineProcessed>> getWineBlending()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Returns one row per serial-numbered stock lot with positive stock whose item
                // belongs to the wine classification taken from tFA_Param. acSetOfFadnCode comes
                // back empty and acIsSelfProduced as 'F' for every row.
                string queryGetReceivedWine = @"select SI.acIdent, SI.acName, SSN.anStock, SSN.acSerialNo, acUM, SSN.acWarehouse, '' as acSetOfFadnCode, 'F' as acIsSelfProduced
                                 from tHE_SetItem SI
                                 join tHE_StockSerialNo SSN on (SI.acIdent = SSN.acIdent)
                                 where SSN.anStock > 0 and acClassif = (select top 1 acClassifWine from tFA_Param)";

                return await conn.QueryAsync<WineProcessed>(queryGetReceivedWine, commandType: CommandType.Text);

            }
        }


        // now datasource is the same as getWineBlending
        public async Task<IEnumerable<CellarByproductItem>> getProductItems()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Returns every item of the wine classification regardless of stock or serial. It
                // can therefore include items that getWineBlending leaves out because they have no
                // stock.
                string queryProductItems = @"select acIdent, acName, acClassif, acSetOfItem, acUM 
                                 from tHE_SetItem 
                                 where acClassif = (select top 1 acClassifWine from tFA_Param)";

                return await conn.QueryAsync<CellarByproductItem>(queryProductItems, commandType: CommandType.Text);

            }

        }

        public async Task<IEnumerable<WineProcessed>> getProcessedWine(string acIdent, string acSerialNo)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Finds the containers that currently hold the given lot. The serial-stock join
                // needs positive stock in the container's warehouse for the container's serial,
                // and the filter needs both ident and serial to match. acIsSelected is always 1
                // and acDocument is always empty. acWarehouse carries the cellar code, while
                // capacity and its unit come from the container subject. DISTINCT collapses rows
                // that repeat exactly.
                string queryGetProcessedWine = @"select distinct acIsSelected = 1, WC.acWineCellarSubject as acWarehouse, WC.acWineContainerSubject, WC.anNo, 
                                   SU.anWarehouseCapacity, SSN.anStock, SU.acWarehouseCapacityUM as acUM, WC.acWineType, WC.anWineColor, WC.acWineContainerType, WC.acSerialNo,
                                   '' as acDocument, WC.acIdent, SI.acName, WC.acOriginCode
                            from tFA_WineCellar WC
                            join tHE_SetItem SI on (WC.acIdent = SI.acIdent)
                            join tHE_SetSubj SU on (SU.acSubject = WC.acWineContainerSubject)
                            join tHE_StockSerialNo SSN on (SSN.acWarehouse = WC.acWineContainerSubject) and (SSN.acSerialNo = WC.acSerialNo) and (SSN.anStock > 0)
                            WHERE WC.acIdent = @acIdent and WC.acSerialNo = @acSerialNo";

                return await conn.QueryAsync<WineProcessed>(queryGetProcessedWine, new { acIdent = acIdent, acSerialNo = acSerialNo }, commandType: CommandType.Text);

            }

        }

        // candidates to move to receiving wine from items
        public async Task<IEnumerable<WineObject>> getWine(string acWineType, string acSerialNo)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Candidate target containers for a wine of the given type and lot. A container
                // qualifies when its type equals acWineType or 2, its subject is active, and it is
                // either empty (no stock row, or stock 0) or below capacity and holding the same
                // serial. anAvailableCapacity is capacity minus current stock: capacity 1000 with
                // stock 400 gives 600, and an empty container reports its full capacity. DISTINCT
                // removes repeats caused by the serial-stock left join.
                string queryWine = @"select distinct WC.acWineCellarSubject, WC.acWineContainerSubject, WC.anNo, WC.acWineType, WC.acWineContainerType, 
                                   WB.anWarehouseCapacity, (WB.anWarehouseCapacity - isnull(ST.anStock, 0)) as anAvailableCapacity, WB.acWarehouseCapacityUM, WC.anQId, 
                                   CT.acCode, CT.acIsDouble, CT.anImageID
                            from tFA_WineCellar WC
                            join tHE_SetSubj WB on (WB.acSubject = WC.acWineContainerSubject and WB.acActive = 'T')
                            join tFA_SetWineContainerType CT on (WC.acWineContainerType = CT.acCode)
                            left outer join tHE_Stock ST on (ST.acWarehouse = WC.acWineContainerSubject) and (ST.acIdent = WC.acIdent)
                            left outer join tHE_StockSerialNo SSN on (SSN.acWarehouse = WC.acWineContainerSubject) and (SSN.acIdent = WC.acIdent)
                            where ((WC.acWineType = @acWineType) or (WC.acWineType = 2)) and 
                                  (
                                  (isnull(ST.anStock, 0) = 0) or
                                  ((WB.anWarehouseCapacity > isnull(ST.anStock, 0)) and (rtrim(SSN.acSerialNo) = @acSerialNo))
                                  )     
                            order by WC.acWineCellarSubject, WC.anNo";

                return await conn.QueryAsync<WineObject>(queryWine, new { acWineType = acWineType, acSerialNo = acSerialNo }, commandType: CommandType.Text);


            }
        }

        public IEnumerable<UsedMaterial> getTaskUsedMaterial(string anIrisPos)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Returns materials for one position code. The WHERE picks the item set tied to
                // anIrisPos: 4 and 6 to 11 each map to one agent table, and 5 maps to the union of
                // the two filter tables. Items with acSetOfItem '500' are always added. The three
                // CASE columns read the dosage range and unit from the table for that code, so 8
                // reads tFA_SetWineYeast. For 5, for other codes, and for '500' items not in that
                // table, they are null. Each item appears once per stock warehouse, or once with a
                // null warehouse and stock 0.
                return conn.Query<UsedMaterial>(@"select 
                                 SI.acIdent, SI.acName, SI.acUM, SI.acClassif, SI.acSetOfItem, ST.acWarehouse, ISNULL(ST.anStock, 0) as anStock,
                                 CASE @anIrisPos 
                                  WHEN 4 THEN (select top 1 anDosageFrom from tFA_SetCleaningAgent where acIdent = SI.acident)
                                  WHEN 6 THEN (select top 1 anDosageFrom from tFA_SetWineEnzime where acIdent = SI.acident)
                                  WHEN 7 THEN (select top 1 anDosageFrom from tFA_SetWineAcidAgent where acIdent = SI.acident)  
                                  WHEN 8 THEN (select top 1 anDosageFrom from tFA_SetWineYeast where acIdent = SI.acident)  
                                  WHEN 9 THEN (select top 1 anDosageFrom from tFA_SetWineStabilizAgent where acIdent = SI.acident)    
                                  WHEN 10 THEN (select top 1 anDosageFrom from tFA_SetWineSulphAgent where acIdent = SI.acident)      
                                  WHEN 11 THEN (select top 1 anDosageFrom from tFA_SetWineSweetenAgent where acIdent = SI.acident)          
                                 END as anDosageFrom,
                                 CASE @anIrisPos 
                                  WHEN 4 THEN (select top 1 anDosageTo from tFA_SetCleaningAgent where acIdent = SI.acident)
                                  WHEN 6 THEN (select top 1 anDosageTo from tFA_SetWineEnzime where acIdent = SI.acident)
                                  WHEN 7 THEN (select top 1 anDosageTo from tFA_SetWineAcidAgent where acIdent = SI.acident)  
                                  WHEN 8 THEN (select top 1 anDosageTo from tFA_SetWineYeast where acIdent = SI.acident)  
                                  WHEN 9 THEN (select top 1 anDosageTo from tFA_SetWineStabilizAgent where acIdent = SI.acident)    
                                  WHEN 10 THEN (select top 1 anDosageTo from tFA_SetWineSulphAgent where acIdent = SI.acident)      
                                  WHEN 11 THEN (select top 1 anDosageTo from tFA_SetWineSweetenAgent where acIdent = SI.acident)          
                                 END as anDosageTo,
                                 CASE @anIrisPos 
                                  WHEN 4 THEN (select top 1 acDosageUM from tFA_SetCleaningAgent where acIdent = SI.acident)
                                  WHEN 6 THEN (select top 1 acDosageUM from tFA_SetWineEnzime where acIdent = SI.acident)
                                  WHEN 7 THEN (select top 1 acDosageUM from tFA_SetWineAcidAgent where acIdent = SI.acident)  
                                  WHEN 8 THEN (select top 1 acDosageUM from tFA_SetWineYeast where acIdent = SI.acident)  
                                  WHEN 9 THEN (select top 1 acDosageUM from tFA_SetWineStabilizAgent where acIdent = SI.acident)    
                                  WHEN 10 THEN (select top 1 acDosageUM from tFA_SetWineSulphAgent where acIdent = SI.acident)      
                                  WHEN 11 THEN (select top 1 acDosageUM from tFA_SetWineSweetenAgent where acIdent = SI.acident)          
                                 END as acDosageUM
                                from 
                                 tHE_SetItem SI 
                                 left outer join tHE_Stock ST on ST.acIdent = SI.acIdent    
                                where ((SI.acIdent in (select acIdent from tFA_SetCleaningAgent)) and (@anIrisPos = 4)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineFilterN union select acIdent from tFA_SetWineFilterP)) and (@anIrisPos = 5)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineEnzime)) and (@anIrisPos = 6)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineAcidAgent)) and (@anIrisPos = 7)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineYeast)) and (@anIrisPos = 8)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineStabilizAgent)) and (@anIrisPos = 9)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineSulphAgent)) and (@anIrisPos = 10)) or
                                           ((SI.acIdent in (select acIdent from tFA_SetWineSweetenAgent)) and (@anIrisPos = 11)) or
                                    (SI.acSetOfItem = '500')
                                order by 
                                 SI.acName,  ST.acWarehouse ", new { anIrisPos }, commandType: CommandType.Text);
            }

        }

        public IEnumerable<WineSpecification> getWineSpecification(string acIdent)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Lists the components of one production structure (vHE_SetProdStNode for the
                // parent acIdent) together with their stock rows from tHE_Stock. A component held
                // in two warehouses appears twice, and one with no stock row appears with a null
                // warehouse and stock. anWineBottle is 1 when the component is listed in
                // tFA_SetWineBottle. anSelected is 1 when an issued-material row meets the join
                // conditions, which exclude the wine and grape classifications in tFA_Param. ORDER
                // BY WB.acIdent DESC puts bottle components first, because SQL Server sorts nulls
                // lowest; anNo orders the rest.
                string queryWineSpecification = @"SELECT CASE 
                                    WHEN VIM.acIdent IS NOT NULL then 1
                                    ELSE 0
                                   END as anSelected,
                                   CASE 
                                    WHEN WB.acIdent IS NOT NULL then 1
                                    ELSE 0
                                   END as anWineBottle,       
                            PSN.anNo, PSN.acIdentChild, PSN.acName, PSN.anQty, PSN.acUM, PSN.acType, ST.acWarehouse as acIssuerWarehouse, ST.anStock
                            FROM vHE_SetProdStNode PSN
                            left outer join tHE_Stock ST on (ST.acIdent = PSN.acIdentChild)
                            left outer join tFA_SetWineBottle WB on (WB.acIdent = PSN.acIdentChild)
                            left outer join vFA_WOItemIssuedMaterial VIM on (VIM.acIdent = PSN.acIdentChild) 
                                                                         and VIM.anLnkWONoOperation = 1 
                                                                         and VIM.acClassif NOT IN (select acClassifWine as acClassif from tFA_Param UNION 
                                                                                                   select acClassifGrape as acClassif from tFA_Param) 
                                                                         and substring(VIM.acMoveKey,3,2) <> '68' 
                                                                         and VIM.acWOKey = ''                                             
                            WHERE 
                            PSN.acIdent = @acIdent
                            ORDER BY WB.acIdent DESC, anNo";


                return conn.Query<WineSpecification>(queryWineSpecification, new { acIdent }, commandType: CommandType.Text);
            }
        }

        public IEnumerable<WineAnalysisItem> getAnalysisItems(string acContainerType)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // acContainerType selects the branch: 'O' returns only container lots, 'B' only
                // bottled stock, and an empty string both. The branches are joined with UNION ALL,
                // so duplicates stay. Container rows need positive serial stock that matches the
                // container, ident and serial. Bottled rows come from items classified as either
                // bottled classification in tFA_Param that have positive serial or general stock.
                // They carry null anNo and anVintage, and their cellar column holds the serial
                // warehouse. Codes and idents are right-trimmed.
                string queryAnalysisItems = @"select 'O' as acContainerType, RTRIM(WC.acWineCellarSubject) as acWineCellarSubject, RTRIM(WC.acWineContainerSubject) as acWineContainerSubject, WC.anNo, WC.anVintage, RTRIM(WC.acIdent) as acIdent, SI.acName, WC.acSerialNo
                                from tFA_WineCellar WC
                                join tHE_SetItem SI on (WC.acIdent = SI.acIdent)
                                join tHE_StockSerialNo SSN on (SSN.acWarehouse = WC.acWineContainerSubject) and (SSN.acIdent = WC.acIdent) and (SSN.acSerialNo = WC.acSerialNo) and (SSN.anStock > 0)
                                where ('O' = @acContainerType OR '' = @acContainerType) and SSN.anStock > 0

                                UNION ALL

                                select 'B' as acContainerType, RTRIM(SSN.acWarehouse) as acWineCellarSubject, RTRIM(COALESCE(SSN.acWarehouse, ST.acWarehouse)) as acWineContainerSubject, NULL as anNo, NULL as anVintage, RTRIM(SI.acIdent), SI.acName, SSN.acSerialNo
                                from
                                  tHE_SetItem SI
                                  left outer join tHE_Stock ST on (ST.acIdent = SI.acIdent)
                                  left outer join tHE_StockSerialNo SSN on (SSN.acIdent = SI.acIdent), 
                                  tFA_Param P
                                where
                                  ('B' = @acContainerType  OR '' = @acContainerType)
                                  and  SI.acClassif in (P.acClassifWineBottled, P.acClassifWineMustBottled)  --  SI.acSetOfItem in ('202', '300') 
                                  and (SSN.anStock > 0 or ST.anStock > 0)";

                return conn.Query<WineAnalysisItem>(queryAnalysisItems, new { acContainerType }, commandType: CommandType.Text);
            }
        }

        /// <summary>
        /// Registers a new container through pFA_DoPostWineContainer inside a transaction. The _old
        /// parameters repeat the new cellar and container codes. Colour, vintage, display position,
        /// group, pair and group count are posted as zero and the origin code as empty, with
        /// acWineType '2' and acActive 'T'. Returns true after commit when acError is empty;
        /// otherwise returns false with the message.
        /// </summary>
        public bool InsertWineContainer(WineContainer wineContainer, out string acError)
        {
            acError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    string storeProcThatPostsContainer = @"dbo.pFA_DoPostWineContainer";

                    // The acError value read after the call is taken from this parameter set, so
                    // the named parameters below are added to it rather than to a new one.
                    DynamicParameters parameterWineContainer = SetBasicOutputParametersForSqlProcedure();

                    parameterWineContainer.Add("acIsInsert", value: 'T');
                    parameterWineContainer.Add("acWineCellarSubject", value: wineContainer.acWineCellarSubject);
                    parameterWineContainer.Add("acWineCellarSubject_old", value: wineContainer.acWineCellarSubject);
                    parameterWineContainer.Add("acWineCellarSubjectName", value: wineContainer.acWineCellarSubjectName);
                    parameterWineContainer.Add("acWineContainerName", value: wineContainer.acWineContainerSubjectName);
                    parameterWineContainer.Add("acWineContainerSubject", value: wineContainer.acWineContainerSubject);
                    parameterWineContainer.Add("acWineContainerSubject_old", value: wineContainer.acWineContainerSubject);
                    parameterWineContainer.Add("acWineContainerType", value: wineContainer.acWineContainerType);
                    parameterWineContainer.Add("anCapacity", value: wineContainer.anCapacity);
                    parameterWineContainer.Add("anCapacityUM", value: wineContainer.acCapacityUM);
                    parameterWineContainer.Add("acModule", value: wineContainer.acModule);
                    parameterWineContainer.Add("anNo", value: wineContainer.anNo);
                    parameterWineContainer.Add("anGroupId", value: 0);
                    parameterWineContainer.Add("acActive", value: 'T');
                    parameterWineContainer.Add("anWineColor", value: 0);
                    parameterWineContainer.Add("acWineType", value: '2');
                    parameterWineContainer.Add("anPairId", value: 0);
                    parameterWineContainer.Add("anDispPosX", value: 0);
                    parameterWineContainer.Add("anDispPosY", value: 0);
                    parameterWineContainer.Add("anGroupCount", value: 0);
                    parameterWineContainer.Add("anVintage", value: 0);
                    parameterWineContainer.Add("acOriginCode", value: "");



                    // Output parameter for the id the procedure assigns. Dapper fills it only
                    // after the call has run.
                    parameterWineContainer.Add("anQID", dbType: DbType.Int32, direction: ParameterDirection.Output, size: 13);






                    // Output values such as acError can be read from the DynamicParameters only
                    // after this call returns.
                    conn.Query(storeProcThatPostsContainer, parameterWineContainer, tran, commandType: CommandType.StoredProcedure);

                    acError = parameterWineContainer.Get<string>("acError");
                    // Leaving the using block without Commit disposes the transaction, which rolls
                    // back everything the procedure wrote.
                    if (String.IsNullOrEmpty(acError))
                    {
                        tran.Commit();
                        return true;
                    }
                }

                // Reached only when acError was set. An exception from the procedure call
                // propagates instead, and the transaction is rolled back on disposal.
                return false;
            }
        }
        /// <summary>
        /// Posts a winemaking work order, its items and the agent doses in one transaction. The
        /// order is fixed: the work-order procedure produces acWOKey, which goes into the items
        /// model and into each dose row, so no later step can run first. isUniCode only decides
        /// whether the helper script passes through replaceTextForUnicode before it runs.
        /// </summary>
        public bool InsertWineTask(WineAddTaskModel wineAddTaskModel, out string acError, Boolean isUniCode = false)
        {
            acError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    string storeProcThatPostsWorkOrder = @"dbo.pFA_DoPostWinemakingWO";
                    string storeProcThatInserts = @"dbo.pFA_DoPostWinemakingWOItems";

                    // A null wine type is replaced with "2" on the caller's own model before the
                    // parameters are built, so the caller sees that change after return.
                    if (wineAddTaskModel.wineWorkOrder.acWineType == null)
                    {
                        wineAddTaskModel.wineWorkOrder.acWineType = "2";
                    }

                    DynamicParameters parameterWorkOrder = SetBasicOutputParametersForSqlProcedure(wineAddTaskModel.wineWorkOrder);
                    // acWOKey comes back as an output string of up to 13 characters.
                    parameterWorkOrder.Add("acWOKey", dbType: DbType.String, direction: ParameterDirection.Output, size: 13);

                    // this procedure returns acWOKey, filling wineAddTaskModel.wineWorkOrderItems.acWOKey = acWOKey to set it up for the next command
                    conn.Query(storeProcThatPostsWorkOrder, parameterWorkOrder, tran, commandType: CommandType.StoredProcedure);

                    // Read before the error check; when the procedure reports an error, this value
                    // is not used.
                    String acWOKey = parameterWorkOrder.Get<string>("acWOKey");

                    acError = parameterWorkOrder.Get<string>("acError");
                    if (String.IsNullOrEmpty(acError))
                    {
                        // The script from SQLCommandsHelper runs on the same connection and
                        // transaction after the work order is posted and before the items, so it
                        // takes part in the same commit or rollback.
                        if (isUniCode)
                            conn.Query(replaceTextForUnicode(SQLCommandsHelper.getScriptForCreateOrUpdate()), null, tran);
                        else
                            conn.Query(SQLCommandsHelper.getScriptForCreateOrUpdate(), null, tran);

                        // The key is set on the items model before its parameters are built, so
                        // the item procedure receives the new work order's key.
                        wineAddTaskModel.wineWorkOrderItems.acWOKey = acWOKey;

                        DynamicParameters parameterWorkOrderItems = SetBasicOutputParametersForSqlProcedure(wineAddTaskModel.wineWorkOrderItems);

                        conn.Query(storeProcThatInserts, parameterWorkOrderItems, tran, commandType: CommandType.StoredProcedure);

                        acError = parameterWorkOrderItems.Get<string>("acError");
                        // An item error is raised as an exception rather than returned, so the
                        // caller gets the exception instead of false. Leaving the using block
                        // uncommitted also rolls back the work order.
                        if (!String.IsNullOrEmpty(acError))
                        {
                            throw new Exception(acError, new ObjectNotFoundException());
                        }

                        // Dose rows are written only when at least one used material is listed.
                        // Each row reuses acWOKey and the open transaction.
                        if (wineAddTaskModel.arrayListUsedContainerMaterial.Count() > 0)
                        {
                            foreach (UsedContainerMaterial ucm in wineAddTaskModel.arrayListUsedContainerMaterial)
                            {
                                // Each insert failure is caught and replaces acError with its own
                                // message, and the loop moves on to the next material. Because
                                // acError is then non-empty, the commit below is skipped.
                                try
                                {
                                    using (SqlCommand cmd = new SqlCommand(@"insert into tFA_WineAgentDose (acWOKey, acSubject, acIdent, acIssuer, anQtySel, anDosage, acDosageUM, anDose) VALUES (@acWOKey, @acSubject, @acIdent, @acIssuer, @anQtySel, @anDosage, @acDosageUM, @anDose)"))
                                    {
                                        cmd.CommandType = CommandType.Text;
                                        cmd.Connection = conn;
                                        cmd.Transaction = tran;
                                        cmd.Parameters.AddWithValue("@acWOKey", acWOKey);
                                        cmd.Parameters.AddWithValue("@acIdent", ucm.acIdent);
                                        cmd.Parameters.AddWithValue("@acIssuer", ucm.acIssuer);
                                        cmd.Parameters.AddWithValue("@acSubject", ucm.acSubject);
                                        cmd.Parameters.AddWithValue("@anQtySel", ucm.anQtySel);
                                        cmd.Parameters.AddWithValue("@anDosage", ucm.anDosage);
                                        cmd.Parameters.AddWithValue("@acDosageUM", ucm.acDosageUM);
                                        cmd.Parameters.AddWithValue("@anDose", ucm.anDose);

                                        cmd.ExecuteNonQuery();
                                    }
                                }
                                catch (Exception e)
                                {
                                    acError = "error " + e.Message +"; ";
                                }
                            }
                        }
                    }
                    // acError is empty here only when the work order, the items and every dose
                    // insert have succeeded.
                    if (String.IsNullOrEmpty(acError))
                    {
                        tran.Commit();
                        return true;
                    }
                }

                // Returns false with the error text in acError; the transaction has been disposed
                // without a commit.
                return false;
            }
        }
        /// <summary>
        /// Posts one oil analysis through pFA_DoPostOilAnalysis, using the parameter set that
        /// SetBasicOutputParametersForSqlProcedure builds from the model. Returns true after commit
        /// when acError is empty; otherwise returns false with the message and commits nothing.
        /// Unlike the other methods it is internal.
        /// </summary>
        internal bool InsertOilAnalysis(OilAnalysis oilAnalysis, out string acError)
        {
            acError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    string storeProcThatPostsAnalysis = @"dbo.pFA_DoPostOilAnalysis";

                    DynamicParameters parameterAnalysis = SetBasicOutputParametersForSqlProcedure(oilAnalysis);

                    conn.Query(storeProcThatPostsAnalysis, parameterAnalysis, tran, commandType: CommandType.StoredProcedure);

                    acError = parameterAnalysis.Get<string>("acError");
                    if (String.IsNullOrEmpty(acError))
                    {
                        tran.Commit();
                        return true;
                    }
                }

                return false;
            }
        }// InsertOilAnalysis()

        /// <summary>
        /// Follows the same flow as InsertOilAnalysis but uses pFA_DoPostWineAnalysis and a
        /// WineAnalysis model: one procedure call in a transaction, committed only when the acError
        /// output is empty.
        /// </summary>
        public bool InsertWineAnalysis(WineAnalysis wineAnalysis, out string acError)
        {

            acError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (var tran = conn.BeginTransaction())
                {
                    string storeProcThatPostsAnalysis = @"dbo.pFA_DoPostWineAnalysis";

                    DynamicParameters parameterAnalysis = SetBasicOutputParametersForSqlProcedure(wineAnalysis);

                    conn.Query(storeProcThatPostsAnalysis, parameterAnalysis, tran, commandType: CommandType.StoredProcedure);

                    acError = parameterAnalysis.Get<string>("acError");
                    if (String.IsNullOrEmpty(acError))
                    {
                        tran.Commit();
                        return true;
                    }
                }

                return false;
            }
        }// InsertWineAnalysis()

    }
}
