/*
 * Holds one parameters record as a flat set of settable properties and has no behaviour of its
 * own. Apart from the integer anQId, every property is a string, including those whose names start
 * with an. Two write-only properties, acNutriClassif and acNutriClassif2, store into acMealClassif
 * and acMealClassif2, so a value given under either name is read back from the acMeal pair.
 */
namespace Model
{
    /// <summary>
    /// Represents the table TFAParameters in pantheon. Used in the whole system
    /// </summary>
    public class TfaParameters
    {
        /// <summary>
        /// Declared here directly because the class does not derive from BaseOfflineObject, so code
        /// that takes BaseOfflineObject instances cannot accept this type.
        /// </summary>
        public int anQId{ get; set; }
        public string acActiveWorker { get; set; }
        public string acSetOfItemKind { get; set; }
        public string acSetOfItemCattle { get; set; }
        public string acSetOfItemMedical { get; set; }
        public string acSetOfItemPig { get; set; }
        public string acSetOfItemFertilizer { get; set; }
        public string acSetOfItemFFS { get; set; }
        public string acSetOfItemPoultry { get; set; }
        public string acSetOfItemMeal { get; set; }
        public string acSetOfItemSeed { get; set; }
        public string acSetOfItemSapling { get; set; }
        public string acSetOfItemLStockActivities { get; set; }
        public string acSetOfItemAgroActivities { get; set; }
        /// <summary>
        /// These three document type settings are separate plain strings, and nothing links them or
        /// checks them against each other.
        /// </summary>
        public string acAgroDocType_IntMoveIN { get; set; }
        public string acAgroDocType_IntMoveOUT { get; set; }
        public string acAgroDocType_IntWork { get; set; }
        public string acIdentCowMilk { get; set; }
        public string acSetOfItemSmallCattle { get; set; }
        public string acIdentSheepMilk { get; set; }
        public string acIdentGoatMilk { get; set; }
        public string acClassifCattle { get; set; }
        public string acClassifSheep { get; set; }
        public string acClassifGoat { get; set; }
        public string acClassifCrop { get; set; }
        public string acClassifFruit { get; set; }
        public string acClassifGrape { get; set; }
        public string acClassifWine { get; set; }
        public string acSetOfItemNutrition { get; set; }
        /// <summary>
        /// Filled either directly or through acNutriClassif. When both are assigned, the value from
        /// the last assignment is the one kept.
        /// </summary>
        public string acMealClassif { get; set; }
        /// <summary>
        /// Paired with acNutriClassif2 in the same way that acMealClassif is paired with
        /// acNutriClassif.
        /// </summary>
        public string acMealClassif2 { get; set; }
        /// <summary>
        /// Has no getter and only forwards its value into acMealClassif, so that value can only be
        /// read back under the name acMealClassif.
        /// </summary>
        public string acNutriClassif { set { acMealClassif = value; } }
        /// <summary>
        /// Forwards into acMealClassif2 in the same write-only way. For example, assigning X here
        /// and then reading acMealClassif2 gives X.
        /// </summary>
        public string acNutriClassif2 { set { acMealClassif2 = value; } }
        public string acClassifWineBottled { get; set; }
        public string acClassifWineMust { get; set; }
        public string acClassifWineMustBottled { get; set; }
        public string acClassifGrass { get; set; }
        public string acClassifOlive { get; set; }
        public string acClassifOliveOil { get; set; }
        public string acClassifOliveOilBottled { get; set; }
        public string acSetOfItemOliveOilActivities { get; set; }
        public string acIdentOilPressing { get; set; }
        public string acIdentOilCleaning { get; set; }
        public string acIdentWinePressingMash { get; set; }
        public string acIdentOilFiltering { get; set; }
        public string acIdentAddingOilMaterial { get; set; }
        public string acIdentOilRacking { get; set; }
        public string acIdentOilBlending { get; set; }
        public string acIdentOilBottling { get; set; }
        public string acIdentGrapePressing { get; set; }
        public string acIdentWineCleaning { get; set; }
        public string acIdentWineFiltering { get; set; }
        public string acIdentWineAddingEnzymes { get; set; }
        public string acIdentWineAddingYeast { get; set; }
        public string acIdentWineCondensing { get; set; }
        public string acIdentWineAcidityAdj { get; set; }
        public string acIdentWineChaptalizarion { get; set; }
        public string acIdentWineRacking { get; set; }
        public string acIdentWineBottling { get; set; }
        public string acIdentWineBlending { get; set; }
        public string acIdentWineTartrateStabilization { get; set; }
        public string acIdentWineSulfering { get; set; }
        public string acIdentWineRiddling { get; set; }
        public string acIdentWineDisgorging { get; set; }
        public string acIdentWineLabeling { get; set; }
        public string acFuelClassifPri { get; set; }
        public string acSetOfItemEquine { get; set; }
        public string acSetOfItemOilExternalTasks { get; set; }
        public string acSetOfItemWineExternalTasks { get; set; }
        public string acMedicineDefaultWarehouse { get; set; }
        /// <summary>
        /// Kept as a string despite the an prefix, like the other egg production identifiers below,
        /// and this class does no numeric conversion.
        /// </summary>
        public string anEggProductionSIdent { get; set; }
        public string anEggProductionMIdent { get; set; }
        public string anEggProductionLIdent { get; set; }
        public string anEggProductionXLIdent { get; set; }
        public string acEggProductionWarehouse { get; set; }
        public string acEggProductionPackedEggsItemType { get; set; }
        public string acEggProductionTypeOfPicking { get; set; }
        /// <summary>
        /// Also a string, so an empty or non-numeric value is stored unchanged.
        /// </summary>
        public string anEggProductionUnsortedIdent { get; set; }
        public string acFuelPartListArticle { get; set; }
        public string acSetOfItemGmidActivities { get; set; }
        public string acMilkingWarehouse { get; set; }
        public string acVetServiceHealth { get; set; }
        public string acFDNWOArt { get; set; }
        /// <summary>
        /// These livestock task settings, down to acLivestockTaskDocType, are independent strings,
        /// and nothing here checks that they are filled or that they differ.
        /// </summary>
        public string acLiveStockTaskInsemination { get; set; }
        public string acLiveStockTaskPregnancyCheck { get; set; }
        public string acLiveStockTaskDryOff { get; set; }
        public string acLiveStockTaskBirth { get; set; }
        public string acLiveStockTaskEcoliTreatment { get; set; }
        public string acLiveStockTaskDehermetization { get; set; }
        /// <summary>
        /// Its name uses Livestock where the properties above use LiveStock, so any matching by
        /// exact case must use this spelling.
        /// </summary>
        public string acLivestockTaskDocType { get; set; }
    }
}
