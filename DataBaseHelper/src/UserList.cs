/*
 * Describes the user_list table and holds the current user's record, read and written through the
 * indexer. myidvalue turns the stored myid into a number for the where clauses of login and the
 * point methods; integraluse and integraladd change totalintegral on this object, then write the
 * new value through a separate UserList instance.
 */
using System;
using System.Windows.Forms;

using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 用户表
    /// </summary>
    public class UserList : DataBase
    {
        public UserList()
            : base("user_list")
        {
            createIndex("myid", "myid").submit();
            createIndex("account", "account").submit();
        }//================

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            base.createTable()
                .tableField(
                "myid integer",
                "account",
                "password",
                "nickname",
                "realname",
                "avatar",
                "totalintegral integer default 0",
                "removedeclaration integer default 0",//删除声明
                "closesiderbar integer default 0",//关闭侧栏
                "readpunctuation integer default 0",//朗读标点
                "makelrc integer default 0",//制作字幕
                "hardwareid",//激活
                "autologin",
                "loginnum integer default 0",
                "lastlogindt",
                "date integer default 0",
                "time integer default 0");

            return this;
        }//=====================

        /// <summary>
        /// 取得数字形式的用户编号
        /// </summary>
        /// <returns></returns>
        private long myidvalue()
        {
            // Convert.ToString turns a null myid into an empty string, so TryParse fails and
            // leaves myid at 0; for example "42" gives 42 and "abc" gives 0.
            long myid;
            long.TryParse(Convert.ToString(this["myid"]), out myid);
            return myid;
        }//=================


        /// <summary>
        /// 用户登录
        /// </summary>
        public void login()
        {
            // The condition is built by concatenation, so myid 42 gives myid=42.
            if (!select().where("myid=" + myidvalue()).get_first_rows())
            {

            }//========

        }//=================

        /// <summary>
        /// 消费积分
        /// </summary>
        /// <param name="integral"></param>
        /// <returns></returns>
        public bool integraluse(int integral)
        {

            // Convert.ToInt32 reads a null total as 0 and throws FormatException on non-numeric
            // text; spending exactly the total passes, so 30 of 30 leaves 0.
            if (Convert.ToInt32(this["totalintegral"]) < integral)
            {
                MessageBox.Show(
                    "您可用积分【" + this["totalintegral"]
                    + "】积分，不能完成本次【" + integral + "】积分的要求，请通过做任务来获取积分");
                return false;
            }

            // The new total is kept as a string, so 100 minus 30 stores "70".
            this["totalintegral"] = Convert.ToString(Convert.ToInt32(this["totalintegral"]) - integral);

            // Creating this UserList reruns the DataBase constructor and both index submits before
            // the update, which is limited by this user's myid.
            UserList db = new UserList();
            db.keyvalue("totalintegral", this["totalintegral"]);
            db.update().where("myid=" + myidvalue()).submit();

            return true;
        }//=================

        /// <summary>
        /// 充值积分
        /// </summary>
        /// <param name="integral"></param>
        public void integraladd(int integral)
        {

            // The amount is added as given, so 70 plus 20 stores "90", and a negative amount
            // lowers the total.
            this["totalintegral"] = Convert.ToString(Convert.ToInt32(this["totalintegral"]) + integral);

            UserList db = new UserList();
            db.keyvalue("totalintegral", this["totalintegral"]);
            db.update().where("myid=" + myidvalue()).submit();

        }//===================

    }//=================
}//=================
