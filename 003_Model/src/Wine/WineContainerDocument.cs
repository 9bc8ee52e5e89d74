using System;

namespace Model.Wine
{
    /// <summary>
    /// Represents the table WaDocument in pantheon for wine. Used in applo mobile app -  work task for wine "Add and Edit". 
    /// </summary>
    public class WineContainerDocument
    {
        /// <summary>
        /// The part of the main key in pantheon.
        /// </summary>
        public string acKey { get; set; }

        /// <summary>
        /// Document type. It is always ST.
        /// </summary>
        public string acDocType { get; set; }

        /// <summary>
        /// Document date.
        /// </summary>
        public DateTime? adDate { get; set; }

        /// <summary>
        /// Document start date.
        /// </summary>
        public DateTime? adDateStart { get; set; }

        /// <summary>
        /// Document end date.
        /// </summary>
        public DateTime? adDateEnd { get; set; }

        /// <summary>
        /// Barell code that will be issued.
        /// </summary>
        public string acReceiver { get; set; }

        /// <summary>
        /// Barell code that will be used for the current work order task.
        /// </summary>
        public string acWineContainerSubjectName { get; set; }

        /// <summary>
        /// Document issuer. It is always store.
        /// </summary>
        public string acIssuer { get; set; }

        /// <summary>
        /// Represents the item code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Document vintage.
        /// </summary>
        public int anVintage { get; set; }

        /// <summary>
        /// The container stock count.
        /// </summary>
        public double anQty { get; set; }

        /// <summary>
        /// The container stock count.
        /// </summary>
        public double anStock { get; set; }

        /// <summary>
        /// Container capacity.
        /// </summary>
        public int anWarehouseCapacity { get; set; }

        /// <summary>
        /// Item unit of measure.
        /// </summary>
        public string acUM { get; set; }

        /// <summary>
        /// Cellar code.
        /// </summary>
        public string acWineCellarSubjet { get; set; }

        /// <summary>
        /// Cellar code as the documents query selects it.
        /// </summary>
        public string acWineCellarSubject { set { acWineCellarSubjet = value; } }

        /// <summary>
        /// Container counter no.
        /// </summary>
        public int anNo { get; set; }

        /// <summary>
        /// Wine color.
        /// </summary>
        public int anWineColor { get; set; }

        /// <summary>
        /// Wine type.
        /// </summary>
        public string acWineType { get; set; }

        /// <summary>
        /// Container type.
        /// </summary>
        public string acWineContainerType { get; set; }

        /// <summary>
        /// Container group count.
        /// </summary>
        public int anGroupCount { get; set; }

        /// <summary>
        /// Container serial number.
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Service code.
        /// </summary>
        public string acServiceIdent { get; set; }
    }
}
