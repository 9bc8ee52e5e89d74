/*
 * Holds one oil analysis record as plain settable properties. These are the identifying text,
 * date, kind, type and number, then many double measurements, an overall score and quality, and
 * worker and item lists with their counts.
 */
namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocAnalysis in pantheon. Used in applo mobile app "Analysis" item - filter "Oil". Parameter filter is filterType. 
    /// </summary>
    public class OilAnalysis
    {
        public string acAnalysis { get; set; }
        /// <summary>
        /// Kept as a string, unlike WineAnalysis.adDate, which is a nullable DateTime, so no date
        /// parsing or format check happens here.
        /// </summary>
        public string adDate { get; set; }
        public string acAnalysisKind { get; set; }
        public string acAnalysisType { get; set; }
        public int anNo { get; set; }
        public string acNote { get; set; }
        /// <summary>
        /// The measurements are non-nullable doubles, so an absent value reads as 0 and cannot be
        /// told apart from a measured zero.
        /// </summary>
        public double anFreeMassAcids { get; set; }
        public double anDeltaK { get; set; }
        public double anWaxes { get; set; }
        public double anStigmastediene { get; set; }
        public double anK232 { get; set; }
        public double anK270 { get; set; }
        public double anPeroxide { get; set; }
        public double anSensorAnalysisMm { get; set; }
        public double anSensorAnalysisMv { get; set; }
        public double anHPLCecn42Diff { get; set; }
        public double an2GlicerilMonoPalmitat { get; set; }
        public double anCholesterol { get; set; }
        public double anBrassicasterol { get; set; }
        public double anCampesterol { get; set; }
        public double anStigmasterol { get; set; }
        public double anBetaSitosterol { get; set; }
        public double anDelta7Stigmasterol { get; set; }
        public double anSterolTotal { get; set; }
        public double anEritrodiolAndUvaol { get; set; }
        public double anMystericAcid { get; set; }
        public double anLinolenicAcid { get; set; }
        public double anArachidonicAcid { get; set; }
        public double anGadeolicAcid { get; set; }
        public double anBehenicAcid { get; set; }
        public double anLignocericAcid { get; set; }
        public double anTransoleicIsomersSum { get; set; }
        public double anTranslinoleicTranslinolenicSum { get; set; }
        public double anAnalysisScore { get; set; }
        public string acOilQuality { get; set; }
        /// <summary>
        /// Each list is a single string with a separate int count, and nothing here keeps the
        /// counts in step with the lists.
        /// </summary>
        public string acWorkersList { get; set; }
        public int anWorkersCount { get; set; }
        public string acItemsList { get; set; }
        public int anItemsCount { get; set; }
    }
}
