namespace Model
{
    /// <summary>
    /// Used in fafka as parameter with is need when we sent the result of isl survey in applo mobile app.
    /// </summary>
    public class ISLSurvey
    {
        /// <summary>
        /// Upper-case property names are the names sent in the payload, so renaming one changes the
        /// request.
        /// </summary>
        public int INT_ID { get; set; }
        public int SATISFACTION { get; set; }
        public int PROFESIONALISM { get; set; }
        public int SOLVED { get; set; }
        public string SUGGESTION { get; set; }
    }
}
