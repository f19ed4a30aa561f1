/*
 * Returns true when the shared systimer value is nonzero; when it is zero, shows an alert with a
 * message and returns false.
 */
using System.Windows.Forms;

using AlneVio.Library;

namespace AlneVio.CustomForm
{
    public class TimeSeviceAlertForm
    {
        public static bool Check()
        {
            if (appconfig.systimer==0)
            {
                CustomForm.AlertForm alert = new CustomForm.AlertForm(3000);
                alert.txttipsinfo.Text = "时间服务器没有正常启动，请使用帮助菜单中的重启时间服务器命令！";
                alert.Show();
            }
            return appconfig.systimer != 0;
        }
    }
}
