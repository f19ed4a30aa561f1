/*
 * Main reading window logic. The constructor registers the speech engines by name and wires the
 * text box's context menu to reading and web lookups. It also points the player list at an mp3
 * folder under appconfig.root and applies saved settings. Every reading goes through read(), which
 * stops playback, builds the sentence list behind a loading form and plays if there are rows. The
 * player list then calls back per sentence to highlight it and update the mini window. Paid
 * features go through paid(), which charges once and records the unlock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using System.Windows.Forms;
using AlneVio.CustomForm;
using AlneVio.Library;
using AlneVio.Tts;
using DataBaseHelper;

namespace AlneVio
{
    public partial class MainForm : Form
    {
        public PlayerListHelper playerlist = new PlayerListHelper();
        public SoftConfigExtend softconfig;
        public RichTextBoxRightContextMenu contextmenu;
        public MiniPlayerForm miniform;
        LoadForm loadform;
        Dictionary<string, TtsBase> engines = new Dictionary<string, TtsBase>();

        public MainForm()
        {
            InitializeComponent();
            // Each key is both the combo item text and the lookup key used by
            // cbengine_SelectedIndexChanged, so the two must match exactly.
            engines.Add("Google", new TtsGoogle());
            engines.Add("YouDao", new TtsYouDao());
            engines.Add("Baidu", new TtsBaidu());
            engines.Add("Linguatec", new TtsLinguatec());
            foreach (string engine in engines.Keys)
            {
                cbengine.Items.Add(engine);
            }

            contextmenu = new RichTextBoxRightContextMenu(rtbarticle);
            contextmenu.read.Click += delegate { read(rtbarticle.Text, 0); };
            // The caret's offset is passed along with the substring so highlighting can address
            // positions in the full text; readselected does the same for the selection.
            contextmenu.readstartpoint.Click += delegate { read(rtbarticle.Text.Substring(rtbarticle.SelectionStart), rtbarticle.SelectionStart); };
            contextmenu.readselected.Click += delegate { read(rtbarticle.SelectedText, rtbarticle.SelectionStart); };
            // Each lookup appends the URL-encoded selection to the site's query prefix.
            contextmenu.zidian.Click += delegate { lookup("http://www.zdic.net/search/?q="); };
            contextmenu.cidian.Click += delegate { lookup("http://dict.youdao.com/search?q="); };
            contextmenu.search.Click += delegate { lookup("http://www.baidu.com/s?wd="); };
            contextmenu.share.Click += delegate { lookup("http://service.weibo.com/share/share.php?title="); };

            // CreateDirectory does nothing when the folder already exists, so no check is needed
            // on later starts.
            playerlist.mp3dir = appconfig.root + "mp3\\";
            Directory.CreateDirectory(playerlist.mp3dir);
            playerlist.onplay = playerlist_onplay;
            playerlist.ontimer = delegate { lblprogress.Text = playerlist.playprogress; };
            playerlist.onstop = delegate { lblprogress.Text = playerlist.playprogress; };
            loadform = new LoadForm(this);

            new UserListExtend().getuserinfo();
            softconfig = new SoftConfigExtend(this);
            softconfig.ApplyConfig();
            // Going from the initial -1 to 0 raises cbengine_SelectedIndexChanged. That sets
            // playerlist.tts, fills cblang and selects its first language, which sets tts.lang, so
            // an engine and a language are chosen before any reading.
            cbengine.SelectedIndex = 0;
        }

        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            playerlist.stop();
            softconfig.SaveConfig();
        }

        /// <summary>
        /// With an empty selection the link is the prefix alone. Spaces become + and non-ASCII
        /// characters become UTF-8 %xx bytes.
        /// </summary>
        void lookup(string url)
        {
            SystemExtend.openLink(url + HttpUtility.UrlEncode(rtbarticle.SelectedText, Encoding.UTF8));
        }

        /// <summary>
        /// 收费功能：第一次使用扣10积分，之后用户记录的field为1即免费
        /// </summary>
        bool paid(string field, IntegralHelper.TypeID typeid)
        {
            // A field already marked "1" in the cached user record means the feature is unlocked,
            // so nothing is charged.
            if (appconfig.userobject[field] == "1")
            {
                return true;
            }
            // The charge comes first; if outlay of 10 points fails, nothing is recorded and the
            // caller reverts its control.
            if (!IntegralHelper.outlay(10, typeid))
            {
                return false;
            }
            // The unlock is written both to the in-memory record and to the current user's
            // database row, so later calls return at the first check.
            appconfig.userobject[field] = "1";
            UserList ul = new UserList();
            ul.keyvalue(field, 1);
            ul.update().where("myid=" + appconfig.myid).submit();
            return true;
        }

        void cbsidebar_CheckedChanged(object sender, EventArgs e)
        {
            // If the charge is refused, unchecking raises this handler again with Checked false.
            // That call skips paid and sets Panel2Collapsed to false, and then this call returns.
            if (cbsidebar.Checked && !paid("closesiderbar", IntegralHelper.TypeID.CloseSiderBar))
            {
                cbsidebar.Checked = false;
                return;
            }
            SplitContainerBody.Panel2Collapsed = cbsidebar.Checked;
        }

        void menupunctuation_Click(object sender, EventArgs e)
        {
            // The item is not CheckOnClick, so it is toggled here. Turning it off is free, while
            // turning it on needs paid. If the charge fails, Checked stays false and false is
            // passed on.
            if (menupunctuation.Checked || paid("readpunctuation", IntegralHelper.TypeID.ReadPunctuation))
            {
                menupunctuation.Checked = !menupunctuation.Checked;
            }
            playerlist.isreadpunctuation = menupunctuation.Checked;
        }

        void cbengine_SelectedIndexChanged(object sender, EventArgs e)
        {
            playerlist.reader = cbengine.Text;
            playerlist.tts = engines[cbengine.Text];
            // Clearing resets the selection to -1, so the assignment below always raises
            // cblang_SelectedIndexChanged. Each engine's keylist must be non-empty for index 0 to
            // exist.
            cblang.Items.Clear();
            cblang.Items.AddRange(playerlist.tts.keylist.ToArray());
            cblang.SelectedIndex = 0;
        }

        void cblang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cblang items come from keylist, so each must also be a key of langdict, or this
            // lookup throws KeyNotFoundException.
            playerlist.tts.lang = playerlist.tts.langdict[cblang.Text];
        }

        /// <summary>
        /// When Value equals Maximum the volume is 0, which is loudest. Each step lower subtracts
        /// 1000, so Maximum minus 10 gives -10000, silent.
        /// </summary>
        void volumebar_ValueChanged(object sender, EventArgs e)
        {
            // DirectX音量单位为百分之一分贝，0最大，-10000静音
            playerlist.Volume = (volumebar.Value - volumebar.Maximum) * 1000;
        }

        void menuloop_CheckedChanged(object sender, EventArgs e)
        {
            playerlist.loop = menuloop.Checked;
        }

        /// <summary>
        /// 停止当前朗读，为text建立朗读列表，第一句准备好即开始播放
        /// </summary>
        public void read(string text, int startpoint)
        {
            // Playback stops before the article and offset are replaced.
            playerlist.stop();
            playerlist.article = text;
            playerlist.startpoint = startpoint;
            // createPlayList runs on the UI thread, so Refresh paints the loading form now, before
            // the call blocks the message loop.
            loadform.loadlabel.Text = "正在生成朗读列表...";
            loadform.Show();
            loadform.ResetPosition();
            loadform.Refresh();
            try
            {
                playerlist.createPlayList();
            }
            finally
            {
                // The loading form is hidden even when list building throws; the exception still
                // propagates.
                loadform.Hide();
            }
            if (playerlist.totalrows > 0)
            {
                playerlist.play();
            }
        }

        void playerlist_onplay()
        {
            // 每句都是新的播放器，开始时设音量
            volumebar_ValueChanged(null, null);
            // The designer sets HideSelection false, so this highlight stays visible while focus
            // is elsewhere, for example in the mini window.
            rtbarticle.Select(playerlist.startpoint, playerlist.length);
            // miniform is null unless mini mode is open, because its FormClosed handler clears the
            // field.
            if (miniform != null)
            {
                miniform.txtmatter.Text = playerlist.matter;
            }
        }

        public void menuread_Click(object sender, EventArgs e)
        {
            // A paused player resumes where it stopped; otherwise reading restarts from the
            // beginning of the whole text.
            if (playerlist.player != null && playerlist.player.Paused)
            {
                playerlist.play();
            }
            else
            {
                read(rtbarticle.Text, 0);
            }
        }

        public void menupause_Click(object sender, EventArgs e)
        {
            playerlist.Pause();
        }

        public void menustop_Click(object sender, EventArgs e)
        {
            playerlist.stop();
        }

        void menuexportmp3_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "MP3文件|*.mp3";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                playerlist.export_Action(dialog.FileName);
            }
        }

        void menuexportlrc_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "LRC字幕|*.lrc";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                playerlist.exportlrc(dialog.FileName);
            }
        }

        void menumini_Click(object sender, EventArgs e)
        {
            // Each click builds a new mini window and hides this one; the mini window shows this
            // form again when it closes.
            miniform = new MiniPlayerForm(this);
            miniform.FormClosed += delegate { miniform = null; };
            miniform.txtmatter.Text = playerlist.matter;
            miniform.Show();
            Hide();
        }

        void menufont_Click(object sender, EventArgs e)
        {
            FontDialog dialog = new FontDialog();
            dialog.Font = rtbarticle.Font;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                rtbarticle.Font = dialog.Font;
            }
        }

        void menuforecolor_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.Color = rtbarticle.ForeColor;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                rtbarticle.ForeColor = dialog.Color;
            }
        }

        void menubackcolor_Click(object sender, EventArgs e)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.Color = rtbarticle.BackColor;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                rtbarticle.BackColor = dialog.Color;
            }
        }
    }
}
