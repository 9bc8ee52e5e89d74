using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Model
{
    /// <summary>
    /// This class makes it easy, on client side to find out what records is deleted
    /// and execute procedure to get all parents. Used in Applo Mobile app.
    /// </summary>
    public class DeletedObject
    {
        /// <summary>
        /// Initializes new instance of DeletedObject.
        /// </summary>
        public DeletedObject(string name, IEnumerable<int> deletedAnQids, string query, string pantheonTableName)
        {
            // Only name and deletedAnQids reach the JSON output. query and pantheonTableName carry
            // JsonIgnore, so they stay on the server side.
            this.name = name;
            // deletedAnQids is kept as the given sequence, not copied into a list.
            this.deletedAnQids = deletedAnQids;
            this.query = query;
            this.pantheonTableName = pantheonTableName;
        }
        
        /// <summary>
        /// Client app name.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// List of main pantheon keys.
        /// </summary>
        public IEnumerable<int> deletedAnQids { get; set; }

        /// <summary>
        /// Select query.
        /// </summary>
        [JsonIgnore]
        public string query { get; set; }

        /// <summary>
        /// The table name in pantheon database from which the records are deleted.
        /// </summary>
        [JsonIgnore]
        public string pantheonTableName { get; set; }
    }
}
