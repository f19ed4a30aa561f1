using System.Collections.Generic;
using System.Text;
using System.Web;
namespace AlneVio.Tts
{
    /// <summary>
    /// Fills langdict with nine languages and builds a speech request address from the inherited
    /// matter text and lang code.
    /// </summary>
    class TtsGoogle : TtsBase
    {
        public TtsGoogle()
            : base()
        {
            langdict.Add("普通话", "zh-cn");
            langdict.Add("英语", "en");
            langdict.Add("日语", "ja");
            langdict.Add("德语", "de");
            langdict.Add("俄语", "ru");
            langdict.Add("朝鲜语", "ko");
            langdict.Add("葡萄牙语", "pt");
            langdict.Add("阿拉伯语", "ar");
            langdict.Add("西班牙语", "es");

            foreach (KeyValuePair<string, string> kvp in langdict)
            {
                keylist.Add(kvp.Key);
            }
        }
        public override string url()
        {
            // matter is UTF-8 URL-encoded, while textlen uses its raw character count; for example
            // "a b" becomes q=a+b with textlen=3. lang is appended unencoded.
            return "http://translate.google.cn/translate_tts?ie=UTF-8&q=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&tl=" + lang + "&total=1&idx=0&textlen=" + matter.Length + "&prev=input";
        }
    }
}
