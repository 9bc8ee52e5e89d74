/*
 * Flattens one work-order line for input: selection and row state, the work-order key and number,
 * CA, material, product and time values, and the ids of linked records. Quantities come in plan,
 * booked and entered forms.
 */
using System;

namespace Model.Manifacturing
{
    public class InputWorkOrderItem
    {
        public bool acIsSelected { get; set; }
        public string acColorRow { get; set; }
        public string acLockedRow { set; get; }
        public DateTime? adDate { set; get; }
        public string acWOKey { set; get; }
        public string acType { set; get; }
        public string acIdent { set; get; }
        public string acIdentName { set; get; }
        public string acKeyCA { set; get; }
        public string acNameCA { set; get; }
        /// <summary>
        /// The CA surface plan and current values are decimal? while the booked value is double?,
        /// so comparing them needs an explicit cast.
        /// </summary>
        public decimal? anCASurfacePlan { set; get; }
        public double? anCASurfaceBooked { set; get; }
        public string acCAUM { set; get; }
        /// <summary>
        /// Each material, product and time quantity has plan, booked and entered values; the
        /// entered ones are nullable except anTime, which reads 0 when unset.
        /// </summary>
        public double? anQtyMaterialPlan { set; get; }
        public double? anQtyMaterialBooked { set; get; }
        public double? anQtyMaterial { set; get; }
        public string acMaterialUM { set; get; }
        public string acMaterialWareHouse { set; get; }
        public double? anTimePlan { set; get; }
        public double? anTimeBook { set; get; }
        public int? anParentQId { set; get; }
        public int? anWoNo { set; get; }
        public double anTime { set; get; }
        public string acMaterial { set; get; }
        public string acACT { set; get; }
        public string acATT { set; get; }
        public string acWRK { set; get; }
        public string acTask { set; get; }
        public string acTaskName { set; get; }
        public DateTime? adTimeStart { set; get; }
        public DateTime? adTimeEnd { set; get; }
        public decimal? anCASurface { set; get; }
        public string acProductWarehouse { set; get; }
        public string acMaterialSerialNo { set; get; }
        public string acProduct { set; get; }
        public double? anQtyProductPlan { set; get; }
        public double? anQtyProductBooked { set; get; }
        public double? anQtyProduct { set; get; }
        public string acProductUM { set; get; }
        public string acTimeUM { set; get; }
        /// <summary>
        /// These nullable ids sit beside the string keys above (acACT, acATT, acWRK and the
        /// material and product warehouses); null means no id was given.
        /// </summary>
        public int? anQIdACT { set; get; }
        public int? anQIdATT { set; get; }
        public int? anQIdWRK { set; get; }
        public int? anNoMaterial { set; get; }
        public int? anQIdMaterialWH { set; get; }
        public int? anQIdProductWH { set; get; }
        /// <summary>
        /// anQId is the only non-nullable id in the class and reads 0 if never set.
        /// </summary>
        public int anQId { set; get; }
    }
}
