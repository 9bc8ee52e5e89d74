/*
 * Move-out of several animals, with the animal list held both as a string and as a dictionary,
 * plus per-animal weights as a string and a count as an int.
 */
using System.Collections.Generic;

namespace Model.Animals
{
    public class MoveAnimalsOut
    {
        public string acMoveType { get; set; }
        public string acTypeOfElimOther { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string adDateOfElim { get; set; }
        public string acMovedFromSubject { get; set; }
        public string acMovedToSubject { get; set; }
        public string acMovedToSubjectName { get; set; }
        public int anAnimalCount { get; set; }
        public string acAnimalsList { get; set; }

        /// <summary>
        /// This dictionary property has no initializer, so it is null until assigned.
        /// </summary>
        public Dictionary<string, string> acAnimalsListDictionary { get; set; }
        public string adDateInvoice { get; set; }
        public string acWeightInAnimalsList { get; set; }
    }
}
