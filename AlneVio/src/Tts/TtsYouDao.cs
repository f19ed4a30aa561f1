using System.Collections.Generic;
using System.Text;
using System.Web;

namespace AlneVio.Tts
{
    /// <summary>
    /// Registers four languages and formats a speech request address from the inherited lang and
    /// matter.
    /// </summary>
    class TtsYouDao:TtsBase
    {
        public TtsYouDao() : base()
        {
            langdict.Add("英语", "eng");
            langdict.Add("日语", "jap");
            langdict.Add("韩语", "ko");
            langdict.Add("法语", "fr");
            foreach (KeyValuePair<string, string> kvp in langdict)
            {
                keylist.Add(kvp.Key);
            }
        }
        public override string url()
        {
            // Only matter is encoded; for example, le=eng with "hi there" gives word=hi+there.
            return "http://tts.youdao.com/fanyivoice?keyfrom=fanyi%2Eweb%2Eindex&le=" + lang + "&word=" + HttpUtility.UrlEncode(matter, Encoding.UTF8);
        }
    }
}
