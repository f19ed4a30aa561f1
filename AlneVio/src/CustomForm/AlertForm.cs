/*
 * A topmost tool window with no taskbar button, whose label fills it. The window closes itself on
 * the first timer tick.
 */
using System;
using System.Windows.Forms;

namespace AlneVio.CustomForm
{
    /// <summary>
    /// 提示框，显示指定毫秒后自动关闭
    /// </summary>
    public class AlertForm : Form
    {
        public Label txttipsinfo;
        Timer closetimer;

        public AlertForm(int milliseconds)
        {
            InitializeComponent();
            // milliseconds must be at least 1, because the WinForms Timer rejects smaller
            // intervals.
            closetimer.Interval = milliseconds;
            closetimer.Start();
        }

        void closetimer_Tick(object sender, EventArgs e)
        {
            closetimer.Stop();
            Close();
        }

        private void InitializeComponent()
        {
            txttipsinfo = new Label();
            closetimer = new Timer();
            SuspendLayout();
            txttipsinfo.Dock = DockStyle.Fill;
            txttipsinfo.Padding = new Padding(10);
            txttipsinfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            closetimer.Tick += new EventHandler(closetimer_Tick);
            ClientSize = new System.Drawing.Size(320, 90);
            Controls.Add(txttipsinfo);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "信息提示";
            TopMost = true;
            ResumeLayout(false);
        }
    }
}
