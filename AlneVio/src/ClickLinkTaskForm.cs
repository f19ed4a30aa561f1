/*
 * Hosts a ClickTaskBrowser that fills a centred 900x600 window and opens appconfig.weburl when
 * built. New-window requests go to the browser's own onNewWindow handler. Its onappend and onfail
 * events show txtappend or txtfail in a message box, but only while allowinfobox is set.
 */
using System.Windows.Forms;
using AlneVio.CustomControl;
using AlneVio.Library;

namespace AlneVio
{
    /// <summary>
    /// 做任务赚积分：点击页面中的链接
    /// </summary>
    public class ClickLinkTaskForm : Form
    {
        public ClickTaskBrowser browser;

        public ClickLinkTaskForm()
        {
            browser = new ClickTaskBrowser();
            browser.Dock = DockStyle.Fill;
            browser.NewWindow += browser.onNewWindow;
            browser.onappend += delegate { if (browser.allowinfobox) MessageBox.Show(browser.txtappend); };
            browser.onfail += delegate { if (browser.allowinfobox) MessageBox.Show(browser.txtfail); };
            Controls.Add(browser);
            ClientSize = new System.Drawing.Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "做任务赚积分";
            browser.Navigate(appconfig.weburl);
        }
    }
}
