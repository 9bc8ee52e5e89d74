using System.Linq;

namespace Model.Wine
{
    /// <summary>
    /// Represents the result of the TaItem_GetForWocP procedure. Used in applo mobile app - button right click when use some item in cellar task or right click "Edit" for adding item from pressing wine list.
    /// </summary>
    public class CellarByproductItem
    {
        /// <summary>
        /// Item code. 
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Item name
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Item classification. Then use that for categorisation in UI. 
        /// </summary>
        public string acClassif { get; set; }

        /// <summary>
        /// Item schema. 
        /// </summary>
        public string acSetOfItem { get; set; }

        /// <summary>
        /// Item unit of measure.
        /// </summary>
        public string acUM { get; set; }
    }
}
