using System;

namespace Model.Agriculture
{
    /// <summary>
    /// Crop area inside a field, valid between adValidFrom and adValidTo; a null bound leaves that
    /// side open.
    /// </summary>
    public class CropArea : BaseOfflineObject
    {
        /// <summary>
        /// Field
        /// </summary>
        public string acField { get; set; }

        /// <summary>
        /// CA
        /// </summary>
        public string acCA { get; set; }

        /// <summary>
        /// Area
        /// </summary>
        public double? anArea { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Field Id
        /// </summary>
        public int anQIdField { get; set; }
        /// <summary>
        /// Nullable validity bounds, so a missing date is not mistaken for a real one.
        /// </summary>
        public DateTime? adValidFrom { get; set; }
        public DateTime? adValidTo { get; set; }
        /// <summary>
        /// Outline geometry held as text.
        /// </summary>
        public string acGeometry { get; set; }
    }
}
