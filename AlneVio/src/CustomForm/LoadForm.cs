/*
 * A topmost loading dialog that ResetPosition centers over the form passed to the constructor, or
 * over the screen's working area when there is none, then vertically re-centers its icon and
 * label.
 */
#region

using System;
using System.Windows.Forms;

#endregion

namespace AlneVio.CustomForm
{
    public partial class LoadForm : Form
    {
        private Form _form;

        public LoadForm()
        {
            InitializeComponent();
        }

        public LoadForm(Form form)
        {
            InitializeComponent();
            _form = form;
        }

        private void LoadForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        ///     移动窗体位置
        /// </summary>
        public void ResetPosition()
        {
            // Screen fallback: a 1920x1040 working area gives the point (960, 520).
            var point = new System.Drawing.Point(Screen.FromRectangle(Bounds).WorkingArea.Size);
            point.X = point.X/2;
            point.Y = point.Y/2;
            // When an owner form was given, its center replaces the screen point.
            if (_form != null)
            {
                var start = _form.Location;
                point = new System.Drawing.Point(start.X + _form.Width/2, _form.Location.Y + _form.Height/2);
            }
            // Subtracting half this form's size puts its center, not its corner, on the point.
            point.X -= Width/2;
            point.Y -= Height/2;
            Location = point;
            // Both controls sit 15 pixels above the exact vertical middle.
            loadingico.Location = new System.Drawing.Point(loadingico.Location.X,
                (Height - loadingico.Height)/2 - 15);
            loadlabel.Location = new System.Drawing.Point(loadlabel.Location.X,
                (Height - loadlabel.Height)/2 - 15);
            Focus();
        }

        private void LoadForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ControlBox = false;
            e.Cancel = false;
            Hide();
        }
    }
}
