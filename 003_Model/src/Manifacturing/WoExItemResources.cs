/*
 * Describes one resource line of a work-order item, with DataAnnotations rules on its key, number,
 * real start and end dates and type group. Two helpers read it: one maps the group string to an
 * enum, the other measures the real time span in hours.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Model.Manifacturing
{
    public class WoExItemResources
    {
        [Required]
        public string acKey { get; set; }
        [Required]
        public int anNo { get; set; }
        public int anVariant { get; set; }
        public int anSubNo { get; set; }
        public string acResursID { get; set; }
        public double? anQty { get; set; }
        public string acNote { get; set; }
        public int anQId { get; set; }
        public string acResType { get; set; }
        public double? anPlanQty { get; set; }
        public int? anShift { get; set; }
        public DateTime? adSchedStartDate { get; set; }
        public DateTime? adSchedEndDate { get; set; }
        [Required]
        public DateTime? adStartDate { get; set; }
        [Required]
        public DateTime? adEndDate { get; set; }
        public int? anQIdResGroup { get; set; }
        [Required]
        public string acResourceTypeGroup { set; get; }

        /// <summary>
        /// Each alias shares the value of the code above it, so Machine == ACT, and a switch cannot
        /// list both as separate cases.
        /// </summary>
        public enum ResourceTypeGroupEnum
        {
            ATT,
            ACT,
            LBR,
            TNK,
            NONE,
            // The names ManifacturingBL switches on: the ATT, ACT and worker (LBR) slots, and no group.
            AuttoGroup = ATT,
            Machine = ACT,
            Worker = LBR,
            Unknown = NONE
        }

        /// <summary>
        /// Matches the string exactly and case-sensitively: "ACT" gives ACT, while "act", null or
        /// any other text gives NONE.
        /// </summary>
        public ResourceTypeGroupEnum getResourceTypeGroup()
        {
            switch (acResourceTypeGroup)
            {
                case "ATT":
                    return ResourceTypeGroupEnum.ATT;
                case "ACT":
                    return ResourceTypeGroupEnum.ACT;
                case "LBR":
                    return ResourceTypeGroupEnum.LBR;
                case "TNK":
                    return ResourceTypeGroupEnum.TNK;
                default:
                    return ResourceTypeGroupEnum.NONE;
            }
        }

        /// <summary>
        /// Subtracts the two nullable dates; if either is null the difference is null and .Value
        /// throws InvalidOperationException. Example: 08:00 to 14:30 on the same day gives 6.5, and
        /// an end before the start gives a negative number.
        /// </summary>
        public double getHoursBeetwinStartDateAndEndDate()
        {
            return (adEndDate - adStartDate).Value.TotalHours;
        }
    }
}
