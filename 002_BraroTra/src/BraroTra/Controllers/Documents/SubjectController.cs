/*
 * PUT endpoints that add or delete owner subjects and holdings. Each action builds an
 * OwnerRepository on the caller's connection string from BaseController, calls one repository
 * method, and copies the boolean outcome into a ReturnClass. Exceptions are caught and turned into
 * success=false with the exception message. Every path therefore answers 200 OK, and clients must
 * read success rather than the HTTP status. The actions are marked async but never await, so they
 * run synchronously.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using Model;
using Model.Geometry;
using Model.People;
using VetWebApi.Attributes;
using VetWebApi.Repository;

namespace BraroTra.Controllers.Documents
{
    public class SubjectController : BaseController
    {
        
        /// <summary>
        /// Add a Subject
        /// </summary>
        [HttpPut]
        [ResponseType(typeof(Owner))]
        [IncludeInApiExplorer]
        [Route("api/add/subject")]
        public async Task<IHttpActionResult> PutSubject([FromBody] Owner subject)
        {
            var r = new ReturnClass();
            try
            {
                string error = "";
                // error starts empty and is filled only by the repository's out parameter.
                OwnerRepository repo = new OwnerRepository(GetSqlConnectionStringFromUser());
                // The repository reports its failure reason through error. That text is copied
                // into r.error whether or not res is true.
                bool res = repo.insertSubject(subject, out error);
                r.success = res;
                r.error = error;

            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

        /// <summary>
        /// Add a Holding
        /// </summary>
        [HttpPut]
        [ResponseType(typeof(Owner))]
        [IncludeInApiExplorer]
        [Route("api/add/holding")]
        public async Task<IHttpActionResult> PutHolding([FromBody] Owner subject)
        {
            var r = new ReturnClass();
            try
            {
                string error = "";
                OwnerRepository repo = new OwnerRepository(GetSqlConnectionStringFromUser());
                // This uses the same Owner payload as PutSubject; only the repository method
                // differs.
                bool creationRes = repo.insertHolding(subject, out error);
                r.success = creationRes;
                r.error = error;

            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

        /// <summary>
        ///  Delete a Subject
        /// </summary>
        [HttpPut]
        [ResponseType(typeof(Owner))]
        [IncludeInApiExplorer]
        [Route("api/subject/delete")]
        public async Task<IHttpActionResult> DeleteSubject([FromBody] Owner subject)
        {
            var r = new ReturnClass();
            try
            {
                OwnerRepository repo = new OwnerRepository(GetSqlConnectionStringFromUser());
                // DeleteSubject returns only a bool, so r.error stays unset unless an exception is
                // thrown.
                bool res = repo.DeleteSubject(subject);
                r.success = res;
            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

        /// <summary>
        ///  Delete a Holding
        /// </summary>
        [HttpPut]
        [ResponseType(typeof(Gmid))]
        [IncludeInApiExplorer]
        [Route("api/holding/delete")]
        public async Task<IHttpActionResult> DeleteHolding([FromBody] Gmid holding)
        {
            var r = new ReturnClass();
            try
            {
                OwnerRepository repo = new OwnerRepository(GetSqlConnectionStringFromUser());
                // A false result gives no reason; only a thrown exception fills r.error.
                bool res = repo.DeleteHolding(holding);
                r.success = res;
            }
            catch (System.Exception ex)
            {
                r.error = ex.Message;
                r.success = false;
            }

            return Ok(r);
        }

    }
}
