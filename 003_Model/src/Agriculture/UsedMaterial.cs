/*
 * Holds one material line of a work order as public fields rather than properties, covering
 * identity, quantity, stock, dosage, wine subjects and selection and deletion flags.
 */
namespace Model.Agriculture
{
    public class UsedMaterial
    {
        public string acWOKey;//NP.046
        public int anWONo;//NP.037
        public string acIdent;
        public string acName;
        public double anQty;
        public string acUM;
        public string acSetOfFADNCode;
        public string acSetOfFADNName;
        public string acSetOfItem;
        public double anStock;
        public bool acIsSelfProduced;
        public string acStockInMinus;
        public string acWarehouse;
        /// <summary>
        /// anDosageFrom and anDosageTo bound the dosage, acDosageUM gives its unit, and anDosage
        /// holds a single value.
        /// </summary>
        public double anDosageFrom;
        public double anDosageTo;
        public string acDosageUM;
        public double anDosage;
        public string acWineCellarSubject; // NP.202
        public string acWineContainerSubject; // NP.203
        public double wineQuantity; // NP.200
        public double materialQuantity; // NP.071
        public bool selected;
        public bool delete;
    }
}
