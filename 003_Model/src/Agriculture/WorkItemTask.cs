using System;

namespace Model.Agriculture
{
    /// <summary>
    /// Activity type code and name.
    /// </summary>
    public class WorkItemTask
    {
        /// <summary>
        /// Type
        /// </summary>
        public string acType { get; set; }//NP.085

        /// <summary>
        /// Name
        /// </summary>
        public string acName { get; set; }
    }
}
