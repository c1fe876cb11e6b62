/*
 * Load copies the saved timer settings into the controls, and Done writes them back into
 * Properties.Settings.Default and closes with OK. Numbers are clamped to each control's range, and
 * the position settings are turned into list indexes and back. This dialog does not call Save
 * itself.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
    /// <summary>
    /// Sets the presentation timer: count up or down from a number of seconds, and the colour,
    /// density, size and corner of its text.
    /// </summary>
    public partial class TimerSettingDialog : Form {
        public TimerSettingDialog() {
            InitializeComponent();
        }

        private void TimerSettingDialog_Load(object sender, EventArgs e) {
            Tool.NestleDialog(this);

            this.CountDownCheckBox.Checked = Properties.Settings.Default.TimerCountDown;
            // NumericUpDown throws on a Value outside Minimum..Maximum, so a saved value out of
            // range is pulled to the nearer bound first.
            this.SecondUpDown.Value = Math.Max(this.SecondUpDown.Minimum, Math.Min(this.SecondUpDown.Maximum, Properties.Settings.Default.TimerSecond));
            this.ColorComboBox.Items.AddRange(ColorOptions.GetDefaultNameList().ToArray());
            // A colour outside the palette leaves nothing selected, and Done keeps it.
            this.ColorComboBox.SelectedItem = ColorOptions.GetDefaultColorName(Properties.Settings.Default.TimerColor);
            this.DensityComboBox.Items.AddRange(DensityOptions.GetValueList().Select(d => d.ToString() + "%").ToArray());
            // A saved density not in the list gives IndexOf -1, which leaves nothing selected;
            // Done then keeps the old density.
            this.DensityComboBox.SelectedIndex = DensityOptions.GetValueList().IndexOf(Properties.Settings.Default.TimerDensity);
            this.SizeUpDown.Value = Math.Max(this.SizeUpDown.Minimum, Math.Min(this.SizeUpDown.Maximum, Properties.Settings.Default.TimerSize));
            // Only the signs of the positions count: X -1/0/1 = left/centre/right, Y -1/1 = top/bottom.
            this.PositionXComboBox.SelectedIndex = Math.Sign(Properties.Settings.Default.TimerPositionX) + 1;
            // A Y of zero counts as bottom and is saved back as 1.
            this.PositionYComboBox.SelectedIndex = Properties.Settings.Default.TimerPositionY < 0 ? 0 : 1;
        }

        private void DoneButton_Click(object sender, EventArgs e) {
            Properties.Settings.Default.TimerCountDown = this.CountDownCheckBox.Checked;
            Properties.Settings.Default.TimerSecond = (int)this.SecondUpDown.Value;
            if (0 <= this.ColorComboBox.SelectedIndex) {
                Properties.Settings.Default.TimerColor = ColorOptions.GetDefaultValueList()[this.ColorComboBox.SelectedIndex];
            }
            if (0 <= this.DensityComboBox.SelectedIndex) {
                Properties.Settings.Default.TimerDensity = DensityOptions.GetValueList()[this.DensityComboBox.SelectedIndex];
            }
            Properties.Settings.Default.TimerSize = (int)this.SizeUpDown.Value;
            // Indexes 0, 1 and 2 map back to -1, 0 and 1.
            Properties.Settings.Default.TimerPositionX = this.PositionXComboBox.SelectedIndex - 1;
            Properties.Settings.Default.TimerPositionY = this.PositionYComboBox.SelectedIndex == 0 ? -1 : 1;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e) {
            // Cancel leaves all settings untouched.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
