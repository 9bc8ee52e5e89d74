using Newtonsoft.Json;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Model
{
    /// <summary>
    /// Universal object for everything inside of the mobile app. Every method from mobile api live class if is successfully execute, result allways contains this object.
    /// </summary>
    public class ReturnClass
    {
        /// <summary>
        /// Initializes new instance of ReturnClass.
        /// </summary>
        public ReturnClass()
        {
            // A new result starts out successful, on page 1 with next page 1, an empty guid and no
            // error, post id or results.
            success = true;
            error = null;
            postId = null;
            page = 1;
            guid = "";
            nextPage = 1;
            // Only the whole hours of the server's current UTC offset are kept, so an offset of
            // +5:30 is sent as 5.
            timeZoneOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Hours;
            results = null;
        }

        /// <summary>
        /// Represents if some problems in communication server-client or something on server side. 
        /// </summary>
        public bool success { get; set; }

        /// <summary>
        /// Backing field, so that setting error can also fill errorCode.
        /// </summary>
        private string _error;

        /// <summary>
        /// Represents if some problems in communication server-client or something on server side. 
        /// </summary>
        public string error
        {
            get { return _error; }
            set
            {
                _error = value;

                // Only text in the SQL Server message form "Msg 547, Level 16, ..." yields a code,
                // and the first digit run is taken: that example gives "547". Any other text, or
                // null, leaves errorCode as it was.
                if (value != null && value.StartsWith("Msg "))
                {
                    // Regex.Match returns an empty Value when there are no digits, so a message
                    // "Msg x" sets errorCode to "".
                    errorCode = Regex.Match(value, @"\d+").Value;
                }
            }
        }

        /// <summary>
        /// Represents the DeleteObjects list. Is empty for every procedure except TFAgetDeleted.
        /// </summary>
        public int[] deleted { get; set; }

        /// <summary>
        /// For paging results.
        /// </summary>
        public int totalResults { get; set; }

        /// <summary>
        /// For paging results.
        /// </summary>
        public int page { get; set; }

        /// <summary>
        /// For paging results.
        /// </summary>
        public int nextPage { get; set; }

        /// <summary>
        /// How many records is on every paging call.
        /// </summary>
        public int resultsPage { get; set; }

        /// <summary>
        /// Time zone offset.
        /// </summary>
        public int timeZoneOffset { get; set; }

        /// <summary>
        /// Represents real generic held for every kind of model.
        /// </summary>
        public object results { get; set; }

        /// <summary>
        /// Thisis for every insert, update and delete statement. 
        /// </summary>
        public string postId { get; set; }

        /// <summary>
        /// Represents guid of the last sync.
        /// </summary>
        public string guid { get; set; }

        /// <summary>
        /// Database version.
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// Represents sync date time.
        /// </summary>
        public string syncDateTime { get; set; }

        /// <summary>
        /// Represents sql server error code.
        /// </summary>
        public string errorCode { get; set; }
    }
}
