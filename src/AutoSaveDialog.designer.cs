namespace Magjector {
    partial class AutoSaveDialog {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.OffRadioButton = new System.Windows.Forms.RadioButton();
            this.ToClipboardRadioButton = new System.Windows.Forms.RadioButton();
            this.ToHistoryRadioButton = new System.Windows.Forms.RadioButton();
            this.ToPngRadioButton = new System.Windows.Forms.RadioButton();
            this.ToJpegRadioButton = new System.Windows.Forms.RadioButton();
            this.ToBitmapRadioButton = new System.Windows.Forms.RadioButton();
            this.ToMagjectorRadioButton = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.FileNameTextBox = new System.Windows.Forms.TextBox();
            this.NumberingCheckBox = new System.Windows.Forms.CheckBox();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.NumberingUpDown = new System.Windows.Forms.NumericUpDown();
            this.FileBrowseButton = new System.Windows.Forms.Button();
            this.ShowViewerCheckbox = new System.Windows.Forms.CheckBox();
            this.ToGifRadioButton = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.NumberingUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // OffRadioButton
            // 
            this.OffRadioButton.AutoSize = true;
            this.OffRadioButton.Location = new System.Drawing.Point(12, 12);
            this.OffRadioButton.Name = "OffRadioButton";
            this.OffRadioButton.Size = new System.Drawing.Size(39, 16);
            this.OffRadioButton.TabIndex = 0;
            this.OffRadioButton.TabStop = true;
            this.OffRadioButton.Text = "Off";
            this.OffRadioButton.UseVisualStyleBackColor = true;
            this.OffRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToClipboardRadioButton
            // 
            this.ToClipboardRadioButton.AutoSize = true;
            this.ToClipboardRadioButton.Location = new System.Drawing.Point(12, 34);
            this.ToClipboardRadioButton.Name = "ToClipboardRadioButton";
            this.ToClipboardRadioButton.Size = new System.Drawing.Size(85, 16);
            this.ToClipboardRadioButton.TabIndex = 1;
            this.ToClipboardRadioButton.TabStop = true;
            this.ToClipboardRadioButton.Text = "to Clipboard";
            this.ToClipboardRadioButton.UseVisualStyleBackColor = true;
            this.ToClipboardRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToHistoryRadioButton
            // 
            this.ToHistoryRadioButton.AutoSize = true;
            this.ToHistoryRadioButton.Location = new System.Drawing.Point(12, 56);
            this.ToHistoryRadioButton.Name = "ToHistoryRadioButton";
            this.ToHistoryRadioButton.Size = new System.Drawing.Size(74, 16);
            this.ToHistoryRadioButton.TabIndex = 2;
            this.ToHistoryRadioButton.TabStop = true;
            this.ToHistoryRadioButton.Text = "to History";
            this.ToHistoryRadioButton.UseVisualStyleBackColor = true;
            this.ToHistoryRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToPngRadioButton
            // 
            this.ToPngRadioButton.AutoSize = true;
            this.ToPngRadioButton.Location = new System.Drawing.Point(140, 12);
            this.ToPngRadioButton.Name = "ToPngRadioButton";
            this.ToPngRadioButton.Size = new System.Drawing.Size(79, 16);
            this.ToPngRadioButton.TabIndex = 3;
            this.ToPngRadioButton.TabStop = true;
            this.ToPngRadioButton.Text = "to Png File";
            this.ToPngRadioButton.UseVisualStyleBackColor = true;
            this.ToPngRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToJpegRadioButton
            // 
            this.ToJpegRadioButton.AutoSize = true;
            this.ToJpegRadioButton.Location = new System.Drawing.Point(140, 56);
            this.ToJpegRadioButton.Name = "ToJpegRadioButton";
            this.ToJpegRadioButton.Size = new System.Drawing.Size(85, 16);
            this.ToJpegRadioButton.TabIndex = 5;
            this.ToJpegRadioButton.TabStop = true;
            this.ToJpegRadioButton.Text = "to Jpeg File";
            this.ToJpegRadioButton.UseVisualStyleBackColor = true;
            this.ToJpegRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToBitmapRadioButton
            // 
            this.ToBitmapRadioButton.AutoSize = true;
            this.ToBitmapRadioButton.Location = new System.Drawing.Point(268, 12);
            this.ToBitmapRadioButton.Name = "ToBitmapRadioButton";
            this.ToBitmapRadioButton.Size = new System.Drawing.Size(96, 16);
            this.ToBitmapRadioButton.TabIndex = 6;
            this.ToBitmapRadioButton.TabStop = true;
            this.ToBitmapRadioButton.Text = "to Bitmap File";
            this.ToBitmapRadioButton.UseVisualStyleBackColor = true;
            this.ToBitmapRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // ToMagjectorRadioButton
            // 
            this.ToMagjectorRadioButton.AutoSize = true;
            this.ToMagjectorRadioButton.Location = new System.Drawing.Point(268, 34);
            this.ToMagjectorRadioButton.Name = "ToMagjectorRadioButton";
            this.ToMagjectorRadioButton.Size = new System.Drawing.Size(110, 16);
            this.ToMagjectorRadioButton.TabIndex = 7;
            this.ToMagjectorRadioButton.TabStop = true;
            this.ToMagjectorRadioButton.Text = "to Magjector File";
            this.ToMagjectorRadioButton.UseVisualStyleBackColor = true;
            this.ToMagjectorRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(157, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "File Name (without extention)";
            // 
            // FileNameTextBox
            // 
            this.FileNameTextBox.Location = new System.Drawing.Point(14, 109);
            this.FileNameTextBox.Name = "FileNameTextBox";
            this.FileNameTextBox.Size = new System.Drawing.Size(344, 19);
            this.FileNameTextBox.TabIndex = 9;
            // 
            // NumberingCheckBox
            // 
            this.NumberingCheckBox.AutoSize = true;
            this.NumberingCheckBox.Location = new System.Drawing.Point(14, 135);
            this.NumberingCheckBox.Name = "NumberingCheckBox";
            this.NumberingCheckBox.Size = new System.Drawing.Size(78, 16);
            this.NumberingCheckBox.TabIndex = 11;
            this.NumberingCheckBox.Text = "Numbering";
            this.NumberingCheckBox.UseVisualStyleBackColor = true;
            this.NumberingCheckBox.CheckStateChanged += new System.EventHandler(this.NumberingCheckBox_CheckStateChanged);
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(221, 165);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(80, 33);
            this.DoneButton.TabIndex = 14;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(307, 165);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(80, 33);
            this.CloseButton.TabIndex = 15;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // NumberingUpDown
            // 
            this.NumberingUpDown.Location = new System.Drawing.Point(98, 134);
            this.NumberingUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.NumberingUpDown.Name = "NumberingUpDown";
            this.NumberingUpDown.Size = new System.Drawing.Size(61, 19);
            this.NumberingUpDown.TabIndex = 12;
            // 
            // FileBrowseButton
            // 
            this.FileBrowseButton.Location = new System.Drawing.Point(362, 108);
            this.FileBrowseButton.Name = "FileBrowseButton";
            this.FileBrowseButton.Size = new System.Drawing.Size(25, 21);
            this.FileBrowseButton.TabIndex = 10;
            this.FileBrowseButton.Text = "...";
            this.FileBrowseButton.UseVisualStyleBackColor = true;
            this.FileBrowseButton.Click += new System.EventHandler(this.FileBrowseButton_Click);
            // 
            // ShowViewerCheckbox
            // 
            this.ShowViewerCheckbox.AutoSize = true;
            this.ShowViewerCheckbox.Location = new System.Drawing.Point(14, 174);
            this.ShowViewerCheckbox.Name = "ShowViewerCheckbox";
            this.ShowViewerCheckbox.Size = new System.Drawing.Size(132, 16);
            this.ShowViewerCheckbox.TabIndex = 13;
            this.ShowViewerCheckbox.Text = "Show Viewer Window";
            this.ShowViewerCheckbox.UseVisualStyleBackColor = true;
            // 
            // ToGifRadioButton
            // 
            this.ToGifRadioButton.AutoSize = true;
            this.ToGifRadioButton.Location = new System.Drawing.Point(140, 34);
            this.ToGifRadioButton.Name = "ToGifRadioButton";
            this.ToGifRadioButton.Size = new System.Drawing.Size(75, 16);
            this.ToGifRadioButton.TabIndex = 4;
            this.ToGifRadioButton.TabStop = true;
            this.ToGifRadioButton.Text = "to Gif File";
            this.ToGifRadioButton.UseVisualStyleBackColor = true;
            this.ToGifRadioButton.CheckedChanged += new System.EventHandler(this.AnyRadioButton_CheckedChanged);
            // 
            // AutoSaveDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(396, 209);
            this.Controls.Add(this.ToGifRadioButton);
            this.Controls.Add(this.ShowViewerCheckbox);
            this.Controls.Add(this.FileBrowseButton);
            this.Controls.Add(this.NumberingUpDown);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.NumberingCheckBox);
            this.Controls.Add(this.FileNameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ToMagjectorRadioButton);
            this.Controls.Add(this.ToBitmapRadioButton);
            this.Controls.Add(this.ToJpegRadioButton);
            this.Controls.Add(this.ToPngRadioButton);
            this.Controls.Add(this.ToHistoryRadioButton);
            this.Controls.Add(this.ToClipboardRadioButton);
            this.Controls.Add(this.OffRadioButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoSaveDialog";
            this.Text = "Auto Save - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.AutoSaveDialog_Load);
            this.Shown += new System.EventHandler(this.AutoSaveDialog_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.NumberingUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton OffRadioButton;
        private System.Windows.Forms.RadioButton ToClipboardRadioButton;
        private System.Windows.Forms.RadioButton ToHistoryRadioButton;
        private System.Windows.Forms.RadioButton ToPngRadioButton;
        private System.Windows.Forms.RadioButton ToJpegRadioButton;
        private System.Windows.Forms.RadioButton ToBitmapRadioButton;
        private System.Windows.Forms.RadioButton ToMagjectorRadioButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox FileNameTextBox;
        private System.Windows.Forms.CheckBox NumberingCheckBox;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
        private System.Windows.Forms.NumericUpDown NumberingUpDown;
        private System.Windows.Forms.Button FileBrowseButton;
        private System.Windows.Forms.CheckBox ShowViewerCheckbox;
        private System.Windows.Forms.RadioButton ToGifRadioButton;
    }
}
