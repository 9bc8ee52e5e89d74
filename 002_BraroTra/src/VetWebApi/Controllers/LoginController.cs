/*
 * Web API endpoints for an authenticated user: one lists the databases attached to the principal
 * by the Basic authentication filter, the others open the user's SQL connection and report licence
 * and system-parameter details. Licences are loaded through LicenseRepository, each one is passed
 * through LicenseBL together with the registered user, and the entries named DX01 and DX02 are
 * dropped. Every endpoint wraps its payload in a ReturnClass and answers with HTTP 200, so callers
 * have to check the success and error fields.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using BraroTra;
using BraroTra.BL;
using BraroTra.Controllers;
using BraroTra.Repository;
using Model;
using Newtonsoft.Json.Linq;
using VetWebApi.Attributes;
using VetWebApi.UserBased;

namespace VetWebApi.Controllers
{
    [ApiExplorerSettings(IgnoreApi = false)]
    public class LoginController : BaseController
    {
        [ResponseType(typeof(IEnumerable<DatabaseUser>))]
        [IncludeInApiExplorer]
        [Route("api/database")]
        public async Task<IHttpActionResult> GetDatabases()
        {
            ReturnClass ret = new ReturnClass();
            var user = (MyPrincipal)System.Threading.Thread.CurrentPrincipal;
            ret.success = true;
            ret.results = user.Databases;
            return Ok(ret);
        }
        

        [Stopwatch]
        [ResponseType(typeof(IEnumerable<License>))]
        [IncludeInApiExplorer]
        [Route("api/license")]
        public async Task<IHttpActionResult> GetDatabaseLicences()
        {
            ReturnClass ret = new ReturnClass();
            try
            {
                // Each licence is replaced by the version LicenseBL produces from it and the
                // registered user, keeping the list order.
                LicenseRepository lr = new LicenseRepository(GetSqlConnectionStringFromUser());
                var licenses = lr.GetLicenses().ToList();
                var reguser = lr.GetRegUser();

                for (int i = 0; i < licenses.Count; i++)
                {
                    LicenseBL bl = new LicenseBL(licenses.ElementAt(i), reguser);
                    licenses[i] = bl.license;

                }
                // Only the first match is removed; when there is none, FirstOrDefault gives null
                // and Remove leaves the list unchanged unless it holds a null entry.
                licenses.Remove(licenses.FirstOrDefault(x => x.licenseName == "DX01"));
                licenses.Remove(licenses.FirstOrDefault(x => x.licenseName == "DX02"));
                CreateResults(licenses, licenses.GetType(), ref ret);
            }
            catch (Exception e)
            {
                ret.error = e.Message;
                ret.success = false;    
            }
            return Ok(ret);
        }

        [HttpGet]
        [ResponseType(typeof(DatabaseUser))]
        [IncludeInApiExplorer]
        [Route("api/database/detail")]
        public async Task<IHttpActionResult> Get()
        {
            ReturnClass cls = new ReturnClass();
            try
            {
                BraroTra.Repository.BaseRepository baseRepository = new BraroTra.Repository.BaseRepository(GetSqlConnectionStringFromUser());
                // First throws when the table returns no rows; the catch below turns that into an
                // error result.
                var buildNo = baseRepository.GenericSelect<int>("select anBuildNo from tpa_sysparamsys").First();

                DatabaseUser dbuser = new DatabaseUser();

                // The minimal mobile version is derived from the integer build number read above.
                dbuser.minMobileVersionCode = VersionHelper.getMinimalMobileVersion(buildNo);
                dbuser.anBuildNo = buildNo.ToString();

                dbuser.acLocalisation = (baseRepository.GenericSelect<string>("select acLocalization from tPA_SysParamSys").First());
                // anBuildNo ends up holding this value read as a string, replacing the one set
                // from the integer read.
                dbuser.anBuildNo = (baseRepository.GenericSelect<string>("select anBuildNo from tPA_SysParamSys").First());

                BraroTra.Repository.LicenseRepository lr = new BraroTra.Repository.LicenseRepository(GetSqlConnectionStringFromUser());
                var licenses = lr.GetLicenses().ToList();
                var reguser = lr.GetRegUser();

                for (int i = 0; i < licenses.Count; i++)
                {
                    BraroTra.BL.LicenseBL bl = new BraroTra.BL.LicenseBL(licenses.ElementAt(i), reguser);
                    licenses[i] = bl.license;
                    
                }
                licenses.Remove(licenses.FirstOrDefault(x => x.licenseName == "DX01"));
                licenses.Remove(licenses.FirstOrDefault(x => x.licenseName == "DX02"));
                dbuser.licenseList = licenses;
                CreateResult(dbuser, dbuser.GetType(), ref cls);
            }
            catch (Exception e)
            { 
                cls.error = e.Message;
                cls.success = false;
            }
            return Ok(cls);
        }
    }
}
