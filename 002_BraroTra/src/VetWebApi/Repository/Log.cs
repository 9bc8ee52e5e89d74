/*
 * Writes a text line stamped with the database server's current time into a log table. The
 * connection comes from the dbNeuromancer connection string rather than the base repository.
 */
using System;
using System.Web;
using BraroTra.Repository;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using Model;
using Common;
using System.Data.SqlTypes;

namespace VetWebApi.Repository
{
    public class Log : BaseRepository
    {

        public static DataTable InsertLog(string text)
        {
            SqlCommand insertSql = new SqlCommand(@"INSERT INTO [Hermes].[dbo].[_HOST_Log]
           ([adDate]
           ,[acCommand])
            VALUES
           (GETDATE()
           ,@text)");
            insertSql.CommandType = CommandType.Text;
            // Every entry is prefixed with "FA: ".
            insertSql.Parameters.AddWithValue("@text", "FA: " + text);
            DataTable dt = new DataTable();
            SqlConnection cnn = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ConnectionString);
            try
            {
                cnn.Open();
                insertSql.Connection = cnn;

                // An INSERT returns no result set, so the table handed back carries no rows.
                dt.Load(insertSql.ExecuteReader());

            }
            catch (Exception ex)
            {
                if (insertSql != null) { insertSql.Dispose(); }
                if (cnn != null) { cnn.Close(); }
                // Failures surface as ApplicationException carrying the inner exception's message
                // when there is one, otherwise the outer message.
                throw new ApplicationException(ex.InnerException != null ? ex.InnerException.Message : ex.Message);
            }
            finally
            {
                if (insertSql != null) { insertSql.Dispose(); }
                if (cnn != null) { cnn.Close(); }
            }
            return dt;
        }
    }
}
