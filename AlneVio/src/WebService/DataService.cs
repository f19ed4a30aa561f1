/*
 * Sends key/value pairs held in the DictionaryExtend base to one fixed service URL, either as a
 * GET query string or as a form POST, through a single shared WebClient. The constructor seeds the
 * pairs with the target and the hardware id. Callers add an action, and optionally a sign, before
 * sending. Async calls pass the response once to ongetdata or onpostdata and then reset it to a
 * no-op; sync calls invoke the callback without resetting it.
 */
using System;
using System.Text;
using System.Net;
using AlneVio.Library;
using System.Windows.Forms;
using Selnovio.Global4;
namespace AlneVio.WebService
{
    public class DataService:DictionaryExtend
    {
        private string api;
        public delegate void EventDelegate(string data);
        WebClient wc = new WebClient();
        string baseurl = "http://www.service.example/api/dataservice.aspx";

        public EventDelegate ongetdata;
        public EventDelegate onpostdata;

        public DataService(string target)
        {
            api = target;
            wc.Encoding = Encoding.UTF8;
            base.keyvalue("target", target);
            base.keyvalue("key", appconfig.hardwareid);
            wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadStringCompleted);
            wc.UploadValuesCompleted += new UploadValuesCompletedEventHandler(wc_UploadValuesCompleted);
            // Both callbacks start as no-ops, so the handlers can invoke them without null checks.
            ongetdata = new EventDelegate(emptyevent);
            onpostdata = new EventDelegate(emptyevent);
        }

        public void appendsign()
        {
            // The signature covers only the target and key entries, so an action set before or
            // after signing is not included in it.
            base.keyvalue("sign", base.signusemd5(new string[] { "target", "key" }));
        }

        public DataService setaction(string action) {
            base.keyvalue("action", action);
            return this;
        }

        private void emptyevent(string data) { 
        
        }

        void wc_UploadValuesCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // On a failed request no callback runs and the current callback stays assigned.
            if (e.Error == null)
            {
                onpostdata(Encoding.UTF8.GetString(e.Result));
                // Resetting makes a handler serve one response only; reassign it before each async
                // call.
                onpostdata = new EventDelegate(emptyevent);
            }
        }

        public void asyncgetdata() {
            // WebClient allows one pending operation, so a second async call before completion
            // fails.
            wc.DownloadStringAsync(new Uri(baseurl + "?" + base.join()));
        }

        public void asyncpostdata() {
            wc.UploadValuesAsync(new Uri(baseurl), base.namevalue);
        }

        void wc_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            if (e.Error == null) 
            {
                ongetdata(e.Result);
                ongetdata = new EventDelegate(emptyevent);
            }
            
        }

        public void dataget()
        {
            // Blocks until the response arrives, and network errors propagate to the caller,
            // unlike the async path.
            ongetdata(wc.DownloadString(baseurl + "?" + base.join()));
        }

        public void datapost() {
            byte[] nestdata = wc.UploadValues(baseurl, base.namevalue);
            onpostdata(Encoding.UTF8.GetString(nestdata));
        }



    }

    public class AccountList : DataService {
        /// <summary>
        /// Fixes the target entry to "accountlist".
        /// </summary>
        public AccountList():base("accountlist") {

        }
    }

}
