using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;

namespace AlneVio.Tts
{
    /// <summary>
    /// Registers four languages and builds a request whose response body, rather than a formatted
    /// string, is returned as the address.
    /// </summary>
    class TtsLinguatec:TtsBase
    {
        public TtsLinguatec()
            : base()
        {
            // The codes are stored already percent-encoded, because url() appends lang to the
            // query without encoding it.
            langdict.Add("普通话", "zh%2dcn");
            langdict.Add("英语", "en%2dus");
            langdict.Add("日语", "ja%2djp");
            langdict.Add("韩语", "ko%2dkr");
            foreach (KeyValuePair<string, string> kvp in langdict)
            {
                keylist.Add(kvp.Key);
            }


        }
        /// <summary>
        /// Performs a blocking download on every call and returns the server's text body. Network
        /// or HTTP failures surface as WebException from DownloadString.
        /// </summary>
        public override string url()
        {
            WebClient wc = new WebClient();
            return wc.DownloadString(new Uri("http://vrserver5.linguatec.net/Server/vrwebpremium2.pl?sndspeed=150&sndgender=W&customerid=YOUR_CUSTOMER_ID&sndvolume=100&exclelementsname=&sndtype=1&readcontent=text&userid=YOUR_USER_ID&sndquality=4&srctext=" + HttpUtility.UrlEncode(matter, Encoding.UTF8) + "&genvisems=1&usetags=0&lang=" + lang + "&srccharset=utf8&srctype=html&simpleparse=0&readelementsclass=&exclelementsclass=&sndpitch=100&readelementsname="));
        }
    }
}
