using System;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector {
    /// <summary>
    /// Settings of a text board. The caller sets every property before showing the dialog and
    /// reads them back after OK.
    /// </summary>
    public partial class BackTextDialog : Form {
        public bool ShowLineNo { get; set; }
        /// <summary>
        /// Space-separated prefixes that mark comment lines.
        /// </summary>
        public string CommentOut { get; set; }
        public bool TextBold { get; set; }
        /// <summary>
        /// A font family name; null stands for the default monospace family.
        /// </summary>
        public string TextFont { get; set; }
        public Color TextColor { get; set; }
        public Color TextBackColor { get; set; }
        public int TabWidth { get; set; }
        public int RowMargin { get; set; }
        /// <summary>
        /// False locks font, bold, row margin and tab width, because a new layout would misplace
        /// the items already drawn on the text.
        /// </summary>
        public bool LayoutEnabled { get; set; }

        private string FontName;

        public BackTextDialog() {
            InitializeComponent();
        }

        private void BackTextDialog_Load(object sender, EventArgs e) {
            Tool.NestleDialog(this);
            // MainForm opens this dialog without an owner.
            if (this.Owner == null) this.CenterToScreen();

            this.FontName = this.TextFont;
            this.FontButton.Text = Tool.CreateFontFamily(this.FontName).Name;
            this.BoldCheckBox.Checked = this.TextBold;
            this.RowMarginUpDown.Value = this.RowMargin;
            this.TabWidthUpDown.Value = this.TabWidth;
            this.TextColorButton.BackColor = this.TextColor;
            this.BackColorButton.BackColor = this.TextBackColor;
            this.LineNoCheckBox.Checked = this.ShowLineNo;
            this.CommentOutTextBox.Text = this.CommentOut;

            this.FontButton.Enabled = this.BoldCheckBox.Enabled = this.RowMarginUpDown.Enabled = this.TabWidthUpDown.Enabled = this.LayoutEnabled;
        }

        private void FontButton_Click(object sender, EventArgs e) {
            var dialog = new FontFamilyDialog(Tool.CreateFontFamily(this.FontName), this.BoldCheckBox.Checked);
            dialog.ShowDialog(this);
            if (dialog.SelectedFontFamily == null) return;
            this.FontName = dialog.SelectedFontFamily.Name;
            this.FontButton.Text = this.FontName;
        }

        /// <summary>
        /// Each colour button shows its colour as its back colour.
        /// </summary>
        private void ColorButton_Click(object sender, EventArgs e) {
            var button = (Button)sender;
            var dialog = new PaletteDialog(button.BackColor);
            if (dialog.ShowDialog(this) == DialogResult.Cancel) return;
            button.BackColor = dialog.SelectedColor;
        }

        private void DoneButton_Click(object sender, EventArgs e) {
            this.ShowLineNo = this.LineNoCheckBox.Checked;
            this.CommentOut = this.CommentOutTextBox.Text;
            this.TextBold = this.BoldCheckBox.Checked;
            this.TextFont = this.FontName;
            this.TextColor = this.TextColorButton.BackColor;
            this.TextBackColor = this.BackColorButton.BackColor;
            this.TabWidth = (int)this.TabWidthUpDown.Value;
            this.RowMargin = (int)this.RowMarginUpDown.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
