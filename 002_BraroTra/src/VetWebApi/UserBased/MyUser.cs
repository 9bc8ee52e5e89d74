/*
 * Holds one user's SQL connection string, which is set by whoever creates it.
 */
using System.Web;

namespace VetWebApi.UserBased
{
    public class MyUser
    {
        public string SQLConnectionString
        {
            get;
            set;
        }
    }
}
