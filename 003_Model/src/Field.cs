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

        /// <summary>
        /// Geometry as well-known text.
        /// </summary>
        public string acGeometry { get; set; }

        public decimal? anLatitude { get; set; }
        public decimal? anLongitude { get; set; }

        /// <summary>
        /// Name of the field's subject.
        /// </summary>
        public string acName2 { get; set; }
    }
}
