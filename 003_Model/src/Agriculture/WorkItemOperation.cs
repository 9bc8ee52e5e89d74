namespace Model.Agriculture
{
    /// <summary>
    /// Operation code and name used to pick an activity.
    /// </summary>
    public class WorkItemOperation
    {
        /// <summary>
        /// Operation number
        /// </summary>
        public string acIdent { get; set; }//NP.039

        /// <summary>
        /// Name
        /// </summary>
        public string acName { get; set; }
    }
}
