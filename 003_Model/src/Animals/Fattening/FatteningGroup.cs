using System;
using System.Linq;

namespace Model.Animals.Fattening
{
    /// <summary>
    /// Fattening group with its arrival details, current head count and weights.
    /// </summary>
    public class FatteningGroup
    {
        /// <summary>
        /// Insert marker held as a string, not a bool.
        /// </summary>
        public string IsInsert { get; set; }
        ///<summary>
        /// Animal type
        /// </summary> 
        public string acSetOfAnimalType { get; set; }

        /// <summary>
        /// Stall
        /// </summary>
        public string acWarehouse { get; set; }

        /// <summary>
        /// Breed
        /// </summary>
        public string acBreed { get; set; }

        /// <summary>
        /// Group
        /// </summary>
        public string acGMID { get; set; }

        /// <summary>
        /// Group to
        /// </summary>
        public string acMovedToGMID { get; set; }

        /// <summary>
        /// Date
        /// </summary>
        public string adDocumentDate { get; set; }

        /// <summary>
        /// Serial No
        /// </summary>
        public string acSerialNo { get; set; }

        /// <summary>
        /// Herd code
        /// </summary>
        public string acHerdCode { get; set; }

        /// <summary>
        /// Herd name
        /// </summary>
        public string acHerdName { get; set; }

        /// <summary>
        /// Medicine(Event medicine for growth hormone implementation)
        /// </summary>
        public string acMedicine { get; set; }

        /// <summary>
        /// Quantity by invoice
        /// </summary>
        public double anQty { get; set; }

        /// <summary>
        /// NEW/MOV/EST
        /// </summary>
        public string acTypeArrival { get; set; }

        /// <summary>
        /// Group name of the animals who is transferred from
        /// </summary>
        public string acGmidArrival { get; set; }

        /// <summary>
        /// Document num
        /// </summary>
        public string acDocumentNo { get; set; }

        /// <summary>
        /// Real time event selector
        /// </summary>
        public string acEventType { get; set; }

        /// <summary>
        /// Real time event name
        /// </summary>
        public string acEventName { get; set; }
        /// <summary>
        /// Contractor who transfers
        /// </summary>
        public string acHerdCodeMoveFrom { get; set; }

        /// <summary>
        /// Object
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Number of animals at arrival
        /// </summary>
        public int anNoOfAnimalsArrival { get; set; }

        /// <summary>
        /// Current number
        /// </summary>
        public int anNoOfAnimalsCurrent { get; set; }

        /// <summary>
        /// Date of arrival
        /// </summary>
        public string adDateOfArrival { get; set; }

        /// <summary>
        /// Document At arrival
        /// </summary>
        public string acDocumentNo2 { get; set; }
        /// <summary>
        /// Weights are decimals, while the invoice quantity anQty is a double.
        /// </summary>
        public decimal anWeightCurrent { get; set; }
        public decimal anWeightCurrentAverage { get; set; }
        public decimal anWeightArrival { get; set; }
        public decimal anWeightArrivalAverage { get; set; }
        public string acAnimalsList { get; set; }
        public string acContractNo { get; set; }
        public string acAccompanyingID { get; set; }
        /// <summary>
        /// Nullable, so an unknown age stays distinct from zero weeks.
        /// </summary>
        public int? ageWeeks { get; set; }
    }
}
