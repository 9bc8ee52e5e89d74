/*
 * Describes one daily task row: task and work-order keys, worker, planned and second start and
 * finish times, areas, cost driver and plan data.
 */
using System;

namespace Model.Manifacturing
{
    public class DailyTask
    {
        public int anQId { get; set; }
        public int anNo { get; set; }
        public string acTask { get; set; }
        public string acWo { get; set; }
        public string acWorker { get; set; }
        /// <summary>
        /// The start date and the two hours are separate nullable DateTimes; the R-suffixed pair
        /// further down is a second, independent start and finish pair.
        /// </summary>
        public DateTime? adStartDate { get; set; }
        public DateTime? adStartHour { get; set; }
        public DateTime? adFinishHour { get; set; }
        public string acPlanLocalID { get; set; }
        public string acCostDrv { get; set; }
        public string acCultivationArea { get; set; }
        public string acCA { get; set; }
        /// <summary>
        /// Both areas are non-nullable doubles and read 0 when not set.
        /// </summary>
        public double anCalculatedArea { get; set; }
        public double anAssignedArea { get; set; }
        public int anWorkerQId { get; set; }
        /// <summary>
        /// acCAList is a single string kept beside the single acCA value; its format is not defined
        /// here.
        /// </summary>
        public string acCAList { get; set; }
        public DateTime? adStartHourR { get; set; }
        public DateTime? adFinishHourR { get; set; }
        public string acPlanType { get; set; }
        public string acConfirmed { get; set; }
    }
}
