/*
 * Tracks one fattening batch by acGMID and serial number, with its herd, breed, ident, warehouse
 * and an event type and name. Animal count and weight are each kept twice, at arrival and current.
 * The change is therefore current minus arrival: 100 arrived and 96 current gives 4 fewer. A null
 * adDateOfArrival means no date is set.
 */
using System;

namespace Model.BookCodedModel
{
    public class PigFattening : BaseOfflineObject
    {
        public string acGMID { set; get; }
        public string acSerialNo { set; get; }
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
    }
}
