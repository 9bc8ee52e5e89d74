/*
 * Tracks a poultry batch the same way PigFattening does, with arrival and current counts and
 * weights. It adds acSetOfAnimalType and isHomeGmid but has no acSerialNo. A change is current
 * minus arrival: 5000 arrived and 4950 current gives 50 fewer. The two classes share no base
 * beyond BaseOfflineObject, so an edit to one does not reach the other.
 */
using System;

namespace Model.BookCodedModel
{
    public class PoultryMeat : BaseOfflineObject
    {
        public string acGMID { set; get; }
        public DateTime? adDateOfArrival { set; get; }
        public string acWarehouse { set; get; }
        public string acHerdCode { set; get; }
        public string acHerdName { set; get; }
        public string acBreed { set; get; }
        public string acIdent { set; get; }
        public string acEventType { set; get; }
        public string acEventName { set; get; }
        public string acMovedToGMID { set; get; }
        public string acGMIDArrival { set; get; }
        public int anNoOfAnimalsArrival { set; get; }
        public int anNoOfAnimalsCurrent { set; get; }
        public double anWeightArrival { set; get; }
        public double anWeightCurrent { set; get; }
        public string acSetOfAnimalType { set; get; }
        public string isHomeGmid { set; get; }
    }
}
