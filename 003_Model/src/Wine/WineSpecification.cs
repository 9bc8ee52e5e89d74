using System.Linq;

namespace Model.Wine
{
    /// <summary>
    /// Represents the result from WocWorkOrderItem_GetItemsByWocIdent procedure. Used in applo mobile app -  work task for wine "Add".
    /// </summary>
    public class WineSpecification
    {
        /// <summary>
        /// Selected wine type.
        /// </summary>
        public int anSelected { get; set; }
        /// <summary>
        /// Work wine group.
        /// </summary>
        public int anWineBottle { get; set; }
        /// <summary>
        /// Container counter no.
        /// </summary>
        public int anNo { get; set; }
        /// <summary>
        /// Warehouse stock quantity.
        /// </summary>
        public int anQty { get; set; }
        /// <summary>
        /// Warehouse stock quantity.
        /// </summary>
        public int anStock { get; set; }
        /// <summary>
        /// Item code.
        /// </summary>
        public string acIdentChild { get; set; }
        /// <summary>
        /// Item name.
        /// </summary>
        public string acName { get; set; }
        /// <summary>
        /// Item unit of measuree.
        /// </summary>
        public string acUM { get; set; }
        /// <summary>
        /// Item type.
        /// </summary>
        public string acType { get; set; }
        /// <summary>
        /// Warehouse code.
        /// </summary>
        public string acIssuerWarehouse { get; set; }
        /// <summary>
        /// Used quantity.
        /// </summary>
        public int quantity { get; set; }
    }
}
