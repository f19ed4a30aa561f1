/*
 * Maps twelve Chinese display names to lowercase codes. Four of them are separate Chinese
 * variants: zh-cn, zh-hk, zh-tw and zh-cht. language collects the names for display.
 */
using System.Collections.Generic;

namespace AlneVio.Trans
{
    class TransMicrosoft
    {
         public Dictionary<string, string> languagedict = new Dictionary<string, string>();
        public List<string> language = new List<string>();
        public TransMicrosoft()
        {
            languagedict.Add("普通话", "zh-cn");
            languagedict.Add("粤语", "zh-hk");
            languagedict.Add("台湾语", "zh-tw");
            languagedict.Add("繁体中文", "zh-cht");
            languagedict.Add("英语", "en");
            languagedict.Add("日语", "ja");
            languagedict.Add("德语", "de");
            languagedict.Add("俄语", "ru");
            languagedict.Add("朝鲜语", "ko");
            languagedict.Add("葡萄牙语", "pt");
            languagedict.Add("阿拉伯语", "ar");
            languagedict.Add("西班牙语", "es");
            // Runs after all Add calls, so every name appears in language. A repeated name would
            // throw ArgumentException before this loop is reached.
            foreach (KeyValuePair<string, string> kvp in languagedict)
            {
                language.Add(kvp.Key);
            }
        }
    }
}
