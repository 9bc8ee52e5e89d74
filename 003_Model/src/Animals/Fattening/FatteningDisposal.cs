using System;

namespace Model.Animals.Fattening
{
    /// <summary>
    /// Disposal of animals from a group; anPrice is a double here while Document.anPrice is a
    /// decimal, so values passing between them change type.
    /// </summary>
    public class FatteningDisposal
    {
        public FatteningGroup fatteningGroup { get; set; }
        /// <summary>
        /// Quantity
        /// </summary>
        public int anQty { get; set; }

        /// <summary>
        /// Issuer
        /// </summary>
        public string acIssuer { get; set; }

        /// <summary>
        /// Document date
        /// </summary>
        public DateTime? adDate { get; set; }

        /// <summary>
        /// Price
        /// </summary>
        public double anPrice { get; set; }

        /// <summary>
        /// Unit of measure
        /// </summary>
        public string acUm { get; set; }
        /// <summary>
        /// T - Продажба на трупове
        /// </summary>
        public string acDocType { get; set; }

    }
}
