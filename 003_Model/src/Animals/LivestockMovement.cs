/*
 * One movement of an animal between two locations, each given as a code and a name, with the move
 * date as DateTime? and the price as a float.
 */
using System;

namespace Model.Animals
{
    public class LivestockMovement : BaseOfflineObject
    {
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public float anPrice { get; set; }
        public DateTime? anMoveDate { get; set; }
        public string acMoveTypeName { get; set; }
        public string acToLocation { get; set; }
        public string acToLocationName { get; set; }
        public string acFromLocation { get; set; }
        public string acFromLocationName { get; set; }
        public string acMovedAnimalsList { get; set; }
    }
}
