namespace Magjector {
    partial class BackTextDialog {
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
            this.FontLabel = new System.Windows.Forms.Label();
            this.FontButton = new System.Windows.Forms.Button();
            this.BoldCheckBox = new System.Windows.Forms.CheckBox();
            this.RowMarginLabel = new System.Windows.Forms.Label();
            this.RowMarginUpDown = new System.Windows.Forms.NumericUpDown();
            this.TabWidthLabel = new System.Windows.Forms.Label();
            this.TabWidthUpDown = new System.Windows.Forms.NumericUpDown();
            this.TextColorLabel = new System.Windows.Forms.Label();
            this.TextColorButton = new System.Windows.Forms.Button();
            this.BackColorLabel = new System.Windows.Forms.Label();
            this.BackColorButton = new System.Windows.Forms.Button();
            this.LineNoCheckBox = new System.Windows.Forms.CheckBox();
            this.CommentOutLabel = new System.Windows.Forms.Label();
            this.CommentOutTextBox = new System.Windows.Forms.TextBox();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.RowMarginUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabWidthUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // FontLabel
            // 
            this.FontLabel.AutoSize = true;
            this.FontLabel.Location = new System.Drawing.Point(12, 18);
            this.FontLabel.Name = "FontLabel";
            this.FontLabel.Size = new System.Drawing.Size(27, 12);
            this.FontLabel.TabIndex = 0;
            this.FontLabel.Text = "Font";
            // 
            // FontButton
            // 
            this.FontButton.Location = new System.Drawing.Point(120, 12);
            this.FontButton.Name = "FontButton";
            this.FontButton.Size = new System.Drawing.Size(150, 24);
            this.FontButton.TabIndex = 1;
            this.FontButton.UseVisualStyleBackColor = true;
            this.FontButton.Click += new System.EventHandler(this.FontButton_Click);
            // 
            // BoldCheckBox
            // 
            this.BoldCheckBox.AutoSize = true;
            this.BoldCheckBox.Location = new System.Drawing.Point(120, 44);
            this.BoldCheckBox.Name = "BoldCheckBox";
            this.BoldCheckBox.Size = new System.Drawing.Size(46, 16);
            this.BoldCheckBox.TabIndex = 2;
            this.BoldCheckBox.Text = "Bold";
            this.BoldCheckBox.UseVisualStyleBackColor = true;
            // 
            // RowMarginLabel
            // 
            this.RowMarginLabel.AutoSize = true;
            this.RowMarginLabel.Location = new System.Drawing.Point(12, 70);
            this.RowMarginLabel.Name = "RowMarginLabel";
            this.RowMarginLabel.Size = new System.Drawing.Size(85, 12);
            this.RowMarginLabel.TabIndex = 3;
            this.RowMarginLabel.Text = "Row margin (%)";
            // 
            // RowMarginUpDown
            // 
            this.RowMarginUpDown.Location = new System.Drawing.Point(120, 68);
            this.RowMarginUpDown.Maximum = new decimal(new int[] { 200, 0, 0, 0 });
            this.RowMarginUpDown.Name = "RowMarginUpDown";
            this.RowMarginUpDown.Size = new System.Drawing.Size(50, 19);
            this.RowMarginUpDown.TabIndex = 4;
            // 
            // TabWidthLabel
            // 
            this.TabWidthLabel.AutoSize = true;
            this.TabWidthLabel.Location = new System.Drawing.Point(12, 96);
            this.TabWidthLabel.Name = "TabWidthLabel";
            this.TabWidthLabel.Size = new System.Drawing.Size(55, 12);
            this.TabWidthLabel.TabIndex = 5;
            this.TabWidthLabel.Text = "Tab width";
            // 
            // TabWidthUpDown
            // 
            this.TabWidthUpDown.Location = new System.Drawing.Point(120, 94);
            this.TabWidthUpDown.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
            this.TabWidthUpDown.Name = "TabWidthUpDown";
            this.TabWidthUpDown.Size = new System.Drawing.Size(50, 19);
            this.TabWidthUpDown.TabIndex = 6;
            // 
            // TextColorLabel
            // 
            this.TextColorLabel.AutoSize = true;
            this.TextColorLabel.Location = new System.Drawing.Point(12, 128);
            this.TextColorLabel.Name = "TextColorLabel";
            this.TextColorLabel.Size = new System.Drawing.Size(59, 12);
            this.TextColorLabel.TabIndex = 7;
            this.TextColorLabel.Text = "Text color";
            // 
            // TextColorButton
            // 
            this.TextColorButton.Location = new System.Drawing.Point(120, 122);
            this.TextColorButton.Name = "TextColorButton";
            this.TextColorButton.Size = new System.Drawing.Size(40, 24);
            this.TextColorButton.TabIndex = 8;
            this.TextColorButton.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // BackColorLabel
            // 
            this.BackColorLabel.AutoSize = true;
            this.BackColorLabel.Location = new System.Drawing.Point(12, 158);
            this.BackColorLabel.Name = "BackColorLabel";
            this.BackColorLabel.Size = new System.Drawing.Size(59, 12);
            this.BackColorLabel.TabIndex = 9;
            this.BackColorLabel.Text = "Back color";
            // 
            // BackColorButton
            // 
            this.BackColorButton.Location = new System.Drawing.Point(120, 152);
            this.BackColorButton.Name = "BackColorButton";
            this.BackColorButton.Size = new System.Drawing.Size(40, 24);
            this.BackColorButton.TabIndex = 10;
            this.BackColorButton.Click += new System.EventHandler(this.ColorButton_Click);
            // 
            // LineNoCheckBox
            // 
            this.LineNoCheckBox.AutoSize = true;
            this.LineNoCheckBox.Location = new System.Drawing.Point(12, 186);
            this.LineNoCheckBox.Name = "LineNoCheckBox";
            this.LineNoCheckBox.Size = new System.Drawing.Size(89, 16);
            this.LineNoCheckBox.TabIndex = 11;
            this.LineNoCheckBox.Text = "Line numbers";
            this.LineNoCheckBox.UseVisualStyleBackColor = true;
            // 
            // CommentOutLabel
            // 
            this.CommentOutLabel.AutoSize = true;
            this.CommentOutLabel.Location = new System.Drawing.Point(12, 214);
            this.CommentOutLabel.Name = "CommentOutLabel";
            this.CommentOutLabel.Size = new System.Drawing.Size(95, 12);
            this.CommentOutLabel.TabIndex = 12;
            this.CommentOutLabel.Text = "Comment prefixes";
            // 
            // CommentOutTextBox
            // 
            this.CommentOutTextBox.Location = new System.Drawing.Point(120, 210);
            this.CommentOutTextBox.Name = "CommentOutTextBox";
            this.CommentOutTextBox.Size = new System.Drawing.Size(150, 19);
            this.CommentOutTextBox.TabIndex = 13;
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(152, 246);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(56, 28);
            this.DoneButton.TabIndex = 14;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(214, 246);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(56, 28);
            this.CloseButton.TabIndex = 15;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // BackTextDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(282, 286);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.CommentOutTextBox);
            this.Controls.Add(this.CommentOutLabel);
            this.Controls.Add(this.LineNoCheckBox);
            this.Controls.Add(this.BackColorButton);
            this.Controls.Add(this.BackColorLabel);
            this.Controls.Add(this.TextColorButton);
            this.Controls.Add(this.TextColorLabel);
            this.Controls.Add(this.TabWidthUpDown);
            this.Controls.Add(this.TabWidthLabel);
            this.Controls.Add(this.RowMarginUpDown);
            this.Controls.Add(this.RowMarginLabel);
            this.Controls.Add(this.BoldCheckBox);
            this.Controls.Add(this.FontButton);
            this.Controls.Add(this.FontLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BackTextDialog";
            this.Text = "Text Setting - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BackTextDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.RowMarginUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TabWidthUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label FontLabel;
        private System.Windows.Forms.Button FontButton;
        private System.Windows.Forms.CheckBox BoldCheckBox;
        private System.Windows.Forms.Label RowMarginLabel;
        private System.Windows.Forms.NumericUpDown RowMarginUpDown;
        private System.Windows.Forms.Label TabWidthLabel;
        private System.Windows.Forms.NumericUpDown TabWidthUpDown;
        private System.Windows.Forms.Label TextColorLabel;
        private System.Windows.Forms.Button TextColorButton;
        private System.Windows.Forms.Label BackColorLabel;
        private System.Windows.Forms.Button BackColorButton;
        private System.Windows.Forms.CheckBox LineNoCheckBox;
        private System.Windows.Forms.Label CommentOutLabel;
        private System.Windows.Forms.TextBox CommentOutTextBox;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
