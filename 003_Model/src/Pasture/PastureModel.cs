/*
 * Describes one pasture entry; the dates and the insert flag are strings, so their format is not
 * checked here.
 */
namespace Model.Pasture
{
    public class PastureModel
    {
        public int anNo { get; set; }
        public string IsInsert { get; set; }
        public string adDateEnd { get; set; }
        public string adDate { get; set; }

        public string acCA { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimalClassif { get; set; }
        public double anLStockUnits { get; set; }
        public string acNote { get; set; }

        /// <summary>
        /// acAnimalsList is a single string next to a separate count, and nothing here keeps the
        /// two in step.
        /// </summary>
        public string acAnimalsList { get; set; }
        public int anAnimalsCount { get; set; }

        public double anDryMatterIntake { get; set; }
    }
}
