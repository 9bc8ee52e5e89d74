/*
 * Records a material used by a resource: material id, planned and actual quantity, planned and
 * actual warehouse, sub-number, and scheduled and real dates.
 */
using System;

namespace Model.Manifacturing
{
    public class WoExItemResourcesMaterial : BaseOfflineObject
    {
        public int anQIdMaterial { get; set; }
        public double? anPlanQty { get; set; }
        public double? anQty { get; set; }
        public int? anQIdWarehousePlan { get; set; }
        public int? anQIDWarehouse { get; set; }
        public int anSubNo { get; set; }
        /// <summary>
        /// anQIdRes is the value getAllMaterialForResource in WoExItemWrapper compares with a
        /// resource's anQId.
        /// </summary>
        public int anQIdRes { get; set; }
        public DateTime? adSchedStartDate { get; set; }
        public DateTime? adSchedEndDate { get; set; }
        public DateTime? adStartDate { get; set; }
        public DateTime? adEndDate { get; set; }
    }
}
