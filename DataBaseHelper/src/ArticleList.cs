/*
 * Describes the article_list table of articles owned by a user through myid, with counter, sync,
 * view and player-list fields defaulting to 0. The DataBase constructor submits createTable before
 * this constructor body adds an index and a default title.
 */
using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 微文章表
    /// </summary>
    public class ArticleList : DataBase
    {
        public ArticleList()
            : base("article_list")
        {
            // This runs after the base constructor has already submitted the table definition; the
            // index sorts myid ascending and id descending.
            createIndex("myid_id", "myid asc,id desc");
            this["title"] = "未命名";
        }//==============

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            base.createTable()
                .tableField(
                "id integer primary key",
                "title",
                "matter",
                "myid integer",
                "integral integer default 0",
                "sync integer default 0",
                "syncid integer default 0",
                "qurview integer default 0",
                "playerlistid integer default 0",
                "playerlistposition integer default 0",
                "date integer",
                "time integer");

            return this;
        }//======================


    }//================

}//=====================
