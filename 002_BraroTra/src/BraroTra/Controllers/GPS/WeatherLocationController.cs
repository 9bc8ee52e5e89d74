/*
 * Returns every row of dbo.tFA_WeatherLocation for the caller's database, highest anQId first. The
 * query runs through BaseRepository.GenericSelectAsync, which maps columns onto WeatherLocation,
 * and the list is packed into a ReturnClass; any exception is reported inside rc with success
 * false while the HTTP response stays Ok.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using static Model.LicenseData;
using Model.Weather;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Http;
using VetWebApi.Models;
using WebActivatorEx;
using VetWebApi.Attributes;
using System.Web.Http.Description;
using System.Net.Http;

namespace BraroTra.Controllers.GPS
{
    public class WeatherLocationController : BaseController
    {
        /// <summary>
        /// Used to get Weather Locations
        /// </summary>
        /// <returns>All the Weather Locations</returns>
        [HttpPost]
        [ResponseType(typeof(List<WeatherLocation>))]
        [IncludeInApiExplorer]
        [Route("api/weather/location")]
        public async Task<IHttpActionResult> GetWeatherLocations()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                BaseRepository repository = new BaseRepository(GetSqlConnectionStringFromUser());
                // No WHERE clause and no parameters, so null is passed for them; the selected
                // column names must match WeatherLocation's properties for the mapping to fill
                // them.
                string sqlGetWeatherLocation = @"SELECT  acLocation,
	                                						anLat,
	                                						anLon,
	                                						anActive,
	                                						anIsDefault,
	                                						anQId,
	                                						acOrderStatus,
                                        					adExpirationDate,
                                        					anIsTrial,
	                                						anUtcTimeoffset,    
                                                            anIsOrdered
	                                					FROM dbo.tFA_WeatherLocation 
	                                					ORDER BY anQId DESC";
                var result = await repository.GenericSelectAsync<WeatherLocation>(sqlGetWeatherLocation, null);
                // The runtime type of the result is what CreateResults uses to fill rc.
                CreateResults(result, result.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


    }
}
