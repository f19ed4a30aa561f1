/*
 * Describes link_task_list, where each row stores an href for a user through myid with date and
 * time integers; the constructor adds a myid index after the base constructor has submitted the
 * table.
 */
using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 链接任务列表
    /// </summary>
    public class LinkTaskList : DataBase
    {

        public LinkTaskList()
            : base("link_task_list")
        {
            createIndex("myid","myid").submit();
        }//=================

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            base.createTable()
                .tableField(
                "id integer primary key",
                "myid integer",
                "href",
                "date integer",
                "time integer");

            return this;
        }//=====================

    }//================

}//===============
