/*
 * Provides a borderless, nearly transparent overlay window laid over the lower part of a
 * MiniPlayerForm, matched to its width and to the height of its txtmatter control. Hovering raises
 * the opacity and shows the player's toolbar, and leaving hands back to the player's settoolbar.
 * The height field holds the vertical gap between the two windows' tops, so MouseMove can put the
 * player back in place as the overlay moves.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Selnovio.Global4;
using DataBaseHelper;
using Microsoft.DirectX.AudioVideoPlayback;

namespace AlneVio
{
    public class MiniPlayerBgForm : System.Windows.Forms.Form
	{
        private MiniPlayerForm _miniform;
        private System.ComponentModel.IContainer components;

        public MiniPlayerBgForm(MiniPlayerForm miniform)
		{
            InitializeComponent();
            
            _miniform = miniform;
            // Show runs first, so Load has already set opacity to 0.01; the width and height below
            // then replace the 500 by 50 designer size.
            this.Show();
            this.Width = miniform.Width;
            this.Height = miniform.txtmatter.Height;
            // Example: a 200-pixel player with a 50-pixel txtmatter gives height 150, placing this
            // form 150 pixels below the player's top so both bottom edges line up.
            height = miniform.Height - this.Height;
            Point _location = miniform.Location;
            _location.Y = _location.Y + height;
            this.Location = _location;
            this.TopMost = true;
            this.Focus();
		}

        int height;
        private void MiniPlayerBgForm_Load(object sender, EventArgs e)
        {
            this.Opacity = 0.01;
        }

        private void MiniPlayerBgForm_MouseHover(object sender, EventArgs e)
        {
            this.Opacity = 0.5;
            _miniform.pnltoolbar.Visible = true;
            _miniform.ticktoolbar.Stop();
        }

        private void MiniPlayerBgForm_MouseLeave(object sender, EventArgs e)
        {
            
            _miniform.settoolbar();
        }

        private void MiniPlayerBgForm_MouseDown(object sender, MouseEventArgs e)
        {
            // Capture is released before the message is sent to the form's own handle.
            Win32Api.ReleaseCapture();           
            Win32Api.SendMessage(this.Handle, 274, 61458, 0);
        }


        private void MiniPlayerBgForm_MouseMove(object sender, MouseEventArgs e)
        {
            Point _location = this.Location;
            // Reverses the constructor's offset, keeping the player's top height pixels above this
            // form.
            _location.Y = this.Location.Y - height;            
            _miniform.Location = _location;
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        	if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // MiniPlayerBgForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 50);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MiniPlayerBgForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "MiniPlayerBgForm";
            this.TopMost = true;            
            this.Load += new EventHandler(MiniPlayerBgForm_Load);
            this.MouseDown += new MouseEventHandler(MiniPlayerBgForm_MouseDown);
            this.MouseLeave += new EventHandler(MiniPlayerBgForm_MouseLeave);
            this.MouseHover += new EventHandler(MiniPlayerBgForm_MouseHover);
            this.MouseMove += new MouseEventHandler(MiniPlayerBgForm_MouseMove);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
