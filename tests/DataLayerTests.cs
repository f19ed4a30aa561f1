/*
 * Checks the SQLite data layer end to end: constructing a list class makes its table, and each
 * class's fluent builders (select, where, orderby, append, update, delete) end in submit or query
 * on a shared SqlHelper. The tests cover the file's schema and encryption, writes and reads,
 * recovery after failed statements, paging in both orders, user points and the in-memory player
 * table. Tests that write rows to the file first delete those under their own myid, so reruns
 * start clean.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DataBaseHelper;
using Selnovio.Dal5;
using Xunit;

namespace AlneVio.Tests
{
    public class DataLayerTests
    {
        /// <summary>
        /// table_info returns one row per column in declaration order, so joining the names lets a
        /// whole schema be compared as one string.
        /// </summary>
        static string Columns(SqlHelper db, string table)
        {
            db.query("pragma table_info(" + table + ")");
            return string.Join(",", db.datatable.Rows.Cast<System.Data.DataRow>().Select(r => r["name"]));
        }

        [Fact]
        public void EveryTableIsCreatedWithItsColumnsAndIndexesInTheEncryptedFile()
        {
            // Each list class is built only so that its table exists before its columns are read.
            new ArticleList(); new ArticleChapterList(); new ArticlePagination(); new LinkTaskList(); new SoftConfig();
            new IntegralRecordList();
            UserList db = new UserList();

            Assert.Equal("id,title,matter,myid,integral,sync,syncid,qurview,playerlistid,playerlistposition,date,time", Columns(db, "article_list"));
            Assert.Equal("id,articleid,matter", Columns(db, "article_chapter_list"));
            Assert.Equal("id,articleid,guid,title,myid,page,time", Columns(db, "article_pagination"));
            Assert.Equal("id,myid,href,date,time", Columns(db, "link_task_list"));
            Assert.Equal("myid,account,password,autologin,fontsize,fontfamily,fontstyle,forecolor,backcolor,loopread,sidebar,autoupdate", Columns(db, "softconfig"));
            Assert.Equal("id,myid,income,outlay,typeid,remark,date,time", Columns(db, "integral_record_list"));
            // StartsWith lets user_list carry further columns after hardwareid.
            Assert.StartsWith("myid,account,password,nickname,realname,avatar,totalintegral,removedeclaration,closesiderbar,readpunctuation,makelrc,hardwareid", Columns(db, "user_list"));
            foreach (string index in new[] { "user_list_myid", "user_list_account", "link_task_list_myid", "integral_record_list_integral_record_listmyidid" })
            {
                Assert.True(db.isexist("select name from sqlite_master where type='index' and name='" + index + "'"), index);
            }

            // A plain SQLite file begins with the text "SQLite format 3", so any other start shows
            // the file is stored encrypted. Opening it with a wrong password must then fail.
            byte[] head = File.ReadAllBytes(Path.Combine(Application.StartupPath, "database.dll")).Take(15).ToArray();
            Assert.NotEqual("SQLite format 3", Encoding.ASCII.GetString(head));
            Assert.ThrowsAny<Exception>(() => new DataBase("user_list", "wrong password"));
        }

        [Fact]
        public void AppendUpdateDeleteAndQueries()
        {
            ArticleList db = new ArticleList();
            db.delete().where("myid=901").submit();
            long[] ids = new long[3];
            for (int i = 0; i < 3; i++)
            {
                ArticleList add = new ArticleList();
                add.adddt().keyvalue("myid", 901).keyvalue("matter", "m" + i);
                add.append().submit();
                ids[i] = add.autoid;
            }
            // Each insert uses a fresh object, so autoid is that object's own new row id, and the
            // three ids must be consecutive.
            Assert.True(ids[1] == ids[0] + 1 && ids[2] == ids[1] + 1);

            ArticleList edit = new ArticleList();
            // Removing the staged myid leaves only title to write. The quote is stored as the
            // entity &#39;, and the untitled row ids[0] reads back the layer's default title and
            // today's date as yyyyMMdd.
            edit.keyvalue("title", "it's").remove("myid");
            edit.update().where("id=" + ids[1]).submit();
            Assert.Equal("it's".Replace("'", "&#39;"), db.get_first_cell("select title from article_list where id=" + ids[1]));
            Assert.Equal("未命名", db.get_first_cell("select title from article_list where id=" + ids[0]));
            Assert.True(db.select().where("myid=901").isexist());
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), db.get_first_cell("select date from article_list where id=" + ids[0]));

            // Rows come newest first, so the first for_in_rows step gives m2, and the fourth
            // returns false once all three rows are used.
            db.select("id,matter").where("myid=901").orderby("id desc").query();
            Assert.True(db.for_in_rows());
            Assert.Equal("m2", db["matter"]);
            db.for_in_rows(); db.for_in_rows();
            Assert.False(db.for_in_rows());
            // Plain toJson reports resultcount. The obj format writes rows as name-value pairs and
            // arr writes them as value arrays, so "m1" closes one of them.
            Assert.Contains("\"resultcount\":3", db.toJson());
            Assert.Contains("\"matter\":\"m0\"", db.toJson(SqlHelper.JsonFormat.obj));
            Assert.Contains("\"m1\"]", db.toJson(SqlHelper.JsonFormat.arr));
            // toDict(0, 1) maps column 0, the id, to column 1, matter, so the indexer then finds a
            // matter by its id.
            db.toDict(0, 1);
            Assert.Equal("m1", db[ids[1].ToString()]);

            // Within myid 901, the neighbours of ids[1] are m0 before and m2 after; past ids[2]
            // nothing is found.
            Assert.True(db.select().get_prev_rows(ids[1].ToString(), "myid=901"));
            Assert.Equal("m0", db["matter"]);
            Assert.True(db.select().get_next_rows(ids[1].ToString(), "myid=901"));
            Assert.Equal("m2", db["matter"]);
            Assert.False(db.select().get_next_rows(ids[2].ToString(), "myid=901"));

            db.delete().where("myid=901").submit();
            Assert.False(db.select().where("myid=901").isexist());
        }

        [Fact]
        public void AFailedStatementLeavesTheConnectionUsable()
        {
            ArticleList db = new ArticleList();
            // After each failure a simple query must still return its one row, so no error leaves
            // the shared connection or command unusable. fieldisexits answers false instead of
            // throwing.
            Assert.ThrowsAny<Exception>(() => db.submit("update article_list set nosuch=1"));
            Assert.Equal(1, db.query("select 1 as one").resultcount);
            Assert.ThrowsAny<Exception>(() => db.query("select nosuch from article_list"));
            Assert.Equal(1, db.query("select 1 as one").resultcount);
            Assert.ThrowsAny<Exception>(() => db.get_first_cell("select nosuch from article_list"));
            Assert.Equal(1, db.query("select 1 as one").resultcount);
            Assert.False(db.fieldisexits("nosuch"));
            Assert.Equal(1, db.query("select 1 as one").resultcount);
            Assert.True(db.fieldisexits("title"));
            Assert.Equal(1, db.query("select 1 as one").resultcount);
        }

        /// <summary>
        /// Inserts matter p1 to pN in order after clearing the myid, so ids ascend with the
        /// numbers.
        /// </summary>
        static ArticleList Rows(int myid, int count)
        {
            ArticleList db = new ArticleList();
            db.delete().where("myid=" + myid).submit();
            for (int i = 1; i <= count; i++)
            {
                ArticleList add = new ArticleList();
                add.keyvalue("myid", myid).keyvalue("matter", "p" + i);
                add.append().submit();
            }
            return db;
        }

        static string Page(SqlHelper db)
        {
            return string.Join(",", db.datatable.Rows.Cast<System.Data.DataRow>().Select(r => r["matter"]));
        }

        [Fact]
        public void PagesWalkForwardAndBackInEachOrder()
        {
            ArticleList db = Rows(902, 5);
            // Five rows at two per page, descending by id, give p5,p4 / p3,p2 / p1, hence three
            // pages.
            db.select().where("myid=902").get_page_desc("id", 2);
            Assert.Equal("p5,p4", Page(db));
            Assert.Equal(3, db.totalpage);
            // Later pages are requested by curpage plus the page_param of the last query, as a
            // page link would pass them.
            db["curpage"] = "2"; db["page_param"] = db.page_param;
            db.select().where("myid=902").get_page_desc("id", 2);
            Assert.Equal("p3,p2", Page(db));
            db["curpage"] = "1"; db["page_param"] = db.page_param;
            db.select().where("myid=902").get_page_desc("id", 2);
            Assert.Equal("p5,p4", Page(db));

            ArticleList asc = new ArticleList();
            asc.select().where("myid=902").get_page_asc("id", 2);
            Assert.Equal("p1,p2", Page(asc));
            asc["curpage"] = "3"; asc["page_param"] = asc.page_param;
            asc.select().where("myid=902").get_page_asc("id", 2);
            Assert.Equal("p5", Page(asc));

            ArticleList custom = new ArticleList();
            // Without page_param, curpage alone selects page 2 of the given order-by clause: p5,p4
            // is page 1, then p3,p2.
            custom["curpage"] = "2";
            custom.select().where("myid=902").get_page_custom("matter desc", 2);
            Assert.Equal("p3,p2", Page(custom));

            // Builds one link per page of db's last query. The current page, 1, gets class='on',
            // and the other pages get an empty class, which leaves the space before '>'.
            Pagination pagination = new Pagination(db);
            pagination.loop_page("<a href='?curpage={curpage}&page_param={page_param}' {curpageclass}>{curpage}</a>", "on");
            Assert.Equal(3, pagination.html.Split(new[] { "<a " }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Contains("class='on'>1</a>", pagination.html);
            Assert.Contains("page_param=" + db.page_param + "' >3</a>", pagination.html);
        }

        [Fact]
        public void UserPointsAreAddedAndUsedOnTheUserRow()
        {
            // Every DataBase write also sets myid to 0, the program's one user.
            UserList db = new UserList();
            db.delete().where("myid=0").submit();
            UserList add = new UserList();
            add.keyvalue("myid", 0).keyvalue("totalintegral", 50);
            add.append().submit();
            UserList user = new UserList();
            Assert.True(user.select().where("myid=0").get_first_rows());
            // Works on the row loaded above: 50 + 20 = 70, then using 30 succeeds and leaves 40.
            user.integraladd(20);
            Assert.Equal("70", db.get_first_cell("select totalintegral from user_list where myid=0"));
            Assert.True(user.integraluse(30));
            Assert.Equal("40", db.get_first_cell("select totalintegral from user_list where myid=0"));
        }

        [Fact]
        public void PlayerListRowsLiveInTheMemoryTable()
        {
            // Rows stay in a memory DataTable with ids from 1. remove() clears the staged values,
            // so row 1 keeps length 3 and only row 2 gets 9.
            ArticlePlayerList list = new ArticlePlayerList();
            list.keyvalue("matter", "one").keyvalue("length", 3);
            list.append().submit();
            Assert.Equal(1, list.autoid);
            list.remove();
            list.keyvalue("matter", "two");
            list.append().submit();
            list.remove();
            list.keyvalue("length", 9);
            list.update().where("id=2").submit();
            Assert.Equal(2, list.Table.Rows.Count);
            Assert.Equal(3, list.Table.Rows[0]["length"]);
            list.select().where("length=9").query();
            Assert.Equal(1, list.resultcount);
            Assert.True(list.for_in_rows());
            Assert.Equal("two", list["matter"]);
            // createTable().submit() empties the memory table.
            list.createTable().submit();
            Assert.Empty(list.Table.Rows);
        }
    }
}
