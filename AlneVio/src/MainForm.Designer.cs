using System.Windows.Forms;
using AlneVio.Library;

namespace AlneVio
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private ToolStripMenuItem MenuItem(ToolStripMenuItem parent, string text, System.EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null)
            {
                item.Click += click;
            }
            parent.DropDownItems.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            menustrip = new MenuStrip();
            menufile = new ToolStripMenuItem("文件");
            menuplay = new ToolStripMenuItem("朗读");
            menusetting = new ToolStripMenuItem("设置");
            SplitContainerBody = new SplitContainer();
            rtbarticle = new RichTextBox();
            cbsidebar = new CheckBox();
            lblengine = new Label();
            cbengine = new ComboBox();
            lbllang = new Label();
            cblang = new ComboBox();
            lblvolume = new Label();
            volumebar = new VolumeBar();
            lblprogress = new Label();
            ((System.ComponentModel.ISupportInitialize) (SplitContainerBody)).BeginInit();
            SplitContainerBody.Panel1.SuspendLayout();
            SplitContainerBody.Panel2.SuspendLayout();
            SplitContainerBody.SuspendLayout();
            SuspendLayout();
            // 
            // menustrip
            // 
            menuexportmp3 = MenuItem(menufile, "导出MP3", new System.EventHandler(menuexportmp3_Click));
            menuexportlrc = MenuItem(menufile, "导出字幕", new System.EventHandler(menuexportlrc_Click));
            MenuItem(menufile, "退出", delegate { Close(); });
            menuread = MenuItem(menuplay, "朗读", new System.EventHandler(menuread_Click));
            menupause = MenuItem(menuplay, "暂停", new System.EventHandler(menupause_Click));
            menustop = MenuItem(menuplay, "停止", new System.EventHandler(menustop_Click));
            menuloop = MenuItem(menuplay, "循环朗读", null);
            menuloop.CheckOnClick = true;
            menuloop.CheckedChanged += new System.EventHandler(menuloop_CheckedChanged);
            menupunctuation = MenuItem(menuplay, "朗读标点", new System.EventHandler(menupunctuation_Click));
            menumini = MenuItem(menuplay, "迷你模式", new System.EventHandler(menumini_Click));
            MenuItem(menusetting, "字体", new System.EventHandler(menufont_Click));
            MenuItem(menusetting, "文字颜色", new System.EventHandler(menuforecolor_Click));
            MenuItem(menusetting, "背景颜色", new System.EventHandler(menubackcolor_Click));
            menuautoupdate = MenuItem(menusetting, "自动更新", null);
            menuautoupdate.CheckOnClick = true;
            menustrip.Items.AddRange(new ToolStripItem[] { menufile, menuplay, menusetting });
            // 
            // rtbarticle
            // 
            rtbarticle.Dock = DockStyle.Fill;
            rtbarticle.HideSelection = false;
            rtbarticle.Name = "rtbarticle";
            // 
            // 侧栏
            // 
            lblengine.Text = "朗读引擎";
            lblengine.SetBounds(10, 10, 160, 20);
            cbengine.DropDownStyle = ComboBoxStyle.DropDownList;
            cbengine.SetBounds(10, 32, 160, 20);
            cbengine.SelectedIndexChanged += new System.EventHandler(cbengine_SelectedIndexChanged);
            lbllang.Text = "语言";
            lbllang.SetBounds(10, 62, 160, 20);
            cblang.DropDownStyle = ComboBoxStyle.DropDownList;
            cblang.SetBounds(10, 84, 160, 20);
            cblang.SelectedIndexChanged += new System.EventHandler(cblang_SelectedIndexChanged);
            lblvolume.Text = "音量";
            lblvolume.SetBounds(10, 114, 160, 20);
            volumebar.SetBounds(10, 136, 160, 30);
            volumebar.Value = 10;
            volumebar.ValueChanged += new System.EventHandler(volumebar_ValueChanged);
            lblprogress.SetBounds(10, 176, 160, 20);
            lblprogress.Text = "00:00:00/00:00:00";
            // 
            // SplitContainerBody
            // 
            SplitContainerBody.Dock = DockStyle.Fill;
            SplitContainerBody.FixedPanel = FixedPanel.Panel2;
            SplitContainerBody.Name = "SplitContainerBody";
            SplitContainerBody.Panel1.Controls.Add(rtbarticle);
            SplitContainerBody.Panel2.Controls.AddRange(new Control[] { lblengine, cbengine, lbllang, cblang, lblvolume, volumebar, lblprogress });
            SplitContainerBody.Size = new System.Drawing.Size(800, 520);
            SplitContainerBody.SplitterDistance = 610;
            // 
            // cbsidebar
            // 
            cbsidebar.Dock = DockStyle.Bottom;
            cbsidebar.Name = "cbsidebar";
            cbsidebar.Text = "关闭侧栏";
            cbsidebar.CheckedChanged += new System.EventHandler(cbsidebar_CheckedChanged);
            // 
            // MainForm
            // 
            ClientSize = new System.Drawing.Size(800, 570);
            Controls.Add(SplitContainerBody);
            Controls.Add(cbsidebar);
            Controls.Add(menustrip);
            MainMenuStrip = menustrip;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = appconfig.productname;
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            SplitContainerBody.Panel1.ResumeLayout(false);
            SplitContainerBody.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize) (SplitContainerBody)).EndInit();
            SplitContainerBody.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private MenuStrip menustrip;
        private ToolStripMenuItem menufile;
        private ToolStripMenuItem menuplay;
        private ToolStripMenuItem menusetting;
        public ToolStripMenuItem menuexportmp3;
        public ToolStripMenuItem menuexportlrc;
        public ToolStripMenuItem menuread;
        public ToolStripMenuItem menupause;
        public ToolStripMenuItem menustop;
        public ToolStripMenuItem menuloop;
        public ToolStripMenuItem menupunctuation;
        public ToolStripMenuItem menumini;
        public ToolStripMenuItem menuautoupdate;
        public SplitContainer SplitContainerBody;
        public RichTextBox rtbarticle;
        public CheckBox cbsidebar;
        private Label lblengine;
        public ComboBox cbengine;
        private Label lbllang;
        public ComboBox cblang;
        private Label lblvolume;
        public VolumeBar volumebar;
        public Label lblprogress;
    }
}
