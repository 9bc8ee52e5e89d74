/*
 * Exposes HTTP endpoints for documents: the database serial number in plain and encrypted form,
 * document numbering settings, offline sync reads of document headers, items and parameters, and
 * posting a new document. Each action builds a repository on the connection string of the calling
 * user and wraps its result in a ReturnClass through CreateResult or CreateResults. Any exception
 * becomes success false with the message in error, and each action returns Ok(rc), so the caller
 * must check success. The sync actions pass syncTime to the repository, which overwrites
 * timeToSync with database time before the controller hands it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Models;
using VetWebApi.Repository.Document;
using Model.Documents;
using System.Web;
using BraroTra.Security;
using BraroTra.Repository;
using System.Data.Entity;
using Model;
using System.Data.SqlClient;
using Dapper;
using BraroTra.Controllers;

namespace VetWebApi.Controllers
{
    public class DocumentController : BaseController
    {
        /// <summary>
        /// Returns DB serial number
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [IncludeInApiExplorer]
        [ResponseType(typeof(SerialNumber))]
        [Route("api/serialno")]
        public async Task<IHttpActionResult> GetCAOrientation(string serialNo = "")
        {
            var rc = new ReturnClass();

            try
            {
                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());
           
                // The serialNo query value is only a fallback, used when tPA_SysParamSys has no
                // row.
                var sn = docRepo.GetSerialNo(serialNo);
                SerialNumber serialNumber = new SerialNumber();
                serialNumber.acSerialNo = sn;
                CreateResult(serialNumber, serialNumber.GetType(), ref rc);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Returns DB serial number
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [IncludeInApiExplorer]
        [ResponseType(typeof(SerialNumber))]
        [Route("api/serialnumber")]
        public async Task<IHttpActionResult> GetSerialNumber()
        {
            var rc = new ReturnClass();

            try
            { 
                String query = "";
                var repo = new BaseRepository(GetSqlConnectionStringFromUser());
                query = "SELECT acSerialNo FROM tPA_SysParamSys";
                // First throws when tPA_SysParamSys has no row, and that exception's message
                // becomes the error text.
                var sn = repo.GenericSelect<string>(query, null).First();
                SerialNumber serialNumber = new SerialNumber();
                // The raw serial is wrapped as SN=<serial>; before encryption, so ABC becomes
                // SN=ABC; and the client receives the hex result of EncryptToHex with 16371, not
                // the plain value.
                sn = "SN=" + sn + ";";
                var securityUtil = new SecurityUtil();
                serialNumber.acSerialNo = securityUtil.EncryptToHex(sn, 16371);
                CreateResult(serialNumber, serialNumber.GetType(), ref rc);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        [HttpGet]
        [ResponseType(typeof(List<DocumentSettings>))]
        [IncludeInApiExplorer]
        [Route("api/document/settings")]
        public async Task<IHttpActionResult> GetDocumentSetting()
        {
            var rc = new ReturnClass();

            try
            {
                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());
                // Yields one row each for document types 3500 and 1700, giving the last number
                // used this year.
                var results = docRepo.GetDocumentSettings();
                CreateResult(results, results.GetType(), ref rc);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        [Stopwatch]
        [HttpPost]
        [ResponseType(typeof(List<Move>))]
        [IncludeInApiExplorer]
        [Route("api/document/offline/{acDocType}")]
        public async Task<IHttpActionResult> GetAllDocumentsOffline([FromBody]SyncTime syncTime, string acDocType, int dayLimit = 90)
        {
            var rc = new ReturnClass();

            try
            {

                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());

                // dayLimit defaults to 90 and keeps only documents dated within that many days of
                // the database's current date; the repository also sets syncTime.timeToSync, which
                // CreateResults then returns to the client.
                var results = docRepo.GetDocuments(syncTime, acDocType, dayLimit);
                CreateResults(results, results.GetType(), ref rc, null, null,syncTime.timeToSync);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        [Stopwatch]
        [HttpPost]
        [ResponseType(typeof(List<Move>))]
        [IncludeInApiExplorer]
        [Route("api/document/offline/{acDocType}/moveitem")]
        public async Task<IHttpActionResult> GetAllDocumentsMoveItemsOffline([FromBody] SyncTime syncTime, string acDocType, int dayLimit = 90)
        {
            var rc = new ReturnClass();

            try
            {

                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());

                // Items are returned only when both the item and its document header changed
                // within the sync window and the header falls inside the dayLimit range.
                var results = docRepo.GetMoveItemsForDocument(syncTime, acDocType, dayLimit);
                CreateResults(results, results.GetType(), ref rc, null, null, syncTime.timeToSync);
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        /// <summary>
        /// Post a document to the database.
        /// </summary>
        /// <param name="move"></param>
        /// <returns></returns>

        [HttpPost]
        [ResponseType(typeof(Move))]
        [IncludeInApiExplorer]
        [Route("api/document/")]
        public async Task<IHttpActionResult> PostMove([FromBody]Move move)
        {
            ReturnClass rc = new ReturnClass();
            try
            {
                string cError = "";
                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());
                // The unicode flag is read first because Insert needs it to decide whether the
                // temporary table definitions go through replaceTextForUnicode.
                bool isUnicode = docRepo.getIsUnicode();
                bool result = docRepo.Insert(move, out cError, isUnicode);
                // success mirrors Insert's result, and error carries the stored procedure's
                // message, which is non-empty when the document was rejected and its transaction
                // was not committed.
                rc.success = result;
                rc.error = cError;
            }
            catch (Exception e)
            {
                rc.error = e.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Get values from vFA_Param view 
        /// </summary>
        /// <param name="syncTime"></param>
        /// <returns></returns>

        [HttpPost]
		[ResponseType(typeof(List<TfaParameters>))]
		[IncludeInApiExplorer]
		[Route("api/document/parameters")]
		public async Task<IHttpActionResult> GetDocumentParameters([FromBody] SyncTime syncTime)
		{
			var rc = new ReturnClass();

			try
			{

                var docRepo = new DocumentRepository(GetSqlConnectionStringFromUser());
                // Only parameter rows whose adTimeChg lies between timeFromSync and the database
                // time set by the repository are returned.
                var results = docRepo.GetTfaParameters(syncTime);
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
