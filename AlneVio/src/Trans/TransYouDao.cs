/*
 * Maps seven Chinese display names to uppercase codes such as ZH_CN and KR, which differ in form
 * from the lowercase codes in the other tables. language holds the names.
 */
using System.Collections.Generic;

namespace AlneVio.Trans
{
    class TransYouDao
    {
         public Dictionary<string, string> languagedict = new Dictionary<string, string>();
        public List<string> language = new List<string>();
        public TransYouDao()
        {
            languagedict.Add("中文", "ZH_CN");
            languagedict.Add("英语", "EN");
            languagedict.Add("日语", "JA");
            languagedict.Add("韩语", "KR");
            languagedict.Add("法语", "FR");
            languagedict.Add("俄语", "RU");
            languagedict.Add("西班牙语", "SP");
            // Copies every key, so every display name becomes a choice in language.
            foreach (KeyValuePair<string,string> kvp in languagedict)
            {
                language.Add(kvp.Key);
            }
        }
    }
}
