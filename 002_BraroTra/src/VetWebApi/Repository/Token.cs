/*
 * Manages mobile login tokens in the _mobileLogins table: creating one through a stored procedure,
 * looking rows up by uid and deleting them. Each static method builds its own SqlCommand and opens
 * a connection from the dbNeuromancer connection string. Lookup and delete report errors by
 * throwing, while token creation reports them through its out parameter and a sentinel return
 * value.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using BraroTra.Repository;
using System.Data;
using System.Configuration;

namespace VetWebApi.Repository
{
    public class Token : BaseRepository
    {
        /// <summary>
        /// Returns every _mobileLogins row whose uid equals the given value; exception is always
        /// left empty because failures are thrown instead.
        /// </summary>
        public static DataTable getDataFromToken(string guid, out string exception)
        {
            using (SqlCommand cmd = new SqlCommand("select * from _mobileLogins where uid = @uid"))
            {
                SqlConnection conn = new SqlConnection();
                exception = "";
                try
                {
                    cmd.Parameters.AddWithValue("@uid", guid);
                    cmd.CommandType = CommandType.Text;

                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    // GetData comes from the base repository and receives the already opened
                    // command.
                    DataTable dt = GetData(cmd);
                    conn.Close();
                    conn.Dispose();

                    return dt;
                }
                catch (Exception ex)
                {
                    string FullException = "";
                    if (ex.InnerException != null)
                    {
                        FullException = ex.InnerException.ToString();
                    }
                    conn.Close();
                    conn.Dispose();
                    // The thrown message is the inner exception's full text, or empty when the
                    // failure had no inner exception.
                    throw new Exception(FullException);
                }
            }
        }

        /// <summary>
        /// Asks dbo._mobileLoginsAddToken to register a login for the given database, user, host
        /// and database id under the app name VET. It returns the uniqueidentifier the procedure
        /// outputs, as a string.
        /// </summary>
        public static string setAndGetToken(string pass, string dbName, string acUserId, string anHostId, string anDatabaseId, out string exception)
        {
            using (SqlCommand cmd = new SqlCommand("dbo._mobileLoginsAddToken"))
            {
                SqlConnection conn = new SqlConnection();
                try
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@acDBName", dbName);
                    cmd.Parameters.AddWithValue("@acPasword", pass);
                    cmd.Parameters.AddWithValue("@acUserId", acUserId);
                    cmd.Parameters.AddWithValue("@anHostId", anHostId);
                    cmd.Parameters.AddWithValue("@anDatabaseId", anDatabaseId);
                    cmd.Parameters.AddWithValue("@acApp", "VET");
                    cmd.Parameters.Add("@UNIQUEX", SqlDbType.UniqueIdentifier).Direction = ParameterDirection.Output;

                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery();

                    // The output is parsed back into a Guid and returned in its hyphenated
                    // 36-character form. If the procedure leaves it NULL, Value.ToString() gives
                    // an empty string, the Guid constructor throws, and the catch below runs.
                    Guid UNIQUEX = new Guid(cmd.Parameters["@UNIQUEX"].Value.ToString());
                    exception = "";
                    return UNIQUEX.ToString();
                }
                catch (Exception ex)
                {
                    // On any failure, exception carries a fixed prefix, the message and the stack
                    // trace, ending with a semicolon.
                    exception = "Napaka pri setGetToken: " + ex.Message + ex.StackTrace + ";";
                    if (ex.InnerException != null)
                    {
                        string FullException = ex.InnerException.ToString();

                    }
                    conn.Close();
                    conn.Dispose();
                    // Callers must check for the literal string "null", not a null reference.
                    return "null";
                }
                finally
                {
                    // Runs after either path, so the connection is closed again even when the
                    // catch has already closed it.
                    conn.Close();
                    conn.Dispose();
                }
            }
        }

        /// <summary>
        /// Deletes all _mobileLogins rows with the given uid; zero matching rows is not an error.
        /// </summary>
        public static DataTable deleteToken(string uid, out string exception)
        {
            using (SqlCommand cmd = new SqlCommand("delete from _mobileLogins where uid = @uid"))
            {
                SqlConnection conn = new SqlConnection();
                exception = "";
                try
                {
                    cmd.Parameters.AddWithValue("@uid", uid);
                    cmd.CommandType = CommandType.Text;

                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    cmd.ExecuteNonQuery();

                    conn.Close();
                    conn.Dispose();

                    // Always returns null on success; the DataTable return type carries no data.
                    return null;
                }
                catch (Exception ex)
                {
                    string FullException = "";
                    if (ex.InnerException != null)
                    {
                        FullException = ex.InnerException.ToString();
                    }
                    conn.Close();
                    conn.Dispose();
                    // Errors are rethrown the same way as in getDataFromToken.
                    throw new Exception(FullException);
                }
            }
        }

    }
}
