namespace Model.Wine
{
    /// <summary>
    /// Represents the table TaWarehouse in pantheon. Used in applo mobile app - work task for wine "Bottling" when use the button for bottle in form, right click "Edit" for adding bottle and in button for wine.
    /// </summary>
    public class WineWarehouse
    {
        /// <summary>
        /// Warehouse code.
        /// </summary>
        public string acSubject { get; set; }

        /// <summary>
        /// Warehouse name.
        /// </summary>
        public string acName2 { get; set; }
    }
}
