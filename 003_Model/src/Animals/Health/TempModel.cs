/*
 * Carries a health event as it is entered. LivestockHealthModel joins one Temp_LiveStockHealth
 * header, the animals it applies to and the medications given. Temp_SelectedLivestock tracks
 * selection state and price for each animal. Temp_LivestockHealthMedical describes one medication
 * with its repetition schedule.
 */
using System;
using System.Collections.Generic;

namespace Model.Animals.Health
{
    public class LivestockHealthModel
    {
        public Temp_LiveStockHealth temp_LivestockHealth { get; set; }
        /// <summary>
        /// This is a property with no initializer, so it is null until set.
        /// </summary>
        public List<Temp_SelectedLivestock> temp_SelectedLivestock { get; set; }
        /// <summary>
        /// This is a public field initialized to an empty list, so items can be added at once,
        /// unlike the selected livestock list above.
        /// </summary>
        public List<Temp_LivestockHealthMedical> temp_LivestockHealthMedical = new List<Temp_LivestockHealthMedical>();
    }


    public class Temp_LiveStockHealth
    {
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public string acIsInsert { get; set; }
        public string acIsGroupInput { get; set; }
        public int anNo { get; set; }
        public int anGroupInputID { get; set; }
        public string acType { get; set; }
        public string acCode { get; set; }
        public string acVetService { get; set; }
        public string anVetNo { get; set; }
        public string acDiagnosis { get; set; }
        /// <summary>
        /// Nullable decimal, whereas every date on this header is a string.
        /// </summary>
        public decimal? anPriceNotice { get; set; }
        public string adDate { get; set; }
        public string adEndWithdrawalMilk { get; set; }
        public string adEndWithdrawalMeat { get; set; }
        public string adDateEnd { get; set; }
    }

    public class Temp_LivestockHealthMedical
    {
        public string acMedical { get; set; }
        public double anQty { get; set; }
        public string acUM { get; set; }
        public DateTime? adDateEnd { get; set; }
        public int anRepetitions { get; set; }
        public string acWarehouse { get; set; }
        public DateTime adDate { get; set; }
        public int anRepeatEveryNDays { get; set; }
        public string acKey { get; set; }
    }

    public class Temp_SelectedLivestock {
        /// <summary>
        /// Declaring the two-argument constructor removes the implicit parameterless one, so this
        /// empty constructor keeps new Temp_SelectedLivestock() available.
        /// </summary>
        public Temp_SelectedLivestock()
        {
        }

        public Temp_SelectedLivestock(string acAnimal, string acSetOfAnimalType)
        {
            this.acAnimal = acAnimal;
            this.acSetOfAnimalType = acSetOfAnimalType;
        }

        public string acAnimal { get; set; }
        public string acSetOfAnimalType { get; set; }
        /// <summary>
        /// Current and previous selection are kept as two separate string flags.
        /// </summary>
        public string acIsSelected { get; set; }
        public string acWasSelected { get; set; }
        public decimal? anPriceNotice { get; set; }
    }
}
