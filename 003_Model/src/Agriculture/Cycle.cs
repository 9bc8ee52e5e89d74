using System;

namespace Model.Agriculture
{
    /// <summary>
    /// Production cycle for a cost object, with its planned dates, planned quantity and status.
    /// </summary>
    public class Cycle
    {
        /// <summary>
        /// Production cycle No
        /// </summary>
        public string acWOKey { get; set; }//NP.046

        /// <summary>
        /// Perennial
        /// </summary>
        public string acIsPermCrop { get; set; }//NP.047

        /// <summary>
        /// Plan start date
        /// </summary>
        public DateTime? adDateStartPlan { get; set; }//NP.048

        /// <summary>
        /// Plan end date
        /// </summary>
        public DateTime? adDateEndPlan { get; set; }//NP.049

        /// <summary>
        /// Cost object
        /// </summary>
        public string acCostDrv { get; set; }//NP.050

        /// <summary>
        /// Object of planting
        /// </summary>
        public string acIdent { get; set; }//NP.051

        /// <summary>
        /// Planned quantity
        /// </summary>
        public double anPlanQty { get; set; }//NP.052

        /// <summary>
        /// UM
        /// </summary>
        public string acUM { get; set; }//NP.053

        /// <summary>
        /// Start date for agriculture
        /// </summary>
        public DateTime? adDate { get; set; }//NP.054

        /// <summary>
        /// Note
        /// </summary>
        public string acNote { get; set; }//NP.056

        /// <summary>
        /// Production cycle status number
        /// </summary>
        public string acCycleStatus { get; set; }

        /// <summary>
        /// Название на обекта
        /// </summary>
        public string acCostDrvName { get; set; }

        /// <summary>
        /// Статус за екологично производство
        /// </summary>
        public string acEcoStatus { get; set; }
    }
}
