/*
 * Holds one wine analysis record as plain settable properties. These are the identifying fields, a
 * nullable date, measurements of density, alcohol, extract, sugar, acidity, sulphur and ash, two
 * text results, a score and quality, and worker and item lists with their counts.
 */
using System;
namespace Model.Wine
{
    /// <summary>
    /// Represents the table WocAnalysis in pantheon. Used in applo mobile app "Analysis" item - filter "Wine". Parameter filter is filterType. 
    /// </summary>
    public class WineAnalysis
    {
        public string acAnalysis { get; set; }
        /// <summary>
        /// Nullable, so a record without a date keeps null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? adDate { get; set; }
        public string acAnalysisKind { get; set; }
        public string acAnalysisType { get; set; }
        public int anNo { get; set; }
        public string acNote { get; set; }
        /// <summary>
        /// These measurements are non-nullable doubles, so an absent measurement reads as 0.
        /// </summary>
        public double anDensity { get; set; }
        public double anActualAlcohol { get; set; }
        public double anActualAlcoholPrc { get; set; }
        public double anTotalAlcohol { get; set; }
        public double anTotalAlcoholPrc { get; set; }
        public double anTotalExtract { get; set; }
        public double anReducSugar { get; set; }
        public double anExtractWithoutSugar { get; set; }
        public double anTotalAcidity { get; set; }
        public double anVapourAcidity { get; set; }
        public double anFixedAcidity { get; set; }
        public double anPhLevel { get; set; }
        public double anFreeSulphAcid { get; set; }
        public double anTotalSulphAcid { get; set; }
        public double anAsh { get; set; }
        /// <summary>
        /// Text fields, unlike the numeric measurements around them.
        /// </summary>
        public string acMaldivin { get; set; }
        public string acForeignColor { get; set; }
        public double anAnalysisScore { get; set; }
        public string acWineQuality { get; set; }
        public string acWorkersList { get; set; }
        public int anWorkersCount { get; set; }
        public string acItemsList { get; set; }
        /// <summary>
        /// Held apart from acItemsList, and nothing here keeps the two in step.
        /// </summary>
        public int anItemsCount { get; set; }
    }
}
