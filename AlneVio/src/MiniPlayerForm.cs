/*
 * A borderless, topmost mini-mode strip: a toolbar of three buttons above a label that
 * MainForm.playerlist_onplay fills with the current sentence. The buttons call MainForm's handlers
 * directly. When shown, it creates a MiniPlayerBgForm and starts a 3-second timer that hides the
 * toolbar. Closing it closes that form and shows the main window again.
 */
using System;
using System.Windows.Forms;

namespace AlneVio
{
    /// <summary>
    /// 迷你模式：显示正在朗读的句子，工具栏有朗读/暂停、停止和返回主窗口
    /// </summary>
    public class MiniPlayerForm : Form
    {
        public Label txtmatter;
        public Panel pnltoolbar;
        public Timer ticktoolbar;
        Button btnread;
        Button btnstop;
        Button btnback;
        MainForm _mainform;
        MiniPlayerBgForm _bgform;

        public MiniPlayerForm(MainForm mainform)
        {
            _mainform = mainform;
            // _mainform must be set first, because InitializeComponent binds btnstop to
            // _mainform.menustop_Click, and that delegate cannot be built from null.
            InitializeComponent();
        }

        /// <summary>
        /// 鼠标离开后稍等再收起工具栏
        /// </summary>
        public void settoolbar()
        {
            ticktoolbar.Start();
        }

        void ticktoolbar_Tick(object sender, EventArgs e)
        {
            ticktoolbar.Stop();
            pnltoolbar.Visible = false;
        }

        void MiniPlayerForm_Shown(object sender, EventArgs e)
        {
            _bgform = new MiniPlayerBgForm(this);
            settoolbar();
        }

        void MiniPlayerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            _bgform.Close();
            _mainform.Show();
        }

        void btnread_Click(object sender, EventArgs e)
        {
            // While playing, the button pauses. Otherwise menuread_Click either resumes a paused
            // player or starts reading from the beginning.
            if (_mainform.playerlist.Playing)
            {
                _mainform.menupause_Click(sender, e);
            }
            else
            {
                _mainform.menuread_Click(sender, e);
            }
        }

        private void InitializeComponent()
        {
            txtmatter = new Label();
            pnltoolbar = new Panel();
            ticktoolbar = new Timer();
            btnread = new Button();
            btnstop = new Button();
            btnback = new Button();
            pnltoolbar.SuspendLayout();
            SuspendLayout();
            btnread.Text = "朗读/暂停";
            btnread.Width = 90;
            btnread.Click += new EventHandler(btnread_Click);
            btnstop.Text = "停止";
            btnstop.Left = 95;
            btnstop.Click += new EventHandler(_mainform.menustop_Click);
            btnback.Text = "返回主窗口";
            btnback.Left = 175;
            btnback.Width = 90;
            btnback.Click += delegate { Close(); };
            pnltoolbar.Controls.Add(btnread);
            pnltoolbar.Controls.Add(btnstop);
            pnltoolbar.Controls.Add(btnback);
            pnltoolbar.Dock = DockStyle.Top;
            pnltoolbar.Height = 30;
            txtmatter.Dock = DockStyle.Bottom;
            txtmatter.Height = 50;
            txtmatter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            ticktoolbar.Interval = 3000;
            ticktoolbar.Tick += new EventHandler(ticktoolbar_Tick);
            ClientSize = new System.Drawing.Size(500, 80);
            Controls.Add(pnltoolbar);
            Controls.Add(txtmatter);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "迷你模式";
            TopMost = true;
            Shown += new EventHandler(MiniPlayerForm_Shown);
            FormClosed += new FormClosedEventHandler(MiniPlayerForm_FormClosed);
            pnltoolbar.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
