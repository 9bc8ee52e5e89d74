/*
 * Names one table by its table name and schema name.
 */
using System;

namespace Model.Offline
{
    public class TrackChangeTable
    {
        public String actable_name { get; set; }
        public String acschema_name { get; set; }
    }
}
