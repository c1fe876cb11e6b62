using System.Windows.Forms;

namespace Magjector
{
    public partial class FontFamilyDialog : Form
    {
        private System.ComponentModel.IContainer components = null;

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
            this.FontListBox = new System.Windows.Forms.ListBox();
            this.SampleLabel = new System.Windows.Forms.Label();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // FontListBox
            // 
            this.FontListBox.FormattingEnabled = true;
            this.FontListBox.ItemHeight = 12;
            this.FontListBox.Location = new System.Drawing.Point(12, 12);
            this.FontListBox.Name = "FontListBox";
            this.FontListBox.Size = new System.Drawing.Size(260, 208);
            this.FontListBox.TabIndex = 0;
            this.FontListBox.SelectedIndexChanged += new System.EventHandler(this.FontListBox_SelectedIndexChanged);
            // 
            // SampleLabel
            // 
            this.SampleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SampleLabel.Location = new System.Drawing.Point(12, 226);
            this.SampleLabel.Name = "SampleLabel";
            this.SampleLabel.Size = new System.Drawing.Size(260, 36);
            this.SampleLabel.TabIndex = 1;
            this.SampleLabel.Text = "AaBbCc 123 あア亜";
            this.SampleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // DoneButton
            // 
            this.DoneButton.Enabled = false;
            this.DoneButton.Location = new System.Drawing.Point(154, 270);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(56, 28);
            this.DoneButton.TabIndex = 2;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(216, 270);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 28);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // FontFamilyDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 310);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.SampleLabel);
            this.Controls.Add(this.FontListBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FontFamilyDialog";
            this.Text = "Font - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FontFamilyDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ListBox FontListBox;
        private Label SampleLabel;
        private Button DoneButton;
        private Button CloseButton;
    }
}
