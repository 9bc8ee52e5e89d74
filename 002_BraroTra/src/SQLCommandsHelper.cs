/*
 * Maps each member of the nested EnumSQL to SQL Server command text, which is a select statement,
 * a stored procedure name or a longer T-SQL batch returned by one of the static methods. The
 * sqlDictionary table is built once when the class is first used, partly from the query-returning
 * methods further down, and getSqlCommandString is the single lookup into it.
 * fillScriptForVetTempTables writes livestock health records and their medical lines from session
 * temp tables that the caller must create and fill beforehand. getScriptForCreateOrUpdate prepares
 * a fixed set of empty temp tables. Nothing here opens a connection, so whoever runs the text must
 * bind parameters such as @RecordVersion, @acIsInsert or @acAnimalsList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

/// <summary>
/// All members are static, so every caller in the process shares one command table and one set of
/// query methods.
/// </summary>
public class SQLCommandsHelper
{
    /// <summary>
    /// Filled during type initialization, including values from getWineSortWithStockQuery and the
    /// other query methods, which only return string literals and so need no other state at that
    /// point. A repeated key in this initializer would throw and leave the type unusable. Values
    /// that are bare names such as pFA_DoPostLiveStock are stored procedure names, not statements.
    /// Because the field is public and not readonly, the table can be changed at run time, and
    /// every later lookup sees the change.
    /// </summary>
    public static Dictionary<EnumSQL, string> sqlDictionary = new Dictionary<EnumSQL, string>()
    {
        {EnumSQL.getLiveStockInseminType, "select acType, acName from tFA_SetLiveStockInseminType"},
        {EnumSQL.getLivestockReprodResultType, "select acType, acName from tFA_SetLSReprodResultType"},
        
        {EnumSQL.getAcSetOfItemAgroActivities, "select acIdent, acName from tHE_SetItem where acSetOfItem in (select acSetOfItemAgroActivities from tFA_Param\r\n" +
        ") order by acIdent"},
        {EnumSQL.getAcTaskAgroActivities, "select acType, acName from  tFA_SetAgroTask"},
        {EnumSQL.getWorkersListOld, "select acSubject,acName from vFA_Prsn"},
        {EnumSQL.getDataBaseVersion, "select anBuildNo from tPA_SysParamSys"},
        {EnumSQL.getLiveStockOrientation, "select acType, acName from  tFA_SetLiveStockOrientation"},
        {EnumSQL.getWorkersList, "select acWorker, acSurname, acName from tHR_Prsn where acWorker <> ''"},
        {EnumSQL.getToolsList, "select 'O'+ acInventNum as acToolID, acInventNum, acName from tHE_FA where acIsWorkEquip ='T'"},
        {EnumSQL.getAgroTrmtType, "select acCode, acName from tFA_SetAgroTrmtType"},
        {EnumSQL.getGMIDS, "select acSubject as acLocationID,acName2 as acLocationName,acName3 from vFA_SubjGmid"},
        {EnumSQL.getAgroCycle, "select anQId, acWOKey,acIsPermCrop,adDateStartPlan,adDateEndPlan,adDateEnd,acCostDrv,acIdent,anPlanQty,acUM,adDate,acNote,acCycleStatus,acCostDrvName from vFA_WOAgroCycle"},

        {EnumSQL.getLiveStockMoveOutTypes, "select * from vFA_M_SetLiveStockMoveType where acGroupCode='OUT'"},
        {EnumSQL.getOurAnimalsGmidList, "select * from vFA_M_OurAnimalsGmidList"},
        {EnumSQL.getSetLiveStockMoveType, "select * from vFA_M_SetLiveStockMoveTypeM"},
        {EnumSQL.getAgroProtectionType, "select anNo,acName,acIsChemical from tFA_SetAgroProtectionType"},
        {EnumSQL.getProtectOnForecast, "select acName, acDescription from tFA_SetProtectOnForecast"},
        {EnumSQL.getWarehouse, "select acSubject,acName2 from tHE_SetSubj where acWarehouse='T'"},

        {EnumSQL.getPasture,@"select anNo,adDate,adDateEnd,acSetOfAnimalType,acAnimalClassif,anLStockUnits,acNote,SI.acName, (select dbo.fFA_M_GetPastureCAsList (anNo)) as acFieldList
from  tFA_Pasture PA 
join tHE_SetItemCateg SI on SI.acClassif=PA.acAnimalClassif 
order by adDate desc"},

        {EnumSQL.getAcClassifName, "select acClassif,acName,acSetOfItem from tHE_SetItemCateg where acSetOfItem='903' or acSetOfItem='905' or acSetOfItem='915' or acSetOfItem='906'"},
        {EnumSQL.getCountries, "select acCountry,acISOCode from vHE_SetCountry order by acCountry"},
        {EnumSQL.getVetEventType, "select acCode,acName from tFA_SetVetEventType"},
        {EnumSQL.getVets, "select acVetService, anVetNo, acVetName, acVetNameAndService from vFA_Vets order by acVetName"},
        {EnumSQL.getAnimalHealthStatus, "select acStatusCode,acStatusName from tFA_SetOfAnimalStatus where acStatusType = 'HS'"},
        {EnumSQL.getTypeArrival, "select acCode,acName from tFA_SetLiveStockMoveType where acGroupCode = 'IN'"},
        {EnumSQL.getGenoType, "select acCode,anNSP from tFA_LiveStockGenotype"},
        {EnumSQL.getAllFieldsData, "select acField, anLatitude, anLongitude, acName2 from tFA_Field F join tHE_SetSubj S on S.acSubject = F.acField"},
        {EnumSQL.addLivestockCard, "pFA_DoPostLiveStock"},
        {EnumSQL.addPasture, "pFA_DoPostPasture"},
        {EnumSQL.addLiveStockReprodCalf, "pFA_M_AddLiveStockReprodCalf"},
        {EnumSQL.addMoveAnimals,"pFA_M_MoveAnimals"},
        {EnumSQL.cancelAnimalsElimination, "pFA_CancelAnimalsElimination"},
        {EnumSQL.stornoAnimalsElimination, "pFA_StornoAnimalsElimination"},
        {EnumSQL.stornoAnimalsArrival, "pFA_StornoAnimalsArrival"},
        {EnumSQL.saveCalendar, "pFA_M_saveCalendar"},
        {EnumSQL.getEcoStatus, "select acCode, acName from tFA_SetEcoStatus"},
        {EnumSQL.getCAOrientation, "select acOrientation,acName from tFA_SetCAOrientation"},

        {EnumSQL.getMainWorker, "select P.acWorker from tHE_SetSubjContact SC left outer join tHR_Prsn P on P.anUserId=SC.anUserID where SC.acUserId = ORIGINAL_LOGIN() " },
        {EnumSQL.getWineSort, "select acIdent, acName, acUM, anWineType, anColor from vFA_SetWineSort" },
        {EnumSQL.getWineSortWithStock, getWineSortWithStockQuery()},
        {EnumSQL.getWineCellars, "select distinct acWineCellarSubject, CL.acName2 as acWineCellarSubjectName from tFA_WineCellar WC join tHE_SetSubj CL on (WC.acWineCellarSubject = CL.acSubject)" },
        {EnumSQL.getWineType, "select anWineType, acWineType from tFA_SetOfWineType" },
        {EnumSQL.getWorkers, "select acWorker from tHR_Prsn where acWorker <> ''" },
        {EnumSQL.getFixedAssets, getFixedAssetsQuery()},
        {EnumSQL.getReceivedGrapes, getReceivedGrapesQuery()},
        {EnumSQL.getByproductItems, getByproductItemsQuery()},
        {EnumSQL.getReceivingWarehouse, getReceivingWarehouseQuery()},
        {EnumSQL.getUsedMaterial, getUsedMaterialQuery()},
        {EnumSQL.getWineScale, "select acSetOfWineScale, acName from tFA_SetOfWineScale" },
        {EnumSQL.getWineScaleValues, "select anOechsle, anBaume, anBrix, anSugar, anAlcohol, anDensity from tFA_SetWineScale" },
        {EnumSQL.getWineQuality, "select acWineQuality as acCode, acWineQualityName as acName from tFA_SetOfWineQuality" },
        {EnumSQL.getAnalysisType, "select ACCAPTION as acCode, ACDESCR as acName from tPA_SysIrisItem where (ANHELPCONTEXT = 1004381) and (anNo in (6,7))" },
        {EnumSQL.getAnalysisKind, "select ACCAPTION as acCode, ACDESCR as acName from tPA_SysIrisItem where (ANHELPCONTEXT = 1004381) and (anNo in (4,5))" },

        {EnumSQL.getLatestRowVersion,"SELECT CAST(@@DBTS AS BIGINT)  as RecordVersion"},
        {EnumSQL.getTFaLivestock,"select *,CAST(versionNumber AS BIGINT)  as RecordVersion from tFA_LiveStock where versionNumber > @RecordVersion"},
        {EnumSQL.getTFaLivestockHealth,"select *,CAST(versionNumber AS BIGINT)  as RecordVersion from tFA_LiveStockHealth where versionNumber > @RecordVersion"},
        {EnumSQL.getFertPlanFertilizer,  "select anSeqNo, acCA, anPlanNo, acCycleID, acFertilizer, adDateUse, anQtyFertilizer, acUMFertilizer from tFA_FertPlanFertilizer"},

        {EnumSQL.moveAnimalsOut, "pFA_M_MoveAnimalsOut"},
        {EnumSQL.getFADNBookcoded, "select acCode,acName,acDescription from  tFA_SetOfFadnParams where acLiveStock='T'"},
        {EnumSQL.getEFOSDevice, "select id,name,latitude,longitude from tFA_EFOS_devices"},
        {EnumSQL.getEFOSEvent, "select * from tFA_EFOS_events"},
    };

    /// <summary>
    /// Members get implicit integer values by position (getLiveStockInseminType is 0, the next is
    /// 1, and so on), so inserting one in the middle renumbers the rest. The dictionary matches by
    /// member, so its entry order need not follow this list.
    /// </summary>
    public enum EnumSQL
    {
        getLiveStockInseminType,
        getLivestockReprodResultType,
        /// <summary>
        /// Its query takes the item set from tFA_Param through a subquery and lists the items of
        /// that set ordered by acIdent. The line break inside the text is only whitespace to SQL.
        /// </summary>
        getAcSetOfItemAgroActivities,
        getAcTaskAgroActivities,
        getWorkersListOld,
        getDataBaseVersion,
        getLiveStockOrientation,
        /// <summary>
        /// Like getWorkers, its command drops persons whose acWorker is empty. SQL Server ignores
        /// trailing spaces in that comparison, so a code made only of spaces is dropped too.
        /// </summary>
        getWorkersList,
        /// <summary>
        /// Its command prefixes the inventory number with 'O' without trimming, unlike
        /// getFixedAssetsQuery, so any trailing spaces in acInventNum stay inside acToolID.
        /// </summary>
        getToolsList,
        getAgroTrmtType,
        getGMIDS,
        getAgroCycle,
        /// <summary>
        /// This and the other select * entries return whatever columns the view or table has at run
        /// time, so readers must not rely on a fixed column order.
        /// </summary>
        getLiveStockMoveOutTypes,
        getOurAnimalsGmidList,
        getSetLiveStockMoveType,
        getAgroProtectionType,
        getProtectOnForecast,
        getWarehouse,
        /// <summary>
        /// Its query adds acFieldList per pasture from dbo.fFA_M_GetPastureCAsList. The inner join
        /// leaves out any pasture whose acAnimalClassif has no category row, and the newest dates
        /// come first.
        /// </summary>
        getPasture,
        getAcClassifName,
        getCountries,
        getVetEventType,
        getVets,
        getAnimalHealthStatus,
        getTypeArrival,
        getGenoType,
        getAllFieldsData,
        /// <summary>
        /// This member and the ones through saveCalendar, plus moveAnimalsOut, map only to a stored
        /// procedure name, so the caller has to run them as procedures and supply their parameters.
        /// </summary>
        addLivestockCard,
        addPasture,
        addLiveStockReprodCalf,
        addMoveAnimals,
        cancelAnimalsElimination,
        stornoAnimalsElimination,
        stornoAnimalsArrival,
        saveCalendar,
        getLatestRowVersion,
        getEcoStatus,
        getTFaLivestock,
        getTFaLivestockHealth,
        getCAOrientation,
        /// <summary>
        /// Finds the worker linked to the connection's login through ORIGINAL_LOGIN(). The left
        /// outer join yields a null acWorker when the contact exists but no person matches
        /// anUserId, and no row at all when the login has no contact.
        /// </summary>
        getMainWorker,
        getWineSort,
        getWineSortWithStock,
        getWineCellars,
        getWineType,
        getWorkers,
        getFixedAssets,
        getReceivedGrapes,
        getByproductItems,
        getReceivingWarehouse,
        getUsedMaterial,
        getWineScale,
        getWineScaleValues,
        getWineQuality,
        /// <summary>
        /// getAnalysisType and getAnalysisKind read the same help context and differ only in the
        /// anNo pair they keep.
        /// </summary>
        getAnalysisType,
        getAnalysisKind,
        /// <summary>
        /// No entry in sqlDictionary uses this member, so passing it to getSqlCommandString throws
        /// KeyNotFoundException.
        /// </summary>
        setRecalcAnimalStatus,
        getFertPlanFertilizer,
        moveAnimalsOut,
        getFADNBookcoded,
        getEFOSDevice,
        getEFOSEvent,
    }

    /// <summary>
    /// Indexes sqlDictionary directly, so a member with no entry throws KeyNotFoundException rather
    /// than returning null. The caller gets the stored text unchanged and must bind any parameters
    /// in it.
    /// </summary>
    public static string getSqlCommandString(EnumSQL myEnum)
    {
        return sqlDictionary[myEnum];
    }
    
    /// <summary>
    /// Lists subjects flagged as warehouses that are not used as a wine container in
    /// tFA_WineCellar, ordered by code. Under SQL's NOT IN rules, a single null
    /// acWineContainerSubject in the subquery makes the test unknown for every row, and the list
    /// comes back empty.
    /// </summary>
    public static string getReceivingWarehouseQuery()
    {
        return @"select acSubject, acName2 from tHE_SetSubj 
                where (acWarehouse = 'T') and (acSubject not in (select acWineContainerSubject from tFA_WineCellar)) 
                order by acSubject";
    }

    /// <summary>
    /// Returns every item classified 'WN' with its set and unit. No stock filter is applied, so
    /// items without stock appear too.
    /// </summary>
    public static string getByproductItemsQuery()
    {
        return @"select acIdent, acName, acClassif, acSetOfItem, acUM 
                from tHE_SetItem 
                where acClassif = 'WN'";
    }

    /// <summary>
    /// Pairs each item kept in a wine cellar with its serial numbers that have positive stock in
    /// that cellar's container warehouse. distinct collapses several cellar rows with the same item
    /// and serial into one row.
    /// </summary>
    public static string getWineSortWithStockQuery()
    {
        return @"select distinct WC.acIdent, SI.acName, SSN.acSerialNo
                from tFA_WineCellar WC
                join tHE_SetItem SI on (SI.acIdent = WC.acIdent)
                join tHE_StockSerialNo SSN on (SI.acIdent = SSN.acIdent and SSN.acWarehouse = WC.acWineContainerSubject)
                where SSN.anStock > 0";
    }

    /// <summary>
    /// Returns one row per item and stock record, so an item held in two warehouses appears twice,
    /// each with that warehouse's stock. Items in the four listed sets are excluded.
    /// </summary>
    public static string getUsedMaterialQuery()
    {
        return @"select SI.acIdent, SI.acName, ST.acWarehouse, SI.acUM, ST.anStock
                from tHE_SetItem SI
                join tHE_Stock ST on (SI.acIdent = ST.acIdent)
                where acSetOfItem not in ('903','904','905','906')";
    }

    /// <summary>
    /// Builds acToolID as 'O' plus the trimmed inventory number, so 'A12  ' becomes 'OA12'. Only
    /// type 'O' assets flagged 'T' as work equipment are kept. The left join to vFA_WOItemTools can
    /// repeat an asset once per matching row, and distinct folds those repeats back to one.
    /// </summary>
    public static string getFixedAssetsQuery()
    {
        return @"select distinct 'O'+ RTrim(T.acInventNum) as acToolID, T.acInventNum, T.acName as acToolName 
                from tHE_FA as T  
                left outer join vFA_WOItemTools WT on (WT.acType=T.acType and WT.acInventNum=T.acInventNum)
                where T.acType = 'O' and T.acIsWorkEquip ='T'  
                order by T.acInventNum";
    }

    /// <summary>
    /// Lists items classified 'VN' with positive stock, one row per warehouse. Each row is marked
    /// not self-produced with the constant 'F' and carries that warehouse's acStockInMinus from
    /// tHE_SetSubj.
    /// </summary>
    public static string getReceivedGrapesQuery()
    {
        return @"select SI.acIdent, SI.acName, ST.anStock, acUM, ST.acWarehouse, 'F' as acIsSelfProduced, SU.acStockInMinus
                from tHE_SetItem SI
                join tHE_Stock ST on (SI.acIdent = ST.acIdent)
                join tHE_SetSubj SU on (SU.acSubject = ST.acWarehouse)
                where ST.anStock > 0 and acClassif = 'VN'";
    }

    // TEMP TABLES SCRIPTS
    public static string fillScriptForVetTempTables()
    {

        // Needs @acIsGroupInput, @acIsInsert, @acSetOfAnimalType, @acAnimalsList and filled
        // #temp_LiveStockHealth, #temp_LiveStockHealthMedical and #temp_HealthAnimalsSelect on the
        // same connection. Single mode numbers a new record one past the animal's highest anNo (3
        // gives 4, none gives 1) or overwrites the matching record, then replaces its medical
        // lines. In group mode, an edit first clears the group's medical lines and deletes
        // deselected animals, while an insert takes the highest anGroupInputID plus one. Both then
        // add newly selected animals, refresh the group and re-add medical lines for each selected
        // animal. pFA_RecalcStatusForAnimalsList then runs. Only a transaction the caller opened
        // is committed, and errors roll back and re-raise with the line number.
        return @"BEGIN TRY
 -- BEGIN TRANSACTION;

  if @acIsGroupInput = 'F'
  begin
    if @acIsInsert = 'T'
    begin
      update #temp_LiveStockHealth
        set anNo = 1 + Coalesce (
          ( select Max(H.anNo)
            from
              #temp_LiveStockHealth TH
              left outer join tFA_LiveStockHealth H  on H.acSetOfAnimalType = TH.acSetOfAnimalType and H.acAnimal = TH.acAnimal
          ), 0)
        ;
      insert into tFA_LiveStockHealth (
        acIsGroupInput,
        acSetOfAnimalType,
        acAnimal,
        anNo,
        anGroupInputID,
        adDate,
        acType,
        acCode,
        acVetService,
        anVetNo,
        acDiagnosis,
        adEndWithdrawalMilk,
        adEndWithdrawalMeat,
        adDateEnd)
      select
        'F' as acIsGroupInput,
        TH.acSetOfAnimalType,
        TH.acAnimal,
        TH.anNo,
        Cast(null as integer) as anGroupInputID,
        TH.adDate,
        TH.acType,
        TH.acCode,
        TH.acVetService,
        TH.anVetNo,
        TH.acDiagnosis,
        TH.adEndWithdrawalMilk,
        TH.adEndWithdrawalMeat,
        TH.adDateEnd
      from
        #temp_LiveStockHealth TH
      ;
    end else begin
      update tFA_LiveStockHealth
      set
        tFA_LiveStockHealth.adDate = TH.adDate,
        tFA_LiveStockHealth.acType = TH.acType,
        tFA_LiveStockHealth.acCode = TH.acCode,
        tFA_LiveStockHealth.acVetService = TH.acVetService,
        tFA_LiveStockHealth.anVetNo = TH.anVetNo,
        tFA_LiveStockHealth.acDiagnosis = TH.acDiagnosis,
        tFA_LiveStockHealth.adEndWithdrawalMilk = TH.adEndWithdrawalMilk,
        tFA_LiveStockHealth.adEndWithdrawalMeat = TH.adEndWithdrawalMeat,
        tFA_LiveStockHealth.adDateEnd = TH.adDateEnd
      from
        #temp_LiveStockHealth TH
      where
        tFA_LiveStockHealth.acSetOfAnimalType = TH.acSetOfAnimalType
        and tFA_LiveStockHealth.acAnimal = TH.acAnimal
        and tFA_LiveStockHealth.anNo = TH.anNo
      ;
    end;
    delete from tFA_LiveStockHealthMedical
      from #temp_LiveStockHealth TH
      where tFA_LiveStockHealthMedical.acSetOfAnimalType = TH.acSetOfAnimalType and tFA_LiveStockHealthMedical.acAnimal = TH.acAnimal and tFA_LiveStockHealthMedical.anNo = TH.anNo
    ;
    insert into tFA_LiveStockHealthMedical (
      acSetOfAnimalType,
      acAnimal,
      anNo,
      anSeqNo,
      acMedical,
      anQty,
      acUM,
      adDateEnd,
      anRepetitions)
    select
      TH.acSetOfAnimalType,
      TH.acAnimal,
      TH.anNo,
      THM.anSeqNo,
      THM.acMedical,
      THM.anQty,
      THM.acUM,
      THM.adDateEnd,
      THM.anRepetitions
    from
      #temp_LiveStockHealth TH,
      #temp_LiveStockHealthMedical THM
    ;
  end
  else ---------------------------------------- isGroupInput = 'T'
  begin

    if @acIsInsert = 'F'
    begin
      delete from tFA_LiveStockHealthMedical
      from
        tFA_LiveStockHealth H
      where
        H.acIsGroupInput = 'T' and H.anGroupInputID = (select TOP 1 anGroupInputID from #temp_LiveStockHealth)
        and tFA_LiveStockHealthMedical.acSetOfAnimalType=H.acSetOfAnimalType and tFA_LiveStockHealthMedical.acAnimal=H.acAnimal and tFA_LiveStockHealthMedical.anNo=H.anNo
      ;
      delete from tFA_LiveStockHealth
      from
        #temp_LiveStockHealth TH,
        #temp_HealthAnimalsSelect TA
      where
        tFA_LiveStockHealth.acIsGroupInput = 'T' and tFA_LiveStockHealth.anGroupInputID=TH.anGroupInputID
        and tFA_LiveStockHealth.acSetOfAnimalType = TA.acSetOfAnimalType and tFA_LiveStockHealth.acAnimal=TA.acAnimal
        and TA.acWasSelected = 'T' and TA.acIsSelected = 'F'
      ;
    end else begin -- // insert
      update #temp_LiveStockHealth
        set anGroupInputID = Coalesce((select Max(anGroupInputID) from tFA_LiveStockHealth), 0) + 1;
    end;

    --

    insert into tFA_LiveStockHealth (
     acIsGroupInput,
     acSetOfAnimalType,
     acAnimal,
     anNo,
     anGroupInputID,
     adDate,
     acType,
     acCode,
     acVetService,
     anVetNo,
     acDiagnosis,
     adEndWithdrawalMilk,
     adEndWithdrawalMeat,
     adDateEnd)
    select
     TH.acIsGroupInput,
     TH.acSetOfAnimalType,
     TA.acAnimal,
     Coalesce(H.anNo_Last,0) +1 as anNo,
     TH.anGroupInputID,
     TH.adDate,
     TH.acType,
     TH.acCode,
     TH.acVetService,
     TH.anVetNo,
     TH.acDiagnosis,
     TH.adEndWithdrawalMilk,
     TH.adEndWithdrawalMeat,
     TH.adDateEnd
    from
     #temp_LiveStockHealth TH,
     #temp_HealthAnimalsSelect TA
     left outer join (
       ( select acSetOfAnimalType, acAnimal, Max(anNo) anNo_last
         from tFA_LiveStockHealth
         group by acSetOfAnimalType, acAnimal
       )) H on H.acSetOfAnimalType=TA.acSetOfAnimalType and H.acAnimal=TA.acAnimal
    where
     TA.acWasSelected = 'F' and TA.acIsSelected = 'T'
    order by
     TA.acAnimal
    ;
    update tFA_LiveStockHealth
    set
      tFA_LiveStockHealth.adDate = TH.adDate,
      tFA_LiveStockHealth.acType = TH.acType,
      tFA_LiveStockHealth.acCode = TH.acCode,
      tFA_LiveStockHealth.acVetService = TH.acVetService,
      tFA_LiveStockHealth.anVetNo = TH.anVetNo,
      tFA_LiveStockHealth.acDiagnosis = TH.acDiagnosis,
      tFA_LiveStockHealth.adEndWithdrawalMilk = TH.adEndWithdrawalMilk,
      tFA_LiveStockHealth.adEndWithdrawalMeat = TH.adEndWithdrawalMeat,
      tFA_LiveStockHealth.adDateEnd = TH.adDateEnd
    from
      #temp_LiveStockHealth TH
    where
      tFA_LiveStockHealth.acIsGroupInput = 'T' and tFA_LiveStockHealth.anGroupInputID = TH.anGroupInputID
    ;
    insert into tFA_LiveStockHealthMedical (
      acSetOfAnimalType,
      acAnimal,
      anNo,
      anSeqNo,
      acMedical,
      anQty,
      acUM,
      adDateEnd,
      anRepetitions)
    select
      TH.acSetOfAnimalType,
      TA.acAnimal,
      H.anNo_Last as anNo,
      THM.anSeqNo,
      THM.acMedical,
      THM.anQty,
      THM.acUM,
      THM.adDateEnd,
      THM.anRepetitions
    from
      #temp_LiveStockHealth TH,
      #temp_LiveStockHealthMedical THM,
      #temp_HealthAnimalsSelect TA
      left outer join (
        ( select acSetOfAnimalType, acAnimal, Max(anNo) anNo_last
          from tFA_LiveStockHealth
          where acIsGroupInput = 'T' and anGroupInputID = (select TOP 1 anGroupInputID from #temp_LiveStockHealth)
          group by acSetOfAnimalType, acAnimal
        )) H on H.acSetOfAnimalType=TA.acSetOfAnimalType and H.acAnimal=TA.acAnimal
        where
      TA.acIsSelected = 'T'
    order by                        
      TA.acAnimal
    ;
  end;

 EXEC pFA_RecalcStatusForAnimalsList @acSetOfAnimalType, @acAnimalsList;

  -----------------------

  IF @@TRANCOUNT > 0
  COMMIT TRANSACTION;

END TRY
BEGIN CATCH

  declare @ErrorMessage nvarchar(max), @ErrorSeverity int, @ErrorState int;
  select @ErrorMessage = ERROR_MESSAGE() + ' Line ' + cast(ERROR_LINE() as nvarchar(5)), @ErrorSeverity = ERROR_SEVERITY(), @ErrorState = ERROR_STATE();
  IF @@TRANCOUNT > 0
    ROLLBACK TRANSACTION;
  RaisError (@ErrorMessage, @ErrorSeverity, @ErrorState);

END CATCH;

";
    }

    /// <summary>
    /// Returns a batch that leaves seven temp tables existing and empty on the current connection.
    /// Temp tables belong to the session, so it must run on the same connection as the code that
    /// fills or reads them.
    /// </summary>
    public static string getScriptForCreateOrUpdate()
    {
        // Each block checks tempdb with OBJECT_ID and creates a missing table or empties an
        // existing one with delete, so running the batch twice gives the same structure without an
        // already-exists error. Because delete keeps identity seeds, ANPRODUCTID and ANSEQNO
        // continue from their last values on reuse: after rows 1 to 3 were deleted, the next
        // insert gets 4. The two indexes on #lhf_WOExProdSE are built only when that table is
        // created.
        return @"IF OBJECT_ID('TempDB..#lhf_WOExKey') IS NULL
BEGIN
  create table #lhf_WOExKey (
    ACWOKEY char (13) null, 
    ACRCVKEY char (13) null, 
    ACISSKEY char (13) null )
END
ELSE
BEGIN
  delete from #lhf_WOExKey
END
;
-------------------
IF OBJECT_ID('TempDB..#lhf_WOExProdSE') IS NULL
BEGIN
  create table #lhf_WOExProdSE (
    ANPRODUCTID int identity(1, 1) not null, 
    ACKEY char (13) null, 
    ANNO int null, 
    ACDOCTYPE char (4) null, 
    ADDATE datetime null, 
    ACIDENT varchar (16) default ('') null, 
    ACNAME varchar (80) default ('') null, 
    ACUM char (3) default ('') null, 
    ACSETOFITEM char (3) default ('') null, 
    ACFORMULA char (3) default ('') null, 
    ACSERIALNO char (1) default ('') null, 
    ACSERIALNOTYPE char (1) default ('') null, 
    ANQTY decimal (19, 6) default ((0)) null, 
    ANREBATE float default ((0)) null, 
    ACDEPT varchar (30) default ('') null, 
    ACISOBLIGDEPT char (1) null, 
    ACCOSTDRV varchar (16) default ('') null, 
    ACISOBLIGCOSTDRV char (1) null, 
    ACRECEIVER varchar (30) default ('') null, 
    ACISSUER varchar (30) default ('') null, 
    ACPRSN3 varchar (30) default ('') null, 
    ACDOCTYPEMOVEMENT varchar (30) default ('') null, 
    ACMOVETYPE char (1) default ('') null, 
    ACSETOFMOVE char (1) default ('') null, 
    ACLNKTYPE char (2) default ('') null, 
    ACLNKTYPE1 char (2) default ('') null, 
    ACCREATFROMWO char (1) default ('') null, 
    ANPRCVALUE float default ((0)) null, 
	abQtyAutoSNIss bit null DEFAULT ((0)),
	abWasteAutoSNIss bit null DEFAULT ((0))
  );  
  create unique index [#khf_WOExProdSE_ID] on [#lhf_WOExProdSE] (anProductID) ; 
  create index [#khf_WOExProdSE_ID1] on [#lhf_WOExProdSE] (acKey,acDocTypeMovement) ; 
END
ELSE
BEGIN
  delete from #lhf_WOExProdSE
END
;
----------------------------------
IF OBJECT_ID('TempDB..#lhf_WOExProdSEDT') IS NULL
BEGIN
  create table #lhf_WOExProdSEDT (
    ACKEY char (13) null, 
    ANNO int null, 
    ACDOCTYPE char (4) null, 
    ADDATE datetime null, 
    ACIDENT varchar (16) null, 
    ACNAME varchar (80) null, 
    ACUM char (3) null, 
    ACSETOFITEM char (3) null, 
    ACFORMULA char (3) null, 
    ACSERIALNO char (1) null, 
    ACSERIALNOTYPE char (1) null, 
    ANQTY decimal (19, 6) null, 
    ACDEPT varchar (30) null, 
    ACISOBLIGDEPT char (1) null, 
    ACCOSTDRV varchar (16) null, 
    ACISOBLIGCOSTDRV char (1) null, 
    ACRECEIVER varchar (30) null, 
    ACISSUER varchar (30) null, 
    ACPRSN3 varchar (30) null, 
    ACDOCTYPEMOVEMENT varchar (30) null, 
    ACMOVETYPE char (1) null, 
    ACSETOFMOVE char (1) null, 
    ACLNKTYPE char (2) null, 
    ACLNKTYPE1 char (2) null, 
    ACCREATFROMWO char (1) null, 
    ANPLANPOSQTY decimal (19, 6) null, 
    ANISSUEPOSQTY decimal (19, 6) null, 
    ANCHECKKOL tinyint null, 
    ANPLUS decimal (19, 6) null, 
    ANMINUS decimal (19, 6) null, 
    ANPRCVALUE float null 
  ); 
END
ELSE
BEGIN
  delete from #lhf_WOExProdSEDT
END
;
-------------------------------------
IF OBJECT_ID('TempDB..#lhf_WOExError') IS NULL
BEGIN
  create table #lhf_WOExError (
    ANSEQNO int identity(1, 1) not null, 
    ACKEY char (13) null, 
    ACWODOCTYPE char (4) null, 
    ACFUNCTION varchar (100) default ('') null, 
    ACIDENT varchar (16) null, 
    ACUM char (3) default ('') null, 
    ACUM1 char (3) default ('') null, 
    ANNO int null, 
    ACSETOFITEM char (3) null, 
    ANQTY1 decimal (19, 6) null, 
    ANQTY2 decimal (19, 6) null, 
    ANQTY3 decimal (19, 6) null, 
    ANQTY4 decimal (19, 6) null, 
    ANIROUND tinyint null, 
    ANIRIS int null, 
    ACERROR varchar (1024) null)
END
ELSE
BEGIN
  delete from #lhf_WOExError
END
;
------------------------------------- 
IF OBJECT_ID('TempDB..#lhf_WOExErrorStock') IS NULL
BEGIN
  create table #lhf_WOExErrorStock (
    ACWAREHOUSE varchar (30) null, 
    ACIDENT varchar (16) null, 
    ANSTOCK float null, 
    ANQTY float null ) 
END
ELSE
BEGIN
  delete from #lhf_WOExErrorStock
END
;
-------------------------------------
IF OBJECT_ID('TempDB..#lhf_WOExErrorSerialNoSE') IS NULL
BEGIN
  create table #lhf_WOExErrorSerialNoSE (
    ACKEY char (13) null, 
    ACDOCTYPE char (4) null, 
    ACMOVETYPE char (1) null, 
    ACIDENT varchar (16) null, 
    ANNO int null, 
    ACUM char (3) null, 
    ACSERIALNOTYPE char (1) null, 
    ACSETOFMOVE char (1) null, 
    ANSERIALNOQTY float null, 
    ANQTY float null )
END
ELSE
BEGIN
  delete from #lhf_WOExErrorSerialNoSE
END
;
-------------------------------------
IF OBJECT_ID('TempDB..#lHF_WOExItemSETemp') IS NULL
BEGIN
  create table #lHF_WOExItemSETemp (
    ACIDENT varchar (16) null, 
    ACDESCR varchar (80) null, 
    ACNAME varchar (80) null, 
    ACUM varchar (3) null, 
    ANQTY float null, 
    ANQTYSE float null, 
    ANPLANQTY float null, 
    ANWASTEQTY float null, 
    ANWASTEQTYSE float null, 
    ANPLANWASTEQTY float null, 
    ACSERIALNO char (1) null, 
    ACKEY varchar (13) null, 
    ANNO int null, 
    ANPRICE float null, 
    ANREBATE float null, 
    ADTIMECHG datetime null, 
    ADTIMEINS datetime null, 
    ANUSERCHG int null, 
    ANUSERINS int null, 
    ACNOTE varchar (2000) null, 
    ACSTANDARDIZE char (1) null, 
    ANCALCQTY float null, 
    ANCALCWASTEQTY float null, 
    ANCALCPLANQTY float null, 
    ANCALCPLANWASTEQTY float null, 
    ANCALCPLANQTYALL float null, 
    ANCALCPLANWASTEQTYALL float null, 
    ANPRCVALUE float null, 
    ACDEPT varchar (30) null, 
    ACCOSTDRV varchar (16) null, 
    ACWAREHOUSE varchar (30) null, 
    ACWAREHOUSETYPE char (1) null, 
    ACWASTEWAREHOUSE varchar (30) null, 
    ACWASTEWAREHOUSETYPE char (1) null,
	abQtyAutoSNIss bit null DEFAULT ((0)),
	abWasteAutoSNIss bit null DEFAULT ((0))
	)
END
ELSE
BEGIN
  delete from #lHF_WOExItemSETemp
END
;";
    }
};
