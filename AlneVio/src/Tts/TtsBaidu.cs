/*
 * Fills the inherited langdict with three name-to-code pairs and copies the names into the
 * inherited keylist. It overrides nothing else from TtsBase.
 */
using System.Collections.Generic;

namespace AlneVio.Tts
{
    class TtsBaidu:TtsBase
    {
        public TtsBaidu()
            : base()
        {
            langdict.Add("中文", "zh");
            langdict.Add("英语", "en");
            langdict.Add("日语", "jp");
            foreach (KeyValuePair<string, string> kvp in langdict)
            {
                keylist.Add(kvp.Key);
            }
        }
    }
}
