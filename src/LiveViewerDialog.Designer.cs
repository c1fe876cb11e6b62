namespace Magjector {
    partial class LiveViewerDialog {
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
            this.components = new System.ComponentModel.Container();
            this.LiveTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // LiveTimer
            // 
            this.LiveTimer.Interval = 50;
            this.LiveTimer.Tick += new System.EventHandler(this.LiveTimer_Tick);
            // 
            // LiveViewerDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.Name = "LiveViewerDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Live - Magjector";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LiveViewerDialog_FormClosed);
            this.Load += new System.EventHandler(this.LiveViewerDialog_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LiveViewerDialog_Paint);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.LiveViewerDialog_KeyUp);
            this.ResumeLayout(false);

        } 
        #endregion

        private System.Windows.Forms.Timer LiveTimer;
    }
}
