using System;
using System.Collections.Generic;

namespace Model.Agriculture
{
    /// <summary>
    /// One agricultural work entry on a production cycle: task, workers, tools, issued materials
    /// and received product.
    /// </summary>
    public class WorkItem
    {
        /// <summary>
        /// Insert marker held as a string, as in FatteningGroup.
        /// </summary>
        public string IsInsert { get; set; }
        /// <summary>
        /// Action completion for work process
        /// </summary>
        public string acIsSuccess { get; set; }//NP.035

        /// <summary>
        /// Flag for reopening a PC
        /// </summary>
        public string acReopenCycle { get; set; }//NP.036

        /// <summary>
        /// Production cycle No
        /// </summary>
        public string acWOKey { get; set; }//NP.046

        /// <summary>
        /// Number of the agricultural activity
        /// </summary>
        public string anNoOperation { get; set; }//NP.037

        /// <summary>
        /// Cost object
        /// </summary>
        public string acCostDrv { get; set; }//NP.050

        /// <summary>
        /// Agricultural activity
        /// </summary>
        public string acTask { get; set; }//NP.038

        /// <summary>
        /// Operation number
        /// </summary>
        public string acOperation { get; set; }//NP.039

        /// <summary>
        /// Date of the activity
        /// </summary>
        public DateTime? adDate { get; set; }//NP.054

        /// <summary>
        /// Total man hours of operation on the object
        /// </summary>
        public decimal? anWorkHoursAvg { get; set; }//NP.241

        /// <summary>
        /// Note
        /// </summary>
        public string acNote { get; set; }//NP.056

        /// <summary>
        /// Type of agricultural treatments
        /// </summary>
        public string acType { get; set; }//NP.089

        /// <summary>
        /// Type of protection (not used in the programs)
        /// </summary>
        public string anProtectionType { get; set; }//NP.090

        /// <summary>
        /// Stage of occurrence of the agent
        /// </summary>
        public string acDevelopStage { get; set; }//NP.096

        /// <summary>
        /// Protection type
        /// </summary>
        public string acDiseaseType { get; set; }//NP.242

        /// <summary>
        /// Disease/Pest
        /// </summary>
        public string acProtectOnForecast { get; set; }//NP.093

        /// <summary>
        /// Pac list
        /// </summary>
        public string acCAList { get; set; }//NP.095

        /// <summary>
        /// Number of PAK
        /// </summary>
        public int? anCAsCount { get; set; }//NP.091

        /// <summary>
        /// List of workers
        /// </summary>
        public string acWorkersList { get; set; }

        /// <summary>
        /// List of work hours
        /// </summary>
        public string acWorkersHrsList { get; set; }//NP.044

        /// <summary>
        /// Number of workers
        /// </summary>
        public int? anWorkersCount { get; set; }//NP.092

        /// <summary>
        /// List of tools
        /// </summary>
        public string acToolsList { get; set; }//NP.087

        /// <summary>
        /// Number of tools
        /// </summary>
        public int? anToolsCount { get; set; }//NP.204


        /// <summary>
        /// List of issued materials
        /// </summary>
        public string acIssuedMaterialsList { get; set; }//NP.202

        /// <summary>
        /// Number of materials
        /// </summary>
        public int? anIssuedMaterialsCount { get; set; }//NP.205

        /// <summary>
        /// Received product
        /// </summary>
        public string acMaterialReceived { get; set; }//NP.040

        /// <summary>
        /// Quantity for the received product
        /// </summary>
        public decimal? anQtyMaterialReceived { get; set; }//NP.060

        /// <summary>
        /// UM
        /// </summary>
        public string acUMMaterialReceived { get; set; }//NP.061

        /// <summary>
        /// FADN code
        /// </summary>
        public string acMatReceivedFadnCode { get; set; }//NP.045

        /// <summary>
        /// Recipient warehouse
        /// </summary>
        public string acReceiverWarehouse { get; set; }//NP.033
    }
}
