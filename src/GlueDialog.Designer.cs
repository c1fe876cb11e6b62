namespace Magjector
{
    partial class GlueDialog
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.NoImageLabel = new System.Windows.Forms.Label();
            this.SelectImageButton = new System.Windows.Forms.Button();
            this.ThumbnailPictureBox = new System.Windows.Forms.PictureBox();
            this.FileRadioButton = new System.Windows.Forms.RadioButton();
            this.HistoryRadioButton = new System.Windows.Forms.RadioButton();
            this.ClipboardRadioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.OverlapCheckBox = new System.Windows.Forms.CheckBox();
            this.BelowRadioButton = new System.Windows.Forms.RadioButton();
            this.RightRadioButton = new System.Windows.Forms.RadioButton();
            this.LeftRadioButton = new System.Windows.Forms.RadioButton();
            this.UpperRadioButton = new System.Windows.Forms.RadioButton();
            this.UpperPanel = new System.Windows.Forms.Panel();
            this.BelowPanel = new System.Windows.Forms.Panel();
            this.LeftPanel = new System.Windows.Forms.Panel();
            this.RightPanel = new System.Windows.Forms.Panel();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.HistoryNameComboBox = new System.Windows.Forms.ComboBox();
            this.FilePathTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailPictureBox)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.FilePathTextBox);
            this.groupBox1.Controls.Add(this.HistoryNameComboBox);
            this.groupBox1.Controls.Add(this.NoImageLabel);
            this.groupBox1.Controls.Add(this.SelectImageButton);
            this.groupBox1.Controls.Add(this.ThumbnailPictureBox);
            this.groupBox1.Controls.Add(this.FileRadioButton);
            this.groupBox1.Controls.Add(this.HistoryRadioButton);
            this.groupBox1.Controls.Add(this.ClipboardRadioButton);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(370, 105);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Image Source";
            // 
            // NoImageLabel
            // 
            this.NoImageLabel.AutoSize = true;
            this.NoImageLabel.Location = new System.Drawing.Point(284, 52);
            this.NoImageLabel.Name = "NoImageLabel";
            this.NoImageLabel.Size = new System.Drawing.Size(53, 12);
            this.NoImageLabel.TabIndex = 6;
            this.NoImageLabel.Text = "No Image";
            // 
            // SelectImageButton
            // 
            this.SelectImageButton.Location = new System.Drawing.Point(220, 74);
            this.SelectImageButton.Name = "SelectImageButton";
            this.SelectImageButton.Size = new System.Drawing.Size(25, 21);
            this.SelectImageButton.TabIndex = 5;
            this.SelectImageButton.Text = "...";
            this.SelectImageButton.UseVisualStyleBackColor = true;
            this.SelectImageButton.Click += new System.EventHandler(this.SelectImageButton_Click);
            // 
            // ThumbnailPictureBox
            // 
            this.ThumbnailPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ThumbnailPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ThumbnailPictureBox.Location = new System.Drawing.Point(261, 22);
            this.ThumbnailPictureBox.Name = "ThumbnailPictureBox";
            this.ThumbnailPictureBox.Size = new System.Drawing.Size(96, 72);
            this.ThumbnailPictureBox.TabIndex = 1;
            this.ThumbnailPictureBox.TabStop = false;
            // 
            // FileRadioButton
            // 
            this.FileRadioButton.AutoSize = true;
            this.FileRadioButton.Location = new System.Drawing.Point(10, 76);
            this.FileRadioButton.Name = "FileRadioButton";
            this.FileRadioButton.Size = new System.Drawing.Size(42, 16);
            this.FileRadioButton.TabIndex = 3;
            this.FileRadioButton.TabStop = true;
            this.FileRadioButton.Text = "File";
            this.FileRadioButton.UseVisualStyleBackColor = true;
            this.FileRadioButton.CheckedChanged += new System.EventHandler(this.ImageSourceRadioButton_CheckedChanged);
            // 
            // HistoryRadioButton
            // 
            this.HistoryRadioButton.AutoSize = true;
            this.HistoryRadioButton.Location = new System.Drawing.Point(10, 49);
            this.HistoryRadioButton.Name = "HistoryRadioButton";
            this.HistoryRadioButton.Size = new System.Drawing.Size(60, 16);
            this.HistoryRadioButton.TabIndex = 1;
            this.HistoryRadioButton.TabStop = true;
            this.HistoryRadioButton.Text = "History";
            this.HistoryRadioButton.UseVisualStyleBackColor = true;
            this.HistoryRadioButton.CheckedChanged += new System.EventHandler(this.ImageSourceRadioButton_CheckedChanged);
            // 
            // ClipboardRadioButton
            // 
            this.ClipboardRadioButton.AutoSize = true;
            this.ClipboardRadioButton.Location = new System.Drawing.Point(10, 22);
            this.ClipboardRadioButton.Name = "ClipboardRadioButton";
            this.ClipboardRadioButton.Size = new System.Drawing.Size(71, 16);
            this.ClipboardRadioButton.TabIndex = 0;
            this.ClipboardRadioButton.TabStop = true;
            this.ClipboardRadioButton.Text = "Clipboard";
            this.ClipboardRadioButton.UseVisualStyleBackColor = true;
            this.ClipboardRadioButton.CheckedChanged += new System.EventHandler(this.ImageSourceRadioButton_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Gray;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(145, 103);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(80, 60);
            this.panel1.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.OverlapCheckBox);
            this.groupBox2.Controls.Add(this.BelowRadioButton);
            this.groupBox2.Controls.Add(this.RightRadioButton);
            this.groupBox2.Controls.Add(this.LeftRadioButton);
            this.groupBox2.Controls.Add(this.UpperRadioButton);
            this.groupBox2.Controls.Add(this.UpperPanel);
            this.groupBox2.Controls.Add(this.BelowPanel);
            this.groupBox2.Controls.Add(this.LeftPanel);
            this.groupBox2.Controls.Add(this.RightPanel);
            this.groupBox2.Controls.Add(this.panel1);
            this.groupBox2.Location = new System.Drawing.Point(12, 123);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(370, 261);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // OverlapCheckBox
            // 
            this.OverlapCheckBox.AutoSize = true;
            this.OverlapCheckBox.Location = new System.Drawing.Point(301, 232);
            this.OverlapCheckBox.Name = "OverlapCheckBox";
            this.OverlapCheckBox.Size = new System.Drawing.Size(63, 16);
            this.OverlapCheckBox.TabIndex = 4;
            this.OverlapCheckBox.Text = "Overlap";
            this.OverlapCheckBox.UseVisualStyleBackColor = true;
            // 
            // BelowRadioButton
            // 
            this.BelowRadioButton.AutoSize = true;
            this.BelowRadioButton.Location = new System.Drawing.Point(178, 169);
            this.BelowRadioButton.Name = "BelowRadioButton";
            this.BelowRadioButton.Size = new System.Drawing.Size(14, 13);
            this.BelowRadioButton.TabIndex = 3;
            this.BelowRadioButton.TabStop = true;
            this.BelowRadioButton.UseVisualStyleBackColor = true;
            this.BelowRadioButton.CheckedChanged += new System.EventHandler(this.DirectionRadioButton_CheckedChanged);
            // 
            // RightRadioButton
            // 
            this.RightRadioButton.AutoSize = true;
            this.RightRadioButton.Location = new System.Drawing.Point(231, 127);
            this.RightRadioButton.Name = "RightRadioButton";
            this.RightRadioButton.Size = new System.Drawing.Size(14, 13);
            this.RightRadioButton.TabIndex = 1;
            this.RightRadioButton.TabStop = true;
            this.RightRadioButton.UseVisualStyleBackColor = true;
            this.RightRadioButton.CheckedChanged += new System.EventHandler(this.DirectionRadioButton_CheckedChanged);
            // 
            // LeftRadioButton
            // 
            this.LeftRadioButton.AutoSize = true;
            this.LeftRadioButton.Location = new System.Drawing.Point(126, 127);
            this.LeftRadioButton.Name = "LeftRadioButton";
            this.LeftRadioButton.Size = new System.Drawing.Size(14, 13);
            this.LeftRadioButton.TabIndex = 0;
            this.LeftRadioButton.TabStop = true;
            this.LeftRadioButton.UseVisualStyleBackColor = true;
            this.LeftRadioButton.CheckedChanged += new System.EventHandler(this.DirectionRadioButton_CheckedChanged);
            // 
            // UpperRadioButton
            // 
            this.UpperRadioButton.AutoSize = true;
            this.UpperRadioButton.Location = new System.Drawing.Point(178, 84);
            this.UpperRadioButton.Name = "UpperRadioButton";
            this.UpperRadioButton.Size = new System.Drawing.Size(14, 13);
            this.UpperRadioButton.TabIndex = 2;
            this.UpperRadioButton.TabStop = true;
            this.UpperRadioButton.UseVisualStyleBackColor = true;
            this.UpperRadioButton.CheckedChanged += new System.EventHandler(this.DirectionRadioButton_CheckedChanged);
            // 
            // UpperPanel
            // 
            this.UpperPanel.BackColor = System.Drawing.Color.LightGray;
            this.UpperPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.UpperPanel.Location = new System.Drawing.Point(145, 18);
            this.UpperPanel.Name = "UpperPanel";
            this.UpperPanel.Size = new System.Drawing.Size(80, 60);
            this.UpperPanel.TabIndex = 1;
            // 
            // BelowPanel
            // 
            this.BelowPanel.BackColor = System.Drawing.Color.LightGray;
            this.BelowPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.BelowPanel.Location = new System.Drawing.Point(145, 188);
            this.BelowPanel.Name = "BelowPanel";
            this.BelowPanel.Size = new System.Drawing.Size(80, 60);
            this.BelowPanel.TabIndex = 1;
            // 
            // LeftPanel
            // 
            this.LeftPanel.BackColor = System.Drawing.Color.LightGray;
            this.LeftPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LeftPanel.Location = new System.Drawing.Point(40, 103);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(80, 60);
            this.LeftPanel.TabIndex = 1;
            // 
            // RightPanel
            // 
            this.RightPanel.BackColor = System.Drawing.Color.LightGray;
            this.RightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightPanel.Location = new System.Drawing.Point(250, 103);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(80, 60);
            this.RightPanel.TabIndex = 1;
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(110, 390);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(84, 28);
            this.DoneButton.TabIndex = 2;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(200, 390);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(84, 28);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // HistoryNameComboBox
            // 
            this.HistoryNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HistoryNameComboBox.FormattingEnabled = true;
            this.HistoryNameComboBox.Location = new System.Drawing.Point(88, 48);
            this.HistoryNameComboBox.Name = "HistoryNameComboBox";
            this.HistoryNameComboBox.Size = new System.Drawing.Size(157, 20);
            this.HistoryNameComboBox.TabIndex = 2;
            // 
            // FilePathTextBox
            // 
            this.FilePathTextBox.Location = new System.Drawing.Point(88, 75);
            this.FilePathTextBox.Name = "FilePathTextBox";
            this.FilePathTextBox.ReadOnly = true;
            this.FilePathTextBox.Size = new System.Drawing.Size(126, 19);
            this.FilePathTextBox.TabIndex = 4;
            this.FilePathTextBox.TabStop = false;
            // 
            // GlueDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(395, 424);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlueDialog";
            this.Text = "Glue Image - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.GlueDialog_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ThumbnailPictureBox)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox ThumbnailPictureBox;
        private System.Windows.Forms.RadioButton FileRadioButton;
        private System.Windows.Forms.RadioButton HistoryRadioButton;
        private System.Windows.Forms.RadioButton ClipboardRadioButton;
        private System.Windows.Forms.Label NoImageLabel;
        private System.Windows.Forms.Button SelectImageButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox OverlapCheckBox;
        private System.Windows.Forms.RadioButton BelowRadioButton;
        private System.Windows.Forms.RadioButton RightRadioButton;
        private System.Windows.Forms.RadioButton LeftRadioButton;
        private System.Windows.Forms.RadioButton UpperRadioButton;
        private System.Windows.Forms.Panel UpperPanel;
        private System.Windows.Forms.Panel BelowPanel;
        private System.Windows.Forms.Panel LeftPanel;
        private System.Windows.Forms.Panel RightPanel;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.TextBox FilePathTextBox;
        private System.Windows.Forms.ComboBox HistoryNameComboBox;
    }
}
