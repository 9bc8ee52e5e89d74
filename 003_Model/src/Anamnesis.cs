namespace Model
{
    /// <summary>
    /// Represents the table Anamnesis in pantheon. Used in reports
    /// </summary>
    public class Anamnesis : BaseOfflineObject
    {
        /// <summary>
        /// Anamnesis code.
        /// </summary>
        public int anID { get; set; }
        /// <summary>
        /// Anamnesis name.
        /// </summary>
        public string acName { get; set; }
        /// <summary>
        /// Anamnesis note.
        /// </summary>
        public string acNote { get; set; }
    }
}
