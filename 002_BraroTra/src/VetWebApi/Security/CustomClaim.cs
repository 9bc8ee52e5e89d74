/*
 * Builds a principal for a username with one identity under a custom authentication type, carrying
 * a SqlConnectionString claim whose value is a fixed string.
 */
using System;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;

namespace VetWebApi.Security
{
    public class CustomClaim : ClaimsPrincipal
    {
        public CustomClaim(string username) 
        {
            var customIdentity = new ClaimsIdentity(new GenericIdentity(username, "PHV Custom Authentication"));
            var connectionStringClaim = new Claim("SqlConnectionString", "sdadsadadasdsadads", ClaimValueTypes.String);
            customIdentity.AddClaim(connectionStringClaim);

            AddIdentity(customIdentity);
        }
    }
}
