/*
 * Loads and saves the main window's reading settings as the SoftConfig record keyed by
 * appconfig.myid. ApplyConfig copies loop reading, auto-update, sidebar state, text colours and
 * font onto the form and its article box. SaveConfig reads the same controls back and updates that
 * record, or appends one if none exists. Both use the rtbarticle box captured by the constructor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Selnovio.Global4;
using Selnovio.Dal5;
using DataBaseHelper;

namespace AlneVio.Library
{
    public class SoftConfigExtend : SoftConfig
    {
        public MainForm form;
        public Font font;

        RichTextBox textbox;


        public SoftConfigExtend(MainForm form)
        {
            textbox = form.rtbarticle;
            this.form = form;
        }

        public void ApplyConfig()
        {
            if (select().where("myid=" + appconfig.myid).get_first_rows())
            {
                this.form.menuloop.Checked = this["loopread"] == "1";
                // Colours are stored as the ARGB integers written by ToArgb in SaveConfig.
                textbox.ForeColor = Color.FromArgb(Convert.ToInt32(this["forecolor"]));
                textbox.BackColor = Color.FromArgb(Convert.ToInt32(this["backcolor"]));
                form.menuautoupdate.Checked = this["autoupdate"] == "1";

                FontStyle fontstyle = FontStyle.Regular;
                // The style is stored as the text of a FontStyle value such as "Bold, Italic";
                // splitting on commas and trimming turns it back into Bold | Italic, and unknown
                // names are ignored.
                string[] fs = this["fontstyle"].Split(',');
                foreach (string f in fs)
                {
                    switch (f.Trim())
                    {
                        case "Bold":
                            fontstyle = fontstyle | FontStyle.Bold;
                            break;
                        case "Italic":
                            fontstyle = fontstyle | FontStyle.Italic;
                            break;
                        case "Regular":
                            fontstyle = fontstyle | FontStyle.Regular;
                            break;
                        case "Strikeout":
                            fontstyle = fontstyle | FontStyle.Strikeout;
                            break;
                        case "Underline":
                            fontstyle = fontstyle | FontStyle.Underline;
                            break;
                    }

                }

                textbox.Font = new Font(this["fontfamily"], Convert.ToSingle(this["fontsize"]), fontstyle);
                // A stored "1" both collapses the side panel and checks the sidebar box.
                form.SplitContainerBody.Panel2Collapsed =form.cbsidebar.Checked= this["sidebar"] == "1";
            }
        }

        public void SaveConfig()
        {
            font = textbox.Font;
            this.keyvalue("loopread", this.form.menuloop.Checked?1:0).keyvalue("fontsize", font.Size).keyvalue("fontfamily", font.Name).keyvalue("fontstyle", font.Style).keyvalue("forecolor", textbox.ForeColor.ToArgb()).keyvalue("backcolor", textbox.BackColor.ToArgb()).keyvalue("sidebar", form.cbsidebar.Checked ? 1 : 0).keyvalue("autoupdate",  form.menuautoupdate.Checked ?"1":"0");

            SoftConfig softconfig = new SoftConfig();
            // The existence check runs on a separate SoftConfig instance, while the values staged
            // above stay on this object for the write that follows.
            if (softconfig.select().where("myid=" + appconfig.myid).isexist())
            {
                remove("myid");
                update().where("myid=" + appconfig.myid).submit();
            }
            else
            {
                append().submit();
            }
            
            remove();
        }
    }
}
