/*
 * Helpers that post-process DataTable results and turn a dynamic object's properties into
 * SqlCommand parameters. setCmdParamsFromObject picks a conversion by each value's runtime type.
 * It relies on DateTimeHelper for date strings, and uses ToDBNull and StringToDBNull so that null
 * or empty values reach SQL as DBNull.
 */
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
namespace BraroTra
{
    public class DBHelper
    {
        /// <summary>
        /// trim result set in all columns
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static DataTable trimTable(DataTable dt)
        {
            // Edits the table in place and returns the same instance; DBNull cells are skipped and
            // non-string columns are left untouched.
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.DataType == typeof(string) && !row.IsNull(column))
                    {
                        row[column] = row[column].ToString().Trim();
                    }
                }
            }
            return dt;
        }
        public static DataTable replaceDateTimeColumnWithTimeStamp(DataTable dt)
        {
            // The column list is copied with ToList because adding to dt.Columns while enumerating
            // it would throw; a DateTime column "Created" gets a string column "Creatednew".
            foreach (DataColumn column in dt.Columns.Cast<DataColumn>().ToList())
            {
                // Check the datatype of each column  
                if (column.DataType == typeof(System.DateTime))
                {
                    dt.Columns.Add(column.ColumnName + "new", typeof(string));
                }
            }

            return dt;
        }
        public static bool HasColumn(DataTable data, string columnName)
        {
            // A null table or an empty name gives false; names compare ordinally and
            // case-insensitively, so "ID" matches "id".
            if (data == null || string.IsNullOrEmpty(columnName))
            {
                return false;
            }

            foreach (DataColumn dcColumns in data.Columns)
            {
                if (columnName.Equals(dcColumns.ColumnName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
        public static DataTable changeDate(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                foreach (DataColumn column in dt.Columns)
                {
                    if (column.DataType == typeof(System.DateTime))
                    {
                    }
                }
            }
            return dt;
        }


        public static object ToDBNull(object value)
        {
            return value ?? DBNull.Value;
        }

        public static object StringToDBNull(string value)
        {
            // Empty strings count as missing, so "" is stored as NULL rather than as an empty
            // string.
            return string.IsNullOrEmpty(value) ? DBNull.Value : (object)value;
        }

        public static void setCmdParamsFromObject(SqlCommand original, dynamic customObject)
        {
            // The object must be castable to IDictionary<string, object>; each key becomes a
            // parameter named "@" + key.
            foreach (var propertyInfo in (IDictionary<string, object>)customObject)
            {
                try
                {
                    // Exact type match only; a null value throws NullReferenceException at GetType
                    // and ends in the catch, which adds DBNull.
                    if (propertyInfo.Value.GetType() == typeof(string))
                    {
                        //names starting with ad hold dates
                        if (propertyInfo.Key.StartsWith("ad"))
                        {
                            // DateTimeHelper.setDateTimeValue turns "UTC" plus seconds into local
                            // time, turns plain seconds into a UTC-kind DateTime from the Unix
                            // epoch, and turns "" into null, which is sent as DBNull; non-numeric
                            // text throws FormatException, which this catch does not handle.
                            original.Parameters.AddWithValue("@" + propertyInfo.Key, ToDBNull(DateTimeHelper.setDateTimeValue((string)propertyInfo.Value, null)));
                        }
                        else if (propertyInfo.Key.Contains("List"))
                        {
                            string obj = (string)propertyInfo.Value;
                            // Turns the literal two-character sequence backslash-r into a real
                            // carriage return before storing.
                            original.Parameters.AddWithValue("@" + propertyInfo.Key, StringToDBNull(obj.Replace(@"\r", "\r")));
                        }
                        else
                        {
                            original.Parameters.AddWithValue("@" + propertyInfo.Key, StringToDBNull((string)propertyInfo.Value));
                        }
                        continue;
                    }
                    if (propertyInfo.Value.GetType() == typeof(int))
                    {
                        original.Parameters.AddWithValue("@" + propertyInfo.Key, ToDBNull((int)propertyInfo.Value));
                        continue;
                    }
                    if (propertyInfo.Value.GetType() == typeof(long))
                    {
                        original.Parameters.AddWithValue("@" + propertyInfo.Key, ToDBNull((long)propertyInfo.Value));
                        continue;
                    }
                    if (propertyInfo.Value.GetType() == typeof(double))
                    {
                        original.Parameters.AddWithValue("@" + propertyInfo.Key, ToDBNull((double)propertyInfo.Value));
                        continue;
                    }
                    if (propertyInfo.Value.GetType() == typeof(decimal))
                    {
                        // There is no continue here, but the bool/DateTime/Guid test below is
                        // false for a decimal, so only one parameter is added.
                        original.Parameters.AddWithValue("@" + propertyInfo.Key, ToDBNull((decimal)propertyInfo.Value));
                    }
                    // These types pass through unchanged; a value of any other type, such as float
                    // or short, adds no parameter at all.
                    if (propertyInfo.Value is bool || propertyInfo.Value is DateTime || propertyInfo.Value is Guid)
                    {
                        original.Parameters.AddWithValue("@" + propertyInfo.Key, propertyInfo.Value);
                    }
                }
                catch (NullReferenceException)
                {
                    //custom parameter not found (null value).
                    original.Parameters.AddWithValue("@" + propertyInfo.Key, DBNull.Value);
                }
            }
        }
    }
}
