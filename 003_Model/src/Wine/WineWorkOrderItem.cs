/*
 * Summarises one wine work-order task: operation, date as a string, note, and worker, tool, issued
 * and received material lists, each paired with a count.
 */
namespace Model.Wine
{
    public class WineWorkOrderItem
    {
        public string acWOKey { get; set; }
        public string acTask { get; set; }
        public string acOperation { get; set; }
        public string adDate { get; set; }
        public string acNote { get; set; }
        /// <summary>
        /// Each list is a single string next to its own count, and nothing here keeps the two in
        /// step.
        /// </summary>
        public string acWorkersList { get; set; }
        public int anWorkersCount { get; set; }
        public double anWorkHoursSum { get; set; }
        public string acToolsList { get; set; }
        public int anToolsCount { get; set; }
        public string acIssuedMaterialsList { get; set; }
        public int anIssuedMaterialsCount { get; set; }
        public string acReceivedMaterialsList { get; set; }
        public int anReceivedMaterialsCount { get; set; }
    }
}
