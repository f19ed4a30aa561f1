/*
 * Splits an article into sentence rows for text-to-speech, downloads one mp3 per row, and can then
 * join those mp3s into one file or write an LRC subtitle for them. createPlayerList_Action splits
 * the article into lines and each line into sentences at language-specific punctuation. For each
 * sentence it stores the text, the URL from tts, a cache file name hashed from text, language and
 * reader, and start/length offsets. down_Action then walks the rows in order: rows whose file
 * already exists are skipped, others are fetched with WebClient, and the completion handler
 * updates that row and calls down_Action again. export_Action and exportlrc read the finished
 * rows, and the EventDelegate fields report progress to callers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DataBaseHelper;
using Selnovio.Dal5;
using Selnovio.Global4;
using AlneVio.Tts;
using System.Collections;
using System.Net;
using Mp3Lib;

namespace AlneVio.Library
{
    public class PlayerList : ArticlePlayerList
    {
        public delegate void EventDelegate();

        /// <summary>
        /// One WebClient serves every download, so down_Action starts at most one download at a
        /// time and the next one only starts from the completion handler.
        /// </summary>
        private WebClient mp3datahelper;

        private Graphics g;
        public bool isreadpunctuation = false;

        public TtsBase tts;
        public string mp3dir;
        public string reader;
        public string article;
        public int startpoint = 0;
        public int endpoint = 0;
        /// <summary>
        /// Length of the current sentence; addPlayerListRow_Action stores it in the row and adds it
        /// to startpoint.
        /// </summary>
        public int length = 0;
        /// <summary>
        /// Sum in seconds of the durations read by mp3fileattr; exportlrc uses it for the header's
        /// total time.
        /// </summary>
        public double totaltime = 0;
        public int currenttime = 0;
        public int play_count = 0;

        public EventDelegate oncreateprogress;
        public EventDelegate oncreatecomplete; 


        public EventDelegate addPlayerList_Delegate;

        public EventDelegate ondown;
        public EventDelegate ondowncomplete;
        public EventDelegate ondownprogress;
        public EventDelegate onexport;
        public EventDelegate onexportcomplete;

        /// <summary>
        /// Characters replaced by spoken names when isreadpunctuation is set; each one is a key in
        /// punctuationdict, so the lookup in punctuationRead finds every regex match.
        /// </summary>
        private string punctuationdata;
        private Dictionary<string, string> punctuationdict = new Dictionary<string, string>();
        private string[] paragraphs;


        private void empty_Event()
        {
        }
        public PlayerList()
        {
            mp3datahelper = new WebClient();

            punctuationdata = "？，！。、：（）；“”";

            punctuationdict.Add("？", "问号");
            punctuationdict.Add("，", "逗号");
            punctuationdict.Add("！", "叹号");
            punctuationdict.Add("。", "句号");
            punctuationdict.Add("、", "顿号");
            punctuationdict.Add("；", "分号");
            punctuationdict.Add("“", "左双引号");
            punctuationdict.Add("”", "右双引号");
            punctuationdict.Add("：", "冒号");
            punctuationdict.Add("（", "左括号");
            punctuationdict.Add("）", "右括号");


            addPlayerList_Delegate=new EventDelegate(this.createPlayerList_Action);
            
            g = Graphics.FromHwnd(IntPtr.Zero);
            mp3datahelper.DownloadFileCompleted += new AsyncCompletedEventHandler(datahelper_DownloadFileCompleted);

            // All notification delegates start as no-op methods, so the code can call them without
            // a null check until a caller assigns its own handler.
            oncreateprogress =new EventDelegate(this.empty_Event);
            oncreatecomplete =new EventDelegate(this.empty_Event);

            ondown = new EventDelegate(this.empty_Event);
            ondowncomplete = new EventDelegate(this.empty_Event);
            ondownprogress = new EventDelegate(base.empty_event);

            onexport = new EventDelegate(this.empty_Event);
            onexportcomplete = new EventDelegate(this.empty_Event);

        }
        /// <summary>
        /// Stores the engine, reader and output folder, then runs the parameterless
        /// createPlayerList_Action on a new thread through addPlayerList_Delegate, which keeps the
        /// caller from waiting for the split and the downloads.
        /// </summary>
        private void createPlayerList_Action(TtsBase tts, string reader, string mp3dir)
        {
            this.tts = tts;
            this.mp3dir = mp3dir;
            this.reader = reader;

            Thread create_thread = new Thread(new ThreadStart(this.addPlayerList_Delegate));
            create_thread.Start();
        }

        public void createPlayerList_Action()
        {
            this.createTable().submit();

            // Per-run totals are reset here, but startpoint is not, so offsets carry on from the
            // last value held by this instance.
            totaltime = 0;
            play_count = 0;
            currenttime = 0;

            // Default sentence breaks; the switch swaps in the marks for languages that use other
            // punctuation, and any language not listed keeps this set.
            string cutword = "?!.:,";
            switch (tts.lang)
            {
                case "ar"://阿拉伯语 
                    cutword = "؟!.:،";
                    break;
                case "zh%2dcn"://简体中文
                case "zh-cn":
                case "zh-hk":
                case "zh-tw":
                case "zh-chs":
                case "zh-cht":
                    cutword = "？，；！。、：";
                    break;
                case "th"://泰语 
                    cutword = "!:";
                    break;
                case "tr"://土耳其 
                    // Turkish also breaks at spaces, so each word becomes its own row.
                    cutword = " ?!.:,";
                    break;
                case "ja"://日语
                case "jap":
                case "ja%2djp":
                    cutword = "？!。:";
                    break;
            }

            // Each line of the article counts as one page for the progress counters totalpage and
            // curpage.
            paragraphs = Regex.Split(article, "\n");//按行切分
            totalpage = paragraphs.Length;

            curpage = 0;

            totalrows = 0;
            down_count = 0;

            foreach (string paragraph in paragraphs)// 遍历 比如"新华社北京3月5日电 中国人民解放军是中国共产党缔造和领导的人民军队，是中国特色社会主义的坚强柱石，是保卫国家安全和发展利益的核心力量。近日，新华社记者采访了全军代表团战士、代表和代表团工作人员，请他们用通俗的话语讲讲对军队特性和使命任务的理解。"
            {
                // cutword is placed inside a regex character class, so each of its characters is a
                // separate break point; two marks in a row give an empty piece.
                string[] sentences = Regex.Split(paragraph, "[" + cutword + "]");//将每一行按标点助词进行拆分
                string[] punctuationsentences = null;
                if (isreadpunctuation)//如果读标点符号
                {
                    // Each punctuation mark becomes its spoken name followed by the mark itself,
                    // so the replaced text still holds the same break characters as the original
                    // line.
                    string sentencetemp = Regex.Replace(paragraph, "[" + punctuationdata + "]", punctuationRead);//将标点符号替换成文字进行读
                    punctuationsentences = Regex.Split(sentencetemp, "[" + cutword + "]");//对替换文字后的进行切分
                }
                // j indexes punctuationsentences in step with sentences, including empty pieces,
                // so each row takes the spoken variant of the same sentence.
                long j = 0;//标点符号替换读之后字长变动不再与当前分割的单句一致定义
                foreach (string sentence in sentences)//遍历每个分割符句子
                {
                    if (!string.IsNullOrEmpty(sentence))
                    {
                        this.length = sentence.Length;
                        if (isreadpunctuation)
                        {
                            // The length stored is still the original sentence's length, while the
                            // text sent to TTS includes the spoken punctuation names.
                            this["matter"] = punctuationsentences[j];//标点符号替换读文字
                        }
                        else
                        {
                            this["matter"] = sentence;//单句
                        }
                        addPlayerListRow_Action();
                        totalrows += 1;
                    }
                    else
                    {
                        // An empty piece still moves the offset by one, as if a break mark stood
                        // there.
                        this.startpoint++;
                    }

                    j++;
                }

                oncreateprogress();
                curpage++;//句子进度条
            }

            oncreatecomplete();


            // Downloads start only after every row has been added, because down_Action stops once
            // down_count reaches totalrows.
            down_Action();
        }

        /// <summary>
        /// 对需要读出标点符号部分替换
        /// </summary>
        /// <param name="match"></param>
        /// <returns></returns>
        private string punctuationRead(Match match)
        {
            // Example: the match "，" returns "逗号，", the name and then the mark.
            return punctuationdict[match.Value] + match.Value;
        }
        public void addPlayerListRow_Action()
        {
            try
            {
                tts.matter = this["matter"];
                this["downurl"] = tts.url();//句子生成下载地址
                // The cache name depends on text, language and reader only, so the same sentence
                // read the same way maps to the same file and is not downloaded twice.
                this["filename"] = mp3dir + Encrypt.Md532(this["matter"] + tts.lang + reader) + ".mp3";//句子md5文件名
                this["isdown"] = "0";
                this.keyvalue("page",0);

                // The extra 1 leaves a gap between sentences; with startpoint 0 and length 5 the
                // row gets startpoint 0, length 5 and the next sentence starts at 6.
                endpoint = startpoint + length + 1;//预留半秒模拟中英标点断开的停顿
                
                this.keyvalue("startpoint",startpoint).keyvalue("length",length);
                startpoint = endpoint;
                this.remove("id");

                // Must run before append so that a file already on disk marks the row as
                // downloaded and adds its size and duration.
                mp3fileattr();
                this.append().submit();
            }
            catch (Exception exception)
            {
                // A failing row is reported and skipped; later rows are still added.
                MessageBox.Show(exception.Message);
            }
        }

        private void mp3fileattr()
        {
            try
            {
                // Missing or zero-byte files leave isdown at "0", and any error reading the mp3 is
                // ignored, so the row keeps whatever values were set before.
                if (File.Exists(this["filename"]) && FileExtend.GetFileSize(this["filename"]) > 0)
                {
                    this.keyvalue("size",FileExtend.GetFileSize(this["filename"]));//句子文件大小 
                    Mp3File mp3File = new Mp3File(this["filename"]);
                    this.keyvalue("time",mp3File.Audio.Duration) ;//句子发音时间
                    this.totaltime += mp3File.Audio.Duration;
                    this["isdown"] = "1";
                }
            }
            catch
            {

            }
        }

        public int down_count = 0;


        public void down_Action()
        {
            // Ends the chain: once every row has been handled, ondowncomplete is raised and no
            // more downloads start.
            if (down_count >= totalrows)
            {
                this.ondowncomplete();
                return;
            }

            DataRow row = this.Table.Rows[down_count];
            // The row id is kept in a field because the completion handler needs it to update the
            // same row.
            down_id = Convert.ToInt32(row["id"]);
            this["filename"] = row["filename"].ToString();
            down_count++;

            // Rows already on disk skip the network and recurse at once; many cached rows in a row
            // deepen the call stack by one frame each.
            if (Convert.ToString(row["isdown"]) == "0")// 如果没有下载 执行下载
            {
                // Returns at once; the chain continues in datahelper_DownloadFileCompleted when
                // the file has been written.
                mp3datahelper.DownloadFileAsync(new Uri(row["downurl"].ToString()), this["filename"]);//下载mp3文件
            }
            else// 如果已经下载 继续下一个mp3文件下载
            {
                this.ondownprogress();
                down_Action();
            }

        }

        private int down_id = 0;
        /// <summary>
        /// 下载完成 继续Action
        /// </summary>
        private void datahelper_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            //播放句子下载
            ondown();

            // Clears the pending values before mp3fileattr sets size, time and isdown from the new
            // file for the update of row down_id.
            this.remove();//移除all
            //更新
            this.mp3fileattr();
            this.update().where("id=" + down_id).submit();
            // Waits one second between downloads before moving to the next row.
            Thread.Sleep(1000);
            down_Action();

        }

        public int export_count = 0;


        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="filename"></param>
        public void export_Action(string filename)
        {
            FileStream export = new FileStream(filename, FileMode.Create);

            FileStream mp3fs = null;

            BinaryReader mp3br = null;
            this.select().query();
            ArrayList mp3bytes = new ArrayList();
            byte[] mp3bytearray = new byte[] { };
            export_count = 0;
            // Rows are read in table order, so the output holds the sentence files end to end in
            // reading order.
            for (; export_count < totalrows; export_count++)
            {
                DataRow row = this.Table.Rows[export_count];
                // Rows whose file is missing or empty are left out of the output and raise no
                // onexport.
                if (File.Exists(row["filename"].ToString()) && FileExtend.GetFileSize(row["filename"].ToString()) > 0)
                {
                    mp3fs = new FileStream(row["filename"].ToString(), FileMode.Open, FileAccess.Read);//往这个文件里读入内容
                    mp3br = new BinaryReader(mp3fs);
                    mp3bytearray = mp3br.ReadBytes((int)mp3fs.Length);//读入mp3byte
                    mp3br.Close();
                    mp3bytes.AddRange(mp3bytearray);//byte添加到bytes
                    this.onexport();//导出mp3
                }
            }

            // Turns the boxed bytes collected in the ArrayList back into one byte array for a
            // single write.
            mp3bytearray = (byte[])mp3bytes.ToArray(Type.GetType("System.Byte"));

            export.Write(mp3bytearray, 0, mp3bytearray.Length);

            export.Close();

            export.Dispose();//关闭导出mp3

            if (mp3fs != null)
            {
                mp3fs.Close();
                mp3fs.Dispose();//关闭mp3fs
                mp3br.Close();//关闭mp3fs
            }
            this.onexportcomplete();
        }

        /// <summary>
        /// 导出Lrc字幕
        /// </summary>
        /// <param name="path"></param>
        public void exportlrc(string path)
        {

            long elapsed = 0;
            // The cast applies to totaltime before the multiply, so fractions drop: 75.4 seconds
            // becomes 75 and shows as (01:15).
            string lrc = "[ti:" + Path.GetFileNameWithoutExtension(path) + "]\r\n[ar:Easy全文朗读]\r\n[al:]\r\n[by:www.speech-app.example]\r\n[t_time:(" + new DateTime((long)totaltime * TimeSpan.TicksPerSecond).ToString("mm:ss") + ")]\r\n";

            for (int i = 0; i < totalrows; i++)
            {
                 DataRow row = this.Table.Rows[i];
                // Only rows with a file get a line, and only they move the clock, so timestamps
                // match the joined mp3 from export_Action.
                if (File.Exists(row["filename"].ToString()) && FileExtend.GetFileSize(row["filename"].ToString()) > 0)//句子mp3合成
                {
                    row = this.Table.Rows[i];
                    // Each line is stamped with the time before its own sentence: with durations
                    // 2.5 and 3.0 the lines read [00:00] and [00:02].
                    lrc += "[" + new DateTime(elapsed).ToString("mm:ss") + "]" + row["matter"] + "\r\n";
                    elapsed += (long)(Convert.ToDouble(row["time"]) * TimeSpan.TicksPerSecond);
                }
            }
            FileExtend.Create(path, lrc);//生成句子字幕
        }

    }
}
