/*
 * A modal rename form in which the user edits only the base name of a media file, while the
 * extension stays fixed in a label. Callers set MediaType, FileName and RegisteredFileNameList
 * before showing it. After OK, FileName holds the new lower-cased name with its extension.
 */
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace Magjector
{
    public class MediaRenameDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private TextBox         NewNameTextBox;
        private Button          DoneButton;
        private Button          CloseButton;
        private Label           ExtentionLabel;
        private Label           MessageLabel;

        public string MediaType { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Read on Load and on every text change, so it must be set before the form loads.
        /// </summary>
        public System.Collections.Generic.List<string> RegisteredFileNameList { get; set; }

        public MediaRenameDialog()
        {
            InitializeComponent();
        }

        private void MediaRenameDialog_Load(object sender, System.EventArgs e)
        {
            Tool.NestleDialog(this);

            this.Text                  = MediaType + " Rename - Magjector";

            this.NewNameTextBox.Text   = Path.GetFileNameWithoutExtension(this.FileName);
            this.ExtentionLabel.Text   = Path.GetExtension(this.FileName);

            this.UpdateControlsState();
        }

        private void DoneButton_Click(object sender, System.EventArgs e)
        {
            // Trimmed and lower-cased like the candidate that UpdateControlsState checked against
            // the list.
            this.FileName     = (this.NewNameTextBox.Text.Trim() + this.ExtentionLabel.Text).ToLower();

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void NewNameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            this.UpdateControlsState();
        }

        /// <summary>
        /// Done is enabled only for a non-empty name that is not listed. The check lower-cases the
        /// base name plus the extension, so if the list holds the file's current name, Done starts
        /// disabled until the text changes.
        /// </summary>
        private void UpdateControlsState()
        {
            var message      = string.Empty;
            var newName      = this.NewNameTextBox.Text.Trim();

            if (!newName.Any())
            {
                message      = "File name is empty.";
            }
            else if (this.RegisteredFileNameList.Contains((newName + this.ExtentionLabel.Text).ToLower()))
            {
                message      = "This file name is registered.";
            }

            this.DoneButton.Enabled                = !message.Any();
            // In the error state the typed name takes the message label's color.
            this.NewNameTextBox.ForeColor          = message.Any() ? this.MessageLabel.ForeColor : Color.Black;
            this.MessageLabel.Text                 = message;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.NewNameTextBox = new System.Windows.Forms.TextBox();
            this.DoneButton     = new System.Windows.Forms.Button();
            this.CloseButton    = new System.Windows.Forms.Button();
            this.ExtentionLabel = new System.Windows.Forms.Label();
            this.MessageLabel   = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // NewNameTextBox
            // 
            this.NewNameTextBox.Location = new System.Drawing.Point(12, 20);
            this.NewNameTextBox.Name     = "NewNameTextBox";
            this.NewNameTextBox.Size     = new System.Drawing.Size(227, 19);
            this.NewNameTextBox.TabIndex = 0;
            this.NewNameTextBox.TextChanged += new System.EventHandler(this.NewNameTextBox_TextChanged);
            // 
            // DoneButton
            // 
            this.DoneButton.Location     = new System.Drawing.Point(92, 63);
            this.DoneButton.Name         = "DoneButton";
            this.DoneButton.Size         = new System.Drawing.Size(63, 28);
            this.DoneButton.TabIndex     = 1;
            this.DoneButton.Text         = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click       += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location    = new System.Drawing.Point(161, 63);
            this.CloseButton.Name        = "CloseButton";
            this.CloseButton.Size        = new System.Drawing.Size(63, 28);
            this.CloseButton.TabIndex    = 2;
            this.CloseButton.Text        = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click      += new System.EventHandler(this.CloseButton_Click);
            // 
            // ExtentionLabel
            // 
            this.ExtentionLabel.AutoSize = true;
            this.ExtentionLabel.Font     = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.ExtentionLabel.Location = new System.Drawing.Point(239, 23);
            this.ExtentionLabel.Name     = "ExtentionLabel";
            this.ExtentionLabel.Size     = new System.Drawing.Size(67, 12);
            this.ExtentionLabel.TabIndex = 3;
            this.ExtentionLabel.Text     = ".Magjector";
            // 
            // MessageLabel
            // 
            this.MessageLabel.Font       = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MessageLabel.Location   = new System.Drawing.Point(12, 42);
            this.MessageLabel.Name       = "MessageLabel";
            this.MessageLabel.Size       = new System.Drawing.Size(280, 12);
            this.MessageLabel.TabIndex   = 3;
            this.MessageLabel.Text       = "Message";
            // 
            // MediaRenameDialog
            // 
            this.AutoScaleDimensions     = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode           = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize              = new System.Drawing.Size(315, 103);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.ExtentionLabel);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.NewNameTextBox);
            this.FormBorderStyle         = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox             = false;
            this.MinimizeBox             = false;
            this.Name                    = "MediaRenameDialog";
            this.Text                    = "Media Rename - Magjector";
            this.TopMost                 = true;
            this.Load                   += new System.EventHandler(this.MediaRenameDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
