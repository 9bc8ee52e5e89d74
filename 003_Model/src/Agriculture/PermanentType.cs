namespace Model.Agriculture
{
    /// <summary>
    /// Code and name pair for an agricultural treatment type.
    /// </summary>
    public class PermanentType
    {
        /// <summary>
        /// Code
        /// </summary>
        public string acCode { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string acName { get; set; }
    }
}
