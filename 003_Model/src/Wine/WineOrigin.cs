namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocOrigin in pantheon. Used in applo mobile app - work task for wine "Add and Edit" when is type Bottling. 
    /// </summary>
    public class WineOrigin : BaseOfflineObject
    {
        /// <summary>
        /// Origin name.
        /// </summary>
        public string acName { get; set; }
        /// <summary>
        /// Origin code.
        /// </summary>
        public string acCode { get; set; }
        /// <summary>
        /// Origin type.
        /// </summary>
        public string acOriginType { get; set; }
    }
}
