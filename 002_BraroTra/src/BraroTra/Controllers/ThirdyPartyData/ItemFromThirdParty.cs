/*
 * Fetches item code-list rows for one localization from a SOAP service and inserts the new ones
 * into the item table of the caller's database. The POST action fills the localization into a
 * stored SOAP envelope and posts it. It maps each row under NewDataSet to an ItemFromThirdParty by
 * child-element position, then builds one SQL batch that loads the rows into a table variable and
 * merges them into dbo.tHE_SetItem. Service failures and exceptions still return 200, with the
 * failure carried in the ReturnClass success and error fields.
 */
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;

namespace BraroTra.Controllers.ThirdyPartyData
{
    /// <summary>
    /// Holds one row of the service response; every field is text, including anVAT, which is
    /// converted when it is inserted into the decimal column of the table variable.
    /// </summary>
    public class ItemFromThirdParty
    {
        public string acIdent { get; set; }
        public string acName { get; set; }
        public string acClassif { get; set; }
        public string acUM { get; set; }
        public string acForLocalization { get; set; }
        public string acVATCode { get; set; }
        public string anVAT { get; set; }
        public string acSetOfItem { get; set; }
    }
    public class ItemFromThirdPartyController : BaseController
    {
        /// <summary>
        /// Request template in which the literal acLocalizationVariable is the slot the action
        /// replaces. The cXml payload is itself escaped XML, so anything placed in it must be
        /// encoded twice.
        /// </summary>
        private string requestXML =
            @"<?xml version=""1.0""?>
<SOAP-ENV:Envelope xmlns:SOAP-ENV=""http://schemas.xmlsoap.org/soap/envelope/"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""><SOAP-ENV:Body>
<getSifrantList xmlns=""http://tempuri.org/"">
<cXml>&lt;parameters&gt;&lt;param&gt;&lt;name&gt;tHE_SetCurrency&lt;/name&gt;&lt;sql&gt;SELECT * FROM dbo.tFA_FarmBreedCL WHERE acForLocalization='acLocalizationVariable'&lt;/sql&gt;&lt;/param&gt;&lt;/parameters&gt;
</cXml>
<cLocalisation>SI</cLocalisation>
<cSerialNo>SERIAL_NUMBER_PLACEHOLDER</cSerialNo>
<nUserId>1</nUserId>
<cPassword>PASSWORD_PLACEHOLDER</cPassword>
</getSifrantList></SOAP-ENV:Body></SOAP-ENV:Envelope>
";
        /// <summary>
        /// Read from the app setting CodeListServiceAddress, falling back to the built-in address
        /// when the key is absent.
        /// </summary>
        private string serviceAddress = System.Configuration.ConfigurationManager.AppSettings["CodeListServiceAddress"] ?? "https://codelists.example/wsizmenjavasifrantov/Sifranti.asmx";
        [HttpPost]
        [IncludeInApiExplorer]
        [Route("api/third_party/item")]
        public async Task<IHttpActionResult> UpdateThirdPartyItems(string acLocalization)
        {
            ReturnClass rc = new ReturnClass();
            try {
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(serviceAddress);
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.Add("cache-control", "no-cache");
                    client.DefaultRequestHeaders.TryAddWithoutValidation("content-type", "text/xml; charset=utf-8");
                    // Quotes are doubled for the SQL literal, then the value is XML-escaped once
                    // for the inner parameters document and once more for the outer envelope text;
                    // null becomes an empty string.
                    string safeLocalization = SecurityElement.Escape(SecurityElement.Escape((acLocalization ?? "").Replace("'", "''")));
                    requestXML = requestXML.Replace("acLocalizationVariable", safeLocalization);
                    StringContent c = new StringContent(requestXML, Encoding.UTF8, "text/xml");
                    var response = await client.PostAsync(serviceAddress, c);
                    if (response.IsSuccessStatusCode)
                    {
                        var responseXml = response.Content.ReadAsStringAsync().Result;
                        var doc = System.Xml.Linq.XDocument.Parse(responseXml);
                        List<ItemFromThirdParty> group = new List<ItemFromThirdParty>();

                        // Each NewDataSet node replaces group, so when there are several such
                        // nodes only the rows of the last one remain.
                        foreach (var node in doc.Root.Descendants("NewDataSet"))
                        {
                            // Fields are read by position, not by name: elements 3 to 7 map to
                            // acSetOfItem, anVAT, acUM, acForLocalization and acVATCode. A row
                            // with fewer than eight children throws and ends in the catch block.
                            group = node.Elements().Select(r =>  new ItemFromThirdParty
                            {
                                acIdent = r.Elements().ElementAt(0).Value,
                                acName = r.Elements().ElementAt(1).Value,
                                acClassif = r.Elements().ElementAt(2).Value,
                                acSetOfItem = r.Elements().ElementAt(3).Value,
                                anVAT = r.Elements().ElementAt(4).Value,
                                acUM = r.Elements().ElementAt(5).Value,
                                acForLocalization = r.Elements().ElementAt(6).Value,
                                acVATCode = r.Elements().ElementAt(7).Value

                            }).ToList();
                        }
                        // No rows for the localization: nothing to merge.
                        if (group.Count == 0)
                        {
                            CreateResult(0, typeof(int), ref rc, null);
                            return Ok(rc);
                        }

                        // Builds one VALUES tuple per item with quotes doubled and joins the
                        // tuples with commas, so two items give ('A','N1',...),('B','N2',...).
                        // Aggregate throws on an empty sequence, which the count check above
                        // prevents. acForLocalization is left out, and newlines are stripped from
                        // the whole list.
                        string itemValues = group.Select(it => " ('" + it.acIdent.Replace("'", "''") + "'," + "'" + it.acName.Replace("'", "''") + "'," + "'" + it.acClassif.Replace("'", "''") + "'," + "'" + it.acSetOfItem.Replace("'", "''") + "'," + "'" + it.anVAT.Replace("'", "''") + "'," + "'" + it.acUM.Replace("'", "''") + "'," + "'" + it.acVATCode.Replace("'", "''") + "') "
                            ).Aggregate((j, k) => j + "," + k).Replace("\n", "");
                        StringBuilder queryValues = new StringBuilder(@"DECLARE @x TABLE(acIdent CHAR(16),acName VARCHAR(80), acClassif CHAR(16),acSetOfItem VARCHAR(3),anVAT DECIMAL(6,2),acUM CHAR(3),acVATCode CHAR(2))

insert INTO @x values ");
                        queryValues.Append(itemValues);
                        // Only rows whose acClassif exists in tHE_SetItemCateg reach the merge,
                        // and only identifiers not yet in tHE_SetItem are inserted; existing items
                        // stay unchanged.
                        queryValues.Append(@"       
                                        MERGE INTO dbo.tHE_SetItem AS Target USING(
                                        SELECT x.acIdent, x.acName, x.acClassif, x.acSetOfItem, x.anVAT, x.acUM, x.acVATCode 
                                        FROM @x x 
                                        JOIN tHE_SetItemCateg c ON c.acClassif = x.acClassif
                                        ) AS source (acIdent,acName, acClassif,acSetOfItem,anVAT,acUM,acVATCode)
                                            ON Target.acIdent = Source.acIdent
                                            WHEN NOT MATCHED BY TARGET THEN
                                            INSERT(acIdent,acName, acClassif,acSetOfItem,anVAT,acUM,acVATCode) 
                                            VALUES(source.acIdent,source.acName, source.acClassif,source.acSetOfItem,source.anVAT,source.acUM,source.acVATCode);");
                        BaseRepository br = new BaseRepository(GetSqlConnectionStringFromUser());
                        // The count the repository returns for the whole batch becomes the
                        // response data.
                        int result = await br.GenericExecuteAsyncWithoutParameters(queryValues.ToString());
                        CreateResult(result, result.GetType(), ref rc, null);
                    }
                    else
                    {
                        // A non-success status from the service is reported through its reason
                        // phrase, and no database work happens.
                        rc.error = response.ReasonPhrase;
                        rc.success = false;
                    }
                }
            }
            catch (Exception e) {
                rc.error = e.Message;
                rc.success = false;
                Console.WriteLine(e.Message);
            }
            return Ok(rc);
        }
    }
}
