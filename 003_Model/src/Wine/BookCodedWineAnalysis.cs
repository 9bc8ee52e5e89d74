using Model.General;
using System;
using System.Collections.Generic;

namespace Model.Wine
{
    /// <summary>
    /// Represents the result of the PrWocAnalysis_GetCodedTags (when method = "wocT").
    /// Used for add and edit analysis in applo mobile app. 
    /// </summary>
    public class BookCodedWineAnalysis
    {
        /// <summary>
        /// Wine quality.
        /// </summary>
        public IEnumerable<GenericNameAndCode> WineQuality { get; set; }

        /// <summary>
        /// Analysis Type.
        /// </summary>
        public IEnumerable<GenericNameAndCode> AnalysisType { get; set; }

        /// <summary>
        /// Analysis kind.
        /// </summary>
        public IEnumerable<GenericNameAndCode> AnalysisKind { get; set; }

        /// <summary>
        /// Workers.
        /// </summary>
        public IEnumerable<Worker> Workers { get; set; }
    }
}
