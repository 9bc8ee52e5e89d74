/*
 * Holds one row of readings on the Oechsle, Baume and Brix scales, with sugar, alcohol and
 * density, all doubles.
 */
namespace Model.Wine
{
    public class WineScaleContent
    {
        public int anQId { get; set; }
        public double anOechsle { get; set; }
        public double anBaume { get; set; }
        public double anBrix { get; set; }
        public double anSugar { get; set; }
        public double anAlcohol { get; set; }
        public double anDensity { get; set; }
    }
}
