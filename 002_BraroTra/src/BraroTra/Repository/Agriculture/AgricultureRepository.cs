/*
 * Reads and writes farm-management data in SQL Server through Dapper, and each data method opens
 * its own connection with the base class's GetOpenConnection and disposes it before returning.
 * Lookup lists come from plain queries. The sync readers first overwrite the caller's
 * SyncTime.timeToSync with the database time string, then return only the rows whose adTimeChg
 * lies in that inclusive window. InsertWorkItem and DeleteField judge success by their procedure's
 * acError output, and InsertWorkItem first runs the temp-table script from
 * getScriptForCreateOrUpdate inside the same transaction.
 */
using Dapper;
using BraroTra.Repository.Agriculture.BookCodedTask;
using Model.Agriculture;
using Model.BookCodedModel;
using Model.General;
using Model.Geometry;
using Model.Wine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using System.Threading.Tasks;
using VetWebApi.Models;

namespace BraroTra.Repository.Agriculture
{
    /// <summary>
    /// GetOpenConnection, getDBTimeString and replaceTextForUnicode come from BaseRepository, and
    /// the constructor only forwards the connection string to it.
    /// </summary>
    public class AgricultureRepository : BaseRepository
    {
        public AgricultureRepository(string sqlConnection) : base(sqlConnection) { }

        /// <summary>
        /// Fills a BookCodeAgro with seven lookup lists, all read on one open connection. Dapper's
        /// Query buffers by default, so each list is fully loaded before the using block closes the
        /// connection. An empty table simply yields an empty list.
        /// </summary>
        public BookCodeAgro GetBookCodedAgro()
        {
            BookCodeAgro bookCode = new BookCodeAgro();



            // Only items whose set matches a value of acSetOfItemAgroActivities in tFA_Param are
            // returned, sorted by acIdent. If tFA_Param has no rows, the IN list is empty and so
            // is this list.
            string acTrackingWOItemEx = "select acIdent, acName from tHE_SetItem where acSetOfItem in (select acSetOfItemAgroActivities from tFA_Param) order by acIdent";
            const string acAgroTask = "select acType, acName from  tFA_SetAgroTask";
            // Workers whose acWorker code is empty are left out.
            const string acPrsn = "select acWorker, acSurname, acName from tHR_Prsn where acWorker <> ''";
            // acInventNum is selected twice, once under the alias acToolID, so the mapped object
            // receives the same value under both names.
            const string acTool = "select acInventNum as acToolID, acInventNum, acName from tHE_FA where acIsWorkEquip = 'T'";
            const string acAgroTrmtType = "select acCode, acName from tFA_SetAgroTrmtType";
            const string acProtOnForecast = "select acName, acDescription from tFA_SetProtectOnForecast";
            // Only subjects flagged acWarehouse = 'T' are returned, ordered by acSubject. The
            // queries without ORDER BY come back in whatever order the server chooses.
            const string acSubjectEx = "select acSubject,acName2 from tHE_SetSubj where acWarehouse='T' order by acSubject";
            using (SqlConnection dbConnection = GetOpenConnection())
            {
                bookCode.SetOfItemAgroActivities = dbConnection.Query<WorkItemOperation>(acTrackingWOItemEx);
                bookCode.SetOfAgroActivities = dbConnection.Query<WorkItemTask>(acAgroTask);
                bookCode.WorkersList = dbConnection.Query<Worker>(acPrsn);
                bookCode.ToolList = dbConnection.Query<Tools>(acTool);
                bookCode.AgroTrmtType = dbConnection.Query<PermanentType>(acAgroTrmtType);
                bookCode.ProtectOnForecast = dbConnection.Query<AgricultureProtectOnForecast>(acProtOnForecast);
                bookCode.WareHouse = dbConnection.Query<WineWarehouse>(acSubjectEx);
            }
            return bookCode;
        }


