using System.Windows.Forms;

namespace AlneVio.CustomForm
{
    partial class LoadForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (LoadForm));
            loadingico = new PictureBox();
            loadlabel = new Label();
            ((System.ComponentModel.ISupportInitialize) (loadingico)).BeginInit();
            SuspendLayout();
            // 
            // loadingico
            // 
            loadingico.Image = ((System.Drawing.Image) (resources.GetObject("loadingico.Image")));
            loadingico.Location = new System.Drawing.Point(20, 21);
            loadingico.Margin = new Padding(0);
            loadingico.Name = "loadingico";
            loadingico.Size = new System.Drawing.Size(32, 32);
            loadingico.SizeMode = PictureBoxSizeMode.Zoom;
            loadingico.TabIndex = 0;
            loadingico.TabStop = false;
            // 
            // loadlabel
            // 
            loadlabel.Anchor = AnchorStyles.Left;
            loadlabel.AutoSize = true;
            loadlabel.FlatStyle = FlatStyle.System;
            loadlabel.Location = new System.Drawing.Point(61, 31);
            loadlabel.Margin = new Padding(0);
            loadlabel.MaximumSize = new System.Drawing.Size(550, 300);
            loadlabel.Name = "loadlabel";
            loadlabel.Size = new System.Drawing.Size(53, 12);
            loadlabel.TabIndex = 1;
            loadlabel.Text = "加载信息";
            // 
            // LoadForm
            // 
            AutoScaleMode = AutoScaleMode.None;
            AutoSize = true;
            ClientSize = new System.Drawing.Size(294, 74);
            ControlBox = false;
            Controls.Add(loadlabel);
            Controls.Add(loadingico);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MaximumSize = new System.Drawing.Size(600, 500);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(300, 80);
            Name = "LoadForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "信息提示";
            TopMost = true;
            FormClosing += new FormClosingEventHandler(LoadForm_FormClosing);
            Load += new System.EventHandler(LoadForm_Load);
            ((System.ComponentModel.ISupportInitialize) (loadingico)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public Label loadlabel;
        public PictureBox loadingico;
    }
}
