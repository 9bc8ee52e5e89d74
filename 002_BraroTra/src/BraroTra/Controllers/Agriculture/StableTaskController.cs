/*
 * Accepts PUT requests that store stable task materials and resources. Each action hands the
 * request body to a StableTaskRepository built with the connection string from the inherited
 * GetSqlConnectionStringFromUser. The repository's boolean result and out error text are copied
 * into a ReturnClass. Exceptions are caught and reported as success = false with their message,
 * and the answer is 200 OK either way, so callers must check success.
 */
using BraroTra.Repository;
using BraroTra.Repository.Agriculture;
using BraroTra.Repository.Animal;
using Model;
using Model.Agriculture;
using Model.StableTask;
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Description;
using VetWebApi.Attributes;

namespace BraroTra.Controllers.Agriculture
{
    public class StableTaskController : BaseController
    {
        /// <summary>
        /// Inserts new stable task material
        /// </summary>
        /// <param name="stableTaskMaterial"></param>
        /// <returns>Result of the insert</returns>
        /// <response code="200">Material inserted result</response>
        [HttpPut]
        [ResponseType(typeof(StableTaskMaterial_Temp))]
        [IncludeInApiExplorer]
        [Route("api/stabletask/material")]
        public async Task<IHttpActionResult> InsertStableTaskMaterial([FromBody] StableTaskMaterial_Temp stableTaskMaterial)
        {
            // Created before the try block so the catch handler can fill the same object that is
            // returned.
            ReturnClass rc = new ReturnClass();
            try
            {
                string error = "";
                StableTaskRepository stableTaskRepository = new StableTaskRepository(GetSqlConnectionStringFromUser());
                // The body is passed on unchecked; a missing body arrives as null, and the
                // controller does nothing further with it.
                bool isSuccess = stableTaskRepository.InsertStableTaskMaterial(stableTaskMaterial, out error);

                rc.success = isSuccess;
                rc.error = error;

            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }

        /// <summary>
        /// Inserts new stable task resource
        /// </summary>
        /// <param name="stableTaskResource"></param>
        /// <returns>Result of the insert</returns>
        /// <response code="200">Resource inserted result</response>
        [HttpPut]
        [ResponseType(typeof(StableTaskResource))]
        [IncludeInApiExplorer]
        [Route("api/stabletask/resource")]
        public async Task<IHttpActionResult> InsertStableResource([FromBody] StableTaskResource stableTaskResource)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string error = "";
                StableTaskRepository stableTaskRepository = new StableTaskRepository(GetSqlConnectionStringFromUser());
                // Same pattern as the material insert: the repository decides success and supplies
                // the error text that is copied below.
                bool isSuccess = stableTaskRepository.InsertStableTaskResource(stableTaskResource, out error);

                rc.success = isSuccess;
                rc.error = error;

            }
            catch (Exception exception)
            {
                rc.error = exception.Message;
                rc.success = false;
            }

            return Ok<ReturnClass>(rc);

        }

    }
}
