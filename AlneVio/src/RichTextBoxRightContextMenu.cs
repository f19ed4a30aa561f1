/*
 * Builds a right-click menu for one RichTextBox and installs itself as that box's ContextMenuStrip
 * when it is constructed. createMenu fills the items once, wiring the standard editing entries to
 * the box's own SelectAll, Cut, Copy, Paste, Undo and Redo. The reading, dictionary, share and
 * search entries are exposed as public fields. Each time the menu opens, the Opening handler
 * recomputes which entries are enabled from the current selection, the clipboard and the box's
 * undo state.
 */
using System;

using System.Windows.Forms;

namespace AlneVio
{
    /// <summary>
    /// 扩充RichTextBox右键菜单
    /// </summary>
    public class RichTextBoxRightContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// The box every handler acts on. It is set once by the constructor, which also points that
        /// box's ContextMenuStrip back at this menu, so creating the object is enough to attach it.
        /// </summary>
        private RichTextBox textbox;
        private ToolStripMenuItem selectAll = new ToolStripMenuItem();
        private ToolStripMenuItem cut = new ToolStripMenuItem();
        private ToolStripMenuItem copy = new ToolStripMenuItem();
        private ToolStripMenuItem paste = new ToolStripMenuItem();
        private ToolStripMenuItem undo = new ToolStripMenuItem();
        private ToolStripMenuItem redo = new ToolStripMenuItem();
        /// <summary>
        /// The public items below only get text, shortcut keys and, for some, an enabled state in
        /// this class; any action for them must be attached to their Click event from outside
        /// through these fields.
        /// </summary>
        public ToolStripMenuItem read = new ToolStripMenuItem();
        public ToolStripMenuItem readselected = new ToolStripMenuItem();
        public ToolStripMenuItem readstartpoint = new ToolStripMenuItem();
        public ToolStripMenuItem zidian = new ToolStripMenuItem();
        public ToolStripMenuItem cidian = new ToolStripMenuItem();
        public ToolStripMenuItem search = new ToolStripMenuItem();
        public ToolStripMenuItem share = new ToolStripMenuItem();
        public RichTextBoxRightContextMenu(RichTextBox context)
        {
            textbox = context;
            context.ContextMenuStrip = this;
            this.ShowImageMargin = false;
            this.RenderMode = ToolStripRenderMode.System;
            createMenu();
            this.Opening += new System.ComponentModel.CancelEventHandler(RightContextMenu_Opening);
        }
        /// <summary>
        /// Runs before every display, so the enabled states reflect the moment the menu opens. When
        /// SelectedText is empty, cut, copy, zidian, cidian, search, readselected and share are all
        /// disabled, and they are all enabled again once text is selected. read and readstartpoint
        /// are never disabled here.
        /// </summary>
        private void RightContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(textbox.SelectedText))
            {
                cut.Enabled = false;
                copy.Enabled = false;
                zidian.Enabled = false;
                cidian.Enabled = false;
                search.Enabled = false;
                readselected.Enabled = false;
                share.Enabled = false;
            }
            else
            {
                cut.Enabled = true;
                copy.Enabled = true;
                zidian.Enabled = true;
                cidian.Enabled = true;
                search.Enabled = true;
                readselected.Enabled = true;
                share.Enabled = true;
            }
            // Paste, undo and redo do not depend on the selection and are recomputed on every
            // opening.
            paste.Enabled = Clipboard.ContainsText();
            redo.Enabled = textbox.CanRedo;
            undo.Enabled = textbox.CanUndo;
        }
        /// <summary>
        /// Adds items in display order: three reading entries, a separator, select all, a
        /// separator, the five edit entries, a separator, the four lookup and share entries, and a
        /// trailing separator. It is called once from the constructor; a second call would attach
        /// every Click handler again.
        /// </summary>
        private void createMenu()
        {
            read.Text = "全文朗读";
            this.Items.Add(read);
            read.ShortcutKeys = Keys.R | Keys.Alt;

            readstartpoint.Text = "从当前位置朗读";
            this.Items.Add(readstartpoint);

            readselected.Text = "朗读选中的内容";
            this.Items.Add(readselected);

            ToolStripSeparator h = new ToolStripSeparator();
            this.Items.Add(h);

            selectAll.Text = "全选";
            this.Items.Add(selectAll);
            selectAll.ShortcutKeys = Keys.A|Keys.Control;
            selectAll.Click += new EventHandler(selectAll_Click);
            // A fresh separator instance is needed for each position because one ToolStripItem can
            // occupy only one slot in a ToolStrip's item collection.
            h = new ToolStripSeparator();
            this.Items.Add(h);

            cut.Text = "剪切";
            this.Items.Add(cut);
            cut.ShortcutKeys = Keys.X | Keys.Control;
            cut.Click += new EventHandler(cut_Click);

            copy.Text = "复制";
            this.Items.Add(copy);
            copy.ShortcutKeys = Keys.C | Keys.Control;
            copy.Click += new EventHandler(copy_Click);

            paste.Text = "粘贴";
            this.Items.Add(paste);
            paste.ShortcutKeys = Keys.V | Keys.Control;
            paste.Click += new EventHandler(paste_Click);

            undo.Text = "撤销";
            this.Items.Add(undo);
            undo.ShortcutKeys = Keys.Z | Keys.Control;
            undo.Click += new EventHandler(undo_Click);

            redo.Text = "还原";
            this.Items.Add(redo);
            redo.ShortcutKeys = Keys.Y | Keys.Control;
            redo.Click += new EventHandler(redo_Click);

            h = new ToolStripSeparator();
            this.Items.Add(h);

            zidian.Text = "字典";
            this.Items.Add(zidian);
            zidian.ShortcutKeys = Keys.Z | Keys.Alt;

            cidian.Text = "词典";
            this.Items.Add(cidian);
            cidian.ShortcutKeys = Keys.C | Keys.Alt;

            share.Text = "分享";
            this.Items.Add(share);

            search.Text = "搜索";
            this.Items.Add(search);
            search.ShortcutKeys = Keys.S | Keys.Alt;
            h = new ToolStripSeparator();
            this.Items.Add(h);
        }
        public void redo_Click(object sender, EventArgs e)
        {
            textbox.Redo();
        }
        public void undo_Click(object sender, EventArgs e)
        {
            textbox.Undo();
        }
        public void paste_Click(object sender, EventArgs e)
        {
            // Re-checked at click time because the clipboard may have changed since Opening set
            // paste.Enabled.
            if (Clipboard.ContainsText())
            {
                textbox.Paste();
            }
        }
        public void copy_Click(object sender, EventArgs e)
        {
            textbox.Copy();
        }
        public void cut_Click(object sender, EventArgs e)
        {
            textbox.Cut();
        }
        public void selectAll_Click(object sender, EventArgs e)
        {
            textbox.SelectAll();
        }
    }
}
