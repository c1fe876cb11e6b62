namespace Magjector
{
    partial class GradationDialog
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
            this.FromLabel = new System.Windows.Forms.Label();
            this.FromColorButton = new System.Windows.Forms.Button();
            this.ToLabel = new System.Windows.Forms.Label();
            this.ToColorButton = new System.Windows.Forms.Button();
            this.FromWalkUpLabel = new System.Windows.Forms.Label();
            this.FromWalkUpUpDown = new System.Windows.Forms.NumericUpDown();
            this.ToWalkUpLabel = new System.Windows.Forms.Label();
            this.ToWalkUpUpDown = new System.Windows.Forms.NumericUpDown();
            this.ModeLabel = new System.Windows.Forms.Label();
            this.ModeComboBox = new System.Windows.Forms.ComboBox();
            this.GammaCheckBox = new System.Windows.Forms.CheckBox();
            this.PreviewPanel = new System.Windows.Forms.Panel();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.FromWalkUpUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToWalkUpUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // FromLabel
            // 
            this.FromLabel.AutoSize = true;
            this.FromLabel.Location = new System.Drawing.Point(12, 18);
            this.FromLabel.Name = "FromLabel";
            this.FromLabel.Size = new System.Drawing.Size(29, 12);
            this.FromLabel.TabIndex = 0;
            this.FromLabel.Text = "From";
            // 
            // FromColorButton
            // 
            this.FromColorButton.Location = new System.Drawing.Point(56, 12);
            this.FromColorButton.Name = "FromColorButton";
            this.FromColorButton.Size = new System.Drawing.Size(40, 24);
            this.FromColorButton.TabIndex = 1;
            this.FromColorButton.Click += new System.EventHandler(this.FromColorButton_Click);
            // 
            // ToLabel
            // 
            this.ToLabel.AutoSize = true;
            this.ToLabel.Location = new System.Drawing.Point(120, 18);
            this.ToLabel.Name = "ToLabel";
            this.ToLabel.Size = new System.Drawing.Size(17, 12);
            this.ToLabel.TabIndex = 2;
            this.ToLabel.Text = "To";
            // 
            // ToColorButton
            // 
            this.ToColorButton.Location = new System.Drawing.Point(150, 12);
            this.ToColorButton.Name = "ToColorButton";
            this.ToColorButton.Size = new System.Drawing.Size(40, 24);
            this.ToColorButton.TabIndex = 3;
            this.ToColorButton.Click += new System.EventHandler(this.ToColorButton_Click);
            // 
            // FromWalkUpLabel
            // 
            this.FromWalkUpLabel.AutoSize = true;
            this.FromWalkUpLabel.Location = new System.Drawing.Point(12, 50);
            this.FromWalkUpLabel.Name = "FromWalkUpLabel";
            this.FromWalkUpLabel.Size = new System.Drawing.Size(101, 12);
            this.FromWalkUpLabel.TabIndex = 4;
            this.FromWalkUpLabel.Text = "From at start (%)";
            // 
            // FromWalkUpUpDown
            // 
            this.FromWalkUpUpDown.Location = new System.Drawing.Point(140, 48);
            this.FromWalkUpUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.FromWalkUpUpDown.Name = "FromWalkUpUpDown";
            this.FromWalkUpUpDown.Size = new System.Drawing.Size(50, 19);
            this.FromWalkUpUpDown.TabIndex = 5;
            this.FromWalkUpUpDown.ValueChanged += new System.EventHandler(this.FromWalkUpUpDown_ValueChanged);
            // 
            // ToWalkUpLabel
            // 
            this.ToWalkUpLabel.AutoSize = true;
            this.ToWalkUpLabel.Location = new System.Drawing.Point(12, 76);
            this.ToWalkUpLabel.Name = "ToWalkUpLabel";
            this.ToWalkUpLabel.Size = new System.Drawing.Size(89, 12);
            this.ToWalkUpLabel.TabIndex = 6;
            this.ToWalkUpLabel.Text = "From at end (%)";
            // 
            // ToWalkUpUpDown
            // 
            this.ToWalkUpUpDown.Location = new System.Drawing.Point(140, 74);
            this.ToWalkUpUpDown.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.ToWalkUpUpDown.Name = "ToWalkUpUpDown";
            this.ToWalkUpUpDown.Size = new System.Drawing.Size(50, 19);
            this.ToWalkUpUpDown.TabIndex = 7;
            this.ToWalkUpUpDown.ValueChanged += new System.EventHandler(this.ToWalkUpUpDown_ValueChanged);
            // 
            // ModeLabel
            // 
            this.ModeLabel.AutoSize = true;
            this.ModeLabel.Location = new System.Drawing.Point(12, 104);
            this.ModeLabel.Name = "ModeLabel";
            this.ModeLabel.Size = new System.Drawing.Size(29, 12);
            this.ModeLabel.TabIndex = 8;
            this.ModeLabel.Text = "Mode";
            // 
            // ModeComboBox
            // 
            this.ModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ModeComboBox.FormattingEnabled = true;
            this.ModeComboBox.Location = new System.Drawing.Point(56, 100);
            this.ModeComboBox.Name = "ModeComboBox";
            this.ModeComboBox.Size = new System.Drawing.Size(134, 20);
            this.ModeComboBox.TabIndex = 9;
            this.ModeComboBox.SelectedIndexChanged += new System.EventHandler(this.ModeComboBox_SelectedIndexChanged);
            // 
            // GammaCheckBox
            // 
            this.GammaCheckBox.AutoSize = true;
            this.GammaCheckBox.Location = new System.Drawing.Point(12, 130);
            this.GammaCheckBox.Name = "GammaCheckBox";
            this.GammaCheckBox.Size = new System.Drawing.Size(113, 16);
            this.GammaCheckBox.TabIndex = 10;
            this.GammaCheckBox.Text = "Gamma correction";
            this.GammaCheckBox.UseVisualStyleBackColor = true;
            this.GammaCheckBox.CheckedChanged += new System.EventHandler(this.GammaCheckBox_CheckedChanged);
            // 
            // PreviewPanel
            // 
            this.PreviewPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PreviewPanel.Location = new System.Drawing.Point(12, 156);
            this.PreviewPanel.Name = "PreviewPanel";
            this.PreviewPanel.Size = new System.Drawing.Size(260, 80);
            this.PreviewPanel.TabIndex = 11;
            this.PreviewPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.PreviewPanel_Paint);
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(154, 248);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(56, 28);
            this.DoneButton.TabIndex = 12;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(216, 248);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 28);
            this.CloseButton.TabIndex = 13;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // GradationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 288);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.PreviewPanel);
            this.Controls.Add(this.GammaCheckBox);
            this.Controls.Add(this.ModeComboBox);
            this.Controls.Add(this.ModeLabel);
            this.Controls.Add(this.ToWalkUpUpDown);
            this.Controls.Add(this.ToWalkUpLabel);
            this.Controls.Add(this.FromWalkUpUpDown);
            this.Controls.Add(this.FromWalkUpLabel);
            this.Controls.Add(this.ToColorButton);
            this.Controls.Add(this.ToLabel);
            this.Controls.Add(this.FromColorButton);
            this.Controls.Add(this.FromLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GradationDialog";
            this.Text = "Gradation - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.GradationDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.FromWalkUpUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ToWalkUpUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label FromLabel;
        private System.Windows.Forms.Button FromColorButton;
        private System.Windows.Forms.Label ToLabel;
        private System.Windows.Forms.Button ToColorButton;
        private System.Windows.Forms.Label FromWalkUpLabel;
        private System.Windows.Forms.NumericUpDown FromWalkUpUpDown;
        private System.Windows.Forms.Label ToWalkUpLabel;
        private System.Windows.Forms.NumericUpDown ToWalkUpUpDown;
        private System.Windows.Forms.Label ModeLabel;
        private System.Windows.Forms.ComboBox ModeComboBox;
        private System.Windows.Forms.CheckBox GammaCheckBox;
        private System.Windows.Forms.Panel PreviewPanel;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
