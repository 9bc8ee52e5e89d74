/*
 * Turns one work-order item, with its resources, CA records and materials, into a flat list of
 * input rows, one per top-level resource. The constructor runs the whole transformation, so
 * listOfWorkOrderItemInput is complete once it returns; otherwise the constructor has thrown.
 * setResourceTupleList first groups each non-child resource with up to two child resources and one
 * material, and rejects inconsistent groupings. fillListOfWorkOrderItemInputFromTuple then builds
 * one row per group from the CA record, hours, resource slots and material, and finally stamps the
 * work-order header fields on every row.
 */
using System;
using Model.Manifacturing;
using System.Collections.Generic;
using System.Linq;

namespace BraroTra.BL
{
    public class ManifacturingBL
    {
        public List<Model.Manifacturing.InputWorkOrderItem> listOfWorkOrderItemInput { get; set; }
        /// <summary>
        /// Item1 is the parent resource, Item2 and Item3 are its first two children, and Item4 is
        /// its single material; absent entries are null.
        /// </summary>
        public List<Tuple<WoExItemResources, WoExItemResources, WoExItemResources, WoExItemResourcesMaterial>> resourceTupleList { get; set; }
        public WoExItemWrapper woExItemWrapper { get; set; }
        public ManifacturingBL(Model.Manifacturing.WoExItemWrapper woExItemWrapper)
        {
            this.woExItemWrapper = woExItemWrapper;
            transformData();
        }
        private void transformData()
        {
            listOfWorkOrderItemInput = new List<Model.Manifacturing.InputWorkOrderItem>();
            fillListOfWorkOrderItemInputFromTuple();
        }

