/*
 * Exposes HTTP endpoints for agricultural cycles, their CAs, fields, work items, workers,
 * materials and code lists. Most actions build a SQL statement and run it through
 * BaseRepository.GenericSelect; the rest hand the work to AgricultureRepository or
 * PastureRepository. Each action opens its repository with the connection string returned by the
 * inherited GetSqlConnectionStringFromUser. Read actions pass their rows to the inherited
 * CreateResults or CreateResult, which fill the ReturnClass passed by reference. Write actions set
 * success and error themselves. Every action answers 200 OK with that ReturnClass even on failure:
 * exceptions are caught and turned into success = false plus the message, so clients must check
 * success rather than the HTTP status.
 */
using BraroTra.Controllers;
using BraroTra.Repository;
using BraroTra.Repository.Agriculture;
using Model;
using Model.Agriculture;
using Model.General;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using VetWebApi.Attributes;

namespace BraroTra.Controllers.Agriculture
{
    public class AgricultureController : BaseController
    {

        // get selected pasture CA
        [HttpGet]
        [ResponseType(typeof(List<CycleCA>))]
        [IncludeInApiExplorer]
        [Route("api/{anNoPasture}/ca")]
        public async Task<IHttpActionResult> Get(string anNoPasture)
        {
            // The result object is created before the try block so the catch handler can record a
            // failure on the same object that is returned.
            ReturnClass rc = new ReturnClass();
            try {
                // PastureRepository comes from the VetWebApi namespace, not from the
                // BraroTra.Repository.Agriculture namespace imported above, so its full name is
                // written out.
                VetWebApi.Repository.Agriculture.PastureRepository pr = new VetWebApi.Repository.Agriculture.PastureRepository(GetSqlConnectionStringFromUser());
                // The anNoPasture route segment goes to the repository unchanged; its format is
                // not checked here.
                IEnumerable<CycleCA> items = pr.GetSelectedPastureCA(anNoPasture);
                // The runtime type of the sequence is passed, so CreateResults receives the
                // concrete collection type the repository produced rather than IEnumerable.
                base.CreateResults(items, items.GetType(), ref rc, null, null);
            }
            catch(Exception exception)
            {
                // Only the message is kept. The exception type and stack trace are dropped, and
                // the response is still 200 OK.
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Field>))]
        [IncludeInApiExplorer]
        [Route("api/field")]
        public async Task<IHttpActionResult> GetAllFieldsWithData()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // STAsText turns the SQL Server geometry value into well-known text, which is
                // returned under the column name acGeometry. Every row of tFA_Field is read, with
                // no filter or ordering.
                string sqlStatement = @"select acField, acGeometryTransformed.STAsText() AS acGeometry
                                                                                          from tFA_Field ";

