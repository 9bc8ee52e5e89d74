using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using BraroTra.BL;
using Model.Agriculture;
using Model.Manifacturing;
using VetWebApi.Models;

namespace BraroTra.Repository.Inventory
{
    /// <summary>
    /// Repository of the manufacturing work orders: the sync reads of work orders, their items,
    /// resources, materials and crop areas with the code lists they use, and the postings of
    /// machine breakdowns and work order items.
    /// </summary>
    public class ManufacturingRepository : BaseRepository
    {
        public ManufacturingRepository(string sqlConnection) : base(sqlConnection) { }

        /// <summary>
        /// The sync reads below share one pattern. They return rows whose adTimeChg lies within
        /// syncTime's inclusive window, with syncTime as the Dapper parameter object.
        /// </summary>
        public async Task<IEnumerable<ManufacturingResources>> GetManufacturingResources(SyncTime syncTime)
        {
            const string query = @"select anQId, acKey, acName, acType, anNoOfShifts, anHourPerShift, acSetOfResurs, anMaxHourPerShift from tHF_SetResurs
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<ManufacturingResources>(query, syncTime);
        }

        public async Task<IEnumerable<ManufacturingResourcesType>> GetManufacturingResourcesTypes(SyncTime syncTime)
        {
            const string query = @"select anQId, acSetOfResurs, acName, acResursTypeGroup from tHF_SetResursType
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<ManufacturingResourcesType>(query, syncTime);
        }

        public async Task<IEnumerable<WoEx>> GetManufacturingWorkOrder(SyncTime syncTime)
        {
            const string query = @"select acKey, anNo, anQId, anQIdCA, acDocType, acIdent, acUM, anPlanQty, anProducedQty, adSchedStartTime, adSchedEndTime, acStatus, acReceiver, anQtySeries, acName from tHF_WOEx
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<WoEx>(query, syncTime);
        }

        public async Task<IEnumerable<WoExItem>> GetManufacturingWorkOrderItems(SyncTime syncTime)
        {
            const string query = @"select acIdent, anNo, acKey, anQId, acUM, acDescr, anPlanQty, anQty1, anPlanQtyPerHa, anPlanQtyCalc, acOperationType, acNote, adSchedStartTime, adSchedEndTime, acFixedResource, acFixedTime from tHF_WOExItem
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<WoExItem>(query, syncTime);
        }

        public async Task<IEnumerable<WoExItemResourcesMaterial>> GetItemResourcesMaterial(SyncTime syncTime)
        {
            const string query = @"select anQId, anQIdMaterial, anPlanQty, anQty, anQIdWarehousePlan, anQIDWarehouse, anSubNo, anQIdRes, adSchedStartDate, adSchedEndDate, adStartDate, adEndDate from tHF_WOExItemResourcesMaterial
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<WoExItemResourcesMaterial>(query, syncTime);
        }

        public async Task<IEnumerable<WoExItemResources>> GetItemResources(SyncTime syncTime)
        {
            const string query = @"select acKey, anNo, anVariant, anSubNo, acResursID, anQty, acNote, anQId, acResType, anPlanQty, anShift, adSchedStartDate, adSchedEndDate, adStartDate, adEndDate, anQIdResGroup, acResourceTypeGroup from tHF_WOExItemResources
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<WoExItemResources>(query, syncTime);
        }

        public async Task<IEnumerable<WoExItemResourcesCA>> GetItemResourcesCA(SyncTime syncTime)
        {
            const string query = @"select anQId, anQIdRes, anQIdCA, anPlanArea, anArea from tHF_WOExItemResourcesCA
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<WoExItemResourcesCA>(query, syncTime);
        }

        public async Task<IEnumerable<SetHoldUp>> GetSetHoldUps(SyncTime syncTime)
        {
            const string query = @"select anQId, acKey, acName from tHF_SetHoldUp
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<SetHoldUp>(query, syncTime);
        }

        public async Task<IEnumerable<LinkWoExItemRes>> getLinkItemRes(SyncTime syncTime)
        {
            const string query = @"select anQId, anQIdParentRes, anQIdChildRes from tHF_LinkWoExItemResWoExItemRes
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LinkWoExItemRes>(query, syncTime);
        }

        public async Task<IEnumerable<ResourceGroup>> GetResourceGroups(SyncTime syncTime)
        {
            const string query = @"select anQId, acKey, acDescription, acSetOfResurs from tHF_ResourceGroup
                             WHERE adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<ResourceGroup>(query, syncTime);
        }

        /// <summary>
        /// Posts one breakdown period of a resource through pFA_M_DoPostMachineBreakdown. The
        /// procedure's error text is thrown, so it reaches the caller's rc.error.
        /// </summary>
        public async Task InsertMachineBreakDown(MachineBreakdown machineBreakdown)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                DynamicParameters parameters = SetBasicOutputParametersForSqlProcedure(machineBreakdown);
                await conn.ExecuteAsync("dbo.pFA_M_DoPostMachineBreakdown", parameters, commandType: CommandType.StoredProcedure);

                string acError = parameters.Get<string>("acError");
                if (!String.IsNullOrEmpty(acError))
                {
                    throw new Exception(acError);
                }
            }
        }

        /// <summary>
        /// Turns the work order item with its resources into InputWorkOrderItem rows through
        /// ManifacturingBL, whose broken rules are thrown from its constructor, and posts each row
        /// through pFA_M_DoPostWOExItem in one transaction. It is committed only when no row
        /// returns an error; the first error is thrown.
        /// </summary>
        public async Task InsertOrUpdateWoExItem(WoExItemWrapper woExItemWrapper)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // The work order's crop area is left out of the posted JSON, so it is read here by
                // the work order's anQIdCA.
                woExItemWrapper.woExCA = (await conn.QueryAsync<CropArea>("select anQId, acField, acCA, anArea, acName, anQIdField from tFA_FieldCA where anQId = @anQIdCA",
                    new { anQIdCA = woExItemWrapper.woEx.anQIdCA })).FirstOrDefault();

                ManifacturingBL manifacturingBL = new ManifacturingBL(woExItemWrapper);

                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // The work order procedures work with the #lhf_WOEx* temp tables, which must
                    // exist and be empty on this connection and transaction before the call.
                    await conn.ExecuteAsync(SQLCommandsHelper.getScriptForCreateOrUpdate(), null, transaction);

                    foreach (InputWorkOrderItem inputWorkOrderItem in manifacturingBL.listOfWorkOrderItemInput)
                    {
                        DynamicParameters parameters = SetBasicOutputParametersForSqlProcedure(inputWorkOrderItem);
                        await conn.ExecuteAsync("dbo.pFA_M_DoPostWOExItem", parameters, transaction, commandType: CommandType.StoredProcedure);

                        string acError = parameters.Get<string>("acError");
                        if (!String.IsNullOrEmpty(acError))
                        {
                            throw new Exception(acError);
                        }
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
