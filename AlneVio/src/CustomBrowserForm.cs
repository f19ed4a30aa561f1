/*
 * A plain browser window. The constructor builds a docked WebBrowser that suppresses script error
 * dialogs.
 */
using System.Windows.Forms;

namespace AlneVio
{
    /// <summary>
    /// 浏览器窗口
    /// </summary>
    public class CustomBrowserForm : Form
    {
        WebBrowser browser;

        public CustomBrowserForm()
        {
            browser = new WebBrowser();
            browser.Dock = DockStyle.Fill;
            browser.ScriptErrorsSuppressed = true;
            Controls.Add(browser);
            ClientSize = new System.Drawing.Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Sets the caption and shows the window before navigating, so one call is enough to open a
        /// page.
        /// </summary>
        public void setUrl(string url, string title)
        {
            Text = title;
            Show();
            browser.Navigate(url);
        }
    }
}
