/*
 * Splits an article into sentence rows, fetches a speech clip for each row in turn and plays the
 * clips in order. createPlayerList_Action fills the table with each sentence's character offsets
 * and marks rows whose file already exists. It then starts down_Action, which walks the rows by id
 * and downloads pending clips one at a time through mp3downhelper; each finished download
 * re-enters down_Action. play() walks the same rows by playindex and is driven by the player's
 * Ending event; at a row still downloading it sets downready so that a finished download resumes
 * playback. Callers get progress through the public delegate fields, and export_Action and
 * exportlrc join the ready clips into one file with matching timed lyrics.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Net;
using Mp3Lib;
using Microsoft.DirectX.AudioVideoPlayback;
using DataBaseHelper;
using Selnovio.Global4;
using Selnovio.Dal5;
using AlneVio.Tts;

namespace AlneVio.Library
{
    public class PlayerListHelper : PlayerList
    {
        /// <summary>
        /// Replaced with a new client each time a list is built; the completion handler compares
        /// its sender with this field so a previous list's downloads are ignored.
        /// </summary>
        WebClient mp3downhelper = new WebClient();
        Graphics g;
        /// <summary>
        /// Null when nothing is loaded; play() opens one Audio object per row and stop() releases
        /// it.
        /// </summary>
        public Microsoft.DirectX.AudioVideoPlayback.Audio player;
        public bool isreadpunctuation = false;
        public TtsBase tts;
        public string mp3dir;
        public string reader;
        public string article;
        /// <summary>
        /// Character offset of the next sentence in the article while the list is built; play()
        /// reloads it from the row being played.
        /// </summary>
        public int startpoint;
        public int endpoint;
        System.Windows.Forms.Timer playerTimer = new System.Windows.Forms.Timer();
        public int length;
        /// <summary>
        /// Sum in seconds of the durations of ready clips, added by mp3fileinfo when rows are
        /// created and after each successful download.
        /// </summary>
        public double totaltime = 0;
        /// <summary>
        /// Elapsed playing time in DateTime ticks of 100 ns, advanced by the timer.
        /// </summary>
        public int playertime = 0;
        public int currenttime;
        public delegate void EventDelegate();
        public delegate void DownProgressDelegate(long totalBytes, long downBytes);
        public EventDelegate oncreateprogress;
        public EventDelegate oncreatecomplete;
        public EventDelegate addPlayerList_Delegate;
        public EventDelegate ondownstart;
        public EventDelegate ondownerror;
        public EventDelegate ondowncomplete;
        public DownProgressDelegate ondownsucceed;
        public DownProgressDelegate ondownprogress;
        public DownProgressDelegate onexportprogress;
        public EventDelegate onexportcomplete;
        public EventDelegate onstop;
        public EventDelegate onplay;
        public EventDelegate onpausing;
        public EventDelegate ontimer;

        public bool Paused = false;
        public bool loop;
        /// <summary>
        /// Position saved by Pause() that play() seeks back to on resume.
        /// </summary>
        double playerPosition = 0f;
        /// <summary>
        /// Index of the next row to play; it is incremented as soon as a clip starts, so during
        /// playback it points one past the current row.
        /// </summary>
        public int playindex = 0;

        public string matter;
        public string playprogress = "00:00:00/00:00:00";

        /// <summary>
        /// Set when play() reaches a row that is still downloading; the download handlers call
        /// play() again and clear it.
        /// </summary>
        bool downready;
        /// <summary>
        /// Marks that get a spoken name put in front of them when punctuation is read; each has a
        /// key in punctuationdict, so the lookup in punctuationRead finds every match.
        /// </summary>
        string punctuationdata = "？，！。、：（）；“”";
        Dictionary<string,string> punctuationdict = new Dictionary<string,string>();
        string[] paragraphs;
        void empty_Event()
        { }

        void empty_progress(long totalBytes, long downBytes)
        { }

        public int Volume
        {
            set
            {
                if (player != null)
                {
                    player.Volume = value;
                }
            }
        }

        public bool Playing
        {
            get
            {
                if (player == null)
                {
                    return false;
                }
                return player.Playing;
            }
        }

        /// <summary>
        /// Saves the next row index and the clip position to the current article record when it has
        /// a positive id, then releases the player and resets the counters so that the next play()
        /// starts at row 0.
        /// </summary>
        public void stop()
        {
            if (player != null)
            {
                if (!string.IsNullOrEmpty(appconfig.article["id"]) && Convert.ToInt32(appconfig.article["id"])>0)
                {
                    ArticleList articlelist = new ArticleList();
                    articlelist.keyvalue("playerlistid", playindex).keyvalue("playerlistposition", player.CurrentPosition);
                    articlelist.update().where("id=" + appconfig.article["id"]).submit();
                }

                player.Stop();
                player = null;
            }

            playerTimer.Stop();
            startpoint = 0;
            playindex = 0;
            playerPosition = 0;
            playertime = 0;
            onstop();
        }
        public void Pause()
        {
            if (player != null)
            {
                player.Pause();

                playerPosition = player.CurrentPosition;
                onpausing();
            }
        }
        public void play()
        {
            try
            {
                // Past the last row: loop restarts from row 0 when a row has its clip, otherwise
                // playback stops and all counters reset.
                if (playindex >= totalrows)
                {
                    // Looping needs at least one ready row; with none, play() would keep cycling
                    // through rows that never start.
                    if (loop && Table.Select("state=1").Length > 0)
                    {
                        playindex = 0;
                        play();
                    }
                    else
                    {
                        stop();
                    }

                    return;
                }

                // A paused player resumes from the saved position; any other existing player is
                // dropped and the row at playindex is opened.
                if (player != null)
                {
                    if (player.Paused)
                    {
                        player.CurrentPosition = playerPosition;
                        player.Play();
                        playerTimer.Start();
                        return;
                    }

                    player = null;
                }

                DataRow dr = Table.Rows[playindex];
                startpoint = Convert.ToInt32(dr["startpoint"]);
                length = Convert.ToInt32(dr["length"]);
                matter = Convert.ToString(dr["matter"]);
                // Row state: "1" means the file exists and has a duration, "2" means downloading
                // now, anything else ("0") is skipped and the next row is played.
                switch (Convert.ToString(dr["state"]))
                {
                    case "1":
                        player = new Microsoft.DirectX.AudioVideoPlayback.Audio(Convert.ToString(dr["filename"]), false);
                        player.Ending += new EventHandler(player_Ending);
                        player.Stopping += new EventHandler(player_Stopping);
                        player.Pausing += new EventHandler(player_Pausing);

                        Paused = false;
                        player.Play();
                        playerTimer.Start();

                        // Incremented before the clip ends, so the play() call from player_Ending
                        // opens the following row.
                        playindex++;
                        onplay();
                        break;
                    case "2":
                        // playindex stays on this row, so the play() call from the download
                        // handlers tries it again.
                        downready = true;
                        break;
                    default:
                        playindex++;
                        play();
                        break;
                }
            }
            catch
            {
                // Any failure while opening a row, such as an unreadable file, skips to the next
                // row.
                playindex++;
                play();
            }

        }

        void player_Stopping(object sender, EventArgs e)
        {
            playprogress = "00:00:00/00:00:00";
        }

        void player_Pausing(object sender, EventArgs e)
        {
            Paused = true;
            playerTimer.Stop();
        }

        /// <summary>
        /// Ignored while paused; otherwise the next row starts, and this chain carries playback
        /// through the whole list.
        /// </summary>
        void player_Ending(object sender, EventArgs e)
        {
            if (player != null && player.Paused)
            {
                return;
            }

            play();
        }

        public PlayerListHelper()
        {
            playerTimer.Tick += new EventHandler(playerTimer_Tick);
            addPlayerList_Delegate = new EventDelegate(createPlayerList_Action);
            g = Graphics.FromHwnd(IntPtr.Zero);

            mp3downhelper.DownloadFileCompleted += new AsyncCompletedEventHandler(mp3downhelper_DownloadFileCompleted);
            mp3downhelper.DownloadProgressChanged += new DownloadProgressChangedEventHandler(mp3downhelper_DownloadProgressChanged);

            // The callbacks start as no-op handlers so they can be raised before a caller assigns
            // its own.
            oncreateprogress = new EventDelegate(empty_Event);
            oncreatecomplete = new EventDelegate(empty_Event);
            onplay = new EventDelegate(empty_Event); 
            onstop = new EventDelegate(empty_Event);
            ontimer = new EventDelegate(empty_event);
            onpausing = new EventDelegate(empty_event);
            ondowncomplete = new EventDelegate(empty_Event);
            ondownprogress = new DownProgressDelegate(empty_progress);
            ondownerror = new EventDelegate(empty_event);
            ondownstart = new EventDelegate(empty_event);
            ondownsucceed = new DownProgressDelegate(empty_progress);
            onexportprogress = new DownProgressDelegate(empty_progress);
            onexportcomplete = new EventDelegate(empty_Event);

            // Names put in front of each mark when isreadpunctuation is set, so the voice reads
            // the mark aloud.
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
        }

        void playerTimer_Tick(object sender, EventArgs e)
        {
            // Adds 1,000,000 ticks, which is 0.1 s, and no interval is set here, so this matches
            // the Windows Forms Timer's default of 100 ms.
            playertime += 1000000;
            DateTime currenttime = new DateTime(playertime);
            // totaltime is in seconds: 75.4 s becomes 754,000,000 ticks and prints as 00:01:15.
            DateTime total = new DateTime((long)(totaltime * TimeSpan.TicksPerSecond));
            playprogress = currenttime.ToString("HH:mm:ss") + "/" + total.ToString("HH:mm:ss");

            ontimer();
        }

        /// <summary>
        /// 1-based id of the row down_Action is working on; rows are looked up by this id, so the
        /// walk relies on ids running from 1 to totalrows.
        /// </summary>
        int down_id = 1;
        
        public void createPlayList()
        {
            createPlayerList_Action();
        }

        public void createPlayerList_Action()
        {
            // A new list replaces the downloads of the previous one, on a client of its own.
            mp3downhelper.CancelAsync();
            mp3downhelper = new WebClient();
            mp3downhelper.DownloadFileCompleted += new AsyncCompletedEventHandler(mp3downhelper_DownloadFileCompleted);
            mp3downhelper.DownloadProgressChanged += new DownloadProgressChangedEventHandler(mp3downhelper_DownloadProgressChanged);
            createTable().submit();

            totaltime = 0;
            currenttime = 0;

            // Characters that end a sentence; the default covers Latin punctuation, the languages
            // below get their own set, and Turkish also splits on spaces.
            string cutword = "?!.:,";

            switch (tts.lang)
            {
                case "ar":
                    cutword = "؟!.:،";
                    break;
                case "zh%2dcn":
                case "zh-cn":
                case "zh-hk":
                case "zh-tw":
                case "zh-chs":
                case "zh-cht":
                    cutword = "？，；！。、：";
                    break;
                case "th":
                    cutword = "!:";
                    break;
                case "tr":
                    cutword = " ?!.:,";
                    break;
                case "ja":
                case "jap":
                case "ja%2djp":
                    cutword = "？!。:";
                    break;
            }

            paragraphs = Regex.Split(article, "\\n");
            // totalpage counts every paragraph, empty ones included, and raises oncreateprogress
            // once per paragraph.
            totalpage = paragraphs.Length;
            totalrows = 0;
            down_id = 1;

            foreach (string paragraph in paragraphs)
            {
                // Offsets run across the whole article: in "ab,cd" the rows start at 0 and 3, each
                // with length 2.
                string[] sentences = Regex.Split(paragraph, "[" + cutword + "]");
                string[] punctuationsentences = null;
                
                if (isreadpunctuation)
                {
                    // Each mark becomes its name followed by the mark itself, and the names
                    // contain no cut characters, so this text splits into as many pieces, in the
                    // same order, as sentences; index s pairs them.
                    string matter = Regex.Replace(paragraph, "[" + punctuationdata + "]", new MatchEvaluator(punctuationRead));
                    punctuationsentences = Regex.Split(matter, "[" + cutword + "]");
                }
                int s = 0;
                foreach (string sentence in sentences)
                {
                    if (!string.IsNullOrEmpty(sentence))
                    {
                        // Must be set before the row is added, because addPlayerListRow_Action
                        // derives the row's end offset from it.
                        length = sentence.Length;
                        if (isreadpunctuation)
                        {
                            this["matter"] = punctuationsentences[s];
                        }
                        else
                        {
                            this["matter"] = sentence;
                        }
                        addPlayerListRow_Action();

                        totalrows++;
                    }
                    else
                    {
                        // An empty piece still stands for one cut character, so the offset moves
                        // past it: in "a,,b" the rows are a at 0 and b at 3.
                        startpoint++;
                    }

                    s++;
                }

                oncreateprogress();
            }

            oncreatecomplete();
            // Downloading starts only after every row is in the table.
            down_Action();
        }

        string punctuationRead(Match match)
        {
            // For example "，" becomes its name followed by "，", so the mark is still there to end
            // the sentence when the text is split.
            return punctuationdict[match.Value] + match.Value;
        }

        /// <summary>
        /// Stages the row's text, download URL, cache file name and offsets, then appends it. The
        /// file name is built from the text, the language and the reader, so an existing nonempty
        /// file with that name makes mp3fileinfo mark the row ready at once. With startpoint 0 and
        /// length 2, endpoint is 3, where the extra 1 covers the cut character, and the next
        /// sentence starts at 3.
        /// </summary>
        void addPlayerListRow_Action()
        {
            try
            {
                tts.matter = this["matter"];

                this["downurl"] = tts.url();
                this["filename"] = mp3dir + Encrypt.Md532(this["matter"] + tts.lang + reader) + ".mp3";

                endpoint = startpoint + length + 1;

                this.keyvalue("startpoint", startpoint).keyvalue("length", length);
                startpoint = endpoint;

                mp3fileinfo();
                append().submit();
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }

        }

        /// <summary>
        /// Marks the staged row ready ("1") with its size and duration when its file exists and is
        /// nonempty, and adds that duration to totaltime; otherwise it marks the row pending ("0").
        /// </summary>
        bool mp3fileinfo()
        {
            if (File.Exists(this["filename"]) && FileExtend.GetFileSize(this["filename"]) > 0)
            {
                this.keyvalue("size", FileExtend.GetFileSize(this["filename"]));
                Mp3File mp3 = new Mp3File(this["filename"]);
                this.keyvalue("time", mp3.Audio.Duration);
                this.totaltime += mp3.Audio.Duration;
                this["state"] = "1";
                return true;
            }
            this["state"] = "0";
            return false;
        }

        /// <summary>
        /// Handles rows in id order. A pending row is marked downloading ("2"), saved and fetched
        /// asynchronously, and its completion handler calls back here; any other row is reported
        /// and skipped through direct recursion.
        /// </summary>
        public void down_Action()
        {
            remove();

            if (down_id > totalrows)
            {
                down_id = 1;
                ondowncomplete();
                // Every row is settled now, so playback still waiting after a failed clip goes on.
                if (downready)
                {
                    downready = false;
                    play();
                }
                return;
            }

            DataRow dr = Table.Select("id=" + down_id)[0];
            this["filename"] = dr["filename"].ToString();
            if (Convert.ToString(dr["state"]) == "0")
            {
                this.keyvalue("state", 2);
                this.update().where("id=" + down_id).submit();

                ondownstart();

                mp3downhelper.DownloadFileAsync(new Uri(dr["downurl"].ToString()), this["filename"]);
            }
            else
            {
                ondownsucceed(totalrows, down_id);

                down_id++;
                down_Action();
            }
        }
        void mp3downhelper_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            ondownprogress(e.TotalBytesToReceive, e.BytesReceived);
        }

        int error_count = 0;
        void mp3downhelper_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Completions from a client that a newer list has replaced are ignored.
            if (sender != mp3downhelper)
            {
                return;
            }
            remove();
            // A failed row keeps down_id and is downloaded again. error_count goes 0 to 4 over
            // four failures, and the fifth completion moves on whatever its state, so a row gets
            // at most five attempts; ondownerror is raised only on the first failure.
            if (mp3fileinfo() || error_count > 3)
            {
                this.update().where("id=" + down_id).submit();
                ondownsucceed(totalrows, down_id);

                error_count = 0;
                down_id++;
            }
            else
            {
                this.update().where("id=" + down_id).submit();

                if (error_count == 0)
                {
                    ondownerror();
                }

                error_count++;
            }

            // Only a clip that is ready is played; after a failed attempt play() waits for a later one.
            if (downready && this["state"] == "1")
            {
                play();
                downready = false;
            }

            // Waits one second before the next download starts.
            Thread.Sleep(1000);

            down_Action();
        }
        int export_count = 0;
        /// <summary>
        /// Reloads the table and joins the bytes of every ready clip file, in row order, into
        /// filename, which is created or overwritten; rows without a nonempty file are left out,
        /// and all bytes are held in memory until the single write.
        /// </summary>
        public void export_Action(string filename)
        {
            FileStream fsWrite = new FileStream(filename, FileMode.Create);

            FileStream fs = null;
            BinaryReader br = null;
            select().query();
            ArrayList al = new ArrayList();
            byte[] buff = new byte[0];

            export_count = 0;
            while (export_count < totalrows)
            {
                DataRow dr = Table.Rows[export_count];

                if (File.Exists(dr["filename"].ToString()) && FileExtend.GetFileSize(dr["filename"].ToString()) > 0)
                {
                    fs = new FileStream(dr["filename"].ToString(), FileMode.Open, FileAccess.Read);
                    br = new BinaryReader(fs);
                    buff = br.ReadBytes((Int32)fs.Length);
                    br.Close();
                    al.AddRange(buff);
                    onexportprogress(totalrows, export_count);
                }

                export_count++;

            }

            buff = (byte[])al.ToArray(Type.GetType("System.Byte"));
            fsWrite.Write(buff, 0, buff.Length);

            fsWrite.Close();
            fsWrite.Dispose();

            if (fs != null)
            {
                fs.Close();
                fs.Dispose();
                br.Close();
            }

            onexportcomplete();
        }

        /// <summary>
        /// Writes LRC lyrics for the ready rows: a header with the title from the file name and the
        /// total length, then one line per clip stamped with its start time, the sum of the earlier
        /// durations. Clips of 2.5 s and 3.0 s give stamps [00:00], [00:02] and [00:05] for three
        /// lines.
        /// </summary>
        public void exportlrc(string path)
        {
            string title = Path.GetFileNameWithoutExtension(path);
            // Holds ticks and shadows the field; the header reads the field through this.
            long totaltime = 0;

            string data = "[ti:" + title + "]\r\n[ar:Easy全文朗读]\r\n[al:]\r\n[by:www.voice-books.example]\r\n[t_time:(" + new DateTime((long)this.totaltime * TimeSpan.TicksPerSecond).ToString("mm:ss") + ")]\r\n";

            for (int i = 0; i < totalrows; i++)
            {
                DataRow dr = Table.Rows[i];

                if (File.Exists(dr["filename"].ToString()) && FileExtend.GetFileSize(dr["filename"].ToString()) > 0)
                {
                    dr = Table.Rows[i];
                    data += "[" + new DateTime(totaltime).ToString("mm:ss") + "]" + dr["matter"] + "\r\n";
                    totaltime += (long)(Convert.ToDouble(dr["time"]) * TimeSpan.TicksPerSecond);
                }

            }

            FileExtend.Create(path, data);
        }
    }
}
