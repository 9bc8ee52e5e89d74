/*
 * Records a material on a worker item: planned and done quantities, unit, material code and name,
 * note, and planned and done warehouses.
 */
namespace Model.Manifacturing
{
    public class WorkerItemMaterial
    {
        public int anQId { get; set; }
        public string acPlanLocalID { get; set; }
        public string acTask { get; set; }
        /// <summary>
        /// Planned and done are decimals, so fractional quantities keep exact values.
        /// </summary>
        public decimal anPlan { get; set; }
        public decimal anDone { get; set; }
        public string acUM { get; set; }
        public string acMaterial { get; set; }
        public string acMaterialName { get; set; }
        public string acNote { get; set; }
        public string acWarehousePlan { get; set; }
        public string acWarehouseDone { get; set; }
        public int anWorkerItemQID { get; set; }
    }
}
