/*
 * Edits a Gradation in place. Load copies its colours, walk-up fractions, gamma flag and mode into
 * the controls, and each control's handler writes its new value straight back and invalidates the
 * preview panel. The panel repaints with a brush that the gradation builds for its client
 * rectangle. Done and Cancel only set DialogResult and close, so any change already made stays on
 * the object. TargetGradation must be set before the dialog is shown, because Load reads it.
 */
using System;
using System.Windows.Forms;

namespace Magjector
{
    public partial class GradationDialog : Form
    {
        /// <summary>
        /// Edited in place, so callers pass a copy and drop it on Cancel.
        /// </summary>
        public Gradation TargetGradation { get; set; }

        public GradationDialog()
        {
            InitializeComponent();
        }

        private void GradationDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);

            FromColorButton.BackColor = TargetGradation.FromColor;
            ToColorButton.BackColor = TargetGradation.ToColor;
            // The walk-ups are the From colour's share at each end, 0..1, shown in percent.
            FromWalkUpUpDown.Value = (decimal)(TargetGradation.FromWalkUp * 100);
            // A fraction outside 0..1 lands outside the up-down's 0..100 range, so the setter
            // throws: 1.2 becomes 120. In range, 0.25 becomes 25, and ValueChanged writes 25 / 100
            // = 0.25 back.
            ToWalkUpUpDown.Value = (decimal)(TargetGradation.ToWalkUp * 100);
            GammaCheckBox.Checked = TargetGradation.GammaCorrection;

            foreach (GradationMode mode in Enum.GetValues(typeof(GradationMode)))
                ModeComboBox.Items.Add(mode);
            // Setting the selection fires SelectedIndexChanged, and that handler is what first
            // sets GammaCheckBox.Enabled for the loaded mode. The boxed enum value matches the
            // item added above.
            ModeComboBox.SelectedItem = TargetGradation.Mode;
        }

        private void FromColorButton_Click(object sender, EventArgs e)
        {
            var dialog = new PaletteDialog(TargetGradation.FromColor);
            // On Cancel, both the gradation and the button keep their old colour.
            if (dialog.ShowDialog(this) == DialogResult.Cancel)
                return;

            TargetGradation.FromColor = FromColorButton.BackColor = dialog.SelectedColor;
            PreviewPanel.Invalidate();
        }

        private void ToColorButton_Click(object sender, EventArgs e)
        {
            var dialog = new PaletteDialog(TargetGradation.ToColor);
            if (dialog.ShowDialog(this) == DialogResult.Cancel)
                return;

            TargetGradation.ToColor = ToColorButton.BackColor = dialog.SelectedColor;
            PreviewPanel.Invalidate();
        }

        private void FromWalkUpUpDown_ValueChanged(object sender, EventArgs e)
        {
            TargetGradation.FromWalkUp = (float)FromWalkUpUpDown.Value / 100;
            PreviewPanel.Invalidate();
        }

        private void ToWalkUpUpDown_ValueChanged(object sender, EventArgs e)
        {
            TargetGradation.ToWalkUp = (float)ToWalkUpUpDown.Value / 100;
            PreviewPanel.Invalidate();
        }

        private void ModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            TargetGradation.Mode = (GradationMode)ModeComboBox.SelectedItem;
            // Gamma correction applies to the linear modes only.
            GammaCheckBox.Enabled = TargetGradation.IsGammanCorrectionEnable();
            PreviewPanel.Invalidate();
        }

        private void GammaCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            TargetGradation.GammaCorrection = GammaCheckBox.Checked;
            PreviewPanel.Invalidate();
        }

        private void PreviewPanel_Paint(object sender, PaintEventArgs e)
        {
            using (var brush = TargetGradation.CreateBrush(PreviewPanel.ClientRectangle))
            {
                // When CreateBrush returns null, the panel is left unpainted. The using statement
                // accepts a null resource.
                if (brush != null)
                    e.Graphics.FillRectangle(brush, PreviewPanel.ClientRectangle);
            }
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            // Nothing is copied here, because every edit has already been written into
            // TargetGradation.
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
