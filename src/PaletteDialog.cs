/*
 * Lets the user pick an opaque RGB colour, either by clicking a swatch or by editing three 0–255
 * spinners. On load it builds one swatch per default and auto colour and seeds the spinners from
 * the starting colour. SetColor and GetColor convert between the spinners and Color values. Every
 * change repaints the preview panel and the name label, and only Done stores the result in
 * SelectedColor.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class PaletteDialog : Form
    {
        private const int SWATCH_SIZE = 25;

        /// <summary>
        /// Always opaque: callers compare colours by RGB and treat ToArgb() == 0 as no colour.
        /// </summary>
        public Color SelectedColor { get; private set; }

        public PaletteDialog()
        {
            InitializeComponent();
        }

        public PaletteDialog(Color currentColor)
        {
            InitializeComponent();

            // Rebuilding from R, G and B alone discards any alpha in currentColor.
            SelectedColor = Color.FromArgb(currentColor.R, currentColor.G, currentColor.B);
        }

        private void PaletteDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);

            // The named default colours fill the first row, the auto colours the second.
            var defaultColors = ColorOptions.GetDefaultValueList();
            foreach (var c in defaultColors.Concat(Constants.AUTO_COLORS))
            {
                var swatch = new Button
                {
                    BackColor = c,
                    FlatStyle = FlatStyle.Flat,
                    Size = new Size(SWATCH_SIZE, SWATCH_SIZE),
                };
                swatch.Click += Swatch_Click;
                SwatchPanel.Controls.Add(swatch);
            }
            // With three default colours, the break goes after Controls[2], so the auto colours
            // start a new row.
            SwatchPanel.SetFlowBreak(SwatchPanel.Controls[defaultColors.Count - 1], true);

            // With the parameterless constructor SelectedColor is still the default Color, whose
            // channels are all 0, so the spinners start at black.
            SetColor(SelectedColor);
        }

        private void Swatch_Click(object sender, EventArgs e)
        {
            SetColor(((Button)sender).BackColor);
        }

        private void ColorUpDown_ValueChanged(object sender, EventArgs e)
        {
            var color = GetColor();
            ColorPanel.BackColor = color;
            ColorNameLabel.Text = Tool.GetColorName(color);
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            // Cancel or the close box never reaches this line, so SelectedColor keeps its
            // constructor value.
            SelectedColor = GetColor();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void SetColor(Color color)
        {
            RUpDown.Value = color.R;
            GUpDown.Value = color.G;
            BUpDown.Value = color.B;
            // ValueChanged fires only when a value actually changes, and it may fire mid-update
            // with mixed channels. This final call refreshes the preview with all three channels
            // set.
            ColorUpDown_ValueChanged(this, EventArgs.Empty);
        }

        private Color GetColor()
        {
            // The spinners' 0–255 limits keep each channel in FromArgb's range, and the
            // three-argument form gives alpha 255.
            return Color.FromArgb((int)RUpDown.Value, (int)GUpDown.Value, (int)BUpDown.Value);
        }
    }
}
