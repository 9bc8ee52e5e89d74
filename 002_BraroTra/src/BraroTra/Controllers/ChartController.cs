/*
 * Serves dashboard chart data through POST endpoints under api/chart. Each action builds a new
 * BaseRepository, runs SQL against the dashboard tables and wraps the rows in a ReturnClass
 * through CreateResults. Localized text is chosen by the acLocalization value in tPA_SysParamSys.
 * GetAllCharts lists chart definitions, and GetChartData runs the SQL text stored on one of those
 * definitions, keyed by anQId. Each action catches its exceptions into the ReturnClass and answers
 * through Ok.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using Common;
using BraroTra.Repository;
using Model;
using Model.Chart;
using VetWebApi.Attributes;

namespace BraroTra.Controllers
{
    /// <summary>
    /// Graph data controller
    /// </summary>
    public class ChartController : BaseController
    {
        #region Graph controller specific


        /// <summary>
        /// Metoda za dobavljanje liste varijabli.
        /// </summary>
        /// <returns>IHttpActionResult object</returns>
        [HttpPost, ResponseType(typeof(List<BookcodedVariableName>))]
        [IncludeInApiExplorer]
        [Route("api/chart/bookcodedVariableName/")]

        public async System.Threading.Tasks.Task<IHttpActionResult> GetBookcoded()
        {
            // rc is created before the try so that the catch can still fill in error and success;
            // every action below repeats this pattern.
            ReturnClass rc = new ReturnClass();

            try
            {
                // A fresh repository is built on each request from whatever
                // GetSqlConnectionStringFromUser returns, so nothing is held between calls.
                BaseRepository repository = new BaseRepository(GetSqlConnectionStringFromUser());

                // The language filter applies to the sqlFA% rows and to sqlCosts, sqlIncome1 and
                // sqlPerformance alike.
                var vars = repository.GenericSelect<BookcodedVariableName>
                ("SELECT * FROM dbo.tZE_AnlyCaptions AS tzac " +
                 "WHERE acLangId=(SELECT acLocalization FROM dbo.tPA_SysParamSys) " +
                 "and (acVarName LIKE 'sqlFA%' " +
                 "OR acVarName = 'sqlCosts' " +
                 "OR acVarName = 'sqlIncome1' " +
                 "OR acVarName = 'sqlPerformance')"
                );

                CreateResults(vars, vars.GetType(), ref rc);

            }
            catch (Exception ex)
            {
                // Only the exception message reaches the client, and the response still goes out
                // through Ok, so callers must check success rather than the HTTP status.
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Metoda za dobavljanje grafova.
        /// </summary>
        /// <returns>IHttpActionResult object</returns>
        [HttpPost, ResponseType(typeof(List<Chart>))]
        [IncludeInApiExplorer]
        [Route("api/chart/")]

        public async System.Threading.Tasks.Task<IHttpActionResult> GetAllCharts()
        {
            ReturnClass rc = new ReturnClass();

            try
            {
                BaseRepository repository = new BaseRepository(GetSqlConnectionStringFromUser());

                // Localized rows from tZE_SetDashLocal are joined by acKey, and ISNULL falls back
                // to the base acItemDesc and acTitle of tZE_SetDash when no row exists for the
                // system language. Only definitions with acPA = 'F' are listed.
                var charts = repository.GenericSelect<Chart>
                 ("SELECT tzsd.anQid, tzsd.acData, tzsd.acKey, tzsd.acType, ISNULL(tzsdl.acItemDesc, tzsd.acItemDesc) acItemDesc, ISNULL(tzsdl.acTitle, tzsd.acTitle) acTitle, tzsd.acFilterField FROM dbo.tZE_SetDash AS tzsd" +
                                                     " LEFT JOIN (SELECT * from dbo.tZE_SetDashLocal WHERE acLangId=(SELECT acLocalization FROM dbo.tPA_SysParamSys)) AS tzsdl ON tzsdl.acKey = tzsd.acKey WHERE tzsd.acPA='F'"
                );

                CreateResults(charts, charts.GetType(), ref rc);

            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Metoda za dobavljanje podataka jednog posebnog grafa.
        /// </summary>
        /// <returns>IHttpActionResult object</returns>
        [HttpPost, ResponseType(typeof(List<object>))]
        [IncludeInApiExplorer]
        [Route("api/chart/detaildata")]

        public async System.Threading.Tasks.Task<IHttpActionResult> GetChartData(int graphAnQId)
        {
            ReturnClass rc = new ReturnClass();

            try
            {
                BaseRepository repository = new BaseRepository(GetSqlConnectionStringFromUser());

                // This is a two-step read: first the SQL text stored in acSQL for the given anQId
                // is fetched, then that text itself is run. The id is sent as a parameter, not
                // spliced into the string.
                IEnumerable<string> acSql = await repository.GenericSelectAsync<string>
                 ("SELECT acSQL FROM dbo.tZE_SetDash " +
                 "WHERE anQId = @graphAnQId",
                 new { graphAnQId = graphAnQId }
                );

                // When no definition has this anQId, FirstOrDefault yields null, and that null is
                // handed on to the second query as is.
                string acSqlQuery = acSql.FirstOrDefault();

                // Rows come back as dynamic because their columns depend entirely on the stored
                // query.
                IEnumerable<dynamic> graphData = await repository.GenericSelectAsync<dynamic>(acSqlQuery);

                CreateResults(graphData, graphData.GetType(), ref rc);

            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        /// <summary>
        /// Metoda za dobavljanje panela za dashboard.
        /// </summary>
        /// <returns>IHttpActionResult object</returns>
        [HttpPost]
        [IncludeInApiExplorer]
        [Route("api/chart/dashpanels")]

        public async System.Threading.Tasks.Task<IHttpActionResult> GetDashPanels()
        {
            ReturnClass rc = new ReturnClass();

            try
            {
                BaseRepository repository = new BaseRepository(GetSqlConnectionStringFromUser());

                // The query keeps only panels that have a key, belong to a named dashboard with
                // acPA = 'F', and link to a definition of type G or C. Ordering by name, anNo and
                // key fixes the key order that the grouping below picks up.
                var dashPanels = repository.GenericSelect<DashPanel>
                 ("SELECT  tzd.acName, tzdp.acKey,tzd.acLangId FROM dbo.tZE_Dash AS tzd" +
                  " LEFT JOIN dbo.tZE_DashPanel AS tzdp ON tzdp.anNo = tzd.anNo" +
                  " LEFT JOIN dbo.tZE_SetDash AS SD on tzdp.acKey=SD.acKey" +
                  " WHERE tzdp.acKey IS NOT NULL AND tzd.acPA='F' AND tzd.acName IS NOT null AND (SD.acType IN ('G') or SD.acType IN ('C'))" +
                  " ORDER BY tzd.acName, tzd.anNo, tzdp.acKey"
                );

                // The flat rows are grouped into one entry per distinct acName, taking acLangId
                // from the first row of that name and collecting all of its acKey values. For
                // example, rows (Sales, en, K1), (Sales, en, K2) and (Stock, en, K3) give {Sales,
                // en, [K1, K2]} and {Stock, en, [K3]}.
                var query =  dashPanels.Select(it => it.acName).Distinct().Select(it=>new {acName= it,acLangId=dashPanels.Where(k => it == k.acName).Select(i=>i.acLangId).FirstOrDefault(), acKey = dashPanels.Where(k => it == k.acName).Select(i => i.acKey) }).ToList();

                CreateResults(query, query.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        #endregion

    }
}
