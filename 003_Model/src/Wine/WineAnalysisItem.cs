namespace Model.Wine
{
    /// <summary>
    /// Represents the result of the WocAnalysis_GetData/WocAnalysis_GetFromBarell and rest api mobile app when filterType is wine. Used in applo mobile app - Analysis item -  filter - "Wine".
    /// </summary>
    public class WineAnalysisItem
    {
        /// <summary>
        /// Container type.
        /// </summary>
        public string acContainerType { get; set; }
        /// <summary>
        /// Cellar code.
        /// </summary>
        public string acWineCellarSubject { get; set; }
        /// <summary>
        /// Container code.
        /// </summary>
        public string acWineContainerSubject { get; set; }
        /// <summary>
        /// Container counter No.
        /// </summary>
        public int anNo { get; set; }
        /// <summary>
        /// Wine vintage.
        /// </summary>
        public int anVintage { get; set; }
        /// <summary>
        /// Wine code.
        /// </summary>
        public string acIdent { get; set; }
        /// <summary>
        /// Wine name.
        /// </summary>
        public string acName { get; set; }
        /// <summary>
        /// Container serial number.
        /// </summary>
        public string acSerialNo { get; set; }
        /// <summary>
        /// Wine type.
        /// </summary>
        public string anWineType { get; set; }
        /// <summary>
        /// Wine origin code.
        /// </summary>
        public string acOriginCode { get; set; }
    }
}
