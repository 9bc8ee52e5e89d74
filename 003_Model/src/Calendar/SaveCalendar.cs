/*
 * Carries an event to save: acIsUpdate as text, anID as a string rather than CalendarEvent's
 * integer id, an int event type, a caption, a location, a message and nullable times.
 */
using System;

namespace Model.Calendar
{
    public class SaveCalendar
    {
        public string acIsUpdate { get; set; }
        public string anID { get; set; }
        public int anEventType { get; set; }
        public string acCaption { get; set; }
        public string acLocation { get; set; }
        public string acMessage { get; set; }
        public DateTime? adStart { get; set; }
        public DateTime? adFinish { get; set; }
    }
}
