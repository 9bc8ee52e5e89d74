namespace Model.Wine
{
    /// <summary>
    /// Represents class for serialization WocBottledType table. Used in applo mobile app - work task for wine "Bottling" on buttons "Add", "Edit" when is type Bottling.
    /// </summary>
    public class BottledType : BaseOfflineObject
    {
        /// <summary>
        /// Item code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Item name.
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Item unit of measure.
        /// </summary>
        public string acUM { get; set; }

        /// <summary>
        /// Capacity.
        /// </summary>
        public double anCapacity { get; set; }

        /// <summary>
        /// Capacity item unit of measure.
        /// </summary>
        public string acCapacityUM { get; set; }

        /// <summary>
        /// Item warehouse.
        /// </summary>
        public string acWarehouse { get; set; }

        /// <summary>
        /// Item warehouse stock quantity.
        /// </summary>
        public double anStock { get; set; }
    }
}
