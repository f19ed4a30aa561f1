/*
 * Maps nine Chinese language display names to lowercase codes, with Mandarin as zh-cn. The
 * language list repeats the names so a picker can show them and look the chosen code up again
 * through languagedict.
 */
using System.Collections.Generic;

namespace AlneVio.Trans
{
    class TransGoogle
    {
         public Dictionary<string, string> languagedict = new Dictionary<string, string>();
        public List<string> language = new List<string>();
        public TransGoogle()
        {
            languagedict.Add("普通话", "zh-cn");
            languagedict.Add("英语", "en");
            languagedict.Add("日语", "ja");
            languagedict.Add("德语", "de");
            languagedict.Add("俄语", "ru");
            languagedict.Add("朝鲜语", "ko");
            languagedict.Add("葡萄牙语", "pt");
            languagedict.Add("阿拉伯语", "ar");
            languagedict.Add("西班牙语", "es");

            // Copies every key and no codes. A name added to languagedict after construction would
            // not appear in language.
            foreach (KeyValuePair<string, string> kvp in languagedict)
            {
                language.Add(kvp.Key);
            }
        }
    }
}
