/*
 * Shared helpers: comma-joining of string lists, DataTable to JSON, writing to the current HTTP
 * response, MD5 hex digests and UTF-8 file output.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Selnovio.Global4
{
    public static class ListExtend
    {
        public static string Join(this List<string> list)
        {
            // Joins with no spaces; an empty list gives "".
            return string.Join(",", list);
        }
    }

    /// <summary>
    /// DataTable转JSON，idx为开始的行
    /// </summary>
    public static class DataTableExtend
    {
        public static string toArray(this DataTable table)
        {
            return table.toArray(0);
        }

        public static string toArray(this DataTable table, int idx)
        {
            List<object[]> rows = new List<object[]>();
            // An idx at or past the row count gives "[]".
            for (int i = idx; i < table.Rows.Count; i++)
            {
                // ItemArray returns a copy, so replacing DBNull here leaves the table unchanged.
                object[] row = table.Rows[i].ItemArray;
                for (int c = 0; c < row.Length; c++)
                {
                    // DBNull becomes null so it serializes as JSON null.
                    row[c] = row[c] is DBNull ? null : row[c];
                }
                rows.Add(row);
            }
            // The output is an array of value arrays in column order, while toObject gives objects
            // keyed by column name. Large tables can exceed the serializer's default MaxJsonLength
            // and throw.
            return new JavaScriptSerializer().Serialize(rows);
        }

        public static string toObject(this DataTable table)
        {
            return table.toObject(0);
        }

        public static string toObject(this DataTable table, int idx)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            for (int i = idx; i < table.Rows.Count; i++)
            {
                Dictionary<string, object> row = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                {
                    object value = table.Rows[i][column];
                    row[column.ColumnName] = value is DBNull ? null : value;
                }
                rows.Add(row);
            }
            return new JavaScriptSerializer().Serialize(rows);
        }
    }

    public static class StringExtend
    {
        /// <summary>
        /// 输出到当前HTTP响应
        /// </summary>
        public static void Write(this string s)
        {
            // HttpContext.Current is null outside a request, so this works only while one is being
            // handled.
            HttpContext.Current.Response.Write(s);
        }
    }

    public class Encrypt
    {
        public static string Md532(string s)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(s)))
                {
                    // Two lowercase hex digits per byte turn the 16-byte hash into 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }

    public class FileExtend
    {
        public static long GetFileSize(string path)
        {
            // FileInfo.Length throws FileNotFoundException if the path does not exist.
            return new FileInfo(path).Length;
        }

        public static void Create(string path, string text)
        {
            // Overwrites any existing file, and Encoding.UTF8 writes a byte-order mark first.
            File.WriteAllText(path, text, Encoding.UTF8);
        }
    }
}
