/*
 * Bundles scale entries with their content rows so both travel as one object.
 */
using System.Collections.Generic;

namespace Model.Wine
{
    public class WineScaleWrapper
    {
        public IEnumerable<WineScale> wineScale { get; set; }
        public IEnumerable<WineScaleContent> wineScaleContent { get; set; }
    }
}
