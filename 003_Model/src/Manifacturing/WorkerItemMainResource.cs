/*
 * Adds a decimal plan value to WorkerItemResource for the main resource kind.
 */
namespace Model.Manifacturing
{
    public class WorkerItemMainResource : WorkerItemResource
    {
        public decimal anPlan { get; set; }
    }
}
