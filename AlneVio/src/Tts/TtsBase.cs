/*
 * Base for speech engines. Callers set lang and matter, and url() builds a request that encodes
 * matter as UTF-8 at speed 5. Subclasses fill langdict and keylist and may override url().
 */
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace AlneVio.Tts
{
    /// <summary>
    /// 朗读引擎基类：langdict为显示名到语言代码，keylist为显示名；默认url()为百度语音
    /// </summary>
    public class TtsBase
    {
        public Dictionary<string, string> langdict = new Dictionary<string, string>();
        public List<string> keylist = new List<string>();
        public string lang;
        public string matter;

        public virtual string url()
        {
            return "http://tts.baidu.com/text2audio?lan=" + lang + "&ie=UTF-8&spd=5&text=" + HttpUtility.UrlEncode(matter, Encoding.UTF8);
        }
    }
}
