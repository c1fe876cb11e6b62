namespace Magjector {
    partial class ImageViewerDialog {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageViewerDialog));
            this.SuspendLayout();
            // 
            // ImageViewerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "ImageViewerDialog";
            this.Text = "Magjector";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ImageViewerDialog_Load);
            this.Shown += new System.EventHandler(this.ImageViewerDialog_Shown);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ImageViewerDialog_Scroll);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ImageViewerDialog_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ImageViewerDialog_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageViewerDialog_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImageViewerDialog_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageViewerDialog_MouseUp);
            this.Resize += new System.EventHandler(this.ImageViewerDialog_Resize);
            this.ResumeLayout(false);

        } 
        #endregion
    }
}
