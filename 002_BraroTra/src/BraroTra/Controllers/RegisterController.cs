/*
 * Registers a mobile app installation for sync and records farm registrations. RegisterDevice
 * upserts the user, device, app and install row in tFA_M_UserRegistry with one SQL batch, then
 * calls DeleteOldDataFromAllTrackingTables. FarmRegistration passes the request to
 * LivestockRepository.VeonFarmRegistration and copies its result and error text. Both actions
 * report through a ReturnClass returned with Ok.
 */
using Common;
using BraroTra.Repository;
using Model;
using Model.Documents;
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Repository;
using VetWebApi.Repository.Invoice;

namespace BraroTra.Controllers
{
    /// <summary>
    /// RegisterController
    /// </summary>
    public class RegisterController : BaseController
    {
       /// <summary>
       /// RegisterDevice
       /// </summary>
       /// <param name="model"></param>
       /// <returns></returns>
        [HttpPut, ResponseType(typeof(Model.Offline.RegisterModel)), IncludeInApiExplorer, Stopwatch, Route("api/register")]
        public async Task<IHttpActionResult> RegisterDevice([FromBody]Model.Offline.RegisterModel model)
        {
            Model.ReturnClass rc = new Model.ReturnClass();
            try
            {
                // The registry write and the tracking cleanup both run through this one
                // OfflineRepository.
                var repository = new OfflineRepository(GetSqlConnectionStringFromUser());

                // If a row with the same device, app, install and user exists, only its last sync
                // time and row version are updated. Otherwise any row for that device and user is
                // deleted before a new row is inserted, so a new acInstallId on the same device
                // replaces the old row. On that insert path only the new row remains for the
                // device and user.
                string sql = @" if exists (select acUsername, acDeviceId, acAppId, acInstallId from dbo.tFA_M_UserRegistry where acDeviceId = @acDeviceId AND acAppId = @acAppId AND acInstallId = @acInstallId AND acUsername = @acUsername)
	                                            begin
	                                               update tFA_M_UserRegistry set  adLastDateTimeSync = @adLastDateTimeSync, abLastRowVersionSync = @abLastRowVersionSync
	                                               where acDeviceId = @acDeviceId AND acAppId = @acAppId AND acInstallId = @acInstallId AND @acUsername = acUsername
	                                            end
                                                else
                                                begin
                                                 if exists (select acUsername, acDeviceId from dbo.tFA_M_UserRegistry where acDeviceId = @acDeviceId AND acUsername = @acUsername)
                                                 begin
                                                     delete from tFA_M_UserRegistry
                                                     where acDeviceId = @acDeviceId AND acUsername = @acUsername
                                                    end                                            
	                                                 insert into tFA_M_UserRegistry (acUsername, adLastDateTimeSync, abLastRowVersionSync, acDeviceId, acAppId, acInstallId)
	                                                 values (@acUsername, @adLastDateTimeSync, @abLastRowVersionSync, @acDeviceId, @acAppId, @acInstallId)
                                                   end";

                // The model's properties supply the @ parameters by name, so RegisterModel must
                // carry every value the batch uses.
                await repository.GenericExecuteAsync(sql, model);
                // The cleanup runs only after the registry batch completed without an exception.
                // If it throws, the catch block reports the failure even though the registry row
                // was already written.
                repository.DeleteOldDataFromAllTrackingTables();
                // success is set to true only after both steps have finished.
                rc.success = true;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// FarmRegistration
        /// </summary>
        /// <param name="farmRegister"></param>
        /// <returns></returns>
        [HttpPut, ResponseType(typeof(Model.Documents.FarmRegistration)), IncludeInApiExplorer, Route("api/veon/farmregistration")]
        public async Task<IHttpActionResult> FarmRegistration([FromBody] FarmRegistration farmRegister)
        {
            // FarmRegistration creates its ReturnClass without the Model prefix, because the using
            // Model directive makes it the same type.
            ReturnClass rc = new ReturnClass();

            try
            {
                string error = "";
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // VeonFarmRegistration receives the FarmRegistration body. Its boolean and out
                // error text become the response fields.
                var result = repository.VeonFarmRegistration(farmRegister, out error);
                rc.success = result;
                rc.error = error;

            }
            catch (Exception e)
            {
                // Exceptions from the repository are reported with their message and success
                // false.
                rc.error = e.Message;
                rc.success = false;
            }
            // As in every action here, the response status is 200 and the outcome is carried in
            // rc.
            return Ok(rc);
        }
    }
}
