/*
 * Turns link clicks in an embedded web page into a 10-point reward, once per link per day. A click
 * raises onclick, then the href is read from the page's active element, or from the first frame
 * whose active element has one when that element is an iframe. Links marked newwin keep their own
 * new window. Every other link is opened in a CustomBrowserForm and checked against LinkTaskList:
 * a new link is stored and credited and raises onappend, a repeat raises onfail. The shared
 * appconfig supplies the user id and the user object that holds the points.
 */
using System;
using System.Windows.Forms;
using DataBaseHelper;

using System.ComponentModel;
using Selnovio.Global4;
using AlneVio.Library;
using Selnovio.Dal5;

namespace AlneVio.CustomControl
{
    public class ClickTaskBrowser : WebBrowser
    {
        public delegate void EventDelegate();

        public event EventDelegate onclick;
        public event EventDelegate onappend;
        public event EventDelegate onfail;

        public bool allowinfobox = true;
        public string txtfail = "请换另一个链接，此链接今天您已点击过";

        public string txtappend
        {
            get
            {
                // Built on each read, so the total reflects the latest points held in
                // appconfig.userobject.
                return "积分增加10分，总" + appconfig.userobject["totalintegral"] + "积分";
            }
        }
        public ClickTaskBrowser()
        {
            this.IsWebBrowserContextMenuEnabled = false;
            this.ScriptErrorsSuppressed = true;
        }
        CustomBrowserForm browser = null;
        public void onNewWindow(object sender, CancelEventArgs e)
        {
            if (onclick != null)
            {
                onclick();
            }
            System.Windows.Forms.WebBrowser docobject = ((System.Windows.Forms.WebBrowser)(sender));
            System.Windows.Forms.HtmlElement elem = docobject.Document.ActiveElement;
            string url = elem.GetAttribute("href");
            // Returning before e.Cancel is set lets the browser open its own new window, and no
            // points are checked or given.
            if (elem.GetAttribute("newwin")=="newwin")//新开窗口
            {
                return;
            }
            e.Cancel = true;
            // An iframe's active element has no href itself, so the frames are searched and the
            // first non-empty href wins.
            if (elem.TagName.ToLower()=="iframe")
            {
                foreach (HtmlWindow frame in docobject.Document.Window.Frames)
                {
                    mshtml.IHTMLDocument3 doc = CorssDomainHelper.GetDocumentFromWindow(frame.DomWindow as mshtml.IHTMLWindow2);
                    url=Convert.ToString((doc as mshtml.IHTMLDocument2).activeElement.getAttribute("href", 0));
                    if(!string.IsNullOrEmpty(url))
                    {
                        break;
                    }
                }
            }
            // An empty url here means nothing clickable was found, so no window opens and no
            // points change.
            if (string.IsNullOrEmpty(url))
            {
                MessageBox.Show("没有正确点击链接，请重新点击，不要白忙活啦！");
                return;
            }
            browser = new CustomBrowserForm();
            browser.setUrl(url,"正在加载...");
           
            LinkTaskList list = new LinkTaskList();
            if (!string.IsNullOrEmpty(url))
            {
                // Single quotes in the url are doubled to keep it inside the SQL string literal. A
                // row with this user, href and today's date means the link was already credited
                // today.
                if (!list.select("href").where("myid=" + appconfig.myid + " and href='" + url.Replace("'", "''") + "' and date=" + DateTimeExtend.date()).isexist())
                {
                    list["href"] = url;
                    list["myid"] = appconfig.myid;
                    list.adddt().append().submit();
                    //点击网站增加积分
                    appconfig.userobject.integraladd(10);
                    if(onappend!=null)
                    {
                        onappend();
                    }
                }
                else if(onfail!=null)
                {
                    onfail();
                }
            }
        }
    }
}
