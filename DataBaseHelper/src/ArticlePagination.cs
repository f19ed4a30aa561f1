/*
 * Describes the article_pagination table, which records pages of an article: the article id, a
 * guid, a title limited to varchar(100), the owner myid, the page number and a time integer.
 */
using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 文章分页数据
    /// </summary>
    public class ArticlePagination : DataBase
    {
        public ArticlePagination()
            : base("article_pagination")
        {

        }//================

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            // No index is declared for this table, so id is its only key.
            base.createTable()
                .tableField(
                "id integer primary key",
                "articleid integer",
                "guid",
                "title varchar(100)",
                "myid integer",
                "page integer",
                "time integer");

            return this;
        }//================

    }//===============


}//===============
