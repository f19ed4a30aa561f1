/*
 * Describes the article_chapter_list table, whose rows hold a chapter's untyped matter text linked
 * to an article through articleid; the DataBase constructor calls this createTable and submits it.
 */
using System.Windows.Forms;

using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 文章章节数据
    /// </summary>
    public class ArticleChapterList : DataBase
    {
        public ArticleChapterList()
            : base("article_chapter_list")
        {

        }//================

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            base.createTable().tableField(
                "id integer primary key",
                "articleid integer",
                "matter"
                );

            return this;
        }//================

    }//===============
}//===============
