using System.Collections.Generic;

namespace Model.Wine
{
    /// <summary>
    /// Represents all of the data that is sent to applo to have all needed in 1 api call.  Used in applo mobile app - work task for wine "Add".
    /// </summary>
    public class WineAddTaskModel
    {
        /// <summary>
        /// Represents the table WocWorkOrder in pantheon.
        /// </summary>
        public WineWorkOrder wineWorkOrder { get; set; }
        /// <summary>
        /// Represents the table WocWorkOrderItem in pantheon.
        /// </summary>
        public WineWorkOrderItem wineWorkOrderItems { get; set; }
        /// <summary>
        /// Represents the table WocUsedContainerMaterial in pantheon.
        /// </summary>
        public IEnumerable<UsedContainerMaterial> arrayListUsedContainerMaterial { get; set; }
    }
}
