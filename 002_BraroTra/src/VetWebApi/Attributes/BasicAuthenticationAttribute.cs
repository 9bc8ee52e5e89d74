/*
 * Authenticates Web API requests with HTTP Basic credentials and produces the principal that
 * controllers later read. The abstract filter runs first: it skips actions or controllers marked
 * AllowAnonymous, stores the "dbid" and "local" request headers in per-request storage, and
 * decodes the user name and password from the Authorization header. It then calls the abstract
 * overload, which the derived class implements by checking the credentials through LoginBL against
 * the selected database. A principal carrying the user's connection string and database list is
 * attached to the thread and to the HTTP context; a null principal becomes a 401-style failure
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Filters;
using VetWebApi.UserBased;

namespace VetWebApi.Attributes
{
    /// <summary>
    /// Validates credentials against the database chosen by the "dbid" header and returns a
    /// MyPrincipal with role "user", or null when the login fails.
    /// </summary>
    public class IdentityBasicAuthenticationAttribute : BasicAuthenticationAttribute
    {
        

        protected override async Task<IPrincipal> AuthenticateAsync(string userName, string password,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Retrieve the user here and make sure they are who they say they are. 
            MyUser thisUser = new MyUser();


            // SelectedDatabaseId is read from the current request's items, so the base
            // AuthenticateAsync must have stored the header before this overload is called.
            var loginBl = new BraroTra.BL.LoginBL(userName, password,SelectedDatabaseId);
            thisUser.SQLConnectionString = loginBl.getConnString(null);
            var principal = new MyPrincipal(new GenericIdentity(userName), new[] { "user" });
            principal.UserDetails = thisUser;

            if (loginBl.IsSucces)
            {
                principal.Databases = loginBl.ListOfDatabases;
            }
            else
            {
                return null;
            }

            // Both the thread principal and the HTTP context user are set, so code reading either
            // one sees the same principal; LoginController reads Thread.CurrentPrincipal.
            System.Threading.Thread.CurrentPrincipal = principal;
            System.Web.HttpContext.Current.User = principal;
            return principal;
        }
    }

    public abstract class BasicAuthenticationAttribute : Attribute, IAuthenticationFilter
    {
        public string Realm { get; set; }
        /// <summary>
        /// Private object instances used as keys cannot collide with any other entry in
        /// HttpContext.Items.
        /// </summary>
        private static readonly object SelectedDatabaseIdKey = new object();
        private static readonly object LocalKey = new object();

        /// <summary>
        /// Kept in HttpContext.Items, not in a field, so each request has its own value even though
        /// the attribute instance is reused.
        /// </summary>
        public string SelectedDatabaseId
        {
            get { return GetRequestItem(SelectedDatabaseIdKey); }
            set { SetRequestItem(SelectedDatabaseIdKey, value); }
        }

        public string Local
        {
            get { return GetRequestItem(LocalKey); }
            set { SetRequestItem(LocalKey, value); }
        }

        /// <summary>
        /// Returns null outside an HTTP context, or when the stored item is missing or not a
        /// string.
        /// </summary>
        private static string GetRequestItem(object key)
        {
            var httpContext = System.Web.HttpContext.Current;
            return httpContext == null ? null : httpContext.Items[key] as string;
        }

        private static void SetRequestItem(object key, string value)
        {
            var httpContext = System.Web.HttpContext.Current;
            if (httpContext != null)
            {
                httpContext.Items[key] = value;
            }
        }

        /// <summary>
        /// An AllowAnonymous attribute on either the action or its controller skips the whole
        /// filter, including the header capture.
        /// </summary>
        private static bool SkipAuthorization(HttpAuthenticationContext context)
        {
            return context.ActionContext.ActionDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any()
                   || context.ActionContext.ControllerContext.ControllerDescriptor.GetCustomAttributes<AllowAnonymousAttribute>().Any();
        }

        public async Task AuthenticateAsync(HttpAuthenticationContext context, CancellationToken cancellationToken)
        {
            if (SkipAuthorization(context))
            {
                return;
            }

            HttpRequestMessage request = context.Request;
            AuthenticationHeaderValue authorization = request.Headers.Authorization;

            IEnumerable<string> dbIdValues;
            // The headers are captured before any credential check, so their values are stored
            // even when authentication later stops early; only the first value of each header is
            // kept.
            request.Headers.TryGetValues("dbid", out dbIdValues);
            if (!dbIdValues.IsNullOrEmpty() && dbIdValues.Any())
            {
                SelectedDatabaseId = dbIdValues.First();
            }

            IEnumerable<string> localValues;
            request.Headers.TryGetValues("local", out localValues);
            if (!localValues.IsNullOrEmpty() && localValues.Any())
            {
                Local = localValues.First();
            }

            // A missing header, or a scheme other than "Basic", leaves the request unauthenticated
            // without an error, so later authorization decides the outcome.
            if (authorization == null)
            {
                return;
            }

            if (authorization.Scheme != "Basic")
            {
                return;
            }

            // For example, "Authorization: Basic" with nothing after the scheme fails here with
            // "Missing credentials".
            if (String.IsNullOrEmpty(authorization.Parameter))
            {
                context.ErrorResult = new AuthenticationFailureResult("Missing credentials", request);
                return;
            }

            Tuple<string, string> userNameAndPassword = ExtractUserNameAndPassword(authorization.Parameter);
            if (userNameAndPassword == null)
            {
                context.ErrorResult = new AuthenticationFailureResult("Invalid credentials", request);
                return;
            }

            string userName = userNameAndPassword.Item1;
            string password = userNameAndPassword.Item2;

            var principal = await AuthenticateAsync(userName, password, cancellationToken);
            if (principal == null)
                context.ErrorResult = new AuthenticationFailureResult("Invalid username or password", request);

            else
                context.Principal = principal;
        }

        protected abstract Task<IPrincipal> AuthenticateAsync(string userName, string password, CancellationToken cancellationToken);

        /// <summary>
        /// Returns null at the first malformed step: bad Base64, bytes that are not ASCII, empty
        /// text, or no separator.
        /// </summary>
        private static Tuple<string, string> ExtractUserNameAndPassword(string authorizationParameter)
        {
            byte[] credentialBytes;

            try
            {
                credentialBytes = Convert.FromBase64String(authorizationParameter);
            }
            catch (FormatException)
            {
                return null;
            }

            Encoding encoding = Encoding.ASCII;
            // The shared ASCII instance is read-only, so a clone is needed before the fallback can
            // be changed; the exception fallback rejects non-ASCII bytes instead of silently
            // replacing them.
            encoding = (Encoding)encoding.Clone();
            encoding.DecoderFallback = DecoderFallback.ExceptionFallback;
            string decodedCredentials;

            try
            {
                decodedCredentials = encoding.GetString(credentialBytes);
            }
            catch (DecoderFallbackException )
            {
                return null;
            }

            if (string.IsNullOrEmpty(decodedCredentials))
            {
                return null;
            }

            // Only the first occurrence splits the text, so the password keeps any later
            // occurrences; text that starts with the separator gives an empty user name.
            int colonIndex = decodedCredentials.IndexOf(Convert.ToChar(58));

            if (colonIndex == -1)
            {
                return null;
            }

            string userName = decodedCredentials.Substring(0, colonIndex);
            string password = decodedCredentials.Substring(colonIndex + 1);
            return new Tuple<string, string>(userName, password);
        }

        public Task ChallengeAsync(HttpAuthenticationChallengeContext context, CancellationToken cancellationToken)
        {
            Challenge(context);
            return System.Threading.Tasks.Task.FromResult(0);
        }

        /// <summary>
        /// With Realm set to vet, the challenge parameter becomes realm="vet"; with no realm, a
        /// bare Basic challenge is sent.
        /// </summary>
        private void Challenge(HttpAuthenticationChallengeContext context)
        {
            string parameter;

            if (String.IsNullOrEmpty(Realm))
            {
                parameter = null;
            }
            else
            {
                parameter = "realm=\"" + Realm + "\"";
            }

            context.ChallengeWith("Basic", parameter);
        }

        /// <summary>
        /// Only one instance of this filter is applied per action.
        /// </summary>
        public virtual bool AllowMultiple
        {
            get
            {
                return false;
            }
        }
    }
}
