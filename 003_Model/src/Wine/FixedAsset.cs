using System.Linq;

namespace Model.Wine
{
    /// <summary>
    /// Represents the table FixedAsset in pantheon. Used in applo mobile app - button right click when use some item in cellar task or right click "Edit" for adding item from pressing wine list.
    /// </summary>
    public class FixedAsset : BaseOfflineObject
    {
        /// <summary>
        /// Tool code.
        /// </summary>
        public string acToolID { get; set; }
        
        /// <summary>
        /// Tool name.
        /// </summary>
        public string acToolName { get; set; }

        /// <summary>
        /// Tool inventory id.
        /// </summary>
        public string acInventNum { get; set; }
    }
}
