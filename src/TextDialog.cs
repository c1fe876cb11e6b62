using System;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector
{
    /// <summary>
    /// Text entry for the Text tool, placed by the frame the text goes into. A new text may have
    /// several lines, each of which becomes an item; a modified text is one line, as an item
    /// draws only one.
    /// </summary>
    public partial class TextDialog : Form
    {
        private const float TEXT_SIZE = 20f;

        private Rectangle ScreenRect;

        /// <summary>
        /// Never null: callers read it after Cancel too.
        /// </summary>
        public string InputedText { get; private set; } = string.Empty;

        /// <summary>
        /// A font family name.
        /// </summary>
        public string SelectedFont { get; private set; }

        public TextDialog()
        {
            InitializeComponent();
        }

        public TextDialog(Rectangle screenRect)
        {
            InitializeComponent();

            this.ScreenRect   = screenRect;
            this.SelectedFont = Properties.Settings.Default.TextFont;
            this.ShowFont();
        }

        public TextDialog(Rectangle screenRect, string fontName, string text)
        {
            InitializeComponent();

            this.ScreenRect   = screenRect;
            this.SelectedFont = fontName;
            this.ShowFont();

            // The box takes a single line, and the form loses the height the box gives up.
            var boxHeight                = this.InputTextBox.Height;
            this.InputTextBox.Multiline  = false;
            this.Height                 -= boxHeight - this.InputTextBox.Height;
            this.InputTextBox.Text       = text;
        }

        private void TextDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this, this.ScreenRect);
        }

        private void FontButton_Click(object sender, EventArgs e)
        {
            var dialog = new FontFamilyDialog(Tool.CreateFontFamily(this.SelectedFont), false);
            dialog.ShowDialog(this);
            if (dialog.SelectedFontFamily == null)
            {
                return;
            }

            this.SelectedFont = dialog.SelectedFontFamily.Name;
            this.ShowFont();
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            // Callers split a new text at Environment.NewLine.
            this.InputedText  = this.InputTextBox.Multiline
                ? string.Join(Environment.NewLine, this.InputTextBox.Lines)
                : this.InputTextBox.Text;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void ShowFont()
        {
            this.FontButton.Text   = this.SelectedFont;
            this.InputTextBox.Font = Tool.CreateFont(this.SelectedFont, TEXT_SIZE);
        }
    }
}
