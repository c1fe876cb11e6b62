namespace Magjector {
    using System;
    using System.Windows.Forms;
    using System.Drawing;

    public partial class LiveViewerDialog : Form {

        // フィールド
        private Screen TargetScreen;        // 拡大するスクリーン
        private Screen ViewerScreen;        // ビューアを表示するスクリーン
        private int ZoomPower;              // 拡大率（％）
        private Bitmap CaptureBitmap;       // 取り込んだ画面の一部
        private Rectangle CaptureRect;      // 取り込んだ範囲（デスクトップ座標）
        private Point CursorPosition;       // 取り込んだ時のマウスポインタの位置
        private Bitmap CursorImage;         // マウスポインタの画像
        /// <summary>ダイアログを初期化します</summary>
        /// <param name="targetScreen">拡大するスクリーン</param>
        /// <param name="zoomPower">拡大率（％）</param>
        public LiveViewerDialog( Screen targetScreen, int zoomPower ) {
            this.InitializeComponent( );
            this.TargetScreen = targetScreen;
            this.ViewerScreen = Tool.GetViewerScreen( targetScreen );
            this.ZoomPower = zoomPower;
            this.CursorImage = Properties.Resources.LiveCursor;
            this.Text = "Live " + zoomPower.ToString( ) + "% - Magjector";
        }

        /// <summary>
        /// ダイアログの表示直前に行う処理
        /// </summary>
        private void LiveViewerDialog_Load( object sender, EventArgs e ) {
            // 窓の位置を計算
            // The window fills the viewer screen; on the target screen itself it takes half of
            // it, and LiveTimer_Tick keeps it on the half away from the pointer.
            Rectangle bounds = this.ViewerScreen.Bounds;
            if ( this.ViewerScreen.Equals( this.TargetScreen ) ) bounds.Width /= 2;
            this.Bounds = bounds;
            // 取り込み用の画像を用意
            // The client size at 100/ZoomPower, at most the target screen.
            int width = Math.Min( this.ClientSize.Width * 100 / this.ZoomPower, this.TargetScreen.Bounds.Width );
            int height = Math.Min( this.ClientSize.Height * 100 / this.ZoomPower, this.TargetScreen.Bounds.Height );
            this.CaptureBitmap = new Bitmap( width, height );
            // 再描画方法を定義
            this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            this.SetStyle( ControlStyles.UserPaint, true );
            this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
            // 取り込みを開始
            this.LiveTimer_Tick( this, EventArgs.Empty );
            this.LiveTimer.Start( );
        }
        /// <summary>マウスポインタの周りの画面を取り込んで再描画する</summary>
        private void LiveTimer_Tick( object sender, EventArgs e ) {
            this.CursorPosition = Cursor.Position;
            // 取り込める範囲
            Rectangle limit = this.TargetScreen.Bounds;
            if ( this.ViewerScreen.Equals( this.TargetScreen ) ) {
                // The window moves to the half away from the pointer and the capture stays in the
                // other half, so the window never captures itself.
                int half = limit.Width / 2;
                bool pointerOnLeft = this.CursorPosition.X < limit.Left + half;
                this.Left = pointerOnLeft ? limit.Right - half : limit.Left;
                limit = new Rectangle( pointerOnLeft ? limit.Left : limit.Left + half, limit.Top, limit.Width - half, limit.Height );
            }
            // Centred on the pointer and pushed inside the limit.
            Size size = this.CaptureBitmap.Size;
            int left = Math.Max( limit.Left, Math.Min( this.CursorPosition.X - size.Width / 2, limit.Right - size.Width ) );
            int top = Math.Max( limit.Top, Math.Min( this.CursorPosition.Y - size.Height / 2, limit.Bottom - size.Height ) );
            this.CaptureRect = new Rectangle( left, top, size.Width, size.Height );
            // Tool takes the rectangle relative to the target screen.
            Rectangle rect = this.CaptureRect;
            rect.Offset( -this.TargetScreen.Bounds.X, -this.TargetScreen.Bounds.Y );
            Tool.GetScreenImagePartially( this.TargetScreen, rect, this.CaptureBitmap );
            this.Invalidate( );
        }
        /// <summary>Escキーで閉じる</summary>
        private void LiveViewerDialog_KeyUp( object sender, KeyEventArgs e ) {
            if ( e.KeyCode == Keys.Escape ) this.Close( );
        }
        /// <summary>窓を再描画するときの挙動</summary>
        private void LiveViewerDialog_Paint( object sender, PaintEventArgs e ) {
            // 取り込んだ画像を拡大して表示
            var destarea = new Rectangle( 0, 0, this.CaptureRect.Width * this.ZoomPower / 100, this.CaptureRect.Height * this.ZoomPower / 100 );
            var srcarea = new Rectangle( 0, 0, this.CaptureRect.Width, this.CaptureRect.Height );
            e.Graphics.DrawImage( this.CaptureBitmap, destarea, srcarea, GraphicsUnit.Pixel );
            // The capture leaves out the pointer, so its image is drawn where it was, magnified alike.
            var cursorarea = new Rectangle( ( this.CursorPosition.X - this.CaptureRect.X ) * this.ZoomPower / 100,
                           ( this.CursorPosition.Y - this.CaptureRect.Y ) * this.ZoomPower / 100,
                           this.CursorImage.Width * this.ZoomPower / 100, this.CursorImage.Height * this.ZoomPower / 100 );
            e.Graphics.DrawImage( this.CursorImage, cursorarea );
        }
        /// <summary>ダイアログを閉じた後の処理</summary>
        private void LiveViewerDialog_FormClosed( object sender, FormClosedEventArgs e ) {
            this.LiveTimer.Stop( );
            this.CaptureBitmap.Dispose( );
            this.CursorImage.Dispose( );
        }
    }
}
