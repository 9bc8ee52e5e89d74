/*
 * Groups a username, a password and a sequence of DatabaseUser entries, all set together by the
 * single constructor.
 */
using System;
using System.Collections.Generic;

namespace Model.LoginModels
{
    public class TestUser
    {
        public String Username { get; set; }
        public String Password { get; set; }
        public IEnumerable<DatabaseUser> DatabaseList { get; set; }

        /// <summary>
        /// Stores the given references as they are, with no null checks, and does not enumerate the
        /// sequence, so a lazy sequence passed here stays lazy.
        /// </summary>
        public TestUser(string username, string password, IEnumerable<DatabaseUser> databaseList)
        {
            Username = username;
            Password = password;
            DatabaseList = databaseList;
        }
    }
}
