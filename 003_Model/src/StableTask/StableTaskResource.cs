/*
 * Describes one stable-task operation with its workers, hours, tools, inventory number and cost
 * driver.
 */
namespace Model.StableTask
{
    public class StableTaskResource
    {
        public string acGmid { set; get; }
        public string adDateStart { set; get; }
        public string acOperation { set; get; }
        public string acNote { set; get; }
        /// <summary>
        /// Workers and their hours are plain strings kept beside counts and an average, and nothing
        /// here keeps them consistent.
        /// </summary>
        public string acWorkersHrsList { set; get; }
        public string acWorkersList { set; get; }
        public double anWorkHoursAvg { set; get; }
        public double anWorkHours { set; get; }
        public int anToolsCount { set; get; }
        public int anWorkersCount { set; get; }
        public string acFAInventNum { set; get; }
        public string acCostDrv { get; set; }
    }
}
