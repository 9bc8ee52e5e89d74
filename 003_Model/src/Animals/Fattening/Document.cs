using System;
using System.ComponentModel.DataAnnotations;

namespace Model.Animals.Fattening
{
    /// <summary>
    /// Stock document for a fattening group; adDate is kept as a string, unlike FatteningDisposal
    /// which uses a nullable DateTime.
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Object
        /// </summary>
        public string acIdent { get; set; }

        /// <summary>
        /// Quantity
        /// </summary>
        public int anQty { get; set; }

        /// <summary>
        /// Warehouse
        /// </summary>
        public string acWarehouse { get; set; }

        /// <summary>
        /// Unit of measure
        /// </summary>
        public string acUm { get; set; }

        /// <summary>
        /// T - Продажба на трупове
        /// </summary>
        public string acDocType { get; set; }
        /// <summary>
        /// Issuer
        /// </summary>
        public string acIssuer { get; set; }

        /// <summary>
        /// Document date
        /// </summary>
        public string adDate { get; set; }

        /// <summary>
        /// Цена
        /// </summary>
        public decimal anPrice { get; set; }
    }
}
