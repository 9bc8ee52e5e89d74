/*
 * Records a state id for a resource over a period whose bounds may each be null.
 */
using System;

namespace Model.Manifacturing
{
    public class MachineBreakdown
    {
        public int anQIdResource { get; set; }
        public int anQIdState { get; set; }
        public DateTime? adPeriodFrom { get; set; }
        public DateTime? adPeriodTo { get; set; }
    }
}
