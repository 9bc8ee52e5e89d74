/*
 * Holds measurements for a wine work order: sugar with its unit, acid and pH, warehouse capacity,
 * initial sulph note, and start and end temperatures with their times.
 */
using System;

namespace Model.Wine
{
    public class WineWorkOrderData
    {
        public string acWoKey { get; set; }
        /// <summary>
        /// Readings are nullable, so an unmeasured value stays null rather than 0; warehouse
        /// capacity is a plain int.
        /// </summary>
        public double? anSugarLevel { get; set; }
        public string acSugarLevelUM { get; set; }
        public double? anAcidLevel { get; set; }
        public double? anPHLevel { get; set; }
        public int anWarehouseCapacity { get; set; }
        public string acInitialSulph { get; set; }
        public string acNote { get; set; }
        public DateTime? adTempStart { get; set; }
        public DateTime? adTempEnd { get; set; }
        public double? anTempStart { get; set; }
        public double? anTempEnd { get; set; }
    }
}
