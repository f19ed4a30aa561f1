/*
 * Describes the article player list as an in-memory System.Data.DataTable built on
 * DataTableHelper, instead of the tableField strings the other tables use. Each call to
 * createTable replaces Table with a fresh DataTable named after tablename and returns the helper
 * for chaining.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 文章播放列表
    /// </summary>
    public class ArticlePlayerList : DataTableHelper
    {
        public ArticlePlayerList()
            : base("article_player_list")
        {

        }//=============

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            // Any rows held in a previous Table are not carried into the new one.
            Table = new DataTable(tablename);
            DataColumn dc = new DataColumn("id", Type.GetType("System.Int32"));
            // id numbers itself from 1 in steps of the default 1, so three added rows get 1, 2 and
            // 3.
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            Table.Columns.Add(dc);
            Table.Columns.Add("matter", Type.GetType("System.String"));
            Table.Columns.Add("downurl", Type.GetType("System.String"));
            Table.Columns.Add("filename", Type.GetType("System.String"));
            Table.Columns.Add("isdown", Type.GetType("System.Int32"));
            Table.Columns.Add("state", Type.GetType("System.Int32"));
            Table.Columns.Add("startpoint", Type.GetType("System.Int32"));
            Table.Columns.Add("length", Type.GetType("System.Int32"));
            Table.Columns.Add("size", Type.GetType("System.Int32"));
            // time is the only floating-point column; every other number here is Int32.
            Table.Columns.Add("time", Type.GetType("System.Double"));
            Table.Columns.Add("page", Type.GetType("System.Int32"));

            return this;
        }//=============

    }//===============
}//===============
