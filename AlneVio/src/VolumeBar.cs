/*
 * Is a TrackBar with automatic sizing off, so its height can be set freely, and with tick marks
 * hidden.
 */
using System.Windows.Forms;

namespace AlneVio
{
    public class VolumeBar : System.Windows.Forms.TrackBar
    {
        public VolumeBar()
        {
            this.AutoSize = false;
            this.TickStyle = TickStyle.None;
        }
    }
}
