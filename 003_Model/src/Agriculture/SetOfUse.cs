using System;

namespace Model.Agriculture
{
    /// <summary>
    /// Type of land use; perennial and active flags are held as strings, not bools.
    /// </summary>
    public class SetOfUse : BaseOfflineObject
    {
        /// <summary>
        /// SetOfUse
        /// </summary>
        public string acSetOfUse { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string acName { get; set; }

        /// <summary>
        /// Perennial
        /// </summary>
        public string acIsPermCrop { get; set; }

        /// <summary>
        /// Type
        /// </summary>
        public int? anType { get; set; }

        /// <summary>
        /// Active
        /// </summary>
        public string acActive { get; set; }
    }
}
