using System;

namespace Model.Wine
{
    /// <summary>
    /// Represents the result of the WocProcessed_GetData procedure. Used in applo mobile app - work task "Processed". 
    /// </summary>
    public class WineProcessed
    {
        /// <summary>
        /// Warehouse code.
        /// </summary>
        public string acWarehouse { get; set; }

        /// <summary>
        /// Cellar code.
        /// </summary>
        public string acWineContainerSubject { get; set; }

        /// <summary>
        /// Container counter no.
        /// </summary>
        public int anNo { get; set; }

        /// <summary>
        /// Container capacity.
        /// </summary>
        public int anWarehouseCapacity { get; set; }

        /// <summary>
        /// Container stock.
        /// </summary>
        public int anStock { get; set; }

        /// <summary>
        /// Container unit of measure.
        /// </summary>
        public string acUM { get; set; }

        /// <summary>
        /// Wine type.
        /// </summary>
        public string acWineType { get; set; }

        /// <summary>
        /// Wine color.
        /// </summary>
        public int anWineColor { get; set; }

        /// <summary>
        /// Type.
        /// </summary>
        public string acWineContainerType { get; set; }

        /// <summary>
        /// Container serial number.
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Document.
        /// </summary>
        public string acDocument { get; set; }

        /// <summary>
        /// Item code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Item name.
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Wine origin code.
        /// </summary>
        public string acOriginCode { get; set; }
    }
}
