/*
 * Describes one calendar event: nullable start and finish times, integer event and type ids, a
 * description, a type name, a message, and the animal it concerns by type set, code, name and sex.
 * A null time means that end is not set.
 */
using System;

namespace Model.Calendar
{
    public class CalendarEvent : BaseOfflineObject
    {
        public DateTime? adStart { get; set; }
        public DateTime? adFinish { get; set; }
        public int anEventID { get; set; }
        public int anEventTypeID { get; set; }
        public string acEventDescription { get; set; }
        public string acEventTypeName { get; set; }
        public string acMessage { get; set; }
        public string acSetOfAnimalType { get; set; }
        public string acAnimal { get; set; }
        public string acAnimalName { get; set; }
        public string acSex { get; set; }        
    }
}
