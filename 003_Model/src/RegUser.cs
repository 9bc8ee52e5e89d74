namespace Model
{
    /// <summary>
    /// Represents the connection of the device with the database.
    /// One device can be connected only to one database. 
    /// </summary>
    public class RegUser
    {
        /// <summary>
        /// Device serial number.
        /// </summary>
        public string acRegUser { get; set; }
        /// <summary>
        /// Database id.
        /// </summary>
        public string acSerialNo { get; set; }
    }
}
