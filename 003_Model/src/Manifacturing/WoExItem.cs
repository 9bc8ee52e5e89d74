/*
 * Describes one item of a work order: ident, number, unit, planned and computed quantities,
 * operation, note, schedule and the acFixedResource and acFixedTime strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Model.Manifacturing
{
    public class WoExItem
    {
        /// <summary>
        /// Required makes validation fail when acIdent is null, empty or whitespace; no other
        /// member here carries a rule.
        /// </summary>
        [Required]
        public string acIdent { get; set; }
        public int anNo { set; get; }
        public string acKey { get; set; }
        public int anQId { set; get; }
        public string acUM { set; get; }
        public string acDescr { get; set; }
        public double? anPlanQty { get; set; }
        public double? anQty1 { get; set; }
        public double? anPlanQtyPerHa { get; set; }
        public double? anPlanQtyCalc { get; set; }
        public string acOperationType { get; set; }
        public string acNote { get; set; }
        public DateTime? adSchedStartTime { get; set; }
        public DateTime? adSchedEndTime { get; set; }
        public string acFixedResource { get; set; }
        public string acFixedTime { get; set; }
    }
}
