namespace Model.Agriculture
{
    /// <summary>
    /// Work item extended with the work order number and the sum of worker hours.
    /// </summary>
    public class WorkItemData : WorkItem
    {
        public int anWONo { get; set; }//NP.041
        /// <summary>
        /// Total of the hours carried in acWorkersHrsList.
        /// </summary>
        public double anWorkersHrsSum { get; set; }//NP.044
        /// <summary>
        /// The name vFA_AgroWOItems gives acWorkersHrsList.
        /// </summary>
        public string acWorkersListHrs { set { acWorkersHrsList = value; } }
    }
}
