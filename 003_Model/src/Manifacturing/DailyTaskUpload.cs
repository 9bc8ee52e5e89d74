/*
 * Extends DailyTask with a task's material, CA, main-resource and secondary-resource lists, plus a
 * shift number.
 */
using System.Collections.Generic;

namespace Model.Manifacturing
{
    public class DailyTaskUpload : DailyTask
    {
        /// <summary>
        /// These four are public fields, not properties, so tools that look only at properties skip
        /// them.
        /// </summary>
        public IEnumerable<WorkerItemMaterial> materialList;
        public IEnumerable<WorkerItemCA> workerItemCAs;
        public IEnumerable<WorkerItemMainResource> mainResourceList;
        public IEnumerable<WorkItemSecResource> secResourceList;

        public int anSihft { set; get; }
    }
}
