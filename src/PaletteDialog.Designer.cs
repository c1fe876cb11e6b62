using System.Windows.Forms;

namespace Magjector
{
    public partial class PaletteDialog : Form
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
            this.SwatchPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.RLabel = new System.Windows.Forms.Label();
            this.RUpDown = new System.Windows.Forms.NumericUpDown();
            this.GLabel = new System.Windows.Forms.Label();
            this.GUpDown = new System.Windows.Forms.NumericUpDown();
            this.BLabel = new System.Windows.Forms.Label();
            this.BUpDown = new System.Windows.Forms.NumericUpDown();
            this.ColorPanel = new System.Windows.Forms.Panel();
            this.ColorNameLabel = new System.Windows.Forms.Label();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.RUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // SwatchPanel
            // 
            this.SwatchPanel.Location = new System.Drawing.Point(12, 12);
            this.SwatchPanel.Name = "SwatchPanel";
            this.SwatchPanel.Size = new System.Drawing.Size(372, 62);
            this.SwatchPanel.TabIndex = 0;
            // 
            // RLabel
            // 
            this.RLabel.AutoSize = true;
            this.RLabel.Location = new System.Drawing.Point(12, 88);
            this.RLabel.Name = "RLabel";
            this.RLabel.Size = new System.Drawing.Size(13, 12);
            this.RLabel.TabIndex = 1;
            this.RLabel.Text = "R";
            // 
            // RUpDown
            // 
            this.RUpDown.Location = new System.Drawing.Point(28, 86);
            this.RUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.RUpDown.Name = "RUpDown";
            this.RUpDown.Size = new System.Drawing.Size(50, 19);
            this.RUpDown.TabIndex = 2;
            this.RUpDown.ValueChanged += new System.EventHandler(this.ColorUpDown_ValueChanged);
            // 
            // GLabel
            // 
            this.GLabel.AutoSize = true;
            this.GLabel.Location = new System.Drawing.Point(90, 88);
            this.GLabel.Name = "GLabel";
            this.GLabel.Size = new System.Drawing.Size(13, 12);
            this.GLabel.TabIndex = 3;
            this.GLabel.Text = "G";
            // 
            // GUpDown
            // 
            this.GUpDown.Location = new System.Drawing.Point(106, 86);
            this.GUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.GUpDown.Name = "GUpDown";
            this.GUpDown.Size = new System.Drawing.Size(50, 19);
            this.GUpDown.TabIndex = 4;
            this.GUpDown.ValueChanged += new System.EventHandler(this.ColorUpDown_ValueChanged);
            // 
            // BLabel
            // 
            this.BLabel.AutoSize = true;
            this.BLabel.Location = new System.Drawing.Point(168, 88);
            this.BLabel.Name = "BLabel";
            this.BLabel.Size = new System.Drawing.Size(13, 12);
            this.BLabel.TabIndex = 5;
            this.BLabel.Text = "B";
            // 
            // BUpDown
            // 
            this.BUpDown.Location = new System.Drawing.Point(184, 86);
            this.BUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.BUpDown.Name = "BUpDown";
            this.BUpDown.Size = new System.Drawing.Size(50, 19);
            this.BUpDown.TabIndex = 6;
            this.BUpDown.ValueChanged += new System.EventHandler(this.ColorUpDown_ValueChanged);
            // 
            // ColorPanel
            // 
            this.ColorPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ColorPanel.Location = new System.Drawing.Point(246, 82);
            this.ColorPanel.Name = "ColorPanel";
            this.ColorPanel.Size = new System.Drawing.Size(40, 28);
            this.ColorPanel.TabIndex = 7;
            // 
            // ColorNameLabel
            // 
            this.ColorNameLabel.AutoSize = true;
            this.ColorNameLabel.Location = new System.Drawing.Point(292, 90);
            this.ColorNameLabel.Name = "ColorNameLabel";
            this.ColorNameLabel.Size = new System.Drawing.Size(0, 12);
            this.ColorNameLabel.TabIndex = 8;
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(266, 122);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(56, 28);
            this.DoneButton.TabIndex = 9;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(328, 122);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 28);
            this.CloseButton.TabIndex = 10;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // PaletteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 162);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.ColorNameLabel);
            this.Controls.Add(this.ColorPanel);
            this.Controls.Add(this.BUpDown);
            this.Controls.Add(this.BLabel);
            this.Controls.Add(this.GUpDown);
            this.Controls.Add(this.GLabel);
            this.Controls.Add(this.RUpDown);
            this.Controls.Add(this.RLabel);
            this.Controls.Add(this.SwatchPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaletteDialog";
            this.Text = "Palette - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PaletteDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FlowLayoutPanel SwatchPanel;
        private Label RLabel;
        private NumericUpDown RUpDown;
        private Label GLabel;
        private NumericUpDown GUpDown;
        private Label BLabel;
        private NumericUpDown BUpDown;
        private Panel ColorPanel;
        private Label ColorNameLabel;
        private Button DoneButton;
        private Button CloseButton;
    }
}
