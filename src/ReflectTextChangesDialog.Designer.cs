namespace Magjector {
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    partial class ReflectTextChangesDialog {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent( ) {
            this.MessageLabel = new System.Windows.Forms.Label();
            this.MarkChangedLinesCheckBox = new System.Windows.Forms.CheckBox();
            this.RemarkWordsCheckBox = new System.Windows.Forms.CheckBox();
            this.DoneButton = new System.Windows.Forms.Button();
            this.CloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MessageLabel
            // 
            this.MessageLabel.Location = new System.Drawing.Point(12, 12);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(300, 40);
            this.MessageLabel.TabIndex = 0;
            this.MessageLabel.Text = "The source text file has been changed.\r\nReflect the changes on this board?\r\nItems on changed lines are removed.";
            // 
            // MarkChangedLinesCheckBox
            // 
            this.MarkChangedLinesCheckBox.AutoSize = true;
            this.MarkChangedLinesCheckBox.Checked = true;
            this.MarkChangedLinesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MarkChangedLinesCheckBox.Location = new System.Drawing.Point(14, 60);
            this.MarkChangedLinesCheckBox.Name = "MarkChangedLinesCheckBox";
            this.MarkChangedLinesCheckBox.Size = new System.Drawing.Size(124, 16);
            this.MarkChangedLinesCheckBox.TabIndex = 0;
            this.MarkChangedLinesCheckBox.Text = "Mark changed lines";
            this.MarkChangedLinesCheckBox.UseVisualStyleBackColor = true;
            // 
            // RemarkWordsCheckBox
            // 
            this.RemarkWordsCheckBox.AutoSize = true;
            this.RemarkWordsCheckBox.Checked = true;
            this.RemarkWordsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RemarkWordsCheckBox.Location = new System.Drawing.Point(14, 82);
            this.RemarkWordsCheckBox.Name = "RemarkWordsCheckBox";
            this.RemarkWordsCheckBox.Size = new System.Drawing.Size(202, 16);
            this.RemarkWordsCheckBox.TabIndex = 1;
            this.RemarkWordsCheckBox.Text = "Mark searched words in new lines";
            this.RemarkWordsCheckBox.UseVisualStyleBackColor = true;
            // 
            // DoneButton
            // 
            this.DoneButton.Location = new System.Drawing.Point(158, 110);
            this.DoneButton.Name = "DoneButton";
            this.DoneButton.Size = new System.Drawing.Size(74, 31);
            this.DoneButton.TabIndex = 2;
            this.DoneButton.Text = "Reflect";
            this.DoneButton.UseVisualStyleBackColor = true;
            this.DoneButton.Click += new System.EventHandler(this.DoneButton_Click);
            // 
            // CloseButton
            // 
            this.CloseButton.Location = new System.Drawing.Point(238, 110);
            this.CloseButton.Name = "CloseButton";
            this.CloseButton.Size = new System.Drawing.Size(74, 31);
            this.CloseButton.TabIndex = 3;
            this.CloseButton.Text = "Keep";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
            // 
            // ReflectTextChangesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 153);
            this.Controls.Add(this.CloseButton);
            this.Controls.Add(this.DoneButton);
            this.Controls.Add(this.RemarkWordsCheckBox);
            this.Controls.Add(this.MarkChangedLinesCheckBox);
            this.Controls.Add(this.MessageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReflectTextChangesDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Reflect Text Changes - Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ReflectTextChangesDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
        #endregion
        private Label MessageLabel;
        private CheckBox MarkChangedLinesCheckBox;
        private CheckBox RemarkWordsCheckBox;
        private Button DoneButton;
        private Button CloseButton;
    }
}
