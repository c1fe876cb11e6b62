/*
 * Edits the auto-save settings held in Properties.Settings.Default. When shown, it maps each radio
 * button to a mode constant, checks the one for the stored mode and loads the file name, numbering
 * and viewer options. Radio and checkbox handlers then enable or reset the dependent fields. Done
 * writes every field back and returns OK, while Cancel closes without touching the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace Magjector {
    public partial class AutoSaveDialog : Form {
        /// <summary>
        /// Filled in Shown and read by Done, so Done depends on Shown having run.
        /// </summary>
        Dictionary<RadioButton, string> RadioModeDict;
        public AutoSaveDialog() {
            InitializeComponent();
        }

        private void AutoSaveDialog_Load(object sender, EventArgs e) {
            Tool.NestleDialog(this);

        }

        private void AutoSaveDialog_Shown(object sender, EventArgs e) {
            var mapList = new [] {
                new {Mode = Constants.AUTO_SAVE_MODE_NONE,      Radio = this.OffRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_CLIPBOARD, Radio = this.ToClipboardRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_HISTORY,   Radio = this.ToHistoryRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_PNG,       Radio = this.ToPngRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_GIF,       Radio = this.ToGifRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_JPG,       Radio = this.ToJpegRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_BITMAP,    Radio = this.ToBitmapRadioButton},
                new {Mode = Constants.AUTO_SAVE_MODE_MAGJECTOR, Radio = this.ToMagjectorRadioButton},
            };
            RadioModeDict = mapList.ToDictionary(t => t.Radio, t => t.Mode);

            // With AutoSave off the stored mode is ignored; a mode matching no radio falls back to
            // Off.
            var mode = (Properties.Settings.Default.AutoSave) 
                ? Properties.Settings.Default.AutoSaveMode
                : Constants.AUTO_SAVE_MODE_NONE
                ; 
            ((from t in mapList
             where t.Mode == mode
             select t.Radio).FirstOrDefault() ?? this.OffRadioButton)
             .Checked = true;
            
            // These load after the radio is checked because AnyRadioButton_CheckedChanged resets
            // the counter to 1 and rewrites the viewer checkbox. Checking NumberingCheckBox also
            // resets the counter before its stored value is assigned, and that value must fit the
            // designer's 0 to 10000 range or NumericUpDown throws.
            this.FileNameTextBox.Text = Properties.Settings.Default.AutoSaveFileName;
            this.NumberingCheckBox.Checked = Properties.Settings.Default.AutoSaveNumbering;
            this.NumberingUpDown.Value = Properties.Settings.Default.AutoSaveNumber;
            this.ShowViewerCheckbox.Checked = Properties.Settings.Default.ShowViewerWindowAfterAutoSave;
        }


        /// <summary>
        /// Runs both for the radio being cleared and for the one being checked, so it reads only
        /// the final states; isToFile is true for every mode except Off.
        /// </summary>
        private void AnyRadioButton_CheckedChanged(object sender, EventArgs e) {
            bool isToFile = !this.OffRadioButton.Checked;
            bool isToMemory = isToFile && (this.ToClipboardRadioButton.Checked || this.ToHistoryRadioButton.Checked);
            // File-name and numbering fields apply only to file modes, not Off, Clipboard or
            // History, and the counter only while numbering is checked.
            this.FileNameTextBox.Enabled = this.NumberingCheckBox.Enabled = isToFile && !isToMemory;
            this.NumberingUpDown.Enabled = this.NumberingCheckBox.Enabled && this.NumberingCheckBox.Checked;
            // Every mode change restarts the counter at 1.
            this.NumberingUpDown.Value = 1;
            this.ShowViewerCheckbox.Enabled = isToFile;
            // Off disables the viewer checkbox and leaves it checked; choosing any other mode
            // unchecks it.
            this.ShowViewerCheckbox.Checked = !isToFile;
        }

        private void FileBrowseButton_Click(object sender, EventArgs e) {
            // The save dialog starts from the current text, split into folder and file name;
            // Cancel leaves the text unchanged, and no overwrite prompt appears since the path is
            // only stored.
            string str = this.FileNameTextBox.Text;
            SaveFileDialog sfd = new SaveFileDialog();
            if (!string.IsNullOrEmpty(str)) {
                sfd.InitialDirectory = Path.GetDirectoryName(str);
                sfd.FileName = Path.GetFileName(str);
            }
            sfd.Filter = "file|*";
            sfd.OverwritePrompt = false;
            sfd.RestoreDirectory = true;
            sfd.Title = "Auto Save";
            if (sfd.ShowDialog() == DialogResult.Cancel) return;
            this.FileNameTextBox.Text = sfd.FileName;
        }

        /// <summary>
        /// Checking restarts the counter at 1; unchecking disables it and keeps its value.
        /// </summary>
        private void NumberingCheckBox_CheckStateChanged(object sender, EventArgs e) {
            this.NumberingUpDown.Enabled = this.NumberingCheckBox.Checked;
            if (this.NumberingUpDown.Enabled) this.NumberingUpDown.Value = 1;
        }

        private void DoneButton_Click(object sender, EventArgs e) {
            // Mode of the first checked radio, or NONE if none is checked; AutoSave is derived
            // from it so the two settings cannot disagree.
            var mode = (from kv in RadioModeDict
                        where kv.Key.Checked
                        select kv.Value).FirstOrDefault() ?? Constants.AUTO_SAVE_MODE_NONE;
            Properties.Settings.Default.AutoSave = (mode != Constants.AUTO_SAVE_MODE_NONE);
            Properties.Settings.Default.AutoSaveMode = mode;
            Properties.Settings.Default.AutoSaveFileName = this.FileNameTextBox.Text;
            Properties.Settings.Default.AutoSaveNumbering = this.NumberingCheckBox.Checked;
            // The designer's Maximum of 10000 keeps this decimal-to-int cast in range.
            Properties.Settings.Default.AutoSaveNumber = (int)this.NumberingUpDown.Value;
            Properties.Settings.Default.ShowViewerWindowAfterAutoSave = this.ShowViewerCheckbox.Checked;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
