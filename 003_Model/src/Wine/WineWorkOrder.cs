namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocWorkOrder in pantheon for wine and spirits. Used in applo mobile app - work task for wine "Add and Edit" and for spirits "Add, Edit and Right Click Edit". 
    /// </summary>
    public class WineWorkOrder
    {
        /// <summary>
        /// Module 1 = Wine and 2 = Spirits.
        /// </summary>
        public string acModule { get; set; }
        /// <summary>
        /// Item code.
        /// </summary>
        public string acWineIdent { get; set; }
        /// <summary>
        /// Container counter no.
        /// </summary>
        public string acSerialNo { get; set; }
        /// <summary>
        /// Wine type.
        /// </summary>
        public string acWineType { get; set; }
        /// <summary>
        /// Wine color.
        /// </summary>
        public int anWineColor { get; set; }
        /// <summary>
        /// Ecological status.
        /// </summary>
        public string acEcoStatus { get; set; }
        /// <summary>
        /// Wine quantity.
        /// </summary>
        public int anWineQty { get; set; }
        /// <summary>
        /// The quantity of waste.
        /// </summary>
        public int anWasteQty { get; set; }
        /// <summary>
        /// Unit of measure for item.
        /// </summary>
        public string acWineIdentUM { get; set; }
        /// <summary>
        /// The part of the main key in pantheon.
        /// </summary>
        public string acIdent { get; set; }
        /// <summary>
        /// Work Order quantity.
        /// </summary>
        public int anQty { get; set; }
        /// <summary>
        /// Work Order quantity of waste.
        /// </summary>
        public int anQtyKalo { get; set; }
        /// <summary>
        /// Work Order status.
        /// </summary>
        public string acWOStatus { get; set; }
        /// <summary>
        /// Date of creation.
        /// </summary>
        public string adDate { get; set; }
        /// <summary>
        /// Planned work start date.
        /// </summary>
        public string adDateStartPlan { get; set; }
        /// <summary>
        /// Planned work end date.
        /// </summary>
        public string adDateEndPlan { get; set; }
        /// <summary>
        /// Real end date.
        /// </summary>
        public string adDateEnd { get; set; }
        /// <summary>
        /// Note field.
        /// </summary>
        public string acNote { get; set; }
        /// <summary>
        /// Origin Code.
        /// </summary>
        public string acWineOriginCode { get; set; }
        /// <summary>
        /// Sugar level.
        /// </summary>
        public int anSugarLevel { get; set; }
        /// <summary>
        /// Sugar level unit of measure.
        /// </summary>
        public string acSugarLevelUM { get; set; }
        /// <summary>
        /// Acid level.
        /// </summary>
        public int anAcidLevel { get; set; }
        /// <summary>
        /// PH level.
        /// </summary>
        public int anPHLevel { get; set; }
        /// <summary>
        /// Initial sulph.
        /// </summary>
        public string acInitialSulph { get; set; }
        /// <summary>
        /// Second note.
        /// </summary>
        public string acNote2 { get; set; }        
        /// <summary>
        /// Start temperature.
        /// </summary>
        public string adTempStart { get; set; }
        /// <summary>
        /// End temperature.
        /// </summary>
        public string adTempEnd { get; set; }
        /// <summary>
        /// Actual start temperature.
        /// </summary>
        public int anTempStart { get; set; }
        /// <summary>
        /// Actual end temperature.
        /// </summary>
        public int anTempEnd { get; set; }
    }
}
