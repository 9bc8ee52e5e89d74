/*
 * Holds one row of wine measurement values as doubles. The Oechsle, Baumé, Brix, sugar, alcohol
 * and density readings sit side by side in that same row.
 */
namespace Model.BookCodedModel
{
    public class WineScaleValues : BaseOfflineObject
    {
        public double anOechsle { set; get; }
        public double anBaume { set; get; }
        public double anBrix { set; get; }
        public double anSugar { set; get; }
        public double anAlcohol { set; get; }
        public double anDensity { set; get; }

    }
}
