/*
 * Serves predefined animal group filters for offline sync: the sync window is closed at the
 * database's current time, the filters are read through BluetoothRepository, and they are wrapped
 * in a ReturnClass together with that time.
 */
using Model;
using Model.Bluetooth;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using BraroTra.Repository;
using VetWebApi.Repository.Document;
using Dapper;
using VetWebApi.Attributes;
using Model.Documents;
using VetWebApi.Models;
using BraroTra.Controllers;

namespace VetWebApi.Controllers
{
    public class BluetoothController : BaseController
    {
        [HttpPost]
        [ResponseType(typeof(List<AnimalGroupsFilter>))]
        [IncludeInApiExplorer]
        [Route("api/bluetooth/filters/")]
        public async Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();

            try
            {
                var bluetoothRepository = new BluetoothRepository(GetSqlConnectionStringFromUser());
                // Taking timeToSync from the database clock before the query makes one value serve
                // as both the upper bound of the read and the time sent back for the next sync.
                syncTime.timeToSync = bluetoothRepository.getDBTimeString();
                var results = await bluetoothRepository.GetAllPredefinedFilters(syncTime);


                CreateResults(results, results.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

    }
}
