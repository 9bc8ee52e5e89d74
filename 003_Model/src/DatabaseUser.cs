using System;
using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// Represents class for serialization of the result of the AdministrationLogin_GetDatabaseUsers procedure.
    /// </summary>
    public class DatabaseUser
    {
        /// <summary>
        /// Empty Initializes constructor.
        /// </summary>
        public DatabaseUser() { }

        /// <summary>
        /// Initializes instance of DatabaseUser.
        /// </summary>
        /// <param name="name">Database user name.</param>
        /// <param name="dbid">Database id.</param>
        /// <param name="anHostServerID">The server where the database is located.</param>
        public DatabaseUser(string name, int dbid, int anHostServerID)
        {
            // The numeric database id is stored as text, so 42 becomes "42". dbid stays a string
            // for every instance.
            this.name = name;
            // minMobileVersionCode, maxMobileVersionCode, anBuildNo, acLocalisation and
            // licenseList are not set here. They keep their defaults (0 or null) unless assigned
            // afterwards.
            this.dbid = Convert.ToString(dbid);
            this.anHostServerID = anHostServerID;
        }

        /// <summary>
        /// Database user name.
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Build number.
        /// </summary>
        public string anBuildNo { get; set; }

        /// <summary>
        /// Database id.
        /// </summary>
        public string dbid { get; set; }

        /// <summary>
        /// The server where the database is located.
        /// </summary>
        public int anHostServerID { get; set; }

        /// <summary>
        /// Minimum mobile app version.
        /// </summary>
        public int minMobileVersionCode { get; set; }

        /// <summary>
        /// Maximum mobile app version.
        /// </summary>
        public int maxMobileVersionCode { get; set; }

        /// <summary>
        /// Localisation.
        /// </summary>
        public string acLocalisation { get; set; }

        /// <summary>
        /// List of the licenses associated with the database.
        /// </summary>
        public List<License> licenseList { get; set; }
    }
}
