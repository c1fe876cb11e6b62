namespace Magjector {
    partial class TimerSettingDialog {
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
            this.CountDownCheckBox = new System.Windows.Forms.CheckBox();
            this.SecondLabel = new System.Windows.Forms.Label();
            this.SecondUpDown = new System.Windows.Forms.NumericUpDown();
            this.ColorLabel = new System.Windows.Forms.Label();
            this.ColorComboBox = new System.Windows.Forms.ComboBox();
            this.DensityLabel = new System.Windows.Forms.Label();
            this.DensityComboBox = new System.Windows.Forms.ComboBox();
            this.SizeLabel = new System.Windows.Forms.Label();
            this.SizeUpDown = new System.Windows.Forms.NumericUpDown();
            this.PositionLabel = new System.Windows.Forms.Label();
            this.PositionXComboBox = new System.Windows.Forms.ComboBox();
            this.PositionYComboBox = new System.Windows.Forms.ComboBox();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SecondUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // CountDownCheckBox
            // 
            this.CountDownCheckBox.AutoSize = true;
            this.CountDownCheckBox.Location = new System.Drawing.Point(12, 12);
            this.CountDownCheckBox.Name = "CountDownCheckBox";
            this.CountDownCheckBox.Size = new System.Drawing.Size(83, 16);
            this.CountDownCheckBox.TabIndex = 0;
            this.CountDownCheckBox.Text = "Count Down";
            this.CountDownCheckBox.UseVisualStyleBackColor = true;
            // 
            // SecondLabel
            // 
            this.SecondLabel.AutoSize = true;
            this.SecondLabel.Location = new System.Drawing.Point(12, 40);
            this.SecondLabel.Name = "SecondLabel";
            this.SecondLabel.Size = new System.Drawing.Size(47, 12);
            this.SecondLabel.TabIndex = 1;
            this.SecondLabel.Text = "Seconds";
            // 
            // SecondUpDown
            // 
            this.SecondUpDown.Location = new System.Drawing.Point(80, 38);
            this.SecondUpDown.Maximum = new decimal(new int[] {
            5999,
            0,
            0,
            0});
            this.SecondUpDown.Name = "SecondUpDown";
            this.SecondUpDown.Size = new System.Drawing.Size(70, 19);
            this.SecondUpDown.TabIndex = 2;
            // 
            // ColorLabel
            // 
            this.ColorLabel.AutoSize = true;
            this.ColorLabel.Location = new System.Drawing.Point(12, 67);
            this.ColorLabel.Name = "ColorLabel";
            this.ColorLabel.Size = new System.Drawing.Size(32, 12);
            this.ColorLabel.TabIndex = 3;
            this.ColorLabel.Text = "Color";
            // 
            // ColorComboBox
            // 
            this.ColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ColorComboBox.Location = new System.Drawing.Point(80, 64);
            this.ColorComboBox.Name = "ColorComboBox";
            this.ColorComboBox.Size = new System.Drawing.Size(100, 20);
            this.ColorComboBox.TabIndex = 4;
            // 
            // DensityLabel
            // 
            this.DensityLabel.AutoSize = true;
            this.DensityLabel.Location = new System.Drawing.Point(12, 94);
            this.DensityLabel.Name = "DensityLabel";
            this.DensityLabel.Size = new System.Drawing.Size(43, 12);
            this.DensityLabel.TabIndex = 5;
            this.DensityLabel.Text = "Density";
            // 
            // DensityComboBox
            // 
            this.DensityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DensityComboBox.Location = new System.Drawing.Point(80, 91);
            this.DensityComboBox.Name = "DensityComboBox";
            this.DensityComboBox.Size = new System.Drawing.Size(100, 20);
            this.DensityComboBox.TabIndex = 6;
            // 
            // SizeLabel
            // 
            this.SizeLabel.AutoSize = true;
            this.SizeLabel.Location = new System.Drawing.Point(12, 120);
            this.SizeLabel.Name = "SizeLabel";
            this.SizeLabel.Size = new System.Drawing.Size(26, 12);
            this.SizeLabel.TabIndex = 7;
            this.SizeLabel.Text = "Size";
            // 
            // SizeUpDown
            // 
            this.SizeUpDown.Location = new System.Drawing.Point(80, 118);
            this.SizeUpDown.Maximum = new decimal(new int[] {
            400,
            0,
            0,
            0});
            this.SizeUpDown.Minimum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.SizeUpDown.Name = "SizeUpDown";
            this.SizeUpDown.Size = new System.Drawing.Size(70, 19);
            this.SizeUpDown.TabIndex = 8;
            this.SizeUpDown.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // PositionLabel
            // 
            this.PositionLabel.AutoSize = true;
            this.PositionLabel.Location = new System.Drawing.Point(12, 147);
            this.PositionLabel.Name = "PositionLabel";
            this.PositionLabel.Size = new System.Drawing.Size(46, 12);
            this.PositionLabel.TabIndex = 9;
            this.PositionLabel.Text = "Position";
            // 
            // PositionXComboBox
            // 
            this.PositionXComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PositionXComboBox.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.PositionXComboBox.Location = new System.Drawing.Point(80, 144);
            this.PositionXComboBox.Name = "PositionXComboBox";
            this.PositionXComboBox.Size = new System.Drawing.Size(70, 20);
            this.PositionXComboBox.TabIndex = 10;
            // 
            // PositionYComboBox
            // 
            this.PositionYComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.PositionYComboBox.Items.AddRange(new object[] {
            "Top",
            "Bottom"});
            this.PositionYComboBox.Location = new System.Drawing.Point(156, 144);
            this.PositionYComboBox.Name = "PositionYComboBox";
            this.PositionYComboBox.Size = new System.Drawing.Size(70, 20);
            this.PositionYComboBox.TabIndex = 11;
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(60, 178);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(80, 33);
            this.DoneButton.TabIndex = 12;
            this.DoneButton.Text = "Done";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(146, 178);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(80, 33);
            this.CloseButton.TabIndex = 13;
            this.CloseButton.Text = "Cancel";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // TimerSettingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(238, 223);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.PositionYComboBox);
            this.Controls.Add(this.PositionXComboBox);
            this.Controls.Add(this.PositionLabel);
            this.Controls.Add(this.SizeUpDown);
            this.Controls.Add(this.SizeLabel);
            this.Controls.Add(this.DensityComboBox);
            this.Controls.Add(this.DensityLabel);
            this.Controls.Add(this.ColorComboBox);
            this.Controls.Add(this.ColorLabel);
            this.Controls.Add(this.SecondUpDown);
            this.Controls.Add(this.SecondLabel);
            this.Controls.Add(this.CountDownCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimerSettingDialog";
            this.Text = "Timer Setting - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.TimerSettingDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.SecondUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SizeUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox CountDownCheckBox;
        private System.Windows.Forms.Label SecondLabel;
        private System.Windows.Forms.NumericUpDown SecondUpDown;
        private System.Windows.Forms.Label ColorLabel;
        private System.Windows.Forms.ComboBox ColorComboBox;
        private System.Windows.Forms.Label DensityLabel;
        private System.Windows.Forms.ComboBox DensityComboBox;
        private System.Windows.Forms.Label SizeLabel;
        private System.Windows.Forms.NumericUpDown SizeUpDown;
        private System.Windows.Forms.Label PositionLabel;
        private System.Windows.Forms.ComboBox PositionXComboBox;
        private System.Windows.Forms.ComboBox PositionYComboBox;
        private System.Windows.Forms.Button DoneButton;
        private System.Windows.Forms.Button CloseButton;
    }
}