        /// <summary>
        /// Posts one work item through dbo.pFA_DoPostAgroWOItems inside a transaction. It returns
        /// true only when the procedure leaves acError null or empty, and otherwise returns false
        /// with the procedure's message in acError. isUniCode selects the script variant that runs
        /// before the call.
        /// </summary>
        public bool InsertWorkItem(WorkItem workItem, out string acError, bool isUniCode = false)
        {
            // Assigned up front so the out parameter holds a value on every normal return.
            acError = "";
            using (SqlConnection dbConnection = GetOpenConnection())
            {
                // Each command below passes this transaction, because SqlClient rejects a command
                // on a connection with a pending local transaction unless the command is enlisted
                // in it.
                using (SqlTransaction transaction = dbConnection.BeginTransaction())
                {
                    string pr_DoPostAgroWOItems = "dbo.pFA_DoPostAgroWOItems";

                    // Temp tables named with # belong to this connection's session. The script
                    // therefore runs here, before the procedure, so they exist and are empty
                    // during the call.
                    dbConnection.Execute(getScriptForCreateOrUpdate(isUniCode), null, transaction);

                    // Dapper turns each property of this anonymous object into a parameter of the
                    // same name, so renaming a property changes what the procedure receives.
                    DynamicParameters parameter = new DynamicParameters(new
                    {
                        cIsInsert = workItem.IsInsert,
                        cReopenCycle = workItem.acReopenCycle,
                        cWOKey = workItem.acWOKey,
                        nNoOperation = workItem.anNoOperation,
                        cCostDrv = workItem.acCostDrv,
                        cTask = workItem.acTask,
                        cOperation = workItem.acOperation,
                        dDate = workItem.adDate,
                        nWorkHoursAvg = workItem.anWorkHoursAvg,
                        cNote = workItem.acNote,
                        cType = workItem.acType,
                        cIsSuccess = workItem.acIsSuccess,
                        nProtectionType = workItem.anProtectionType,
                        cDevelopStage = workItem.acDevelopStage,
                        cDiseaseType = workItem.acDiseaseType,
                        cProtectOnForecast = workItem.acProtectOnForecast,
                        cCAList = workItem.acCAList,
                        nCAsCount = workItem.anCAsCount,
                        cWorkersList = workItem.acWorkersList,
                        cWorkersHrsList = workItem.acWorkersHrsList,
                        nWorkersCount = workItem.anWorkersCount,
                        cToolsList = workItem.acToolsList,
                        nToolsCount = workItem.anToolsCount,
                        cIssuedMaterialsList = workItem.acIssuedMaterialsList,
                        nIssuedMaterialsCount = workItem.anIssuedMaterialsCount,
                        cMaterialReceived = workItem.acMaterialReceived,
                        nQtyMaterialReceived = workItem.anQtyMaterialReceived,
                        cUMMaterialReceived = workItem.acUMMaterialReceived,
                        cMatReceivedFadnCode = workItem.acMatReceivedFadnCode,
                        cReceiverWarehouse = workItem.acReceiverWarehouse
                    });
                    // The three output parameters start as null. Dapper copies their values back
                    // into parameter only after the command has run, which is why the Get calls
                    // follow Query.
                    parameter.Add("anNoOperation_new", null, dbType: DbType.Int16, direction: ParameterDirection.Output, size: 1024);
                    parameter.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1024);
                    parameter.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1024);

                    // A stored procedure call made through Query; any rows it yields are
                    // discarded.
                    dbConnection.Query(pr_DoPostAgroWOItems, parameter, transaction, commandType: CommandType.StoredProcedure);

                    string cStatus = parameter.Get<string>("acStatus");
                    acError = parameter.Get<string>("acError");

                    // A NULL acError also counts as success. If the procedure leaves acError empty
                    // or NULL, the transaction is committed and true is returned. If it sets a
                    // message, false is returned, and leaving the using block disposes the
                    // uncommitted transaction, which rolls back everything done within it,
                    // including the temp-table script.
                    if (String.IsNullOrEmpty(acError))
                    {
                        transaction.Commit();
                        return true;
                    }
                    else
                        return false;
                }
            }
        }


        /// <summary>
        /// Posts a field through pFA_M_DoPostField with no transaction and no output parameters.
        /// cError is always left empty and true is returned whenever the call does not throw, so
        /// errors reach the caller only as exceptions.
        /// </summary>
        public bool insertField(PostField field, out string cError)
        {
            cError = "";
            using (SqlConnection dbConnection = GetOpenConnection())
            {
                string nameOfProcedure = "pFA_M_DoPostField";

                // Dapper's template constructor exposes each public property of field as a
                // parameter of the same name, so the procedure receives one parameter per
                // property.
                DynamicParameters parameter = new DynamicParameters(field);

                // The positional arguments mean no transaction, buffered results and the default
                // command timeout.
                dbConnection.Query(nameOfProcedure, parameter, null, true, null, commandType: CommandType.StoredProcedure);

                return true;
            }
        }

        /// <summary>
        /// Returns the crop areas changed in the sync window. timeToSync is overwritten on the
        /// caller's SyncTime before the query runs, so afterwards the caller holds the upper bound
        /// that was actually used.
        /// </summary>
        internal IEnumerable<CropArea> GetOfflineCrops(SyncTime syncTime)
        {
            using (SqlConnection dbConnection = GetOpenConnection())
            {

                syncTime.timeToSync = getDBTimeString(dbConnection);

                // BETWEEN includes both ends: with timeFromSync at 10:00 and timeToSync at 10:05,
                // rows changed at exactly 10:00 or exactly 10:05 are both returned. STAsText turns
                // the geometry column into well-known text so it maps to a string member.
                const string query = @"select anQid,acCA,anArea, acName,anQIdField,adValidFrom,adValidTo,acGeometryTransformed.STAsText() AS acGeometry from tFA_FieldCA
                                 where adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                var param = new
                {
                    timeFromSync = syncTime.timeFromSync,
                    timeToSync = syncTime.timeToSync
                };
                // Query buffers all rows before returning, so the result stays usable after the
                // using block disposes the connection.
                return dbConnection.Query<CropArea>(query, param);
            }
        }

        /// <summary>
        /// Applies the same window logic as GetOfflineCrops, but to tFA_SetOfUse. Nothing is
        /// awaited, so the query runs synchronously and the returned task is already complete.
        /// </summary>
        internal async Task<IEnumerable<SetOfUse>> GetSetOfUses(SyncTime syncTime)
        {
          
            using (SqlConnection dbConnection = GetOpenConnection())
            {
                syncTime.timeToSync = getDBTimeString(dbConnection);

                const string query = @"SELECT acSetOfUse, acName, acIsPermCrop, anQId, anType, acActive FROM tFA_SetOfUse WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                var param = new
                {
                    timeFromSync = syncTime.timeFromSync,
                    timeToSync = syncTime.timeToSync
                };

              return  dbConnection.Query<SetOfUse>(query, param);
            }
        }

        /// <summary>
        /// Deletes one field through pFA_DoDeleteField outside any transaction, sending only
        /// field.acField. It returns true when the procedure leaves acError null or empty, and
        /// false with the procedure's message otherwise.
        /// </summary>
        public bool DeleteField(Model.Field field, out string cError)
        {
            using (SqlConnection dbConnection = GetOpenConnection())
            {
                cError = "";
                string nameOfProcedure = "pFA_DoDeleteField";
                DynamicParameters parameter = new DynamicParameters();
                parameter.Add("acField", field.acField, dbType: DbType.String);
                parameter.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1024);
                parameter.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, size: 1024);
                dbConnection.Execute(nameOfProcedure, parameter, commandType: CommandType.StoredProcedure);

                cError = parameter.Get<string>("acError");

                if (String.IsNullOrEmpty(cError))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Loads the four geometry sets changed in the sync window into one GeometryWrapper. All
        /// four queries share one connection and one parameter object, so they use the same
        /// timeFromSync and timeToSync. They are awaited in turn on that single connection.
        /// </summary>
        internal async Task<GeometryWrapper> GetGeometryWrapper(SyncTime syncTime)
        {
            GeometryWrapper geometryWrapper = new GeometryWrapper();
   
             using (SqlConnection conn = GetOpenConnection())
             {
                // Read on this connection before any query runs, so the upper bound is fixed once
                // for all four sets.
                syncTime.timeToSync = getDBTimeString(conn);

                const string queryField = @"SELECT anQId, acField, acActive, acName, acCountry, acMunicipCode
                                      FROM tFA_Field F 
                                      WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                // Only acGeometryTransformed is converted with STAsText, while acGeometry and
                // acGeometry_GPS are selected in their stored form.
                const string queryFieldDetail = @"SELECT  		
                                            anQIdField,
		                                    acStatus,
		                                    acSetOfUse,
		                                    anArea,
		                                    anAreaNet,
		                                    anAreaIrrigate,
		                                    anInclOver20,
		                                    anAreaWaterWide,
		                                    anAreaWaterNarrow,
		                                    anAreaNatura2000,
		                                    acIrrigateDrop,
		                                    acIrrigateBesp,
		                                    acIrrigateMicroBesp,
		                                    acFruitTypeOfUse,
		                                    acGrass,
		                                    acTerrace,
		                                    anQId,
		                                    acGeometry,
		                                    acGeometry_GPS,
		                                    anAreaNotMownPasture,
		                                    anAreaMulch,
		                                    acWineOrigin,
		                                    acGeometryTransformed.STAsText() AS acGeometryTransformed,
		                                    acBlock,
		                                    anLatitude,
		                                    anLongitude,
		                                    isEcologicallyImportant,
		                                    adValidFrom,
		                                    adValidTo,
		                                    acFieldDetailId,
		                                    acName,
		                                    anCuttingInterval,
		                                    anFarmingProdType
                                            FROM tFA_FieldDetail
                                            WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                const string queryFieldCA = @"SELECT acCA, anArea, anQId, acSetOfUse, acActive, acName, adValidFrom, adValidTo, anQIdField, acGeometryTransformed.STAsText() AS acGeometryTransformed, anLatitude, anLongitude
                                        FROM tFA_FieldCA
                                        WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                const string queryLinkFieldCA = @"SELECT anQId, anQIdFieldDetail, anQIdCA 
                                            FROM tFA_LinkFieldCA
                                            WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";

                var param = new
                {
                    timeFromSync = syncTime.timeFromSync,
                    timeToSync = syncTime.timeToSync
                };

               geometryWrapper.listField = await conn.QueryAsync<Model.Field>(queryField, param);
               geometryWrapper.listFieldDetail = await conn.QueryAsync<FieldDetails>(queryFieldDetail, param);
               geometryWrapper.listFieldCA = await conn.QueryAsync<FieldCA>(queryFieldCA, param);
                geometryWrapper.listLinkFieldCA = await conn.QueryAsync<LinkFieldCA>(queryLinkFieldCA, param);
            }

            return geometryWrapper;
   
        }


        /// <summary>
        /// Returns one T-SQL batch covering seven temp tables. For each table, it creates the table
        /// when OBJECT_ID finds none in tempdb and otherwise deletes its rows, so a session that
        /// already has the tables starts with them empty. The two indexes on #lhf_WOExProdSE are
        /// created only together with that table.
        /// </summary>
        public string getScriptForCreateOrUpdate(bool isUnicode)
        {
            string getScriptForExecute = @"IF OBJECT_ID('TempDB..#lhf_WOExKey') IS NULL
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
                abQtyAutoSNIss bit null,
                abWasteAutoSNIss bit null 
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
                abQtyAutoSNIss bit null,
                abWasteAutoSNIss bit null
                )
            END
            ELSE
            BEGIN
              delete from #lHF_WOExItemSETemp
            END
            ;";

            // With isUnicode set, the batch goes through the base class's replaceTextForUnicode;
            // otherwise the text is returned unchanged.
            if (isUnicode)
            {
                return replaceTextForUnicode(getScriptForExecute);
            }
            return getScriptForExecute;
        }
    }

    /// <summary>
    /// A plain holder of three public fields with no behavior.
    /// </summary>
    public class ProtectionType
    {
        public int anNo;
        public string acName;
        public string acIsChemical;
    }
}
