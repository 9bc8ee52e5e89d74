using System;

namespace Model.Wine
{
    /// <summary>
    /// Represents the table Woccellar in pantheon. Used in applo mobile app - cellar tasks.
    /// </summary>
    public class Cellar
    {
        /// <summary>
        /// Main pantheon key.
        /// </summary>
        public int anQId { get; set; }

        /// <summary>
        /// Cellar code.
        /// </summary>
        public string acWineCellarSubject { get; set; }

        /// <summary>
        /// Cellar name.
        /// </summary>
        public string acWineCellarSubjectName { get; set; }

        /// <summary>
        /// Container code.
        /// </summary>
        public string acWineContainerSubject { get; set; }

        /// <summary>
        /// Container type.
        /// </summary>
        public string acWineContainerType { get; set; }

        /// <summary>
        /// Wine Item Code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Container serial number.
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Wine Module.
        /// </summary>
        public string acModule { get; set; }

        /// <summary>
        /// Container Counter No.
        /// </summary>
        public int anNo { get; set; }

        /// <summary>
        /// Wine Vintage.
        /// </summary>
        public int anVintage { get; set; }

        /// <summary>
        /// Wine Type.
        /// </summary>
        public string acWineType { get; set; }

        /// <summary>
        /// Wine Origin Code.
        /// </summary>
        public string acOriginCode { get; set; }

        /// <summary>
        /// Wine Color.
        /// </summary>
        public int anWineColor { get; set; }
    }
}
