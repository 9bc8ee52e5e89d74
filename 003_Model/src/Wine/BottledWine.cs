namespace Model.Wine
{
    /// <summary>
    /// Represents class for serialization WocAddingBottledWine table. Used in applo mobile app - work task for wine "Bottling" on buttons "Add", "Edit" when is type Bottling.
    /// </summary>
    public class BottledWine : BaseOfflineObject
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
        /// Represents the module to which the item belongs.
        /// </summary>
        public string acModule { get; set; }
    }
}
