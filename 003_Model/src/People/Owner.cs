/*
 * Describes one subject record with names, address parts, contact data, identity and tax codes,
 * sales and stock settings and warehouse capacity. Almost every member is a string; the numeric
 * members and the birth date are nullable, so an unset value stays null rather than 0.
 */
using System;

namespace Model.People
{
    public class Owner
    {
        /// <summary>
        /// anQId is nullable, unlike most ids in this model, so a record can carry no id at all.
        /// </summary>
        public int? anQId { get; set; }
        public string acSubject { get; set; }
        public string acName { get; set; }
        public string acSurname { get; set; }
        public string acStockInMinus { get; set; }
        public string acName2 { get; set; }
        public string acName3 { get; set; }
        public string acStreet { get; set; }
        public string acSupplier { get; set; }
        /// <summary>
        /// The house number is a nullable int, with its prefix held apart in the string below.
        /// </summary>
        public int? anHouseNo { get; set; }
        public string acHouseNoPref { get; set; }
        public string acCountry { get; set; }
        public string acAddress { get; set; }
        public int? anKm { get; set; }
        public string acActive { get; set; }
        public string acPost { get; set; }
        public string acPostName { get; set; }
        public string acMunicipCode { get; set; }
        public string acMunicipName { get; set; }
        public DateTime? adBDay { get; set; }
        public string acIdentityNo { get; set; }
        public string acRSBAInDistriktBuyer { get; set; }
        public string acPhone { get; set; }
        public string acFax { get; set; }
        public string acEmail { get; set; }
        public string acGMID { get; set; }
        public string acVATCodePrefix { get; set; }
        public string acCode { get; set; }
        public string acRegNo { get; set; }
        public string acWayOfSale { get; set; }
        public string acPIN { get; set; }
        public string acMunicipality { get; set; }
        public string acDept { get; set; }
        public string acWarehouse { get; set; }
        public string acBuyer { get; set; }
        public string acStockManage { get; set; }
        public string acPayer { get; set; }
        public string acPriceRate { get; set; }
        public string acWarehouseCapacityUM { get; set; }
        /// <summary>
        /// The capacity value is a nullable double; its unit is the string just above.
        /// </summary>
        public Double? anWarehouseCapacity { get; set; }
        public string acVeterinarian { get; set; }

    }
}
