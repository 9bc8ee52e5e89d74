/*
 * Names the secondary resource kind and adds nothing to WorkerItemResource.
 */
namespace Model.Manifacturing
{
    public class WorkItemSecResource : WorkerItemResource
    {

    }
}
