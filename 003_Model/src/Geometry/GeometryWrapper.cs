/*
 * Bundles four sequences (fields, field details, FieldCA records and their links) so they travel
 * as one object; any of them is null unless set.
 */
using System.Collections.Generic;

namespace Model.Geometry
{
    public class GeometryWrapper
    {
        public IEnumerable<Field> listField { get; set; }
        public IEnumerable<Agriculture.FieldDetails> listFieldDetail { get; set; }
        public IEnumerable<FieldCA> listFieldCA { get; set; }
        public IEnumerable<LinkFieldCA> listLinkFieldCA { get; set; }
    }
}
