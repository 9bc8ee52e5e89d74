/*
 * Pairs a task with its worker entries. The name tasks resolves to Model.Animals.tasks.
 */
using System.Collections.Generic;

namespace Model.Animals
{
    public class LivestockTaskWithWorkers
    {
        public LivestockTask livestockTask { get; set; }
        public IEnumerable<tasks.LivestockTaskWorker> workersList { get; set; }
    }
}