        private void fillListOfWorkOrderItemInputFromTuple()
        {
            setResourceTupleList();
            foreach (Tuple<WoExItemResources, WoExItemResources, WoExItemResources, WoExItemResourcesMaterial> resourceTuple in resourceTupleList)
            {
                Model.Manifacturing.InputWorkOrderItem inputWoe = new Model.Manifacturing.InputWorkOrderItem();
                //CA SURFACE
                try
                {

                    // The CA record is the first whose anQIdRes equals the parent's anQId. When
                    // there is none, FirstOrDefault yields null, the property access throws, and
                    // that is reported as a missing CA.
                    inputWoe.anCASurface = woExItemWrapper.resourcesCAList.Where(x => x.anQIdRes == resourceTuple.Item1.anQId).FirstOrDefault().anArea;
                    inputWoe.anCASurfacePlan = woExItemWrapper.resourcesCAList.Where(x => x.anQIdRes == resourceTuple.Item1.anQId).FirstOrDefault().anPlanArea;
                }
                catch(NullReferenceException e)
                {
                    throw new Exception("Resources do not have coresponding resourceCAs");
                }
                //HOURS
                inputWoe.anTimePlan = resourceTuple.Item1.anPlanQty;
                // Actual hours are computed by the resource from its start and end dates, while
                // the planned time is the resource's anPlanQty.
                inputWoe.anTime = resourceTuple.Item1.getHoursBeetwinStartDateAndEndDate();
                // HOUR DATE START  
                inputWoe.adTimeStart = resourceTuple.Item1.adStartDate;
                //HOUR DATE END
                inputWoe.adTimeEnd = resourceTuple.Item1.adEndDate;

                //RESOURCES
                List<WoExItemResources> resources = new List<WoExItemResources>();
                resources.Add(resourceTuple.Item1);
                resources.Add(resourceTuple.Item2);
                resources.Add(resourceTuple.Item3);
                // Null entries stand for absent children. Each resource fills the ATT, ACT or WRK
                // slot of its type group, so when a parent and a child share a group the later
                // one's values remain; Unknown throws.
                foreach (WoExItemResources res in resources)
                {
                    if (res == null)
                        continue;
                    switch (res.getResourceTypeGroup())
                    {
                        case WoExItemResources.ResourceTypeGroupEnum.AuttoGroup:
                            inputWoe.acATT = res.acResursID;
                            inputWoe.anQIdATT = res.anQId;
                            break;

                        case WoExItemResources.ResourceTypeGroupEnum.Machine:
                            inputWoe.acACT = res.acResursID;
                            inputWoe.anQIdACT = res.anQId;
                            break;

                        case WoExItemResources.ResourceTypeGroupEnum.Worker:
                            inputWoe.anQIdWRK = res.anQId;
                            inputWoe.acWRK = res.acResursID;
                            break;

                        case WoExItemResources.ResourceTypeGroupEnum.Unknown:
                            throw new Exception("Resource type group is null or unknown (anQid=" + res.anQId + ",acResourceId=" + res.acResursID + ")");

                    }
                }
                //MATERIAL
                if (resourceTuple.Item4 != null)
                {
                    inputWoe.anQtyMaterialPlan = resourceTuple.Item4.anPlanQty;
                    inputWoe.anQtyMaterial = resourceTuple.Item4.anQty;
                    inputWoe.anNoMaterial = resourceTuple.Item4.anSubNo;
                }
                //COMMON
                inputWoe.adDate = DateTime.Now.Date;
                inputWoe.acKeyCA = this.woExItemWrapper.woExCA.acCA;
                inputWoe.acNameCA = this.woExItemWrapper.woExCA.acName;
                listOfWorkOrderItemInput.Add(inputWoe);
            }
            // Header fields come from the work order and its item and are the same for every row;
            // every row starts selected.
            foreach (InputWorkOrderItem item in listOfWorkOrderItemInput)
            {
                item.acWOKey = this.woExItemWrapper.woEx.acKey;
                item.acIdent = this.woExItemWrapper.woEx.acIdent;
                item.anWoNo = this.woExItemWrapper.woExItem.anNo;
                item.acIdentName = this.woExItemWrapper.woEx.acName;
                item.acTask = this.woExItemWrapper.woExItem.acIdent;
                item.acTaskName = this.woExItemWrapper.woExItem.acDescr;
                item.anWoNo = this.woExItemWrapper.woExItem.anNo;
                item.acIsSelected = true;
            }
        }
        private void setResourceTupleList()
        {

            resourceTupleList = new List<Tuple<WoExItemResources, WoExItemResources, WoExItemResources, WoExItemResourcesMaterial>>();
            // Only resources that isResourceChild rejects become tuple roots; their children are
            // reached through getAllChildsForResource.
            foreach (WoExItemResources item in this.woExItemWrapper.resources.FindAll(x => !this.woExItemWrapper.isResourceChild(x)))
            {
                List<WoExItemResourcesMaterial> materials = this.woExItemWrapper.getAllMaterialForResource(item);
                List<WoExItemResources> childs = this.woExItemWrapper.getAllChildsForResource(item);
                // Children are grouped by acResourceTypeGroup, and two distinct children in one
                // group throw. For example, a Machine child plus a Worker child pass, but two
                // Worker children throw.
                if (childs
                    .GroupBy(x => x.acResourceTypeGroup)
                    .Select(x => new { Key = x.Key, count = x.Distinct().Count() }).Any(x => x.count > 1))
                {
                    throw new Exception("More than one child resource with same resource group type" + item.acResursID + ", " + item.anQId);
                }
                // Item4 holds only one material, so a second material for the same resource is
                // rejected.
                if (materials.Count() > 1)
                {
                    throw new Exception("More than one child material within same resource " + item.acResursID + ", " + item.anQId);
                }

                // Every child must match the parent's quantity and all four scheduled and actual
                // dates; a resource with no children passes, since All on an empty list is true.
                if (childs.All(x => x.anQty == item.anQty && x.adSchedEndDate == item.adSchedEndDate && x.adSchedStartDate == item.adSchedStartDate && x.adEndDate == item.adEndDate && x.adStartDate == item.adStartDate))
                {
                    // Only the first two children are used; ElementAtOrDefault gives null when
                    // there are fewer.
                    resourceTupleList.Add(Tuple.Create<WoExItemResources, WoExItemResources, WoExItemResources, WoExItemResourcesMaterial>(
                        item,
                        childs.ElementAtOrDefault(0),
                        childs.ElementAtOrDefault(1),
                        materials.ElementAtOrDefault(0))
                        );
                }
                else
                {
                    throw new Exception("Resources don't have the same anQty,adSchedEndDate,adSchedStartDate,adEndDate,adStartDate");
                }
            }
        }
        public bool IsModelValid()
        {
            return true;
        }

    }
}