                // Null is passed as the parameter object because the statement has no
                // placeholders.
                IEnumerable<Model.Field> fields = br.GenericSelect<Model.Field>(sqlStatement, null);
                base.CreateResults(fields, fields.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        [HttpPost]
        [ResponseType(typeof(List<CropArea>))]
        [IncludeInApiExplorer]
        [Route("api/offline/croparea")]
        public async Task<IHttpActionResult> GetAllCropAreaOffline([FromBody] VetWebApi.Models.SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            
            try
            {
                AgricultureRepository repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                // The whole SyncTime body goes to the repository, which decides which crop areas
                // belong in the offline result.
                IEnumerable<CropArea> cropArea = repository.GetOfflineCrops(syncTime);
                // Unlike the other reads, this call forwards the sync time to CreateResults as an
                // extra argument. A missing request body leaves syncTime null, which throws either
                // here or in the repository and ends in the catch block.
                base.CreateResults(cropArea, cropArea.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<CycleCA>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/ca")]
        public async Task<IHttpActionResult> GetAllAgroCycleCA(string isPasture = "", string acWOKey = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                // The SQL text depends on isPasture, while the repository and the parameter object
                // are the same for both branches.
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());
                //näita kõiki karjamaid ilma identifikaatorita
                if (isPasture.Equals("T"))
                {
                    // Lists active fields whose set of use has anType 5, ordered by acField, with
                    // the field name returned as acCAName. This statement has no placeholders, so
                    // the acWOKey value bound below has no effect on it.
                    sqlStatement = @"select f.acField, f.acName as acCAName, f.anArea, f.anQId
                                    from dbo.vFA_FieldDetail f
                                    left join vFA_SetOfUse u on u.acSetOfUse=f.acSetOfUse
                                    where f.acActive='T' and u.anType=5
                                    order by acField";
                }
                else
                {
                    // Returns the CA rows attached to one cycle key, with each CA name taken from
                    // tFA_FieldCA, ordered by field and then by CA.
                    sqlStatement = @"select  WF.acCA,WF.acField,WF.anArea,WF.anQId, FC.acName as acCAName , WF.anPlantCount, WF.acSurface, WF.anYearPlanted,
                                        WF.acCultivate,WF.anPlantValue, WF.acOrientation,WF.acInclination, WF.anPlantCountMax, WF.anPlantCountMax,WF.anYearFirstHarvest,
                                        WF.acPlanting,WF.anDistBtwLine,WF.anDistLine, WF.anDistBlock, WF.anRepVolume, WF.anInoculatedPlace 
                                from 
                                    tFA_WOAgroCycleCAs WF
									join tFA_FieldCA FC on FC.acCA=WF.acCA
                                where 
                                    WF.acWOKey = @acWOKey
                                order by 
                                    WF.acField, WF.acCA";
                }

                // The property name matches the @acWOKey placeholder used by the work-order query.
                var param = new
                {
                    acWOKey
                };

                IEnumerable<CycleCA> fields = br.GenericSelect<CycleCA>(sqlStatement, param);
                base.CreateResults(fields, fields.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // get selected workers
        [HttpGet]
        [ResponseType(typeof(List<Worker>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/selectedworkers")]
        public async Task<IHttpActionResult> GetAllSelectedworkers(string acWOKey = "", string anWONo = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Returns every person with a non-empty acWorker. The left join sets acIsSelected
                // to 'T' when the worker has a work row among the operation moves of the given
                // acWOKey and anWONo, and to 'F' otherwise. Coalesce turns a missing time into
                // 0.0, so a worker with no matching row comes back as F with anTime 0.0.
                sqlStatement = @"select
                            case
                            when W.acWorker is not null then 'T'
                            else 'F'
                            end as acIsSelected,
                            P.acWorker                                      
                            ,coalesce(W.anTime,0.0) as anTime  
                         from
                            tHR_Prsn P
                            left outer join (
                            select MW.acWorker, MW.anTime
                            from
                                vFA_WOItemOperation FO
                                join tHE_MoveItemWork MW on MW.acKey=FO.acMoveKeyOperation and MW.anNo=FO.anMoveNoOperation
                            where  
                                FO.acWOKey = @acWOKey and FO.anWONo = @anWONo 
                            ) W on W.acWorker = P.acWorker
                         where
                            P.acWorker <>''
                         order by
                            P.acWorker";

                // Both values are bound as the strings received from the query string, one for
                // each placeholder.
                var param = new
                {
                    acWOKey,
                    anWONo
                };

                IEnumerable<Worker> selectedWorkers = br.GenericSelect<Worker>(sqlStatement, param);
                base.CreateResults(selectedWorkers, selectedWorkers.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // Get main worker
        [HttpGet]
        [ResponseType(typeof(List<Worker>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/mainworker")]
        public async Task<IHttpActionResult> GetMainWorker()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // ORIGINAL_LOGIN() returns the login name of the current SQL Server session, so
                // the result depends on the connection's credentials rather than on any request
                // argument. If no contact matches, the list is empty. A contact with no person
                // linked through anUserId still yields one row, with a null acWorker.
                sqlStatement = @"select P.acWorker from tHE_SetSubjContact SC left outer join tHR_Prsn P on P.anUserId=SC.anUserID where SC.acUserId = ORIGINAL_LOGIN()";

                IEnumerable<Worker> main = br.GenericSelect<Worker>(sqlStatement, null);
                base.CreateResults(main, main.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // get selected used material
        [HttpGet]
        [ResponseType(typeof(List<UsedMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/selectedusedmaterial")]
        public async Task<IHttpActionResult> GetSelectedUsedMaterial(string acWOKey = "", string anLnkWONoOperation = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Reads the materials issued for one operation line of a work order. acIdentName
                // is renamed to acName and acIssuerWareHouse to acWarehouse.
                sqlStatement = @"select
                            acIdent,
                            acIdentName as acName,
                            acIssuerWareHouse as acWarehouse, 
                            acSetOfFADNCode, 
                            acSetOfFADNName, 
                            anQty,
                            acUM, 
                            acIsSelfProduced
                         from
                            vFA_WOItemIssuedMaterial
                         where
                            acWOKEy = @acWOKey
                            and anLnkWONoOperation = @anLnkWONoOperation";

                // Both values filter the rows, so a row is returned only when both the key and the
                // operation line number match.
                var param = new
                {
                    acWOKey,
                    anLnkWONoOperation
                };

                IEnumerable<UsedMaterial> usedMaterial = br.GenericSelect<UsedMaterial>(sqlStatement, param);
                base.CreateResults(usedMaterial, usedMaterial.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // returns cycles
        [HttpGet]
        [ResponseType(typeof(List<Cycle>))]
        [IncludeInApiExplorer]
        [Route("api/cycle")]
        public async Task<IHttpActionResult> GetCycles(string acModule = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Cycles of the requested module are ordered by status D, then N, then I. Any
                // other status yields NULL from the CASE, which SQL Server sorts before 1 in
                // ascending order. Rows that share a status have no defined order.
                sqlStatement = @"select anQId, acWOKey,acIsPermCrop,adDateStartPlan,adDateEndPlan,adDateEnd,acCostDrv,acIdent,anPlanQty,acUM,adDate,acNote,acCycleStatus,acCostDrvName,acIsPermCrop,acEcoStatus from vFA_WOAgroCycle 
                        where acModule=@acModule 
                        order by 
                        case acCycleStatus
                        when 'D' then 1
                        when 'N' then 2
                        when 'I' then 3
                        end";

                var param = new
                {
                    acModule
                };

                IEnumerable<Cycle> cycles = br.GenericSelect<Cycle>(sqlStatement, param);
                base.CreateResults(cycles, cycles.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // returns eco status
        [HttpGet]
        [ResponseType(typeof(List<GenericNameAndCode>))]
        [IncludeInApiExplorer]
        [Route("api/ecostatus")]
        public async Task<IHttpActionResult> GetEcoStatus()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Reads every eco status code with its name, with no filter or ordering.
                sqlStatement = @"select acCode, acName from tFA_SetEcoStatus";

                IEnumerable<GenericNameAndCode> ecoStatus = br.GenericSelect<GenericNameAndCode>(sqlStatement, null);
                base.CreateResults(ecoStatus, ecoStatus.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // returns used materials
        [HttpGet]
        [ResponseType(typeof(List<UsedMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/issuedmaterial")]
        public async Task<IHttpActionResult> GetIssuedMaterial(string acIdentName = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // The inner joins drop items that have no stock row. An item stocked in three
                // warehouses appears three times, once per warehouse, each time with that
                // warehouse's anStock and its acStockInMinus setting.
                sqlStatement = @"select anStock,Su.acStockInMinus, I.acIdent, I.acName, I.acUM, 
                                                            I.acClassif, I.acSetOfItem, S.acWarehouse 
                                                    from tHE_SetItem I 
                                                    join tHE_Stock S on S.acIdent = I.acIdent  
                                                    join tHE_SetSubj Su on Su.acSubject = S.acWarehouse 
                                                    where I.acName like @acIdentName
                                                    order by I.acName, S.acWarehouse";
                                                      
                                                      

                // Appending the char '%' turns the input into a prefix pattern: "Urea" becomes
                // "Urea%" and matches names that start with Urea. Any % or _ the client sends
                // keeps its LIKE meaning.
                var param = new
                {
                    acIdentName = acIdentName + '%',
                };

                IEnumerable<UsedMaterial> usedMaterial = br.GenericSelect<UsedMaterial>(sqlStatement, param);
                base.CreateResults(usedMaterial, usedMaterial.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // get agriculture CA
        [HttpGet]
        [ResponseType(typeof(List<CycleCA>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/selectedCa")]
        public async Task<IHttpActionResult> GetSelectedCA(string acWOKey = "", string anWONo = "", string acCostDrv = "")
        {
            ReturnClass rc = new ReturnClass();
                        
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

               
                // Lists every CA of the work orders whose cost driver equals acCostDrv and looks
                // each one up among the CAs already stored for item acWOKey/anWONo. A match sets
                // acIsSelected to 'T' and returns its anShareAffected as CAShare; no match gives
                // 'F' and a null CAShare. The CA name comes from tHE_CostDrv, matched on the CA
                // code.
                sqlStatement = @"select
                                F.acField, F.acCA, F.anArea, FCD.acName as acCAName, 
                                case when WIF.acCA is not null then 'T' else 'F' end as acIsSelected, WIF.anShareAffected as CAShare
                            from
                            tHF_WOEx W
                            join tFA_WOAgroCycleCAs WF on WF.acWOKey = W.acKey
                            join tFA_FieldCA F on F.acCA = WF.acCA
                            join tHE_CostDrv FCD on FCD.acCostDrv = F.acCA
                            left outer join tFA_WOItemCAs WIF on WIF.acWOKey=@acWOKey and WIF.anWONo=@anWONo and WIF.acCA=WF.acCA
                            where 
                            W.acCostDrv = @acCostDrv
                            order by
                            F.acField, F.acCA";

                // acWOKey and anWONo appear only in the left join condition, so they change the
                // selection flags and shares but never which rows are returned; only acCostDrv
                // limits the rows.
                var param = new
                {
                    acWOKey,
                    anWONo,
                    acCostDrv
                };

                IEnumerable<CycleCA> selectedCA = br.GenericSelect<CycleCA>(sqlStatement, param);
                base.CreateResults(selectedCA, selectedCA.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }

        // get orientation
        [HttpGet]
        [ResponseType(typeof(List<CycleCAOrientation>))]
        [IncludeInApiExplorer]
        [Route("api/ca/orientation")]
        public async Task<IHttpActionResult> GetCAOrientation()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Reads every orientation code and name, with no filter or ordering.
                sqlStatement = @"select acOrientation,acName from tFA_SetCAOrientation";

                IEnumerable<CycleCAOrientation> orientations = br.GenericSelect<CycleCAOrientation>(sqlStatement, null);
                base.CreateResults(orientations, orientations.GetType(), ref rc, null, null);


            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        /// returns protection types
        [HttpGet]
        [ResponseType(typeof(List<ProtectionType>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/protectiontype")]
        public async Task<IHttpActionResult> GetAgroProtectionType()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Reads all protection types with their acIsChemical flag, with no ordering.
                sqlStatement = @"select anNo,acName,acIsChemical from tFA_SetAgroProtectionType";

                IEnumerable<ProtectionType> protectionTypes = br.GenericSelect<ProtectionType>(sqlStatement, null);
                base.CreateResults(protectionTypes, protectionTypes.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }

        // gets agro work items
        [HttpGet]
        [ResponseType(typeof(List<WorkItemData>))]
        [IncludeInApiExplorer]
        [Route("api/{acWOKey}/workitem")]
        public async Task<IHttpActionResult> GetWorkitem(string acWOKey, string acTask = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // The task filter and the ordering are added together. If acTask is null or empty,
                // the query returns all items of the work order in no defined order. Otherwise,
                // for a task value of "X", it appends " and acTask=@acTask order by adDate desc"
                // and returns only that task's items, newest first.
                sqlStatement = @"select anWONo,adDate, anWorkersHrsSum,anWorkHoursAvg,
                                acOperation,acTask,acType,anProtectionType, anQtyMaterialReceived
                         from dbo.vFA_AgroWOItems
                         where acWOKey=@acWOKey" + (string.IsNullOrEmpty(acTask) ? "" : " and acTask=@acTask order by adDate desc");

                // acTask is bound every time, even when the statement contains no @acTask
                // placeholder.
                var param = new
                {
                    acWOKey,
                    acTask
                };

                IEnumerable<WorkItemData> workItems = br.GenericSelect<WorkItemData>(sqlStatement, param);
                base.CreateResults(workItems, workItems.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        // gets agro work item details
        [HttpGet]
        [ResponseType(typeof(List<WorkItemData>))]
        [IncludeInApiExplorer]
        [Route("api/{acWOKey}/workitem/{anWONo}")]
        public async Task<IHttpActionResult> GetWorkitemDetails(string acWOKey, string anWONo)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string sqlStatement = "";
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Reads one work item with its list columns. The left join to tFA_SetAgroTrmtType
                // adds the type's name as acName when acType has a matching code, and null when it
                // does not.
                sqlStatement = @"select tip.acName,anWONo,adDate, anWorkersHrsSUM,anWorkHoursAvg,
                                acOperation,acTask,acType,anProtectionType,
                                acProtectionTypeName,acProtectionTypeIsChemical,acDevelopStage,acDiseaseType,acProtectOnForecast,
                                acMaterialReceived,anQtyMaterialReceived,acUMMaterialReceived,acMatReceivedFadnCode,acMatReceivedFadnName,acMoveKeyMatReceived,
                                anMoveNoMatReceived,acNote,acCAList,acWorkersList,acWorkersListHrs,acIssuedMaterialsList,acToolsList,acReceiverWarehouse,acIsSuccess
                                from dbo.vFA_AgroWOItems
                                LEFT OUTER JOIN tFA_SetAgroTrmtType as tip
                                on tip.acCode = acType
                                where acWOKey = @acWOKey and anWONo = @anWONo";

                var param = new
                {
                    acWOKey,
                    anWONo
                };

                IEnumerable<WorkItemData> workItem = br.GenericSelect<WorkItemData>(sqlStatement, param);
                base.CreateResults(workItem, workItem.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }


        // Open cycle
        [HttpGet]
        [IncludeInApiExplorer]
        [Route("api/cycle/{acWOKey}/open")]
        public async Task<IHttpActionResult> OpenCycle(string acWOKey)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                // Reopens a cycle: acStatus becomes D, acStatusMF becomes E and the finish date is
                // cleared.
                string sqlStatement = @"update dbo.tHF_WOEx
                                                     set acStatus = 'D', acStatusMF = 'E', adWOFinishDate = null
                                                     where acKey = @acWOKey";
                
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());
                br.GenericExecute(sqlStatement, new { acWOKey });
                // Set explicitly because no CreateResults call follows. The affected row count is
                // not read, so a key that matches no cycle still reports success.
                rc.success = true;

            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }
        // Gets arrival types
        [HttpGet]
        [ResponseType(typeof(List<GenericNameAndCode>))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/arrivaltype")]
        public async Task<IHttpActionResult> GetArrivalType()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());

                // Only livestock move types in group 'IN' are returned.
                IEnumerable<GenericNameAndCode> lti = br.GenericSelect<GenericNameAndCode>("select acCode,acName from tFA_SetLiveStockMoveType where acGroupCode = 'IN'", null);
                base.CreateResults(lti, lti.GetType(), ref rc, null, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }
            return Ok<ReturnClass>(rc);

        }

        //get booked code from person´s subject
        [HttpGet]
        [ResponseType(typeof(BookCodeAgro))]
        [IncludeInApiExplorer]
        [Route("api/agriculture/bookcodedagriculture")]
        public async Task<IHttpActionResult> GetWineScale()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                // The single BookCodeAgro is built inside AgricultureRepository; this action
                // writes no SQL.
                AgricultureRepository repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                BookCodeAgro bookedCodeAgro = repository.GetBookCodedAgro();
                // CreateResult, the singular form, wraps one object instead of a list. If the
                // repository returns null, GetType throws NullReferenceException and the client
                // receives success = false with that message.
                base.CreateResult(bookedCodeAgro, bookedCodeAgro.GetType(), ref rc, null);
            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);
        }

        // inserts agro work item
        /// <response code="200">HETEAG data from database and resulted with error or not</response>
        ///
        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/agriculture/workitem")]
        public async Task<IHttpActionResult> InsertWorkitem([FromBody] Model.Agriculture.WorkItem workItem)
        {
            ReturnClass rc = new ReturnClass();
            try
            {

               
                string error = "";
                AgricultureRepository er = new AgricultureRepository(GetSqlConnectionStringFromUser());
                // This flag must be read before the insert because it is an argument of
                // InsertWorkItem. It is fetched again on every request.
                bool isUnicode = er.getIsUnicode();

                

                // The repository reports the outcome through its return value and the out error
                // text. Exceptions that escape it are still caught below.
                bool isSuccess = er.InsertWorkItem(workItem, out error, isUnicode);

                // The result carries only the outcome of the insert; no rows are returned to the
                // client.
                rc.success = isSuccess;
                rc.error = error;

            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }

        // inserts pasture work item
        /// <response code="200">HETEAG data from database and resulted with error or not</response>
        ///
        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/pasture/workitem")]
        public async Task<IHttpActionResult> InsertPasture([FromBody] Model.Pasture.PastureModel pasture)
        {
            ReturnClass rc = new ReturnClass();
            try
            {

                string error = "";
                VetWebApi.Repository.Agriculture.PastureRepository pr = new VetWebApi.Repository.Agriculture.PastureRepository(GetSqlConnectionStringFromUser());
                // Same pattern as InsertWorkitem: the boolean and the out error string decide the
                // response, instead of a CreateResults call.
                bool isSuccess = pr.InsertPastureWorkItem(pasture, out error);

                rc.success = isSuccess;
                rc.error = error;

            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }
       

    }
}
