using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Model;
using VetWebApi.Attributes;
using System.Web.Http;
using System.Web.Http.Description;
using Dapper;
using Elmah.Contrib.WebApi;
using System.Net.Http;

namespace BraroTra.Controllers.Wine
{
    /// <summary>
    /// Web API controller for cellar work. Every action opens its own repository on the connection
    /// string that GetSqlConnectionStringFromUser returns, so each request reads and writes the
    /// database chosen by the caller rather than one fixed database.
    /// </summary>
    public class WineController : BaseController
    {
        #region GET Functions
        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.Cellar>))]
        [IncludeInApiExplorer]
        [Route("api/wine/cellar")]
        public async Task<IHttpActionResult> GetAllWineCellarsWithData()
        {
            //Create a Return Class object
            ReturnClass returnClass = new ReturnClass();

            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                Repository.BaseRepository br = new Repository.BaseRepository(GetSqlConnectionStringFromUser());
                // distinct keeps one row per cellar subject even though tFA_WineCellar holds many
                // rows per cellar. The join to tHE_SetSubj drops any cellar whose subject is
                // missing there.
                IEnumerable<Model.Wine.Cellar> allWineCellar = br.GenericSelect<Model.Wine.Cellar>(@"select distinct acWineCellarSubject, CL.acName2 as acWineCellarSubjectName from tFA_WineCellar WC
                                                                                        join tHE_SetSubj CL on (WC.acWineCellarSubject = CL.acSubject)");


                // CreateResults is given the runtime type of the sequence, which is Dapper's
                // concrete result type and not the declared IEnumerable.
                CreateResults(allWineCellar, allWineCellar.GetType(), ref returnClass, null, null, null);
            }
            catch (Exception e)
            {
                // Only the exception message is sent back; the stack trace and inner exceptions
                // are not included.
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            // Ok is returned from the error path as well, so failures reach the client with HTTP
            // 200. Clients must check success and error instead of the status code.
            return Ok(returnClass);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Agriculture.UsedMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/wine/usedmaterial")]
        public async Task<IHttpActionResult> GetUsedMaterial()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // This is an inner join, so items with no stock row are left out and an item
                // stocked in several warehouses appears once per warehouse. Items in the item sets
                // 903 to 906 are excluded.
                IEnumerable<Model.Agriculture.UsedMaterial> ret = await repository.GenericSelectAsync<Model.Agriculture.UsedMaterial>(@"select SI.acIdent, SI.acName, ST.acWarehouse, SI.acUM, ST.anStock
                                                                                from tHE_SetItem SI
                                                                                join tHE_Stock ST on (SI.acIdent = ST.acIdent)
                                                                                where acSetOfItem not in ('903','904','905','906')");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineSort>))]
        [IncludeInApiExplorer]
        [Route("api/wine/sort")]
        public async Task<IHttpActionResult> GetWineSort()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.WineSort> ret = await repository.GenericSelectAsync<Model.Wine.WineSort>(@"select acIdent, acName, acUM, anWineType, anColor from vFA_SetWineSort");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineWarehouse>))]
        [IncludeInApiExplorer]
        [Route("api/wine/warehouse")]
        public async Task<IHttpActionResult> GetWarehouse()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // Only subjects flagged acWarehouse='T' count as warehouses, and they are ordered
                // by acSubject so the list comes back in a stable order.
                IEnumerable<Model.Wine.WineWarehouse> ret = await repository.GenericSelectAsync<Model.Wine.WineWarehouse>(@"select acSubject,acName2 from tHE_SetSubj where acWarehouse='T' order by acSubject");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.General.GenericIdentAndName>))]
        [IncludeInApiExplorer]
        [Route("api/wine/bottled")]
        public async Task<IHttpActionResult> GetBottledWines()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // Only items in the item sets 201, 202, 203 and 300 are returned as bottled wines.
                IEnumerable<Model.General.GenericIdentAndName> ret = await repository.GenericSelectAsync<Model.General.GenericIdentAndName>(@"select acIdent, acName from tHE_SetItem where acSetOfItem in ('201', '202', '203', '300')");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }
        [HttpGet]
        [ResponseType(typeof(Model.Wine.WineScaleWrapper ))]
        [IncludeInApiExplorer]
        [Route("api/wine/winescale")]
        public async Task<IHttpActionResult> GetWineScale()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                Model.Wine.WineScaleWrapper ret = repository.getWineScaleData();

                // If the repository returns null, GetType throws and the catch reports it as a
                // failure.
                CreateResult(ret, ret.GetType(), ref rc, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.BottledType>))]
        [IncludeInApiExplorer]
        [Route("api/wine/bottled/types")]
        public async Task<IHttpActionResult> GetBottledTypes()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // The left outer join keeps bottle types that have no stock row, and those rows
                // come back with acWarehouse and anStock null. A bottle type stocked in several
                // warehouses appears once per warehouse.
                IEnumerable<Model.Wine.BottledType> ret = await repository.GenericSelectAsync<Model.Wine.BottledType>(@"select SI.acIdent, SI.acName, SI.acUM, WB.anCapacity, WB.acUM as acCapacityUM, ST.acWarehouse, ST.anStock
                                                                                                        from tFA_SetWineBottle WB
                                                                                                        join tHE_SetItem SI on (SI.acIdent = WB.acIdent)
                                                                                                        left outer join tHE_Stock ST on (ST.acIdent = SI.acIdent)");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineContainerTemp>))]
        [IncludeInApiExplorer]
        [Route("api/wine/container/{anContainerQid}/temp")]
        public async Task<IHttpActionResult> GetWineContainerTemp(string anContainerQid)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // anContainerQid is taken from the route as a string and bound as a parameter, so
                // the id is never concatenated into the SQL text. An id with no readings gives an
                // empty list, not an error.
                IEnumerable<Model.Wine.WineContainerTemp> ret = await repository.GenericSelectAsync<Model.Wine.WineContainerTemp>(@"select anContainerQid, adDate, anTemp from tFA_WineContainerTemp where anContainerQid = @anContainerQid", new
                {
                    anContainerQid = anContainerQid
                });

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineWarehouse>))]
        [IncludeInApiExplorer]
        [Route("api/wine/receivingwarehouses")]
        public async Task<IHttpActionResult> GetWineReceivingWarehouses()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.WineWarehouse> ret = await repository.getReceivingWarehouse();

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineProcessed>))]
        [IncludeInApiExplorer]
        [Route("api/wine/blending")]
        public async Task<IHttpActionResult> GetWineBlending()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.WineProcessed> ret = await repository.getWineBlending();

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.CellarByproductItem>))]
        [IncludeInApiExplorer]
        [Stopwatch]
        [Route("api/wine/productitems")]
        public async Task<IHttpActionResult> GetProductItems()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.CellarByproductItem> ret = await repository.getProductItems();

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineProcessed>))]
        [IncludeInApiExplorer]
        [Route("api/wine/processed")]
        public async Task<IHttpActionResult> GetProcessedWine(string acIdent, string acSerialNo)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // acIdent and acSerialNo are bound from the query string and are null when they
                // are left out. They are passed on unchanged.
                IEnumerable<Model.Wine.WineProcessed> ret = await repository.getProcessedWine(acIdent, acSerialNo);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineObject>))]
        [IncludeInApiExplorer]
        [Route("api/wine/getwine")]
        public async Task<IHttpActionResult> GetWine(string acWineType, string acSerialNo)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // acWineType and acSerialNo come from the query string, are null when absent, and
                // are forwarded as they are.
                IEnumerable<Model.Wine.WineObject> ret = await repository.getWine(acWineType, acSerialNo);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(Model.Wine.WineWorkOrderData))]
        [IncludeInApiExplorer]
        [Route("api/wine/workorderdata")]
        public async Task<IHttpActionResult> GetWineWorkOrderData(string acWineContainerSubject)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                Model.Wine.WineWorkOrderData ret = repository.getWineWorkOrderData(acWineContainerSubject);

                // A null result from getWineWorkOrderData makes GetType throw here, so an unknown
                // acWineContainerSubject comes back as success false rather than as an empty
                // object.
                CreateResult(ret, ret.GetType(), ref rc, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineSortWithStock>))]
        [IncludeInApiExplorer]
        [Route("api/wine/sortwithstock")]
        public async Task<IHttpActionResult> GetWineSortWithStock()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // distinct folds together the duplicates produced by several stock rows for one
                // ident and serial number. SSN.anStock > 0 in the join drops serial numbers whose
                // stock is zero or negative.
                IEnumerable<Model.Wine.WineSortWithStock> ret = await repository.GenericSelectAsync<Model.Wine.WineSortWithStock>(@"select distinct WC.acIdent, acName, WC.acSerialNo
                from vFA_SetWineSort WS
                join tFA_WineCellar WC on (WC.acIdent = WS.acIdent)
                join tHE_StockSerialNo SSN on (SSN.acIdent = WS.acIdent and SSN.acSerialNo = WC.acSerialNo and SSN.anStock > 0)");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineContainer>))]
        [IncludeInApiExplorer]
        [Route("api/wine/containersanddocuments")]
        public async Task<IHttpActionResult> GetAllContainersAndDocuments(string acWineCellarSubject)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // acWineCellarSubject comes from the query string and is null when absent. It is
                // handed to the repository unchanged.
                IEnumerable<Model.Wine.WineContainer> ret = await repository.GetWineContainers(acWineCellarSubject);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Agriculture.UsedMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/wine/taskusedmaterial")]
        public async Task<IHttpActionResult> GetTaskUsedMaterial(string identPosition)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // This runs synchronously inside the async action. If it returns null, ret.GetType
                // throws and the request is reported as failed.
                IEnumerable<Model.Agriculture.UsedMaterial> ret = repository.getTaskUsedMaterial(identPosition);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineSpecification>))]
        [IncludeInApiExplorer]
        [Route("api/wine/winespecification")]
        public async Task<IHttpActionResult> GetWineSpecification(string acIdent)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.WineSpecification> ret = repository.getWineSpecification(acIdent);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineAnalysisItem>))]
        [IncludeInApiExplorer]
        [Route("api/wine/analysisitems")]
        public async Task<IHttpActionResult> GetWineAnalysis(string acContainerType)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.WineAnalysisItem> ret = repository.getAnalysisItems(acContainerType);

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(Model.Wine.GrapesDetailsData))]
        [IncludeInApiExplorer]
        [Route("api/wine/bookcodedwineedit")]
        public async Task<IHttpActionResult> GetBookCodedWineEdit()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                Model.Wine.GrapesDetailsData ret = repository.getBookCodedWineEdit();

                // A null result makes GetType throw, and the request is then reported as failed.
                CreateResult(ret, ret.GetType(), ref rc, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }


        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.WineIdent>))]
        [IncludeInApiExplorer]
        [Route("api/wine/ident")]
        public async Task<IHttpActionResult> GetWineIdents(string identPosition = "")
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // Both function results are cut with LEFT to 16 and 80 characters, and they come
                // back as Column1 and Column2 so they bind to WineIdent. identPosition defaults to
                // an empty string when the query string leaves it out, and it is passed to both
                // functions as a bound parameter.
                IEnumerable<Model.Wine.WineIdent> ret = repository.GenericSelect<Model.Wine.WineIdent>(@"select LEFT(dbo.fPA_GetIrisItemCaption(1004157, @identPosition),16) as Column1, LEFT(dbo.fPA_GetIrisMsg(1004157, @identPosition),80) as Column2", new
                {
                    identPosition = identPosition
                });

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.BookCodedModel.WineType>))]
        [IncludeInApiExplorer]
        [Route("api/wine/type")]
        public async Task<IHttpActionResult> GetWineTypes()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // The query has no filter and no order, so rows come back in whatever order the
                // database returns them.
                IEnumerable<Model.BookCodedModel.WineType> ret = repository.GenericSelect<Model.BookCodedModel.WineType>(@"select anWineType, acWineType from tFA_SetOfWineType");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.General.GenericNameAndCode>))]
        [IncludeInApiExplorer]
        [Route("api/wine/origin")]
        public async Task<IHttpActionResult> GetWineOrigin()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // acOriginCode is aliased to acCode so it binds to GenericNameAndCode.
                IEnumerable<Model.General.GenericNameAndCode> ret = repository.GenericSelect<Model.General.GenericNameAndCode>(@"select acOriginCode as acCode, acName from tFA_SetOfWineOrigin");

                CreateResults(ret, ret.GetType(), ref rc, null, null, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<Model.Wine.BookCodedWineAnalysis>))]
        [IncludeInApiExplorer]
        [Route("api/wine/bookcodedanalysis")]
        public async Task<IHttpActionResult> GetWineBookcoded()
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                Repository.BookcodedRepository repository = new Repository.BookcodedRepository(GetSqlConnectionStringFromUser());

                IEnumerable<Model.Wine.BookCodedWineAnalysis> ret = repository.GetBookCodedWineAnalysis();

                // This uses the single-object CreateResult overload on a collection, unlike the
                // other list actions, which call CreateResults. The client therefore gets whatever
                // shape that overload builds for the whole enumerable.
                CreateResult(ret, ret.GetType(), ref rc, null);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        #endregion

        #region PUT Functions
        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/wine/setwinetask")]
        public async Task<IHttpActionResult> InsertWineTask([FromBody] Model.Wine.WineAddTaskModel wineTask)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                string sError = "";
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // The unicode flag is read from the target database before the insert, because
                // InsertWineTask takes it as an argument. Keep this call ahead of the insert so
                // the flag matches the database the task is written to.
                bool isUnicode = repository.getIsUnicode();

                // The repository reports a failure in two ways. It can return false with a message
                // in sError, or it can throw. Both paths end in the same ReturnClass shape with
                // success false and error set.
                bool result = repository.InsertWineTask(wineTask, out sError, isUnicode);

                rc.success = result;
                // sError stays an empty string when the repository sets nothing, so a successful
                // call returns an empty error rather than null.
                rc.error = sError;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/wine/addwinecontainer")]
        public async Task<IHttpActionResult> InsertWineContainer([FromBody] Model.Wine.WineContainer wineContainer)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                string sError = "";
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // The same result contract applies here as in InsertWineTask: false plus sError,
                // or an exception, both end as success false.
                bool result = repository.InsertWineContainer(wineContainer, out sError);

                rc.success = result;
                rc.error = sError;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/wine/setwineanalysis")]
        public async Task<IHttpActionResult> InsertWineAnalysis([FromBody] Model.Wine.WineAnalysis wineAnalysis)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                string sError = "";
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // The result contract matches InsertWineTask: success is the returned flag and
                // error is whatever the repository placed in sError.
                bool result = repository.InsertWineAnalysis(wineAnalysis, out sError);

                rc.success = result;
                rc.error = sError;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/wine/setoilanalysis")]
        public async Task<IHttpActionResult> InsertOilAnalysis([FromBody] Model.Wine.OilAnalysis oilAnalysis)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                //Create new repository from user input
                string sError = "";
                Repository.Wine.WineRepository repository = new Repository.Wine.WineRepository(GetSqlConnectionStringFromUser());

                // Same contract as the other inserts: the boolean result and sError are copied
                // straight into the reply.
                bool result = repository.InsertOilAnalysis(oilAnalysis, out sError);

                rc.success = result;
                rc.error = sError;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpPut]
        [IncludeInApiExplorer]
        [Route("api/wine/container/temp")]
        public async Task<IHttpActionResult> SetWineContainerTemp([FromBody] Model.Wine.WineContainerTemp wineContainerTemp)
        {
            //Create a Return Class object
            ReturnClass rc = new ReturnClass();
            //This try block will create and populate the object and return it to the user with a Status Code of 200
            try
            {
                // Each call adds a new reading row and never updates an existing one. Sending the
                // same container, date and temperature twice stores two rows, and GET
                // api/wine/container/{anContainerQid}/temp will then return both.
                string sInsertWineContainerTemp = @"insert into tFA_WineContainerTemp (anContainerQid, adDate, anTemp)
                                                     values (@anContainerQid, @adDate, @anTemp)";

                Repository.BaseRepository repository = new Repository.BaseRepository(GetSqlConnectionStringFromUser());

                // The body object is passed straight to Dapper as the parameter source. Its
                // property names anContainerQid, adDate and anTemp must match the @ names in the
                // statement, or the execute throws and the catch reports the message.
                repository.GenericExecute(sInsertWineContainerTemp, wineContainerTemp);

                // This is set only after GenericExecute returns without an exception. Any database
                // failure goes to the catch, so a reply with success true means the insert ran.
                rc.success = true;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }
        #endregion
    }
}
