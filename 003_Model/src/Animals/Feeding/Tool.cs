namespace Model.Animals.Feeding
{
    /// <summary>
    /// Tool entry identified by ID, with its inventory number and name.
    /// </summary>
    public class Tool
    {
        /// <summary>
        /// Tool ID
        /// </summary>
        public string acToolID { get; set; }

        /// <summary>
        /// Инвентарен номер
        /// </summary>
        public string acInventNum { get; set; }

        /// <summary>
        /// Име
        /// </summary>
        public string acName { get; set; }
    }
}
