/*
 * Gets a frame window's document as IHTMLDocument3; the as cast gives null if the document lacks
 * that interface.
 */
namespace AlneVio.CustomControl
{
    /// <summary>
    /// 取得框架窗口的文档
    /// </summary>
    public class CorssDomainHelper
    {
        public static mshtml.IHTMLDocument3 GetDocumentFromWindow(mshtml.IHTMLWindow2 window)
        {
            return window.document as mshtml.IHTMLDocument3;
        }
    }
}
