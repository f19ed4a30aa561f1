/*
 * Holds a fixed map from Chinese display names to short language codes, plus sourceLanguage
 * listing those names. Both are filled once in the constructor.
 */
using System.Collections.Generic;

namespace AlneVio.Trans
{
    class TransBaidu
    {
        public Dictionary<string, string> languagedict = new Dictionary<string, string>();
        public List<string> sourceLanguage = new List<string>();
        public TransBaidu()
        {
            languagedict.Add("中文", "zh");
            languagedict.Add("英语", "en");
            languagedict.Add("日语", "jp");
     
            // Dictionary.Add throws ArgumentException on a repeated key, so each display name must
            // be unique.
            foreach(KeyValuePair<string,string> kvp in languagedict)
            {
                sourceLanguage.Add(kvp.Key);
            }
        }
    }
}
