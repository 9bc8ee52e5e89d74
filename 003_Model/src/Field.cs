namespace Model
{
    /// <summary>
    /// Represents the table TfaField in pantheon. Used in reports
    /// </summary>
    public class Field : BaseOfflineObject
    {
        /// <summary>
        /// Field code.
        /// </summary>
        public string acField { get; set; }

        /// <summary>
        /// Field name.
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Country Code.
        /// </summary>
        public string acCountry { get; set; }

        /// <summary>
        /// Active from PARF.
        /// </summary>
        public string acActive { get; set; }

        /// <summary>
        /// Munisipality Code.
        /// </summary>
        public string acMunicipCode { get; set; }
    }
}
