/*
 * Describes one FieldCA record on a BaseOfflineObject, with an optional area, validity dates and
 * coordinates; nullable members may be missing.
 */
using System;

namespace Model.Geometry
{
    public class FieldCA : BaseOfflineObject
    {
        public String acCA { get; set; }
        public Decimal? anArea { get; set; }
        public String acSetOfUse { get; set; }
        public String acActive { get; set; }
        public String acName { get; set; }
        public DateTime? adValidFrom { get; set; }
        public DateTime? adValidTo { get; set; }
        /// <summary>
        /// anQIdField is a non-nullable int, so it reads 0 when never set.
        /// </summary>
        public int anQIdField { get; set; }
        public string acGeometryTransformed { get; set; }
        public decimal? anLatitude { get; set; }
        public decimal? anLongitude { get; set; }
    }
}
