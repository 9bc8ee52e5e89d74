/*
 * Bundles the lookup lists that agricultural work entries draw on, as settable sequences of
 * operations, tasks, workers, tools, treatment types, forecast protections and warehouses.
 */
using Model.BookCodedModel;
using Model.General;
using Model.Wine;
using System.Collections.Generic;

namespace Model.Agriculture
{
    public class BookCodeAgro
    {
        /// <summary>
        /// Each list is an auto-property with no initializer, so it stays null until assigned.
        /// </summary>
        public IEnumerable<WorkItemOperation> SetOfItemAgroActivities { get; set; }
        public IEnumerable<WorkItemTask> SetOfAgroActivities { get; set; }
        public IEnumerable<Worker> WorkersList { get; set; }
        public IEnumerable<Tools> ToolList { get; set; }
        public IEnumerable<PermanentType> AgroTrmtType { get; set; }
        public IEnumerable<AgricultureProtectOnForecast> ProtectOnForecast { get; set; }
        public IEnumerable<WineWarehouse> WareHouse { get; set; }
    }
}
