/*
 * Base for the tables kept in database.dll in the application's startup folder, opened with a
 * password and a table name. The constructor builds and submits the subclass's table definition
 * when a name is given, and the one-argument form then sets myid to 0.
 */
using System.Windows.Forms;
using System.IO;

using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 操作基础数据类型
    /// </summary>
    public class DataBase : SqlLiteHelper
    {
        /// <summary>
        /// 完成数据库的连接
        /// </summary>
        /// <param name="tablename">表名</param>
        public DataBase(string tablename)
            : this(tablename, "DATABASE_PASSWORD_PLACEHOLDER")
        {
            // Runs only after the two-argument constructor has finished, so the myid value is set
            // after the table definition is submitted.
            keyvalue("myid", 0);
        }

        /// <summary>
        /// 完成数据库的连接
        /// </summary>
        /// <param name="tablename">表名</param>
        /// <param name="password">数据库密码</param>
        public DataBase(string tablename, string password)
            : base(Application.StartupPath + @"\database.dll", password, tablename)
        {
            // createTable is virtual, so the subclass override runs here, before the subclass
            // constructor body; a null or empty name skips it.
            if (!string.IsNullOrEmpty(tablename))
            {
                createTable().submit();
            }
        }//===============

        /// <summary>
        /// 建立数据库连接
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createDataBase()
        {
            // base.createDataBase runs only when no file exists at dbpath; an existing file is
            // left as it is.
            if (!File.Exists(dbpath))
            {
                base.createDataBase();
            }

            return this;
        }//=================

    }//=================================

}//==============================
