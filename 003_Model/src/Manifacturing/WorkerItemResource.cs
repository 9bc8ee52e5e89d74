/*
 * Abstract base shared by the main and secondary worker-item resources: task, note, resource key,
 * name and type, plus plan and used time values.
 */
namespace Model.Manifacturing
{
    public abstract class WorkerItemResource
    {

        public int anQId { get; set; }
        public string acPlanLocalID { get; set; }
        public string acTask { get; set; }
        public string acNote { get; set; }
        public int anWorkerItemQID { get; set; }
        public string acResourceKey { get; set; }
        public string acResourceName { get; set; }
        public string acResType { get; set; }
        public int anNoTask { get; set; }
        /// <summary>
        /// Plan and used time are ints, so only whole values fit.
        /// </summary>
        public int adPlanQtyTime { get; set; }
        public int adUsedQtyTime { get; set; }
    }
}
