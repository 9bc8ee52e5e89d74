/*
 * Exposes Ident, Classif, UnitMeasures, SetItemType, Stock, Warehouse and SetProdSt data, mostly
 * as offline sync downloads, plus a price calculation and Ident insert and delete. Each action
 * opens a new IdentRepository on the caller's connection string and wraps its result in a
 * ReturnClass. The sync downloads share one order of steps: read the database time, store it in
 * the posted SyncTime, fetch with that object, then return the rows together with the same stamp.
 * Exceptions are caught into error and success, and only the price calculation can answer with
 * anything other than Ok.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Model;
using Model.Agriculture;
using Model.BookCodedModel;
using Model.Documents;
using VetWebApi.Attributes;
using VetWebApi.Models;
using VetWebApi.Repository.Document;

namespace BraroTra.Controllers
{
    using Common;

    /// <summary>
    /// Odljevci Contolleri
    /// </summary>
    public class IdentController : BaseController
    {

        #region Ident controller specific

        /// <summary>
        /// Vraća listu materijala za pretragu
        /// </summary>
        /// <param name="acIdent"></param>
        /// <returns></returns>
        [HttpGet, ResponseType(typeof(List<UsedMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/ident/searchusedmaterial")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetSearchIssuedMaterial(string acIdent = "")
        {
            ReturnClass rc = new ReturnClass();
            try
            {
               IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());

                // When the query string omits acIdent, it defaults to an empty string and is
                // passed to the repository unchanged; how it narrows the search is decided inside
                // getSearchIssuedMaterial.
                var result = await repository.getSearchIssuedMaterial(acIdent);

                CreateResults(result, result.GetType(), ref rc);

            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }




        /// <summary>
        /// This is the offline download of Ident rows and the model for the other SyncTime
        /// endpoints in this controller.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<Ident>))]
        [IncludeInApiExplorer]
        [Route("api/ident/")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                // Any timeToSync the client sent is overwritten here before the repository sees
                // it. A missing body binds syncTime to null, so this line throws and the catch
                // reports the message with success false.
                syncTime.timeToSync = repository.getDBTimeString(null);
                // The stamp is read before the rows are fetched, so the value returned to the
                // client is never later than the moment the data was read.
                var idents = await repository.GetAllIdentsOffline(syncTime);

                // The two nulls fill the middle parameters so that the sync stamp lands in the
                // last position.
                CreateResults(idents, idents.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Classif download, using the same sync sequence as GetOffline above.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<Classif>))]
        [IncludeInApiExplorer]
        [Route("api/classifications/")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineClassif([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var classifs = await repository.GetAllClassificationOffline(syncTime);

                CreateResults(classifs, classifs.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// UnitMeasures download, using the same sync sequence with GetAllUnitMeasures.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<UnitMeasures>))]
        [IncludeInApiExplorer]
        [Route("api/unitmeasures/")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineUM([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var unitMeasures = await repository.GetAllUnitMeasures(syncTime);

                CreateResults(unitMeasures, unitMeasures.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        /// <summary>
        /// SetItemType download, using the same sync sequence with GetAllItemTypes.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<SetItemType>))]
        [IncludeInApiExplorer]
        [Route("api/setitemtypes")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineSetItemTypes([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var setItemTypes = await repository.GetAllItemTypes(syncTime);

                CreateResults(setItemTypes, setItemTypes.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        /// <summary>
        /// Stock download, using the same sync sequence with GetAllIStockOffline.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<Stock>))]
        [IncludeInApiExplorer]
        [Route("api/stocks/")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineStocks([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var stocks = await repository.GetAllIStockOffline(syncTime);

                CreateResults(stocks, stocks.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Warehouse download, using the same sync sequence with GetAllWarehouseOffline.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<Warehouse>))]
        [IncludeInApiExplorer]
        [Route("api/warehouse/")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetWarehouses([FromBody]SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var warehouses = await repository.GetAllWarehouseOffline(syncTime);

                CreateResults(warehouses, warehouses.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Calculates the price for one posted PriceCalcForItem; unlike the downloads, no SyncTime
        /// or stamp is involved.
        /// </summary>
        [HttpPost, ResponseType(typeof(PriceCalcForItemResult))]
        [IncludeInApiExplorer]
        [Route("api/ident/priceCalcForItemResult")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetPriceCalcForItemResult([FromBody]PriceCalcForItem item)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                var priceCalc = await repository.getPriceCalcForItemResult(item);

                // A null result ends the request with 404 and no ReturnClass body, which makes
                // this the only non-Ok answer in the controller.
                if (priceCalc == null)
                {
                    return NotFound();
                }
                // CreateResult, the single-object form, is used because one PriceCalcForItemResult
                // comes back rather than a list.
                CreateResult(priceCalc, priceCalc.GetType(), ref rc);

            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// SetProdSt download, using the same sync sequence with GetAllIProdStOffline.
        /// </summary>
        [HttpPost, ResponseType(typeof(List<SetProdSt>))]
        [IncludeInApiExplorer]
        [Route("api/offline/prodst")]
        public async System.Threading.Tasks.Task<IHttpActionResult> GetOfflineProdSt([FromBody]SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                syncTime.timeToSync = repository.getDBTimeString(null);
                var prodSts = await repository.GetAllIProdStOffline(syncTime);

                CreateResults(prodSts, prodSts.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Inserts the posted Ident. The response carries no data, only success set from the
        /// repository's return value.
        /// </summary>
        [HttpPut, ResponseType(typeof(Ident))]
        [IncludeInApiExplorer]
        [Route("api/ident/add")]
        public async System.Threading.Tasks.Task<IHttpActionResult> PutIdent([FromBody] Ident ident)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                // InsertIdent runs synchronously, and a false from it is reported as success false
                // with no error text.
                bool isInserted = repository.InsertIdent(ident);
                rc.success = isInserted;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        [HttpPut, ResponseType(typeof(Ident))]
        [IncludeInApiExplorer]
        [Route("api/ident/delete")]
        public async System.Threading.Tasks.Task<IHttpActionResult> DeleteIdent([FromBody] Ident ident)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                IdentRepository repository = new IdentRepository(GetSqlConnectionStringFromUser());
                // This follows the insert's scheme: success mirrors DeleteIdent's return, and
                // error is filled only when the call throws.
                bool isDeleted = repository.DeleteIdent(ident);
                rc.success = isDeleted;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        #endregion
    }
}
