/*
 * Serves field data for maps and offline use, and accepts changes to fields. A GET reads one
 * field's geometry with a parameterised SQL query. Two POST endpoints return geometry and
 * set-of-use data for offline sync through AgricultureRepository. Two PUT endpoints delete and
 * insert fields through the same repository. Every action packs its result or exception message
 * into a ReturnClass and returns it with Ok.
 */
using Common;
using BraroTra.Repository;
using BraroTra.Repository.Agriculture;
using Model;
using Model.Geometry;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Models;

namespace BraroTra.Controllers
{
    /// <summary>
    /// FieldController
    /// </summary>
    public class FieldController : BaseController
    {
        /// <summary>
        /// GetSelectedUsedMaterial
        /// </summary>
        /// <param name="acField"></param>
        /// <returns></returns>
        [HttpGet, ResponseType(typeof(List<Model.Field>)), IncludeInApiExplorer, Route("api/field/geometry")]
        public async Task<IHttpActionResult> GetSelectedUsedMaterial(string acField = "")
        {
            // The route name says geometry, but the method is named GetSelectedUsedMaterial. It
            // returns a list of Model.Field rows for the requested acField.
            ReturnClass returnClass = new ReturnClass();

            try
            {
                string sql = "";
                var repository = new BaseRepository(GetSqlConnectionStringFromUser());

                // Joins tFA_Field to tHE_SetSubj on the field code to fetch acName2. STAsText
                // returns the acGeometryTransformed spatial value as well-known text under the
                // name acGeometry. Because the join is an inner join, a field with no matching
                // tHE_SetSubj row is not returned.
                sql = @"select acField, anLatitude, anLongitude, acGeometryTransformed.STAsText() AS acGeometry, acName2 
                                                    from tFA_Field F 
                                                    join tHE_SetSubj S on S.acSubject = F.acField
                                                    WHERE acField=@acField";

                // acField is passed as the named parameter @acField through an anonymous object
                // rather than being joined into the SQL text.
                var result = await repository.GenericSelectAsync<Model.Field>(sql, new { acField = acField });
                // No sync time is involved, so all three trailing CreateResults arguments are
                // null.
                CreateResults(result, result.GetType(), ref returnClass, null, null, null);
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);
        }


        /// <summary>
        /// GetAllGeometry
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(GeometryWrapper)), IncludeInApiExplorer, Route("api/offline/geometry")]
        public async Task<IHttpActionResult> GetAllGeometry([FromBody] SyncTime syncTime)
        {
            ReturnClass returnClass = new ReturnClass();
            try
            {
                // Unlike the book-coded and calendar endpoints, this action does not refresh
                // syncTime.timeToSync from the database.
                var repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                var result = await repository.GetGeometryWrapper(syncTime);
                // CreateResult therefore returns the timeToSync value that arrived in the request
                // body. A null body makes the repository call or this property read throw, which
                // the catch block reports.
                CreateResult(result, result.GetType(), ref returnClass, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);
        }

        /// <summary>
        /// GetAllSetOfUse
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>
        [HttpPost, ResponseType(typeof(Model.Agriculture.SetOfUse)), IncludeInApiExplorer, Route("api/offline/setofuse")]
        public async Task<IHttpActionResult> GetAllSetOfUse([FromBody] SyncTime syncTime)
        {
            ReturnClass returnClass = new ReturnClass();
            try
            {
                // Set-of-use data follows the same steps as geometry, with no database timestamp.
                var repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                var result = await repository.GetSetOfUses(syncTime);
                // The timeToSync sent back here is the client's own value.
                CreateResult(result, result.GetType(), ref returnClass, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);
        }


        /// <summary>
        /// DeleteField
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/field/delete")]
        public async Task<IHttpActionResult> DeleteField(Model.Field field)
        {
            ReturnClass returnClass = new ReturnClass();

            try
            {
                // DeleteField has no [FromBody], but Web API binds complex types from the body by
                // default, so the Field object still comes from the request body.
                string error = "";
                var repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                // The repository decides whether the delete succeeded. Its boolean and out error
                // text are copied straight into the ReturnClass.
                var result = repository.DeleteField(field, out error);
                returnClass.success = result;
                returnClass.error = error;               
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            return Ok(returnClass);            
        }

        /// <summary>
        /// InsertFieldWithDetail
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        [HttpPut, IncludeInApiExplorer, Route("api/field/add")]
        public async Task<IHttpActionResult> InsertFieldWithDetail(PostField field)
        {
            ReturnClass returnClass = new ReturnClass();

            try
            {
                // The insert is exposed as a PUT on api/field/add, and PostField is bound from the
                // body.
                string error = "";
                var repository = new AgricultureRepository(GetSqlConnectionStringFromUser());
                // insertField receives the whole PostField object, which the method name suggests
                // includes detail data. Its result and error go back to the client as is.
                var result = repository.insertField(field, out error);
                returnClass.success = result;
                returnClass.error = error;
            }
            catch (Exception e)
            {
                returnClass.error = e.Message;
                returnClass.success = false;
            }
            // Both the success and the failure path return Ok, so the outcome is visible only in
            // returnClass.
            return Ok(returnClass);
        }


    }
}
