using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Dapper;

namespace BraroTra.Repository
{
    /// <summary>
    /// Base of the repositories: keeps the connection string of the signed-in user's database and
    /// the data access every repository shares.
    /// </summary>
    public class BaseRepository
    {
        protected string sqlConnection;

        public BaseRepository()
        {
        }

        public BaseRepository(string sqlConnection)
        {
            this.sqlConnection = sqlConnection;
        }

        protected SqlConnection GetOpenConnection()
        {
            var conn = new SqlConnection(sqlConnection);
            conn.Open();
            return conn;
        }

        /// <summary>
        /// The database clock (yyyy-mm-dd hh:mi:ss.mmm), used as the upper bound of a sync window.
        /// </summary>
        public string getDBTimeString(SqlConnection conn = null)
        {
            const string sql = "SELECT CONVERT(varchar(23), GETDATE(), 121)";
            if (conn != null)
            {
                return conn.Query<string>(sql).First();
            }
            using (var openConn = GetOpenConnection())
            {
                return openConn.Query<string>(sql).First();
            }
        }

        /// <summary>
        /// The database's current row version, the bound of a row-version sync.
        /// </summary>
        public string getDBTS()
        {
            using (var conn = GetOpenConnection())
            {
                return conn.Query<long>(SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.getLatestRowVersion)).First().ToString();
            }
        }

        /// <summary>
        /// True for the Unicode edition of the ERP database, whose text columns are nvarchar.
        /// </summary>
        public bool getIsUnicode()
        {
            using (var conn = GetOpenConnection())
            {
                return conn.Query<string>("SELECT DATA_TYPE FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @table AND COLUMN_NAME = @column",
                    new { table = "tHE_SetSubj", column = "acSubject" }).FirstOrDefault()?.StartsWith("n") == true;
            }
        }

        /// <summary>
        /// Turns the char and varchar columns of a temp-table script into nchar and nvarchar.
        /// </summary>
        protected string replaceTextForUnicode(string sql)
        {
            return Regex.Replace(sql, @"\b(var)?char\b", "n$0", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The model's properties as procedure parameters, with the acStatus and acError outputs.
        /// </summary>
        public DynamicParameters SetBasicOutputParametersForSqlProcedure(object model = null)
        {
            var parameters = new DynamicParameters(model);
            parameters.Add("acStatus", null, DbType.String, ParameterDirection.Output, 1);
            parameters.Add("acError", null, DbType.String, ParameterDirection.Output, 1024);
            return parameters;
        }

        public IEnumerable<T> GenericSelect<T>(string sql, object param = null)
        {
            using (var conn = GetOpenConnection())
            {
                return conn.Query<T>(sql, param);
            }
        }

        public async Task<IEnumerable<T>> GenericSelectAsync<T>(string sql, object param = null)
        {
            using (var conn = GetOpenConnection())
            {
                return await conn.QueryAsync<T>(sql, param);
            }
        }

        public void GenericExecute(string sql, object param)
        {
            using (var conn = GetOpenConnection())
            {
                conn.Execute(sql, param);
            }
        }

        public async Task GenericExecuteAsync(string sql, object param)
        {
            using (var conn = GetOpenConnection())
            {
                await conn.ExecuteAsync(sql, param);
            }
        }

        public async Task<int> GenericExecuteAsyncWithoutParameters(string sql)
        {
            using (var conn = GetOpenConnection())
            {
                return await conn.ExecuteAsync(sql);
            }
        }

        public static DataTable GetData(SqlCommand cmd)
        {
            var table = new DataTable();
            using (var adapter = new SqlDataAdapter(cmd))
            {
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// The serial number of a new group: the one given, else the next number after the highest
        /// numeric serial in tHE_MoveItemSerialNo.
        /// </summary>
        public static void getSerial(string acSerialNo, ref string acSerial, SqlConnection conn, SqlTransaction trans)
        {
            if (!string.IsNullOrWhiteSpace(acSerialNo))
            {
                acSerial = acSerialNo.Trim();
                return;
            }
            long last = conn.Query<string>("SELECT acSerialNo FROM tHE_MoveItemSerialNo", null, trans)
                .Select(s => long.TryParse(s?.Trim(), out long n) ? n : 0).DefaultIfEmpty(0).Max();
            acSerial = (last + 1).ToString();
        }
    }
}
