/*
 * Serves manufacturing data to clients that sync incrementally: most actions are POSTs that take a
 * SyncTime, read the database's current time, fetch one kind of record and return it with that
 * time, while two PUTs write a machine breakdown or a work order item. Every action opens a new
 * ManufacturingRepository on the caller's connection string and reports through a ReturnClass,
 * turning any exception into success false plus its message while still answering Ok. The fetch
 * actions share one order of steps: the timestamp is taken before the query and passed both into
 * the repository call and to CreateResults.
 */
using Dapper;
using BraroTra.BL;
using BraroTra.Repository;
using Model;
using Model.Manifacturing;
using System;
using System.Collections.Generic;
using System.Web.Http;
using VetWebApi.Attributes;
using VetWebApi.Models;
using System.Web.Http.Description;
using BraroTra.Repository.Inventory;
using Exception = System.Exception;
using System.Threading.Tasks;

namespace BraroTra.Controllers.Manifacturing {
    public class ManufacturingController : BaseController {

       
        /// <summary>
        /// Used to get Manufacturing Resources
        /// </summary>
        /// <returns>All the ManufacturingResources</returns>
        [HttpPost]
        [ResponseType(typeof(List<ManufacturingResources>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/resources")]
        public async Task<IHttpActionResult> GetManufacturingResources([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // The client's timeToSync is overwritten with the database time before the query,
                // so the repository sees the server value, not the one sent; a missing body makes
                // this assignment throw a NullReferenceException that ends up in rc.error.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetManufacturingResources(syncTime);
                // The last argument hands the database time read just before the query back to the
                // client; the two nulls leave CreateResults' other optional parameters unset.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Manufacturing Resources TYPES
        /// </summary>
        /// <returns>All the Manufacturing Resources TYPES</returns>
        [HttpPost]
        [ResponseType(typeof(List<ManufacturingResourcesType>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/resourcestypes")]
        public async Task<IHttpActionResult> GetManufacturingResourcesTypes([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Same order as GetManufacturingResources: the database time replaces the client's
                // value first, then the query runs with that updated syncTime.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetManufacturingResourcesTypes(syncTime);
                // Response carries the ManufacturingResourcesType rows and the same server time
                // stored in syncTime.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Manufacturing Work Order
        /// </summary>
        /// <returns>All the Manufacturing Work Order</returns>
        [HttpPost]
        [ResponseType(typeof(List<WoEx>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/workorder")]
        public async Task<IHttpActionResult> GetManufacturingWorkOrder([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Time is read before the work order query, so the returned timestamp is never
                // later than the moment the rows were read.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var workOrders = await manufacturingRepository.GetManufacturingWorkOrder(syncTime);
                // Work orders and the new sync time go back together in rc.
                CreateResults(workOrders, workOrders.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Manufacturing Work Order Items
        /// </summary>
        /// <returns>All the Manufacturing Work Order Items</returns>
        [HttpPost]
        [ResponseType(typeof(List<WoExItem>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/workorderitems")]
        public async Task<IHttpActionResult> GetManufacturingWorkOrderItems([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // The server time replaces whatever timeToSync the client sent; the repository
                // call below receives that replaced value.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var workOrderItems = await manufacturingRepository.GetManufacturingWorkOrderItems(syncTime);
                // Returns the work order items with the time that was set before the query.
                CreateResults(workOrderItems, workOrderItems.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Work Order Item Resources Material
        /// </summary>
        /// <returns>All the Work Order Item Resources Material</returns>
        [HttpPost]
        [ResponseType(typeof(List<WoExItemResourcesMaterial>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/itemresourcesmaterial")]
        public async Task<IHttpActionResult> GetItemResourcesMaterial([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Same two-step order as the other fetch actions: database time first, then the
                // material query.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetItemResourcesMaterial(syncTime);
                // Material rows and the sync time are packed into rc; an empty list is still
                // returned as a result rather than an error.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Work Order Item Resources
        /// </summary>
        /// <returns>All the Work Order Item Resources</returns>
        [HttpPost]
        [ResponseType(typeof(List<WoExItemResources>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/itemresources")]
        public async Task<IHttpActionResult> GetItemResources([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Server time first, so the repository and the response use one value.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetItemResources(syncTime);
                // Returns the item resources with that sync time.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Work Order Item Resources CA
        /// </summary>
        /// <returns>All the Work Order Item Resources CA</returns>
        [HttpPost]
        [ResponseType(typeof(List<WoExItemResourcesCA>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/itemresourcesca")]
        public async Task<IHttpActionResult> GetItemResourcesCA([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Database time replaces the client's timeToSync before the CA query runs.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetItemResourcesCA(syncTime);
                // CA rows go back with the same timestamp used for the query.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Set Hold Ups
        /// </summary>
        /// <returns>All the Set Hold Ups</returns>
        [HttpPost]
        [ResponseType(typeof(List<SetHoldUp>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/setholdup")]
        public async Task<IHttpActionResult> GetSetHoldUps([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Server time first; the hold-up query receives the updated syncTime.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var holdUps = await manufacturingRepository.GetSetHoldUps(syncTime);
                // Hold-ups and the sync time are returned in rc.
                CreateResults(holdUps, holdUps.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get LinkWoExItemRes
        /// </summary>
        /// <returns>All the LinkWoExItemRes</returns>
        [HttpPost]
        [ResponseType(typeof(List<LinkWoExItemRes>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/getlinkitemres")]
        public async Task<IHttpActionResult> getLinkWoExItemRes([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Same order as the other fetch actions: the database time is stored in syncTime
                // before getLinkItemRes runs.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.getLinkItemRes(syncTime);
                // Link rows go back with the timestamp read before the query.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Used to get Resource Groups
        /// </summary>
        /// <returns>All the ResourceGroup</returns>
        [HttpPost]
        [ResponseType(typeof(List<ResourceGroup>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/resourcegroup")]
        public async Task<IHttpActionResult> GetResourceGroups([FromBody] SyncTime syncTime)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Database time first, then the resource group query with the updated syncTime.
                syncTime.timeToSync = manufacturingRepository.getDBTimeString(null);
                var resources = await manufacturingRepository.GetResourceGroups(syncTime);
                // Resource groups and the new sync time are returned together.
                CreateResults(resources, resources.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Inser Machine BreakDown
        /// </summary>
        /// <returns>The result of the insert</returns>
        [HttpPut]
        [ResponseType(typeof(List<MachineBreakdown>))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/machinebreakdown")]
        public async Task<IHttpActionResult> InsertMachineBreakDown([FromBody] MachineBreakdown machineBreakdown)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // Awaited so insert errors reach the catch; on success nothing is added to rc, so
                // the response shows only whether an error was set.
                await manufacturingRepository.InsertMachineBreakDown(machineBreakdown);
                
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Insert or update Work Order Item
        /// </summary>
        /// <returns>The result of the update</returns>
        [HttpPut]
        [ResponseType(typeof(WoExItemWrapper))]
        [IncludeInApiExplorer]
        [Route("api/manufacturing/workorderitem")]
        public async Task<IHttpActionResult> UpdateWorkOrderItem([FromBody] WoExItemWrapper woExItemWrapper)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                ManufacturingRepository manufacturingRepository = new ManufacturingRepository(GetSqlConnectionStringFromUser());
                // The whole wrapper goes to InsertOrUpdateWoExItem, and whether it inserts or
                // updates is left to the repository; the response carries no item data, only rc's
                // status fields.
                await manufacturingRepository.InsertOrUpdateWoExItem(woExItemWrapper);

            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }
    }
}
