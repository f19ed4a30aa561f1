/*
 * Describes integral_record_list, a ledger of points per user with income, outlay and type id
 * defaulting to 0 plus a free-text remark.
 */
using System.Windows.Forms;

using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 用户获取积分的数据记录
    /// </summary>
    public class IntegralRecordList : DataBase
    {

        public IntegralRecordList()
            : base("integral_record_list")
        {

        }//===============

        /// <summary>
        ///  建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            // The definition is submitted here, and the DataBase constructor calls submit again on
            // the returned helper after the createIndex below.
            base.createTable()
                .tableField(
                "id integer primary key",
                "myid integer",
                "income integer default 0",
                "outlay integer default 0",
                "typeid integer default 0",
                "remark",
                "date integer",
                "time integer").submit();

            // The index name is prefixed with the table name, giving integral_record_listmyidid.
            createIndex(tablename + "myidid", "myid asc,id desc");

            return this;
        }//================

    }//===============

}//===============
