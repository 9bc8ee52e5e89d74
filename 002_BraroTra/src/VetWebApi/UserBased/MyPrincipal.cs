/*
 * Extends GenericPrincipal with user details and the databases available to the user; both are set
 * after construction and stay null until assigned.
 */
using Model;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web;

namespace VetWebApi.UserBased
{
        public class MyPrincipal:GenericPrincipal
        {
            public MyPrincipal(IIdentity identity, string[] roles) : base(identity, roles)
            {
              
            }

            public MyUser UserDetails { get; set; }

            public IEnumerable<DatabaseUser> Databases { get; set; }
        }
}
