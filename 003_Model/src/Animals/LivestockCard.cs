/*
 * Carries an animal card as a flat set of mostly string fields, unlike the typed Livestock record.
 * The fields follow the section comments: history, birth, parents, arrival and elimination.
 */
namespace Model.Animals
{
    public class LivestockCard
    {
        /// <summary>
        /// The insert flag is held as a string, not a bool.
        /// </summary>
        public string acIsInsert { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        /// <summary>
        /// The old identifier sits beside acAnimal, so both the previous and the current value
        /// travel in one object.
        /// </summary>
        public string acAnimal_old { get; set; }
        public string acIsAutoID { get; set; }
        public string acAnimalClassif { get; set; }
        public string acName { get; set; }
        public string acSex { get; set; }
        public string acBreed { get; set; }
        public string acGMID { get; set; }
        /// <summary>
        /// This is the only typed date on the card. All other dates, such as adDateMarking and
        /// adDateArrival, are strings and need parsing wherever a DateTime is wanted.
        /// </summary>
        public System.DateTime? adDateBirth { get; set; }

        public string acOrientation { get; set; }

        //animal history
        public string adRegDateCRG { get; set; }
        public string adDateFlag { get; set; }
        public string acHerdCode { get; set; }
        public string acGenotype { get; set; }
        public string anNSP { get; set; }
        public string adDateMarking { get; set; }

        //birth
        public string acBirthID { get; set; }
        public string acHornsAtBirth { get; set; }
        public string acColorAtBirth { get; set; }
        public string acTransponderCode { get; set; }

        //mother
        public string acMotherID { get; set; }
        public string acMotherName { get; set; }
        public string acBreedMother { get; set; }
        public string adDateBirthMother { get; set; }

        //father
        public string acFatherID { get; set; }
        public string acFatherName { get; set; }
        public string acFatherSID { get; set; }
        public string acBreedFather { get; set; }
        public string adDateBirthFather { get; set; }

        //mothers father
        public string acMothersFatherSID { get; set; }
        public string acMothersFatherName { get; set; }

        //arrival
        public string adDateArrival { get; set; }
        public string acTypeArrival { get; set; }
        public string acGMIDArrival { get; set; }
        public string acMoveKeyArrival { get; set; }
        /// <summary>
        /// Numbers such as anMoveNoArrival and anWeightArrival are strings here, whereas Livestock
        /// holds anMoveNoArrival as an int.
        /// </summary>
        public string anMoveNoArrival { get; set; }
        public string acHasCalvesAtArrival { get; set; }
        public string anWeightArrival { get; set; }

        //elimination
        public string adDateOfElim { get; set; }
        public string acTypeOfElim { get; set; }
        public string acTypeOfElimOther { get; set; }
        public string acMovedToGMID { get; set; }
        public string acMoveKeyElim { get; set; }
        public string anMoveNoElim { get; set; }

        /// <summary>
        /// The arrival movement date and price sit after the elimination section, outside the
        /// arrival group.
        /// </summary>
        public string adMoveDateArrival { get; set; }
        public string anMovePriceArrival { get; set; }
    }
}
