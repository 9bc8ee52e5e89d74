/*
 * Base for the API controllers. It fills a ReturnClass envelope with a whole list, one page of a
 * list, or a single result. It also gives derived controllers the SQL connection string of the
 * current principal and the "SessionClass" action argument. Results are written into the caller's
 * ReturnClass through ref, so the controller keeps ownership of the envelope it returns.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Web.Http;
using VetWebApi.Attributes;
using VetWebApi.UserBased;

namespace BraroTra.Controllers
{
    public class BaseController : ApiController
    {

        protected UserConnectionData sessionClassNew;

        public void CreateResults(object list, Type typ, ref Model.ReturnClass rc, int? page = null, int? results = null,
            string syncTime = null)
        {
            // The count is read through dynamic, so list must have a Count property at runtime; a
            // plain IEnumerable would throw a binder exception here.
            rc.totalResults = ((dynamic)list).Count;

            if (syncTime != null)
            {
                rc.syncDateTime = syncTime;
            }

            // Paging runs only when both values are given, and page is 1-based. For page=3 and
            // results=10 it skips 20 and takes 10; items 30 onward are then probed, and if any
            // exist nextPage becomes 4, otherwise it stays 3.
            if (page != null && results != null)
            {
                //create a page.. skip the pages + 1* pagesize - take pageSize
                int skip = Convert.ToInt32(page) - 1;
                int take = Convert.ToInt32(results);
                // The cast to IEnumerable<object> works only for collections of reference types,
                // through covariance.
                rc.results = ((IEnumerable<object>)list).Skip(skip * take).Take(take);
                // results is a deferred LINQ query, so Count() enumerates it here and again
                // whenever it is serialized.
                rc.resultsPage = ((IEnumerable<object>)rc.results).Count();
                rc.page = Convert.ToInt32(page);
                rc.nextPage = rc.page;
                if (((IEnumerable<object>)list).Skip((skip + 1) * take).Take(take).Count() > 0)
                {
                    rc.nextPage = rc.page + 1;
                }
            }
            else
            {
                rc.resultsPage = ((dynamic)list).Count;
                rc.results = list;
            }
        }

        public void CreateResult(object result, Type typ, ref Model.ReturnClass rc, string timeToSync = null)
        {
            // A single result always reports one item, leaves totalResults and page untouched, and
            // overwrites syncDateTime even with null.
            rc.resultsPage = 1;
            rc.results = result;
            rc.syncDateTime = timeToSync;
        }

        protected UserConnectionData GetUserConnectionDataAndToken()
        {
            UserConnectionData sessionClass = new UserConnectionData();

            // When no "SessionClass" argument is present, an empty new instance is returned
            // instead of null.
            if (ActionContext.ActionArguments.ContainsKey("SessionClass"))
            {
                sessionClass = (UserConnectionData)ActionContext.ActionArguments["SessionClass"];

                return sessionClass;
            }
            return sessionClass;
        }

        protected new VetWebApi.Attributes.NotFoundWithObjectActionResult NotFound(string message)
        {
            return new VetWebApi.Attributes.NotFoundWithObjectActionResult(message, this.Request);
        }


        protected string GetSqlConnectionStringFromUser()
        {
             // Any principal other than MyPrincipal yields an empty string, which callers pass on
             // to their repositories unchanged.
             if (Thread.CurrentPrincipal is MyPrincipal castedUser)
             {
                 return castedUser.UserDetails.SQLConnectionString;
             }
 
             return string.Empty;
        }
    }
}
