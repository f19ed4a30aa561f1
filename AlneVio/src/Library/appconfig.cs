/*
 * Process-wide static settings and shared objects: the install folder path, the current user id,
 * the time-service value and the shared article and user lists read by other classes.
 */
using System;
using System.Windows.Forms;
using DataBaseHelper;
using Selnovio.Global4;
using Selnovio.Dal5;

namespace AlneVio.Library
{
    public class appconfig
    {
        #region var

        public static string weburl = "http://www.readhome.example";
        public static string productname
        {
            get
            {
                return "Easy全文朗读" + System.Windows.Forms.Application.ProductVersion.Trim() + "版";
            }
        }
        public static string root = Application.StartupPath + "\\";
        public static string hardwareid = GetHardWareID.regencrypt();
        public static string myid = "0";
        /// <summary>
        /// Zero means the time service is not running. Both timesevice and
        /// TimeSeviceAlertForm.Check test it against zero.
        /// </summary>
        public static ulong systimer = 0;
        public static bool timesevice
        {
            get
            {
                return systimer!=0;
            }
        }

        public static ArticleList article = new ArticleList();
        public static UserList userobject = new UserList();
        #endregion
    }
}
