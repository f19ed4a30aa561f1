/*
 * A field-value store. When built inside an HTTP request, it seeds itself from Request.Params
 * (query string, form, cookies and server variables). Reading a missing field gives null. Setting
 * a field also records it once in fieldlist, in first-set order.
 */
using System.Collections.Generic;
using System.Web;

namespace Selnovio.Global4
{
    /// <summary>
    /// 按字段名保存值，有当前HTTP请求时把请求参数放进值里
    /// </summary>
    public class HttpRequestHelper
    {
        public Dictionary<string, object> dict = new Dictionary<string, object>();
        /// <summary>
        /// 待写入的字段，按设置的先后排列
        /// </summary>
        public List<string> fieldlist = new List<string>();

        public HttpRequestHelper()
        {
            if (HttpContext.Current != null)
            {
                foreach (string key in HttpContext.Current.Request.Params.AllKeys)
                {
                    // Params can contain null keys, which a Dictionary cannot hold.
                    if (key != null)
                    {
                        // Seeded values are written to dict directly, so they do not enter
                        // fieldlist; only fields set through the indexer are listed for writing.
                        dict[key] = HttpContext.Current.Request.Params[key];
                    }
                }
            }
        }

        public object this[string field]
        {
            get
            {
                object value;
                return dict.TryGetValue(field, out value) ? value : null;
            }
            set
            {
                dict[field] = value;
                // Setting a field again keeps its first position in the list.
                if (!fieldlist.Contains(field))
                {
                    fieldlist.Add(field);
                }
            }
        }
    }
}
