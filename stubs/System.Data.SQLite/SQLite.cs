// Stand-in for the System.Data.SQLite provider, which cannot open an encrypted file under Mono
// here. It keeps the provider's names and hands the work on to Microsoft.Data.Sqlite with the
// SQLite3 Multiple Ciphers engine, so the database file is really encrypted with the password.
using System.Data.Common;
using System.IO;
using System.Text;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace System.Data.SQLite
{
    public class SQLiteConnectionStringBuilder : DbConnectionStringBuilder
    {
        string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : null;
        }

        public string DataSource { get { return Get("Data Source"); } set { this["Data Source"] = value; } }
        public bool FailIfMissing { get { return Get("FailIfMissing") == "True"; } set { this["FailIfMissing"] = value; } }
        public bool UseUTF16Encoding { get { return Get("UseUTF16Encoding") == "True"; } set { this["UseUTF16Encoding"] = value; } }
        public string Password { get { return Get("Password"); } set { this["Password"] = value; } }
    }

    public class SQLiteConnection : SqliteConnection
    {
        string connectionString;
        SQLiteConnectionStringBuilder settings = new SQLiteConnectionStringBuilder();

        public static void CreateFile(string databaseFileName)
        {
            File.Create(LocalPath(databaseFileName)).Dispose();
        }

        static string LocalPath(string path)
        {
            return Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                settings.ConnectionString = value ?? "";
                SqliteConnectionStringBuilder target = new SqliteConnectionStringBuilder();
                target.DataSource = LocalPath(settings.DataSource ?? "");
                target.Mode = settings.FailIfMissing ? SqliteOpenMode.ReadWrite : SqliteOpenMode.ReadWriteCreate;
                // Each open keys its own handle, so pooled handles are not shared.
                target.Pooling = false;
                base.ConnectionString = target.ToString();
            }
        }

        public override void Open()
        {
            base.Open();
            if (!string.IsNullOrEmpty(settings.Password))
            {
                byte[] key = Encoding.UTF8.GetBytes(settings.Password);
                int rc = raw.sqlite3_key(Handle, key);
                if (rc != raw.SQLITE_OK)
                {
                    base.Close();
                    throw new SqliteException("sqlite3_key failed", rc);
                }
            }
            if (settings.UseUTF16Encoding)
            {
                using (SqliteCommand command = CreateCommand())
                {
                    command.CommandText = "pragma encoding='UTF-16'";
                    command.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// The data layer keeps one command across many opens of its connection; statements prepared
    /// on an earlier, closed handle are dropped before each run.
    /// </summary>
    public class SQLiteCommand : SqliteCommand
    {
        void Unprepare()
        {
            string text = CommandText;
            CommandText = "";
            CommandText = text;
        }

        public override object ExecuteScalar()
        {
            Unprepare();
            return base.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Unprepare();
            return base.ExecuteDbDataReader(behavior);
        }
    }

    /// <summary>
    /// Columns are filled as object: SQLite keeps a type per value, not per column, and columns
    /// declared without a type hold whatever was written.
    /// </summary>
    public class SQLiteDataAdapter : DbDataAdapter
    {
        protected override int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior)
        {
            DataTable table = dataSet.Tables.Add(srcTable);
            using (IDataReader reader = command.ExecuteReader(behavior))
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            }
            return table.Rows.Count;
        }
    }
}
