namespace Model
{
    /// <summary>
    /// Represents result of the AdministrationLogin_GetDatabases procedure. Used as search result in applo mobile app.
    /// </summary>
    public class DatabaseData
    {
        /// <summary>
        /// Initializes new instance of DatabaseData.
        /// </summary>
        /// <param name="dbId">Database id.</param>
        /// <param name="dbName">Database name.</param>
        public DatabaseData(string dbId, string dbName)
        {
            // This is the only constructor, so callers, and a deserializer that builds this type,
            // must supply both values. Neither value is checked for null.
            this.dbName = dbName;
            this.dbId = dbId;
        }

        /// <summary>
        /// Database id.
        /// </summary>
        public string dbId { get; set; }

        /// <summary>
        /// Database name.
        /// </summary>
        public string dbName { get; set; }
    }
}
