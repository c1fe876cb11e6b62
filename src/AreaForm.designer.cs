namespace Magjector
{
    partial class AreaForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を、破棄しない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AreaForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AreaForm";
            this.Opacity = 0.5D;
            this.Text = "AreaForm";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Blue;
            this.Load += new System.EventHandler(this.AreaForm_Load);
            this.Shown += new System.EventHandler(this.AreaForm_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.AreaForm_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AreaForm_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.AreaForm_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.AreaForm_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
