/*
 * Stores remote-support survey answers and starts support sessions in the database named by the
 * "dbNeuromancer" connection string. Both methods read that connection string from configuration
 * instead of using the constructor argument. Each opens its own connection and works inside one
 * transaction, committed only when no exception occurred. They report failure differently:
 * setIslSurvey returns false with the message in acError, while getIslSession throws.
 */
using Dapper;
using Model;
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BraroTra.Repository
{
    public class RemoteSupportRepository : BaseRepository
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="sqlConnection"></param>
        public RemoteSupportRepository(string sqlConnection) : base(sqlConnection)
        {
        }
       /// <summary>
       /// Set survey 
       /// </summary>
       /// <param name="survey">ISLSurvey</param>
       /// <param name="acError">return error</param>
       /// <returns></returns>
        public bool setIslSurvey(ISLSurvey survey, out string acError)
        {
            acError = "";
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ToString()))
            {
                conn.Open();
                // Disposing this transaction without Commit rolls it back, so a failed insert
                // leaves no row.
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    try
                    {
                        string cmdStr = "INSERT INTO [weblogins].[dbo].[ISL_SURVEY]([INT_ID],[SATISFACTION],[PROFESIONALISM],[SOLVED],[SUGGESTION])" +
                                            "VALUES(@INT_ID,@SATISFACTION,@PROFESIONALISM,@SOLVED,@SUGGESTION)";
                        using (SqlCommand cmd = new SqlCommand(cmdStr))
                        {
                            cmd.CommandType = System.Data.CommandType.Text;
                            cmd.Connection = conn;
                            cmd.Transaction = trans;
                            cmd.Parameters.AddWithValue("@INT_ID", survey.INT_ID);
                            cmd.Parameters.AddWithValue("@SATISFACTION", survey.SATISFACTION);
                            cmd.Parameters.AddWithValue("@PROFESIONALISM", survey.PROFESIONALISM);
                            cmd.Parameters.AddWithValue("@SOLVED", survey.SOLVED);
                            cmd.Parameters.AddWithValue("@SUGGESTION", survey.SUGGESTION);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The message is kept rather than rethrown; the check below turns it into
                        // a false return.
                        acError = "error " + ex.Message + "; ";
                    }
                    if (string.IsNullOrEmpty(acError))
                    {
                        trans.Commit();
                        return true;
                    }
                }
            }
            // Reached only after a caught failure, once the uncommitted transaction has been
            // disposed.
            return false;
        }
        /// <summary>
        /// Get isl session data
        /// </summary>
        /// <param name="description">description of session call</param>
        /// <param name="acUserId">admins user id</param>
        /// <returns></returns>
        public IslSession getIslSession(string description, string acUserId)
        {
            string acError = "";
            IslSession islSession = new IslSession();
            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ToString()))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    string acQ = "Select anuserid from _host_users where acuserid=@acUserId";
                    // FirstOrDefault gives null when no host user has this acuserid, or the first
                    // match if several do; null skips the procedure and the method returns null.
                    string anUserId = conn.Query<string>(acQ, new { acUserId = acUserId }, transaction: trans, buffered: true).FirstOrDefault();
                    if(!string.IsNullOrEmpty(anUserId))
                    {
                        string cmdStr = "[weblogins].[dbo].[ISL_StartSession]";
                        var values = new DynamicParameters();
                        try
                        {
                            values.Add("iUser_id", anUserId);
                            values.Add("cDescription", description);
                            // The stored procedure fills this output parameter; Dapper copies it
                            // back into values after the call, so it is read only after Query.
                            values.Add("iInt_id", dbType: DbType.Int64, direction: ParameterDirection.Output, size: 1024);
                            // Any rows the procedure returns are discarded; only the output
                            // parameter is used.
                            conn.Query(cmdStr, values, commandType: CommandType.StoredProcedure, transaction: trans);
                        }
                        catch (Exception ex)
                        {
                            acError = "error " + ex.Message + "; ";
                        }
                        if (string.IsNullOrEmpty(acError))
                        {
                            trans.Commit();
                            // The procedure's iInt_id output, not the looked-up user id, ends up
                            // in anuserid; an output of 42 gives "42".
                            object intId = values.Get<object>("iInt_id");
                            islSession.anuserid = intId == null ? null : intId.ToString();
                            return islSession;
                        }
                        // The transaction is not committed, and disposing it on the way out rolls
                        // the procedure's work back.
                        throw new Exception(acError);
                    }
                }
            }
            return null;
        }
    }
}
