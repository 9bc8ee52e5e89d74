/*
 * Health event record for one animal, with start and end dates and the ends of the meat and milk
 * withdrawal periods all held as DateTime? values.
 */
using System;

namespace Model.Animals
{
    public class LivestockHealth : BaseOfflineObject
    {
        public int anNo { get; set; }
        public float anPrice { get; set; }
        /// <summary>
        /// The price notice is text here, while Temp_LiveStockHealth holds it as decimal?.
        /// </summary>
        public string anPriceNotice { get; set; }
        public DateTime? adDate { get; set; }
        public DateTime? adDateEnd { get; set; }
        public DateTime? adEndWithdrawalMeat { get; set; }
        public DateTime? adEndWithdrawalMilk { get; set; }
        public string acTypeName { get; set; }
        public string acVetNameAndService { get; set; }
        public string acDiagnosis { get; set; }
        public int? anGroupInputID { get; set; }
        public string acAnimal { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acVetService { get; set; }
    }
}
