/*
 * Exposes two anonymous GET endpoints that take no input: api/test wraps a fixed status string in
 * a ReturnClass through CreateResult and returns it with 200, while api/test/weather returns an
 * empty string.
 */
using System;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using BraroTra.Repository;
using Model;
using VetWebApi.Attributes;

namespace BraroTra.Controllers.Agriculture
{
    public class TestController : BaseController
    {
        [HttpGet]
        [ResponseType(typeof(string))]
        [IncludeInApiExplorer]
        [AllowAnonymous]
        [Stopwatch]
        [Route("api/test")]
        public async Task<IHttpActionResult> Get()
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                    string val = "OK Private server";
                    CreateResult(val, val.GetType(), ref rc,null);
            }
            catch (Exception e)
            {
                // Any exception raised while building the result is reported inside the 200
                // response rather than as an HTTP error status.
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(string))]
        [IncludeInApiExplorer]
        [AllowAnonymous]
        [Stopwatch]
        [Route("api/test/weather")]
        public string GetMockWeatherData()
        {
            return "";
        }
    }
}
