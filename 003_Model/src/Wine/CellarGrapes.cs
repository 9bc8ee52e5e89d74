using System.Linq;

namespace Model.Wine
{
    /// <summary>
    /// Represents the result of the TaItem_GetForWocGrapes. Used in applo mobile app - grapes pressing.
    /// </summary>
    public class CellarGrapes
    {
        /// <summary>
        /// Item code.
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Item name.
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Item stock quality lear
        /// </summary>
        public double anStock { get; set; }

        /// <summary>
        /// Item unit of measure.
        /// </summary>
        public string acUM { get; set; }

        /// <summary>
        /// Item warehouse.
        /// </summary>
        public string acWarehouse { get; set; }

        /// <summary>
        /// Is item available or is out of stock. That represents the column acStockInMinus from XaStockView table. 
        /// </summary>
        public string acStockInMinus { get; set; }
    }
}
