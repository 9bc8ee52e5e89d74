/*
 * Static login lookups against a host database whose connection string comes from application
 * configuration. Each method opens its own connection for one query, then fills a DataTable
 * through GetData or maps the rows with Dapper. On failure it throws a new exception whose message
 * is only the inner exception's text, empty when there is none. getUser, getDBUsers and
 * getDatabase also write diagnostic text to their out parameter.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Web;

namespace VetWebApi.Repository
{
    public class User:BaseRepository
    {
        /// <summary>
        /// Returns at most one row with the user's Jezik value and the currency of a subject linked
        /// to the user as a contact. Rows are restricted to partners whose serial number matches
        /// the user's database.
        /// </summary>
        public static DataTable GetUserSettings(string acUserID)
        {
            using (SqlCommand cmd = new SqlCommand(@"select top 1 a.Jezik,s.acCurrency
from _Host_Db_Users u 
join _Host_Users h on u.acUserId=h.acUserId
join _Host_Databases d on u.DatabaseId=d.ID
join tHE_SetSubjContact t on h.anuserid=t.anUserID
join tHE_SetSubj s on s.acSubject= t.acSubject
join Kode.dbo.AvtorizPartner a on a.TelbeViaSubjekt=t.acSubject
where u.acUserId=@acUserId
and d.acSerialNo=a.SerialNo"))
            {
                SqlConnection conn = new SqlConnection();
                try
                {
                    cmd.CommandType = CommandType.Text;
                    // The user id is bound as a parameter rather than concatenated into the SQL
                    // text.
                    cmd.Parameters.AddWithValue("@acUserId", acUserID);
                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    // Close and Dispose are called by hand on both paths because the connection is
                    // not in a using block.
                    DataTable dt = User.GetData(cmd);
                    conn.Close();
                    conn.Dispose();
                    return dt;
                }
                catch (Exception ex)
                {
                    string e = "";
                    if (ex.InnerException != null)
                    {
                        e = ex.InnerException.ToString();
                    }
                    conn.Close();
                    conn.Dispose();
                    throw new System.Exception(e);
                }
            }
        }

        /// <summary>
        /// Returns the user's database assignments where at least one of acFF, acFV, acFH, acFM or
        /// acFO is 'T'; acFO is tested but not selected.
        /// </summary>
        public static DataTable getUser(string username, out string exception)
        {
            using (SqlCommand cmd = new SqlCommand(@"SELECT acFF,acFV,acFH,acFM,DatabaseId as dbid,acDatabase as name,d.anHostServerID
  FROM [Hermes].[dbo].[_Host_Db_Users] u join [Hermes].[dbo]._Host_Databases d on u.DatabaseId=d.ID
  where acUserId=@username and (acFF='T' or acFV='T' or acFH='T' or acFM='T' or acFO='T')"))
            {
                SqlConnection conn = new SqlConnection();
                try
                {
                    cmd.Parameters.AddWithValue("@username", username);
                    cmd.CommandType = CommandType.Text;
                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    DataTable dt = User.GetData(cmd);
                    exception = "";
                    return dt;
                }
                catch (Exception ex)
                {
                    exception = "Napaka pri loginu: " + ex.Message + ex.StackTrace + ";";
                    string e = "";
                    if (ex.InnerException != null)
                    {
                        e = ex.InnerException.ToString();
                    }
                    conn.Close();
                    conn.Dispose();
                    throw new System.Exception(e);
                }
                finally
                {

                    // Runs after both the return and the throw, so the connection is released on
                    // success too.
                    conn.Close();
                    conn.Dispose();

                }
            }
        }

        /// <summary>
        /// Uses the same filter as getUser but maps the rows to DatabaseUser. Dapper's Query
        /// buffers by default, so the rows are read before the using block disposes the connection.
        /// </summary>
        public static IEnumerable<DatabaseUser> getDBUsers(string username, out string exception)
        {
            exception = "";
            var query = @"SELECT acFF,acFV,acFH,acFM,DatabaseId as dbid,acDatabase as name,d.anHostServerID
  FROM [Hermes].[dbo].[_Host_Db_Users] u join [Hermes].[dbo]._Host_Databases d on u.DatabaseId=d.ID
  where acUserId=@username and (acFF='T' or acFV='T' or acFH='T' or acFM='T' or acFO='T')";

            using (SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString))
            {
                try
                {
                    conn.Open();
                    return conn.Query<DatabaseUser>(query,new { username });
                }
                catch (Exception ex)
                {
                    exception = "Napaka pri loginu: " + ex.Message + ex.StackTrace + ";";
                    string e = "";
                    if (ex.InnerException != null)
                    {
                        e = ex.InnerException.ToString();
                    }
                    throw new System.Exception(e);
                }
            }
        }

        /// <summary>
        /// Fetches one database assignment by id for the user from the same host tables. dbid
        /// arrives as a string and is sent as a string parameter, leaving the conversion to SQL
        /// Server.
        /// </summary>
        public static DataTable getDatabase(string dbid, string username, out string exception)
        {
            using (SqlCommand cmd = new SqlCommand(@"SELECT acFF,acFV,acFH,acFM,id,acdatabase,anHostServerID
             FROM [Hermes].[dbo].[_Host_Db_Users] u join [Hermes].[dbo]._Host_Databases d on u.DatabaseId=d.ID
              where id=@dbid and acUserId=@username"))
            {
                SqlConnection conn = new SqlConnection();
                try
                {
                    cmd.Parameters.AddWithValue("@dbid", dbid);
                    cmd.Parameters.AddWithValue("@username", username);
                    cmd.CommandType = CommandType.Text;
                    conn.ConnectionString = ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString;
                    conn.Open();
                    cmd.Connection = conn;
                    DataTable dt = User.GetData(cmd);
                    exception = "";
                    return dt;
                }
                catch (Exception ex)
                {
                    exception = "Error at loginu: " + ex.Message + ex.StackTrace + ";";
                    string e = "";
                    if (ex.InnerException != null)
                    {
                        e = ex.InnerException.ToString();
                    }
                    conn.Close();
                    conn.Dispose();
                    throw new System.Exception(e);
                }
                finally
                {

                    conn.Close();
                    conn.Dispose();

                }
            }
        }
    }
}
