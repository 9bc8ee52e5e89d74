/*
 * One worker's time on a task as a double, with anQIdTask holding the task's id.
 */
namespace Model.Animals.tasks
{
    public class LivestockTaskWorker
    {
        public int anQId { get; set; }
        public double anTime { get; set; }
        public int anQIdTask { get; set; }
        public string acWorker { get; set; }
    }
}
