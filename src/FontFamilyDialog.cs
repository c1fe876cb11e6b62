using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class FontFamilyDialog : Form
    {
        private const float SAMPLE_SIZE = 16f;

        /// <summary>
        /// Stays null unless the user picks a family and presses Done.
        /// </summary>
        public FontFamily SelectedFontFamily { get; private set; }

        private FontFamily InitialFontFamily;
        private FontStyle SampleStyle = FontStyle.Regular;

        public FontFamilyDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only families that can be drawn in the given boldness are listed, and the sample is
        /// drawn in it.
        /// </summary>
        public FontFamilyDialog(FontFamily initialFontFamily, bool bold)
        {
            InitializeComponent();

            InitialFontFamily = initialFontFamily;
            SampleStyle = bold ? FontStyle.Bold : FontStyle.Regular;
        }

        private void FontFamilyDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);

            // Mono lists a family once per face, so the names are made unique, then sorted.
            FontListBox.Items.AddRange(FontFamily.Families.Where(f => f.IsStyleAvailable(SampleStyle)).Select(f => f.Name).Distinct().OrderBy(n => n).ToArray());

            if (InitialFontFamily != null)
            {
                FontListBox.SelectedItem = InitialFontFamily.Name;
            }
        }

        private void FontListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Done stays disabled until a family is selected; a selection can not be undone.
            DoneButton.Enabled = true;
            SampleLabel.Font = new Font((string)FontListBox.SelectedItem, SAMPLE_SIZE, SampleStyle, GraphicsUnit.Pixel);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            SelectedFontFamily = new FontFamily((string)FontListBox.SelectedItem);
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
