namespace Model
{
    /// <summary>
    /// Represents the table TfaFertilizationPlanItem in pantheon. Used in reports
    /// </summary>
    public class FertilizationPlanItem
    {
        /// <summary>
        /// Cadastral municipality.
        /// </summary>
        public string acCA { get; set; }

        /// <summary>
        /// Plan number.
        /// </summary>
        public int anPlanNo { get; set; }

        /// <summary>
        /// Cycle Identification.
        /// </summary>
        public string acCycleID { get; set; }

        /// <summary>
        /// Fertilizer/Manure/Compost Item Code.
        /// </summary>
        public string acFertilizer { get; set; }

        /// <summary>
        /// Date of Application.
        /// </summary>
        public string adDateUse { get; set; }

        /// <summary>
        /// Item Quantity.
        /// </summary>
        public double anQtyFertilizer { get; set; }

        /// <summary>
        /// Unit of Measure.
        /// </summary>
        public string acUMFertilizer { get; set; }

        /// <summary>
        /// Parcel No.
        /// </summary>
        public string anSecNo { get; set; }

        /// <summary>
        /// Parcel No. as the plan query selects it.
        /// </summary>
        public string anSeqNo { set { anSecNo = value; } }
    }
}
