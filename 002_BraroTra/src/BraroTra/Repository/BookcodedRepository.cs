/*
 * Loads the code lists and reference data that a mobile client keeps for offline work, reading
 * them from SQL Server with Dapper. Each public method opens its own connection through
 * BaseRepository and sends one batch of several SELECT statements. It then pulls the result sets
 * back one by one into properties of a single model object. The two offline methods take a
 * SyncTime: when its start time is set, the statements return only rows whose adTimeChg lies in
 * the sync window, and otherwise they return every row. In each method the order of the Read calls
 * must match the order of the SELECTs in the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using Dapper;
using Model.Documents;
using Model.Wine;
using Model.General;
using Model.BookCodedModel;
using System.Data.SqlClient;
using Model.Animals;
using Model.Animals.Health;
using VetWebApi.Models;

namespace BraroTra.Repository
{
    /// <summary>
    /// Each method opens its connection with GetOpenConnection and disposes it before returning, so
    /// no connection outlives a call.
    /// </summary>
    public class BookcodedRepository : BaseRepository
    {
        public BookcodedRepository(string sqlConnection) : base(sqlConnection) { }

        /// <summary>
        /// Returns the picklists used for wine analysis as a list with one element. No sync window
        /// applies, so every call returns the full sets.
        /// </summary>
        public IEnumerable<BookCodedWineAnalysis> GetBookCodedWineAnalysis()
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                BookCodedWineAnalysis bc = new Model.Wine.BookCodedWineAnalysis();

                // The batch holds four statements. The first three alias their columns to acCode
                // and acName so that GenericNameAndCode can map them. The two tPA_SysIrisItem
                // queries split the same item group by anNo: 6 and 7 feed AnalysisType and 4 and 5
                // feed AnalysisKind, as the reads below assign them.
                string q = @"select acWineQuality as acCode, acWineQualityName as acName from tFA_SetOfWineQuality
                                 select ACCAPTION as acCode, ACDESCR as acName from tPA_SysIrisItem where (ANHELPCONTEXT = 1004381) and (anNo in (6,7))     
                                 select ACCAPTION as acCode, ACDESCR as acName from tPA_SysIrisItem where (ANHELPCONTEXT = 1004381) and (anNo in (4,5))               
                                 select acWorker from tHR_Prsn where acWorker <> ''
";
              
                // Dapper hands back the result sets strictly in sequence. Read buffers each set by
                // default, so the lists stay usable after the reader is disposed at the end of
                // this block.
                using (var mapper = conn.QueryMultiple(q))
                {
                    bc.WineQuality = mapper.Read<GenericNameAndCode>();
                    bc.AnalysisType = mapper.Read<GenericNameAndCode>();
                    bc.AnalysisKind = mapper.Read<GenericNameAndCode>();
                    // The fourth set carries only acWorker, so every other Worker member is left
                    // as a new Worker has it.
                    bc.Workers = mapper.Read<Worker>();
                }

                // Wrapping the single object in a list gives callers a collection, although it
                // holds exactly one item.
                return new List<BookCodedWineAnalysis>() { bc };
            }
        }


        public async Task<BookCoded> GetBookCodedOffline(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var bookcoded = new BookCoded();


                // whereTime opens a WHERE clause for statements that have none. whereTime2 starts
                // with AND for statements that already filter, such as workers, cost centres,
                // countries and posts. Both stay empty when no start time is given, which leaves
                // those statements unfiltered.
                string whereTime = "";
                string whereTime2 = "";
                if (syncTime.timeFromSync != null)
                {
                    whereTime = "where adTimeChg BETWEEN @TimeFromSync AND @TimeToSync";
                    whereTime2 = "and adTimeChg BETWEEN @TimeFromSync AND @TimeToSync";
                }
                

                // The pig disposal and poultry meat statements join several tables and do not use
                // the appended text. Each carries its own "@TimeFromSync is null or ..." test on
                // one chosen table's adTimeChg. That test is true for a null start, so those
                // statements filter the same way as the rest. Because they always name both
                // parameters, syncTime must supply them even when no start time is set.
                var q = $@"
                         -- LIVESTOCK INSEMINATION TYPES --   
                         SELECT anQId, acName, acType 
                         FROM tFA_SetLiveStockInseminType {whereTime}

                         -- LIVESTOCK REPRODUCTION RESULT TYPES --
                         SELECT anQId, acName, acType
                         FROM tFA_SetLSReprodResultType {whereTime}

                         -- WORKERS --
                        SELECT anQid,acWorker, acSurname, acName,anUserId FROM tHR_Prsn WHERE acWorker <> '' {whereTime2}

                         -- COST CENTERS --
                         SELECT anQId, acCostDrv, acName 
                         FROM tHE_CostDrv where acCostDrv <> '' {whereTime2}

                         -- LIVESTOCK GENOTYPES --  
                         SELECT anQId, RTRIM(acCode) as acCode, anNSP
                         FROM tFA_LiveStockGenotype {whereTime}

                         -- LIVESTOCK MOVE TYPES -- 
                         SELECT anQId, acCode, acName, acDocType, acGroupCode 
                         FROM tFA_SetLiveStockMoveType {whereTime}

                         -- LIVESTOCK VET EVENT TYPES -- 
                         SELECT anQId, acCode, acName
                         FROM tFA_SetVetEventType {whereTime}

                         -- LIVESTOCK VETERINARIANS -- 
                         SELECT anQId, anVetNo, RTRIM(acVetService) as acVetService, acVetName, acVetNameAndservice
                         FROM vFA_M_Vets {whereTime}

                         -- LIVESTOCK HEALTH STATUS TYPES -- 
                         SELECT anQId,  RTRIM(acStatusCode) as acType, acStatusName as acName 
                         FROM tFA_SetOfAnimalStatus 
                         WHERE acStatusType = 'HS' {whereTime2}

                         -- LIVESTOCK ORIENTATION -- 
                         SELECT anQId, acType, acName, acCattle, acSmallCattle, acEquine, acPigs
                         FROM  tFA_SetLiveStockOrientation {whereTime}

                         -- LIVESTOCK HERDS -- 
                         SELECT anQId, acSetOfAnimalType, RTRIM(acCode) as acHerdCode, RTRIM(acName) as acHerdName, RTRIM(acAlphaAnimal) as acAlphaAnimal,acNote,acHousingType, acOrientation, acIsFeedlots, acAnimalClassif, acGmid, acRegistrationNumber, anMaxNoOfAnimals
                         FROM tFA_Herd {whereTime}

                         -- AGRICULTURE PROTECTION TYPE --   
                         SELECT anQId,anNo, acName, acIsChemical
                         FROM tFA_SetAgroProtectionType {whereTime}
                                
                         -- AGRICULTURE CA ORIENTATION --            
                         SELECT anQId, acOrientation as acType, acName
                         FROM tFA_SetCAOrientation {whereTime}

                         -- AGRICULTURE ECO STATUS --
                         SELECT anQId, acCode as acType, RTRIM(acName) as acName
                         FROM tFA_SetEcoStatus {whereTime}                  

                         -- AGRICULTURE TASK ACTIVITIES --
                         SELECT anQId, acType, acName
                         FROM  tFA_SetAgroTask {whereTime}

                         -- AGRICULTURE TREATMENT TYPE --
                         SELECT anQId, acCode as acType, acName
                         FROM tFA_SetAgroTrmtType {whereTime}

                         -- AGRICULTURE PROTECT ON FORECAST --
                         SELECT anQId, acName, acDescription
                         FROM tFA_SetProtectOnForecast {whereTime}
                                              
                         -- COUNTRIES -- 
                         SELECT anQId, RTRIM(acCountry) AS acCountry, RTRIM(acISOCode) AS acISOCode
                         FROM tHE_SetCountry
                         WHERE acCountry <> '' {whereTime2}

                         -- POSTS --
                         SELECT anQId, RTRIM(acPost) as acPost, acName
                         FROM tHE_SetPostCode
                         WHERE acPost <> '' {whereTime2}

                         -- PIG FATTENING --
                         SELECT anQId, RTRIM(acGMID) as acGMID, acSerialNo, adDateOfArrival, RTRIM(acWarehouse) as acWarehouse, RTRIM(acHerdCode) as acHerdCode, acHerdName, acBreed, RTRIM(acIdent) as acIdent, 
                         acEventType, acEventName, RTRIM(acMovedToGMID) as acMovedToGMID, RTRIM(acGMIDArrival) as acGMIDArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent
                         FROM tFA_PigGroups {whereTime}

                         -- PIG DISPOSAL --
                         select distinct pg.anQId, RTRIM(h.acCode) as acHerdCode, h.acName acHerdName, RTRIM(sn.acSerialNo) as acSerialNo, 
                         sn.anStock anNoOfAnimals, 
                         sn.anStock anQty, sum(pg.anWeightCurrent) anWeight, acBreed, chg.adTimeChg
                         from tFA_Herd h 
                         inner join tHE_SetSubj s on s.acSubject=h.acCode 
                         inner join tHE_CostDrv c on c.ACCOSTDRV=h.acCode 
                         left join vFA_PigGroups pg on pg.acGMID=h.acGmid and pg.acHerdCode=h.acCode
                         inner join vHE_SerialNoFree sn on sn.acIdent=pg.acIdent and sn.acSerialNo=pg.acSerialNo
                         left join(select acHerdCode, max(adTimeChg) as adTimeChg from tFa_PigGroups group by acHerdCode) chg on chg.acHerdCode=h.acCode
                         where s.acWarehouse='T' and h.acIsFeedlots='T' and pg.acEventType='ARRIVAL' and (@TimeFromSync is null or chg.adTimeChg BETWEEN @TimeFromSync AND @TimeToSync)  
                         group by pg.anQId, h.acCode , h.acName , sn.acSerialNo, 
                         sn.anStock, sn.anStock, acBreed, chg.adTimeChg

                         -- POULTRY MEAT PRODUCTION --
                         SELECT anQId, RTRIM(acGMID) as acGMID, acSetOfAnimalType, adDateOfArrival, RTRIM(pg.acWarehouse) as acWarehouse, RTRIM(acHerdCode) as acHerdCode, acHerdName, acBreed, RTRIM(acIdent) as acIdent, 
                         acEventType, acEventName, RTRIM(acMovedToGMID) as acMovedToGMID, RTRIM(acGMIDArrival) as acGMIDArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent,
                         case isnull(g.acSubject, '') when '' then 'F' else 'T' end as isHomeGmid
                                         FROM tFA_PoultryGroups pg
                         left join vFA_SubjGmid g on pg.acGMID=g.acSubject where (@TimeFromSync is null or pg.adTimeChg BETWEEN @TimeFromSync AND @TimeToSync)

                         -- CONTRACTS --
                         SELECT anQId, adDateStart, adDateEnd, acContractNo, RTRIM(acGmid) as acGmid, RTRIM(acSubject) as acSubject
                         FROM tfa_gmidcontract {whereTime}

                         -- STOCK SERIAL NO --
                         select anQId, acIdent, acSerialNo, acFree, anStock, acWarehouse from tHE_StockSerialNo {whereTime}
                        ";
                


                // syncTime is the parameter object, so Dapper binds its properties to
                // @TimeFromSync and @TimeToSync. Only opening the reader is awaited. Each Read
                // below runs synchronously and must follow the batch's statement order, 24 sets in
                // all.
                using (var mapper = await conn.QueryMultipleAsync(q, syncTime))
                {
                    bookcoded.ListLivestockInseminType = mapper.Read<GenericBookCoded>();
                    bookcoded.ListLivestockReprodResultType = mapper.Read<GenericBookCoded>();
                    bookcoded.ListWorkers = mapper.Read<Workers>();
                    bookcoded.ListCostCenters = mapper.Read<CostDrv>();
                    bookcoded.ListLivestockGenotype = mapper.Read<LivestockGenotype>();
                    bookcoded.ListLivestockMovementType = mapper.Read<ArrivalType>();
                    bookcoded.ListLivestockVetEventType = mapper.Read<VetEventType>();
                    bookcoded.ListLivestockVeterinarians = mapper.Read<LivestockVeterinarian>();
                    // GenericBookCoded is reused for every set that returns anQId, acName and
                    // acType. The health status, CA orientation, eco status and treatment
                    // statements alias their code column to acType so that it maps.
                    bookcoded.ListLivestockHealthStatusType = mapper.Read<GenericBookCoded>();
                    bookcoded.ListLivestockOrientation = mapper.Read<LivestockOrientation>();
                    bookcoded.ListLivestockHerd = mapper.Read<LivestockHerd>();
                    bookcoded.ListAgricultureProtectionType = mapper.Read<AgricultureProtectionType>();
                    bookcoded.ListAgricultureCAOrientation = mapper.Read<GenericBookCoded>();
                    bookcoded.ListAgricultureEcoStatus = mapper.Read<GenericBookCoded>();
                    bookcoded.ListAgricultureTaskActivities = mapper.Read<GenericBookCoded>();
                    bookcoded.ListAgricultureTreatmentType = mapper.Read<GenericBookCoded>();
                    bookcoded.ListAgricultureProtectOnForecast = mapper.Read<AgricultureProtectOnForecast>();
                    bookcoded.ListCountries = mapper.Read<Country>();
                    bookcoded.ListPosts = mapper.Read<Post>();
                    // Pig fattening rows come straight from tFA_PigGroups, one per group. Codes
                    // are trimmed, and each row carries both arrival and current counts and
                    // weights.
                    bookcoded.ListPigFattening = mapper.Read<PigFattening>();
                    // Pig disposal rows are built per herd. Only herds marked as feedlots whose
                    // subject has acWarehouse 'T' are included, joined to their ARRIVAL groups and
                    // to the free serial-number stock. anStock fills both anNoOfAnimals and anQty,
                    // and anWeight sums the groups' current weights. The window is tested on the
                    // newest adTimeChg among the herd's pig groups, so a change to any one group
                    // resends every row of that herd.
                    bookcoded.ListPigDisposal = mapper.Read<PigDisposal>();
                    // Poultry rows add isHomeGmid. It is 'T' when the left join to vFA_SubjGmid
                    // finds a non-blank subject for the group's GMID, and 'F' otherwise. The
                    // window is tested on the group's own adTimeChg.
                    bookcoded.ListPoultryMeat = mapper.Read<PoultryMeat>();
                    bookcoded.ListContracts = mapper.Read<Contract>();
                    bookcoded.ListStockSerialNo = mapper.Read<StockSerialNo>();
                }

                return bookcoded;
            }
        }

        /// <summary>
        /// Follows the pattern of GetBookCodedOffline for the wine and oil code book: one batch,
        /// the same whereTime and whereTime2 switch on timeFromSync, and fourteen result sets read
        /// in statement order.
        /// </summary>
        public async Task<Model.BookCodedWine.BookCodedWine> GetBookCodedWineOffline(SyncTime syncTime)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                var bookcoded = new Model.BookCodedWine.BookCodedWine();


                string whereTime = "";
                string whereTime2 = "";
                if (syncTime.timeFromSync != null)
                {
                    whereTime = "where adTimeChg BETWEEN @TimeFromSync AND @TimeToSync";
                    whereTime2 = "and adTimeChg BETWEEN @TimeFromSync AND @TimeToSync";
                }

                // BOTTLED TYPES joins bottle definitions to items and stock. The anStock is not
                // null test keeps only items that have a stock row, and the window is tested on
                // the stock's adTimeChg. FIXED ASSETS builds acToolID as 'O' plus the trimmed
                // inventory number, so 'A12  ' gives 'OA12'. WINE IDENT has no time filter, so
                // every call returns all of its items.
                var q = $@"
                         -- WINE CELLARS --   
                        select anQId, acWineType, anWineColor, acOriginCode, acWineContainerType, acWineCellarSubject, acWineContainerSubject, acIdent, acSerialNo, acModule, anNo, anVintage from tFA_WineCellar {whereTime}
                        -- WINE SORTS --
                       	select anQId,acIdent, acName, acUM, anWineType, anColor,acModule
                        from vFA_SetWineSort
                        where acSerialNo = 'K' {whereTime2}
                        -- BOTTLED TYPES --
                        select ST.anQId,SI.acIdent, SI.acName, SI.acUM, WB.anCapacity, WB.acUM as acCapacityUM, ST.acWarehouse, ST.anStock
                        from tFA_SetWineBottle WB
                        join tHE_SetItem SI on (SI.acIdent = WB.acIdent)
                        left outer join tHE_Stock ST on (ST.acIdent = SI.acIdent)
						where ST.anStock is not null AND (@TimeFromSync is null or ST.adTimeChg BETWEEN @TimeFromSync AND @TimeToSync)
                        -- FIXED ASSETS --
                        select  'O'+ RTrim(T.acInventNum) as acToolID, T.acInventNum, T.acName as acToolName , anqid
                        from tHE_FA as T  
                        where T.acType = 'O' and T.acIsWorkEquip ='T' {whereTime2}
                        order by T.acInventNum
                        -- WINE ORIGIN --
                        select anQId, acOriginCode as acCode, acName,acOriginType from tFA_SetOfWineOrigin {whereTime}
                        -- WINE TYPE --
                        select anQId, anWineType, acWineType from tFA_SetOfWineType {whereTime}
                        -- WINE IDENT AND ANALYSE TYPE AND KIND--
                        select anQId, acCaption, anNo, acDescr, anHelpContext from tPA_SysIrisItem where ANHELPCONTEXT = 1004157 OR ANHELPCONTEXT = 1004381 OR ANHELPCONTEXT = 1005606
                        -- WINE QUALITY --
                        select anQId, adTimeChg, acWineQuality as acCode, acWineQualityName as acName from tFA_SetOfWineQuality {whereTime}
                        -- WINE SCALE --
                        select anQId, acSetOfWineScale, acName from tFA_SetOfWineScale {whereTime}
                        -- WINE SCALE CONTENT --
                        select anQId, anOechsle, anBaume, anBrix, anSugar, anAlcohol, anDensity from tFA_SetWineScale {whereTime}
                        -- WINE CONTAINER TEMPERATURE --
                        select anQId, anContainerQid, adDate, anTemp from tFA_WineContainerTemp {whereTime}
                        -- WINE CONTAINER TYPES --
                        select anQId, acCode, acName, acType, acIsDouble from tFA_SetWineContainerType {whereTime}
                        -- WINE WORK ORDER
                        SELECT WPL.acWoKey, WPL.anSugarLevel, WPL.acSugarLevelUM, WPL.anAcidLevel, WPL.anPHLevel, 
                        WPL.acInitialSulph, WPL.acNote, WPL.adTempStart, WPL.adTempEnd, WPL.anTempStart, WPL.anTempEnd, woi.anQId
                        FROM tFA_WineParamLevels WPL
                        JOIN tHF_WOExItem WOI ON (WPL.acWoKey = WOI.ACKEY) and (WOI.ANQTY < 0)
                        where (@TimeFromSync is null or case when woi.adTimeChg>wpl.adTimeChg then woi.adTimeChg else wpl.adTimeChg end BETWEEN @TimeFromSync AND @TimeToSync)                                             
                        ORDER BY WOI.adTimeChg DESC
                        -- OIL QUALITY
                        select acOilQuality, acOilQualityName, anQId from tFA_SetOfOilQuality {whereTime}
                        ";


                // The reads below must keep the batch's statement order, as in
                // GetBookCodedOffline.
                using (var mapper =await conn.QueryMultipleAsync(q, syncTime))
                {
                    bookcoded.wineCellars = mapper.Read<Cellar>();
                    bookcoded.wineSorts = mapper.Read<WineSort>();
                    bookcoded.bottleTypes = mapper.Read<BottledType>();
                    bookcoded.fixedAsset = mapper.Read<FixedAsset>();
                    bookcoded.wineOrigin = mapper.Read<WineOrigin>();
                    bookcoded.wineTypes = mapper.Read<WineType>();
                    bookcoded.wineIdent = mapper.Read<WineIdent>();
                    bookcoded.wineQuality = mapper.Read<Model.BookCodedWine.WineQuality>();
                    bookcoded.wineScale = mapper.Read<WineScale>();
                    bookcoded.wineScaleContent = mapper.Read<WineScaleContent>();
                    bookcoded.wineContainersTemperature = mapper.Read<WineContainerTemp>();
                    bookcoded.wineContainersTypes = mapper.Read<Model.BookCodedWine.WineContainerType>();
                    // Work-order rows join parameter levels to work-order items with a negative
                    // quantity. The window is tested on whichever of the two adTimeChg values is
                    // later, and rows arrive newest item first.
                    bookcoded.wineWorkOrder = mapper.Read<Model.BookCodedWine.WineWorkOrderOffline>();
                    bookcoded.oilQuality = mapper.Read<Model.BookCodedWine.OilQuality>();
                }

                return bookcoded;
            }
        }
    }
}
