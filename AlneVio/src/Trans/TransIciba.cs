/*
 * Keeps the same three-entry name-to-code map as the Baidu table, filled in the constructor, with
 * language listing the display names.
 */
using System.Collections.Generic;

namespace AlneVio.Trans
{
    class TransIciba
    {
         public Dictionary<string, string> languagedict = new Dictionary<string, string>();
        public List<string> language = new List<string>();
        public TransIciba()
        {
            languagedict.Add("中文", "zh");
            languagedict.Add("英语", "en");
            languagedict.Add("日语", "jp");

            // Each name must be unique, because Dictionary.Add throws ArgumentException on a
            // repeated key.
            foreach (KeyValuePair<string, string> kvp in languagedict)
            {
                language.Add(kvp.Key);
            }
        }
    }
}
