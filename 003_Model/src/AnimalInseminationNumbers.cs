namespace Model
{
    /// <summary>
    /// Represents result of AnimalInseminationNumbers_GetForClientCardCreate procedure. Used for AnimalCard client card
    /// </summary>
    public class AnimalInseminationNumbers
    {
        /// <summary>
        /// Key part 1.
        /// </summary>
        public string acId { get; set; }
        /// <summary>
        /// Key part 2 - optional.
        /// </summary>
        public string unInsemCertNum { get; set; }
        /// <summary>
        /// Remark.
        /// </summary>
        public string adDate { get; set; }
    }
}
