/*
 * Tests reading text aloud end to end: MainForm.read splits text into sentences, the player list
 * makes a row per sentence with its place in the text, clip file and download address, and clips
 * are then fetched and played in turn. Download and playback events are posted to a WinForms
 * synchronization context and run while PumpUntil pumps messages. Tests wrap the list's onplay to
 * record each sentence as it starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlneVio.Library;
using DataBaseHelper;
using Selnovio.Global4;
using Xunit;

namespace AlneVio.Tests
{
    public class ReadAloudTests
    {
        /// <summary>
        /// Pumps messages every 20 ms until done is true, and fails once the given seconds have
        /// passed.
        /// </summary>
        static void PumpUntil(Func<bool> done, int seconds = 60)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        static MainForm Form(string engine, string lang)
        {
            // as under Application.Run, events come back on this thread
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            MainForm form = new MainForm();
            form.cbengine.SelectedItem = engine;
            form.cblang.SelectedItem = lang;
            return form;
        }

        /// <summary>
        /// Shows each row as matter@startpoint+length, where startpoint is the offset in the text
        /// read.
        /// </summary>
        static string Rows(PlayerListHelper list)
        {
            return string.Join("|", list.Table.Rows.Cast<DataRow>().Select(r => r["matter"] + "@" + r["startpoint"] + "+" + r["length"]));
        }

        [Fact]
        public void SentencesBecomeRowsWithAndWithoutPunctuationReading()
        {
            MainForm form = Form("Google", "普通话");
            PlayerListHelper list = form.playerlist;
            form.read("你好，世界。\nHello world!", 0);
            // The first sentence is at 0 with length 2, and the mark after it at 2 puts the second
            // sentence at 3. The mark and line break at 5 and 6 put Hello world! at 7, 12 long,
            // with its "!" kept.
            Assert.Equal("你好@0+2|世界@3+2|Hello world!@7+12", Rows(list));
            DataRow row = list.Table.Rows[2];
            // The clip name comes from matter, language code and engine joined, so repeating that
            // trio reuses the same file.
            Assert.Equal(list.mp3dir + Encrypt.Md532("Hello world!zh-cnGoogle") + ".mp3", row["filename"]);
            Assert.Contains("q=Hello+world!&tl=zh-cn", Convert.ToString(row["downurl"]));

            // Punctuation reading appends a word for each mark to the matter but leaves startpoint
            // and length unchanged.
            list.isreadpunctuation = true;
            form.read("你好，世界。", 0);
            Assert.Equal("你好逗号@0+2|世界句号@3+2", Rows(list));

            list.isreadpunctuation = false;
            form.menuloop.Checked = true;
            // Empty text gives no rows and no player even with looping on, and play() then does
            // nothing.
            form.read("", 0);
            Assert.Empty(list.Table.Rows);
            Assert.Null(list.player);
            list.play();
            Assert.Null(list.player);
        }

        [Fact]
        public void ArticleIsReadAloudExportedAndItsPlaceKept()
        {
            MainForm form = Form("Linguatec", "英语");
            PlayerListHelper list = form.playerlist;
            form.rtbarticle.Text = "One two. Three four.\nFive six.";
            form.menumini.PerformClick();
            List<string> read = new List<string>();
            PlayerListHelper.EventDelegate onplay = list.onplay;
            // Records the article selection and the mini form text each time a sentence starts. "
            // Three four" keeps the space after the first full stop.
            list.onplay = delegate { onplay(); read.Add(form.rtbarticle.SelectedText + "/" + (form.miniform == null ? "" : form.miniform.txtmatter.Text)); };
            form.contextmenu.read.PerformClick();
            Assert.Equal(3, list.totalrows);
            // Waits until all three sentences have played and the list has stopped back at row 0;
            // each row then has state 1 and a time above 0.3.
            PumpUntil(() => list.player == null && list.playindex == 0 && read.Count == 3);
            Assert.Equal(new[] { "One two/One two", " Three four/ Three four", "Five six/Five six" }, read);
            Assert.Equal("1,1,1", string.Join(",", list.Table.Rows.Cast<DataRow>().Select(r => r["state"])));
            Assert.All(list.Table.Rows.Cast<DataRow>(), r => Assert.True(Convert.ToDouble(r["time"]) > 0.3));
            form.miniform.Close();
            Assert.True(form.Visible);

            string mp3 = Path.Combine(Path.GetTempPath(), "alnevio-export.mp3");
            list.export_Action(mp3);
            byte[] joined = list.Table.Rows.Cast<DataRow>().SelectMany(r => File.ReadAllBytes(Convert.ToString(r["filename"]))).ToArray();
            // The exported mp3 must be the clip files joined in row order.
            Assert.Equal(joined, File.ReadAllBytes(mp3));

            string lrc = Path.Combine(Path.GetTempPath(), "alnevio-export.lrc");
            list.exportlrc(lrc);
            string[] lines = File.ReadAllLines(lrc).Where(l => l.StartsWith("[0")).ToArray();
            // The second lrc tag is the first row's time converted to ticks, 10,000,000 per
            // second, so a time of 1.5 gives [00:01].
            long first = (long)(Convert.ToDouble(list.Table.Rows[0]["time"]) * 10000000);
            Assert.Equal(new[] { "[00:00]One two", "[" + new DateTime(first).ToString("mm:ss") + "] Three four" }, lines.Take(2));
            Assert.Equal(3, lines.Length);

            ArticleList article = new ArticleList();
            article.append().submit();
            // With an article id set, stopping saves playerlistid and the position reached into
            // that article row.
            appconfig.article["id"] = article.autoid.ToString();
            form.menuloop.PerformClick();
            form.menuread.PerformClick();
            // Looping runs on past the last sentence back to the first: four more plays, for seven
            // in all.
            PumpUntil(() => read.Count == 7);
            Assert.Equal(new[] { "One two", " Three four", "Five six", "One two" }, read.Skip(3).Select(r => r.Split('/')[0]));
            form.menupause.PerformClick();
            Assert.True(list.player.Paused);
            // Reading after a pause resumes the same player.
            form.menuread.PerformClick();
            Assert.True(list.player.Playing);
            PumpUntil(() => list.player.CurrentPosition > 0.2);
            form.menustop.PerformClick();
            appconfig.article["id"] = null;
            Assert.Equal("1", article.get_first_cell("select playerlistid from article_list where id=" + article.autoid));
            Assert.True(Convert.ToDouble(article.get_first_cell("select playerlistposition from article_list where id=" + article.autoid)) > 0.2);
        }

        [Fact]
        public void ClipsThatFailToDownloadAreSkipped()
        {
            MainForm form = Form("Google", "英语");
            PlayerListHelper list = form.playerlist;
            // a folder where a clip would be saved makes its download fail
            foreach (string matter in new[] { " Red blue", " Cold warm" })
            {
                // Each folder is named as that clip file would be: matter with its leading space,
                // plus language code and engine.
                Directory.CreateDirectory(list.mp3dir + Encrypt.Md532(matter + "enGoogle") + ".mp3");
            }
            List<string> read = new List<string>();
            PlayerListHelper.EventDelegate onplay = list.onplay;
            list.onplay = delegate { onplay(); read.Add(list.matter); };
            form.read("Left right. Red blue. Up down. Cold warm.", 0);
            PumpUntil(() => list.player == null && list.playindex == 0 && read.Count == 2);
            Assert.Equal(new[] { "Left right", " Up down" }, read);
            // Clips that fail keep state 0 and are passed over.
            Assert.Equal("1,0,1,0", string.Join(",", list.Table.Rows.Cast<DataRow>().Select(r => r["state"])));
        }
    }
}
