namespace Model
{
    /// <summary>
    /// Represents the class IslISLSessionInfo in pantheon. Used in applo mobile app - ISL Survey.
    /// </summary>
    public class IslSession
    {
        /// <summary>
        /// ISL survey user ID.
        /// </summary>
        public string anuserid { get; set; }
    }
}
