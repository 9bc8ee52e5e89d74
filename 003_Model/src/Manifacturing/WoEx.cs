/*
 * Describes a work-order header with DataAnnotations rules on its key and number, plus plan,
 * produced and series quantities, schedule times, status and receiver.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Model.Agriculture;

namespace Model.Manifacturing
{
    public class WoEx
    {
        /// <summary>
        /// Validation fails when acKey is null, empty or whitespace; MinLength(13) sets only a
        /// lower bound, so longer keys also pass.
        /// </summary>
        [Required(ErrorMessage = "AcKey is required")]
        [MinLength(13, ErrorMessage = "AcKey must be 13 characters long")]
        public string acKey { get; set; }

        /// <summary>
        /// Because anNo is int?, Required rejects a null number; anQId and anQIdCA carry no rules
        /// and read 0 when unset.
        /// </summary>
        [Required]
        public int? anNo { get; set; }
        public int anQId { get; set; }
        public int anQIdCA { get; set; }
        public string acDocType { set; get; }
        public string acIdent { set; get; }
        public string acUM { set; get; }
        public double? anPlanQty { set; get; }
        public double? anProducedQty { set; get; }
        public DateTime? adSchedStartTime { set; get; }
        public DateTime? adSchedEndTime { set; get; }
        public string acStatus { set; get; }
        public string acReceiver { set; get; }
        public double? anQtySeries { set; get; }
        public string acName { set; get; }
    }
}
