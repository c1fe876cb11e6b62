/*
 * Shows saved board histories as a thumbnail grid and lets the user open, reorder, save, delete or
 * protect them, and edit two history settings. BoardList is the single source of truth:
 * SetThumbnail rebuilds the image list and list view from it in order, so a list view index always
 * equals a BoardList index, and every handler that changes the list or a flag calls SetThumbnail
 * again. A left click or Open stores the chosen entry in SelectedBoard and closes the form, which
 * is how the caller learns the choice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace Magjector
{
    public class HistoryDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private ListView HistoryListView;
        private ImageList HistoryImageList;
        private Button DeleteAllButton;
        private Button CloseButton;
        private CheckBox DisableHistoryCheckBox;
        private ComboBox HistoryCapacityComboBox;
        private Label label1;
        private Button SaveAllButton;

        /// <summary>
        /// Offered capacities in menu order; the last entry, 0, is shown as "unlimited" by
        /// CapacityItem.
        /// </summary>
        public int[] HISTORY_CAPACITIES = { 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, CapacityItem.UNLIMITED_CAPACITY };
        /// <summary>
        /// Combo box item that wraps a capacity number, so the box displays ToString() while the
        /// handler reads back the number from Value.
        /// </summary>
        private class CapacityItem
        {
            public int Value;
            public static int UNLIMITED_CAPACITY = 0;
            public static string UNLIMITED_TEXT = "unlimited";
            public CapacityItem(int value)
            {
                this.Value = value;
            }
            public override string ToString()
            {
                if (this.Value != UNLIMITED_CAPACITY)
                {
                    return Value.ToString();
                }
                return UNLIMITED_TEXT;
            }
        }
        /// <summary>
        /// Stays null unless the user opens an entry, so a null after closing means nothing was
        /// chosen.
        /// </summary>
        public BoardHistory SelectedBoard
        {
            get;
            private set;
        }
        private ContextMenuStrip HistoryMenuStrip;
        private ToolStripMenuItem ToHeadMenuItem;
        private ToolStripMenuItem ToEndMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem SaveMenuItem;
        private ToolStripMenuItem DeleteMenuItem;
        private ToolStripMenuItem OpenMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem AllowDeletionMenuItem;
        private ToolStripMenuItem ProhibitDeletionMenuItem;
        /// <summary>
        /// With the list constructor this holds the caller's own list, not a copy, so deletions,
        /// reordering, new names and flag changes made here are seen by the caller.
        /// </summary>
        private List<BoardHistory> BoardList = new List<BoardHistory>();

        public HistoryDialog()
        {
            InitializeComponent();
            this.SelectedBoard = null;
        }

        public HistoryDialog(List<BoardHistory> boardList)
        {
            InitializeComponent();
            this.SelectedBoard = null;
            this.BoardList = boardList;
        }

        /// <summary>
        /// Setting Checked or SelectedIndex here can raise their change handlers, which write the
        /// same values back to the settings and save them.
        /// </summary>
        private void HistoryDialog_Load(object sender, EventArgs e)
        {
            this.DisableHistoryCheckBox.Checked = Properties.Settings.Default.DisableHistory;
            this.HistoryCapacityComboBox.Items.Clear();
            this.HistoryCapacityComboBox.Items.AddRange(this.HISTORY_CAPACITIES.Select(h => new CapacityItem(h)).ToArray());
            // A stored capacity not in HISTORY_CAPACITIES gives IndexOf -1, which leaves nothing
            // selected and is ignored by the SelectedIndexChanged handler.
            this.HistoryCapacityComboBox.SelectedIndex
                = HISTORY_CAPACITIES.ToList().IndexOf(Properties.Settings.Default.HistoryCapacity);
            this.SetThumbnail();
            this.UpdateButtonState();
        }

        /// <summary>
        /// Rebuilds both the images and the items from scratch, so it must run after any change to
        /// BoardList order, names or Undeletable flags.
        /// </summary>
        private void SetThumbnail()
        {
            this.HistoryImageList.Images.Clear();
            this.HistoryListView.Items.Clear();
            if (!this.BoardList.Any())
            {
                return;
            }
            // The first thumbnail's size sets the size for every image in the list.
            this.HistoryImageList.ImageSize = this.BoardList.First().Content.Thumbnail.Size;
            this.HistoryListView.LargeImageList = this.HistoryImageList;
            foreach(var h in this.BoardList)
            {
                Bitmap thumbnail = h.Content.Thumbnail;
                // Protected entries get a copy with the badge icon drawn in the bottom right
                // corner, so the board's own thumbnail is never marked.
                if (h.Undeletable)
                {
                    thumbnail = new Bitmap(thumbnail);
                    var g = Graphics.FromImage(thumbnail);
                    var icon = Properties.Resources.UndeletableIcon;
                    var rect = new Rectangle(thumbnail.Width - icon.Width, thumbnail.Height - icon.Height, icon.Width, icon.Height);
                    g.DrawImage(icon, rect);
                    // The copy itself stays: Mono's image list reads it only when it draws.
                    g.Dispose();
                    icon.Dispose();
                }
                this.HistoryImageList.Images.Add(thumbnail);
                string name = h.Content.Name;
                if (0 < name.Length)
                {
                    name = Path.GetFileNameWithoutExtension(name);
                }
                else
                {
                    name = Constants.NONAME_IMAGE;
                }
                // The image index is the item count before adding, which equals the index of the
                // image just added, keeping item i paired with image i and BoardList[i].
                this.HistoryListView.Items.Add(name, this.HistoryListView.Items.Count);
            }
        }

        private void HistoryListView_MouseClick(object sender, MouseEventArgs e)
        {
            var index = this.GetSelectedIndex();
            if (index < 0)
            {
                return;
            }
            switch (e.Button)
            {
                case MouseButtons.Left:
                    this.SelectedBoard = this.BoardList[index];
                    this.Close();
                    break;
                case MouseButtons.Right:
                    this.SetupHistoryMenuItem();
                    this.HistoryMenuStrip.Show(Control.MousePosition);
                    break;
            }
        }

        /// <summary>
        /// Saved at once, so the setting persists even if the dialog is closed by other means.
        /// </summary>
        private void DisableHistoryCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.DisableHistory = this.DisableHistoryCheckBox.Checked;
            Properties.Settings.Default.Save();
        }

        private void DeleteAllButton_Click(object sender, EventArgs e)
        {
            // Only unprotected entries are removed; protected ones stay in place.
            this.BoardList.RemoveAll(h => !h.Undeletable);
            this.UpdateButtonState();
            this.SetThumbnail();
        }

        /// <summary>
        /// Every entry is written out, including named ones, to its current Name; unnamed entries
        /// first receive a generated path in one chosen folder.
        /// </summary>
        private void SaveAllButton_Click(object sender, EventArgs e)
        {
            string path = string.Empty;
            if (this.BoardList.Any(c => !c.Content.Name.Any()))
            {
                var dialog = new FolderBrowserDialog();
                dialog.Description = "Save unsaved histories";
                dialog.ShowNewFolderButton = true;
                // Cancelling the folder dialog aborts the whole save, including entries that
                // already have names.
                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                path = dialog.SelectedPath;
            }
            var saveCount = 0;
            foreach(var h in this.BoardList)
            {
                if (!h.Content.Name.Any())
                {
                    saveCount++;
                    // The name is the current time to the second plus a running counter, so two
                    // unnamed boards saved in the same second get suffixes _1 and _2 and do not
                    // overwrite each other.
                    h.Content.Name = Path.Combine(path, DateTime.Now.ToString("yyyyMMdd_HHmmss") + "_" + saveCount.ToString() + Constants.DEFAULT_EXTENSION);
                }
                Tool.SaveBoardFile(h.Content, h.Content.Name);
            }
            // Redraw so the new file names appear as captions.
            this.SetThumbnail();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void HistoryCapacityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.HistoryCapacityComboBox.SelectedIndex < 0)
            {
                return;
            }
            Properties.Settings.Default.HistoryCapacity = ((CapacityItem)this.HistoryCapacityComboBox.SelectedItem).Value;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Save All needs any entry; Delete All needs at least one unprotected entry, since
        /// protected ones would survive it.
        /// </summary>
        private void UpdateButtonState()
        {
            this.SaveAllButton.Enabled = this.BoardList.Any();
            this.DeleteAllButton.Enabled = this.BoardList.Where(h => !h.Undeletable).Any();
        }

        /// <summary>
        /// Prepares the context menu for the entry under the pointer just before it is shown.
        /// </summary>
        private void SetupHistoryMenuItem()
        {
            var index = this.GetSelectedIndex();
            // No selection counts as protected, which disables Delete and shows Allow Deletion.
            var undeletable = index < 0 || this.BoardList[index].Undeletable;

            this.DeleteMenuItem.Enabled = !undeletable;
            this.ProhibitDeletionMenuItem.Visible = !undeletable;
            this.AllowDeletionMenuItem.Visible = undeletable;

            // To Head is off for the first entry and To End for the last, since moving them would
            // change nothing.
            this.ToHeadMenuItem.Enabled = 0 < index;
            this.ToEndMenuItem.Enabled = 0 <= index && index < HistoryListView.Items.Count - 1;
        }

        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            var index = this.GetSelectedIndex();
            this.SelectedBoard = this.BoardList[index];
            this.Close();
        }

        private void ToHeadMenuItem_Click(object sender, EventArgs e)
        {
            var index = this.GetSelectedIndex();
            if (index <= 0)
            {
                return;
            }
            var history = this.BoardList[index];
            this.BoardList.RemoveAt(index);
            this.BoardList.Insert(0, history);
            this.SetThumbnail();
        }

        private void ToEndMenuItem_Click(object sender, EventArgs e)
        {
            var index = this.GetSelectedIndex();
            // Mirrors the menu check: no selection or the last entry leaves the order unchanged.
            if(index < 0 || this.BoardList.Count - 1 <= index)
            {
                return;
            }
            var history = this.BoardList[index];
            this.BoardList.RemoveAt(index);
            this.BoardList.Add(history);
            this.SetThumbnail();
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            var history = this.GetSelectedBoard();
            if(history == null)
            {
                return;
            }
            var extension = Constants.DEFAULT_EXTENSION;
            // Whether Shift is held is passed to Tool.SaveFile; the list is refreshed only when it
            // reports success, since a save may change the caption.
            if (Tool.SaveFile(history.Content, Tool.IsModifierKey(Keys.Shift), ref extension))
            {
                this.SetThumbnail();
            }
        }

        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            var history = this.GetSelectedBoard();
            if (history == null || history.Undeletable)
            {
                return;
            }
            // Removes by reference, which matches the selected entry because GetSelectedBoard
            // returned it from this list.
            this.BoardList.Remove(history);
            this.SetThumbnail();
            this.UpdateButtonState();
        }

        private void AllowDeletionMenuItem_Click(object sender, EventArgs e)
        {
            var history = this.GetSelectedBoard();
            if (history == null || !history.Undeletable)
            {
                return;
            }
            history.Undeletable = false;
            this.SetThumbnail();
            this.UpdateButtonState();
        }

        private void ProhibitDeletionMenuItem_Click(object sender, EventArgs e)
        {
            var history = this.GetSelectedBoard();
            if (history == null || history.Undeletable)
            {
                return;
            }
            history.Undeletable = true;
            this.SetThumbnail();
            this.UpdateButtonState();
        }

        /// <summary>
        /// Returns null unless exactly one item is selected, letting each menu handler bail out on
        /// no selection.
        /// </summary>
        private BoardHistory GetSelectedBoard()
        {
            var index = this.GetSelectedIndex();
            if (index < 0)
            {
                return null;
            }
            return this.BoardList[index];
        }

        /// <summary>
        /// Multiple or zero selections both yield -1; a valid result is also a BoardList index
        /// because of how SetThumbnail builds the items.
        /// </summary>
        private int GetSelectedIndex()
        {
            if(this.HistoryListView.SelectedIndices.Count != 1)
            {
                return -1;
            }
            return this.HistoryListView.SelectedIndices[0];
            
        }

        /// <summary>
        /// The image list and context menu were created with the components container, so disposing
        /// it releases them too.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires each event to the handlers above; the Load
        /// handler then fills the capacity box and thumbnails.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.HistoryListView = new System.Windows.Forms.ListView();
            this.HistoryImageList = new System.Windows.Forms.ImageList(this.components);
            this.DeleteAllButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.DisableHistoryCheckBox = new System.Windows.Forms.CheckBox();
            this.HistoryCapacityComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SaveAllButton = new System.Windows.Forms.Button();
            this.HistoryMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.ToHeadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToEndMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AllowDeletionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ProhibitDeletionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.HistoryMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // HistoryListView
            // 
            this.HistoryListView.BackColor = System.Drawing.SystemColors.Control;
            this.HistoryListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.HistoryListView.Location = new System.Drawing.Point(12, 12);
            this.HistoryListView.Name = "HistoryListView";
            this.HistoryListView.Size = new System.Drawing.Size(735, 484);
            this.HistoryListView.TabIndex = 0;
            this.HistoryListView.UseCompatibleStateImageBehavior = false;
            this.HistoryListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.HistoryListView_MouseClick);
            // 
            // HistoryImageList
            // 
            this.HistoryImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.HistoryImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.HistoryImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // DeleteAllButton
            // 
            this.DeleteAllButton.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.DeleteAllButton.Location = new System.Drawing.Point(211, 502);
            this.DeleteAllButton.Name = "DeleteAllButton";
            this.DeleteAllButton.Size = new System.Drawing.Size(110, 36);
            this.DeleteAllButton.TabIndex = 2;
            this.DeleteAllButton.Text = "Delete All";
            this.DeleteAllButton.UseVisualStyleBackColor = true;
            this.DeleteAllButton.Click += new System.EventHandler(this.DeleteAllButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.CloseButton.Location = new System.Drawing.Point(443, 502);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(110, 36);
            this.CloseButton.TabIndex = 4;
            this.CloseButton.Text = "Close";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // DisableHistoryCheckBox
            // 
            this.DisableHistoryCheckBox.AutoSize = true;
            this.DisableHistoryCheckBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.DisableHistoryCheckBox.Location = new System.Drawing.Point(15, 512);
            this.DisableHistoryCheckBox.Name = "DisableHistoryCheckBox";
            this.DisableHistoryCheckBox.Size = new System.Drawing.Size(121, 19);
            this.DisableHistoryCheckBox.TabIndex = 1;
            this.DisableHistoryCheckBox.Text = "Disable History";
            this.DisableHistoryCheckBox.UseVisualStyleBackColor = true;
            this.DisableHistoryCheckBox.CheckedChanged += new System.EventHandler(this.DisableHistoryCheckBox_CheckedChanged);
            // 
            // HistoryCapacityComboBox
            // 
            this.HistoryCapacityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HistoryCapacityComboBox.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.HistoryCapacityComboBox.FormattingEnabled = true;
            this.HistoryCapacityComboBox.Location = new System.Drawing.Point(660, 510);
            this.HistoryCapacityComboBox.Name = "HistoryCapacityComboBox";
            this.HistoryCapacityComboBox.Size = new System.Drawing.Size(87, 23);
            this.HistoryCapacityComboBox.TabIndex = 6;
            this.HistoryCapacityComboBox.SelectedIndexChanged += new System.EventHandler(this.HistoryCapacityComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(593, 513);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "Capacity";
            // 
            // SaveAllButton
            // 
            this.SaveAllButton.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.SaveAllButton.Location = new System.Drawing.Point(327, 502);
            this.SaveAllButton.Name = "SaveAllButton";
            this.SaveAllButton.Size = new System.Drawing.Size(110, 36);
            this.SaveAllButton.TabIndex = 3;
            this.SaveAllButton.Text = "Save All";
            this.SaveAllButton.UseVisualStyleBackColor = true;
            this.SaveAllButton.Click += new System.EventHandler(this.SaveAllButton_Click);
            // 
            // HistoryMenuStrip
            // 
            this.HistoryMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenMenuItem,
            this.toolStripSeparator2,
            this.ToHeadMenuItem,
            this.ToEndMenuItem,
            this.toolStripSeparator1,
            this.SaveMenuItem,
            this.DeleteMenuItem,
            this.AllowDeletionMenuItem,
            this.ProhibitDeletionMenuItem});
            this.HistoryMenuStrip.Name = "HistoryMenuStrip";
            this.HistoryMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.HistoryMenuStrip.ShowImageMargin = false;
            this.HistoryMenuStrip.Size = new System.Drawing.Size(139, 192);
            // 
            // OpenMenuItem
            // 
            this.OpenMenuItem.Name = "OpenMenuItem";
            this.OpenMenuItem.Size = new System.Drawing.Size(138, 22);
            this.OpenMenuItem.Text = "Open";
            this.OpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(135, 6);
            // 
            // ToHeadMenuItem
            // 
            this.ToHeadMenuItem.Name = "ToHeadMenuItem";
            this.ToHeadMenuItem.Size = new System.Drawing.Size(138, 22);
            this.ToHeadMenuItem.Text = "To Head";
            this.ToHeadMenuItem.Click += new System.EventHandler(this.ToHeadMenuItem_Click);
            // 
            // ToEndMenuItem
            // 
            this.ToEndMenuItem.Name = "ToEndMenuItem";
            this.ToEndMenuItem.Size = new System.Drawing.Size(138, 22);
            this.ToEndMenuItem.Text = "To End";
            this.ToEndMenuItem.Click += new System.EventHandler(this.ToEndMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(135, 6);
            // 
            // SaveMenuItem
            // 
            this.SaveMenuItem.Name = "SaveMenuItem";
            this.SaveMenuItem.Size = new System.Drawing.Size(138, 22);
            this.SaveMenuItem.Text = "Save";
            this.SaveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // DeleteMenuItem
            // 
            this.DeleteMenuItem.Name = "DeleteMenuItem";
            this.DeleteMenuItem.Size = new System.Drawing.Size(138, 22);
            this.DeleteMenuItem.Text = "Delete";
            this.DeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            // 
            // AllowDeletionMenuItem
            // 
            this.AllowDeletionMenuItem.Name = "AllowDeletionMenuItem";
            this.AllowDeletionMenuItem.Size = new System.Drawing.Size(138, 22);
            this.AllowDeletionMenuItem.Text = "Allow Deletion";
            this.AllowDeletionMenuItem.Click += new System.EventHandler(this.AllowDeletionMenuItem_Click);
            // 
            // ProhibitDeletionMenuItem
            // 
            this.ProhibitDeletionMenuItem.Name = "ProhibitDeletionMenuItem";
            this.ProhibitDeletionMenuItem.Size = new System.Drawing.Size(138, 22);
            this.ProhibitDeletionMenuItem.Text = "Prohibit Deletion";
            this.ProhibitDeletionMenuItem.Click += new System.EventHandler(this.ProhibitDeletionMenuItem_Click);
            // 
            // HistoryDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(759, 544);
            this.Controls.Add(this.SaveAllButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.HistoryCapacityComboBox);
            this.Controls.Add(this.DisableHistoryCheckBox);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DeleteAllButton);
            this.Controls.Add(this.HistoryListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HistoryDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "History - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.HistoryDialog_Load);
            this.HistoryMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
