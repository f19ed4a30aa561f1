/*
 * Describes the softconfig table of per-user login and display settings such as account, font,
 * colours, loop reading and sidebar.
 */
using Selnovio.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 软件配置表
    /// </summary>
    public class SoftConfig : DataBase
    {
        public SoftConfig()
            : base("softconfig")
        {

        }//================

        /// <summary>
        /// 建立表字段
        /// </summary>
        /// <returns></returns>
        public override SqlHelper createTable()
        {
            // Unlike the other tables there is no id primary key, and every column but myid is
            // untyped; autoupdate alone has a default, 1.
            base.createTable()
                .tableField(
                "myid integer",
                "account",
                "password",
                "autologin",
                "fontsize",
                "fontfamily",
                "fontstyle",
                "forecolor",
                "backcolor",
                "loopread",
                "sidebar",
                "autoupdate default 1");

            return this;
        }//===============


    }//=================

}//================
