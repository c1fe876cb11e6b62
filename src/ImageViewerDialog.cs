/*
 * Shows a bitmap in a scrollable window laid over the screen rectangle it was taken from, with
 * zoom and panning by keyboard and mouse. The constructor stores the bitmap, the source rectangle,
 * a centre point and a default zoom, and Load sizes the window to the rectangle plus a margin.
 * Shown then calls Zoom(x, y), which every zoom path goes through: it rebuilds both zoom ratios
 * from DefaultZoomPower and OffsetPower, resizes the scroll area, scrolls so the given point stays
 * centred, and retitles the window. Paint draws only the visible part of the bitmap by mapping the
 * scroll offset back through the ratios.
 */
namespace Magjector {
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.Drawing;

    public partial class ImageViewerDialog : Form {

        /// <summary>
        /// Extra pixels on each side of the source rectangle, e.g. a rectangle at (100,100) sized
        /// 200x150 gives a window at (80,80) sized 240x190 before clamping to the screen.
        /// </summary>
        private const int WINDOW_MARGIN = 20;          // ウインドウ端から画像までの余白領域
        /// <summary>
        /// Each zoom step multiplies or divides OffsetPower by this, so two steps in gives 2.25.
        /// </summary>
        private const double ZOOM_OFFSET_RATE = 1.5;    // アップ、ダウン時の実行率
        /// <summary>
        /// Both limits are checked against the ratio one step would produce, which works because
        /// each zoom ratio is proportional to OffsetPower.
        /// </summary>
        private const double ZOOM_MAX = 10.0;           // 拡大率の最大値
        private const double ZOOM_MIN = 0.1f;           // 拡大率の最小値
        // フィールド
        private Bitmap SourceBitmap;        // 原画像の内部イメージオブジェクト
        private Rectangle SourceRect;       // 原画像の位置
        private Point CenterPosition;       // 原画像の中心位置
        /// <summary>
        /// Either a percentage or ImageZoomPowerOption.ORIGINAL_SIZE, which Zoom uses to choose how
        /// the ratios are computed.
        /// </summary>
        private int DefaultZoomPower;       // 初期拡大率
        /// <summary>
        /// Multiplier on top of the default zoom, starting at 1 and changed only by zoom steps.
        /// </summary>
        private double OffsetPower;         // 拡大率のオフセット
        /// <summary>
        /// Displayed pixels per bitmap pixel; Zoom and Paint divide by these ratios.
        /// </summary>
        private double ZoomPowerX;          // 横軸ズーム率
        private double ZoomPowerY;          // 縦軸ズーム率
        private Point MouseDownPosition;    // マウスボタンが押された時の位置
        /// <summary>
        /// Stored as positive offsets because AutoScrollPosition reads back negated.
        /// </summary>
        private Point MouseDownScrollPosition; // マウスボタンが押された時のスクロールバー位置
        /// <summary>
        /// None means no drag is in progress.
        /// </summary>
        private MouseButtons ClicedButton;  // マウスボタンの押され形跡
        /// <summary>
        /// ダイアログを初期化します
        /// </summary>
        public ImageViewerDialog( ) {
            this.InitializeComponent( );
        }
        /// <summary>ダイアログを初期化します</summary>
        public ImageViewerDialog( Bitmap sourceBitmap, Rectangle sourceRect, Point centerPosition, int zoomPower ) {
            this.InitializeComponent( );
            this.SourceBitmap = sourceBitmap;
            this.SourceRect = sourceRect;
            this.CenterPosition = centerPosition;
            this.DefaultZoomPower = zoomPower;
            this.OffsetPower = 1;
            this.ZoomPowerX = 0; // 誤って初期化前に実行すると0除算 エラーに陥るので明示的に
            this.ZoomPowerY = 0; // 初期化しています
        }

        /// <summary>
        /// ダイアログの表示直前に行う処理
        /// </summary>
        private void ImageViewerDialog_Load( object sender, EventArgs e ) {
            // 窓の位置を計算
            Rectangle screen = Tool.GetWholeScreenRect( );  // 画面の範囲
            int left = this.SourceRect.Left - ImageViewerDialog.WINDOW_MARGIN;     // ウインドウの左端位置
            int right = this.SourceRect.Right + ImageViewerDialog.WINDOW_MARGIN;   // ウインドウの右端位置
            int top = this.SourceRect.Top - ImageViewerDialog.WINDOW_MARGIN;       // ウインドウの上端位置
            int bottom = this.SourceRect.Bottom + ImageViewerDialog.WINDOW_MARGIN; // ウインドウの下端位置
            // Left and top are clamped to 0, and the width or height is measured from the clamped
            // edge to the margin edge or the screen edge, whichever is nearer.
            this.Left = left = left < 0 ? 0 : left;
            this.Width = ( right <= screen.Right ? right : screen.Right ) - left;
            this.Top = top = top < 0 ? 0 : top;
            this.Height = ( bottom <= screen.Bottom ? bottom : screen.Bottom ) - top;
            // ズーム率の初期化
            this.ZoomPowerX = 1.0 * this.SourceRect.Width / this.SourceBitmap.Width;
            this.ZoomPowerY = 1.0 * this.SourceRect.Height / this.SourceBitmap.Height;
            // 再描画方法を定義
            this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true );
            this.SetStyle( ControlStyles.UserPaint, true );
            this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
            // スクロール機能を実装
            this.AutoScroll = true;
        }
        /// <summary>ダイアログの表示後に行う処理</summary>
        private void ImageViewerDialog_Shown( object sender, EventArgs e ) {
            // ズーム率を適用し、窓の中心位置を元画像の中心位置にシフトさせる
            this.Zoom( CenterPosition.X, CenterPosition.Y );
        }
        /// <summary>ウインドウサイズを変更した時に行う処理</summary>
        private void ImageViewerDialog_Resize( object sender, EventArgs e ) {
            // Resize fires while InitializeComponent and Load set sizes, before the ratios exist;
            // Zoom divides by them, so it is skipped while either is zero.
            if( this.ZoomPowerX == 0 || this.ZoomPowerY == 0 ) return;
            this.Zoom( );
        }
        /// <summary>キーボード操作により、ズーム率を変更できるように</summary>
        private void ImageViewerDialog_KeyUp( object sender, KeyEventArgs e ) {
            switch ( e.KeyCode ) {
                case Keys.Up:
                    // Zoom in only if one more step stays below ZOOM_MAX, e.g. a ratio of 8 would
                    // become 12 and is ignored.
                    if ( this.ZoomPowerX * ZOOM_OFFSET_RATE < ImageViewerDialog.ZOOM_MAX &&
                        this.ZoomPowerY * ZOOM_OFFSET_RATE < ImageViewerDialog.ZOOM_MAX ) {
                        this.OffsetPower *= ImageViewerDialog.ZOOM_OFFSET_RATE;
                        this.Zoom( );
                    }
                    break;
                case Keys.Down:
                    // Zoom out only if one more step stays above ZOOM_MIN, e.g. 0.12 would become
                    // 0.08 and is ignored.
                    if( ImageViewerDialog.ZOOM_MIN < this.ZoomPowerX / ImageViewerDialog.ZOOM_OFFSET_RATE &&
                        ImageViewerDialog.ZOOM_MIN < this.ZoomPowerY / ImageViewerDialog.ZOOM_OFFSET_RATE ) {
                        this.OffsetPower /= ImageViewerDialog.ZOOM_OFFSET_RATE;
                        this.Zoom( );
                    }
                    break;
            }
        }

        /// <summary>マウスボタンが押された時のの挙動</summary>
        private void ImageViewerDialog_MouseDown( object sender, MouseEventArgs e ) {
            // ボタン押下時のマウス座標及びクリックされたボタンを記録
            this.ClicedButton = e.Button;
            // 画面上の位置を計算
            this.MouseDownPosition = this.PointToScreen(e.Location);
            // Negated because AutoScrollPosition reads back negative but is assigned positive
            // values.
            this.MouseDownScrollPosition = new Point(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y);
        }

        /// <summary>マウスを移動時の挙動</summary>
        private void ImageViewerDialog_MouseMove( object sender, MouseEventArgs e ) {
            // クリックされたボタンがクリック開始時のままでない場合
            if ( this.ClicedButton == MouseButtons.None || e.Button != this.ClicedButton ) return;
            // クリック位置の移動
            var point = this.PointToScreen( e.Location );
            // Scroll moves opposite to the pointer so the image follows it, e.g. dragging 30 px
            // right from scroll 100 gives 70.
            int scrhorz = this.MouseDownScrollPosition.X - ( point.X - this.MouseDownPosition.X );
            int scrvert = this.MouseDownScrollPosition.Y - ( point.Y - this.MouseDownPosition.Y );
            this.AutoScrollPosition = new Point( scrhorz, scrvert );
            this.Refresh( );
        }
        /// <summary>マウスボタンが離された時の挙動</summary>
        private void ImageViewerDialog_MouseUp( object sender, MouseEventArgs e ) {
            // The drag ends on any release; a release away from the press point counts as a drag,
            // so no zoom follows.
            this.ClicedButton = MouseButtons.None;
            if ( this.PointToScreen( e.Location ) != this.MouseDownPosition ) return;
            // 座標移動と再描画の処理
            Action action = () => {
                // Adds the scroll offset to the client point to get its position in the zoomed
                // image, which Zoom then centres.
                this.Zoom( ( -this.AutoScrollPosition.X ) + e.X, ( -this.AutoScrollPosition.Y ) + e.Y );
            };
            // 座標を更新
            if ( e.Button == MouseButtons.Left ) {
                // 左クリックの場合
                if ( this.ZoomPowerX * ZOOM_OFFSET_RATE < ImageViewerDialog.ZOOM_MAX && 
                    this.ZoomPowerY * ZOOM_OFFSET_RATE < ImageViewerDialog.ZOOM_MAX ) {
                    this.OffsetPower *= ImageViewerDialog.ZOOM_OFFSET_RATE;
                    action( );
                }
            } else if ( e.Button == MouseButtons.Right ) {
                // 右クリックの場合
                if ( ZOOM_MIN < this.ZoomPowerX / ImageViewerDialog.ZOOM_OFFSET_RATE && 
                    ZOOM_MIN < this.ZoomPowerY / ImageViewerDialog.ZOOM_OFFSET_RATE ) {
                    this.OffsetPower /= ImageViewerDialog.ZOOM_OFFSET_RATE;
                    action( );
                }
            }
        }

        /// <summary>スクロールされた時の挙動</summary>
        private void ImageViewerDialog_Scroll( object sender, ScrollEventArgs e ) {
            // Paint depends on the scroll offset, so the window is redrawn right away.
            this.Refresh( );
        }
        /// <summary>窓を再描画するときの挙動</summary>
        private void ImageViewerDialog_Paint( object sender, PaintEventArgs e ) {
            // Draws at the client origin the part of the zoomed image starting at the scroll
            // offset, e.g. a 400 px bitmap at ratio 2 with scroll 300 and client width 284 gives a
            // 284 px destination from source x 150, width 142.
            int scrhorz = -this.AutoScrollPosition.X;
            int distWidth = Math.Min( (int)(this.SourceBitmap.Width * this.ZoomPowerX) - scrhorz, this.ClientSize.Width );
            int scrvert = -this.AutoScrollPosition.Y;
            int distHeight = Math.Min( (int)(this.SourceBitmap.Height * this.ZoomPowerY) - scrvert, this.ClientSize.Height );
            // 座標を計算
            var destarea = new Rectangle( 0, 0, distWidth, distHeight );
            var srcarea = new Rectangle( (int)(scrhorz / this.ZoomPowerX), (int)(scrvert / this.ZoomPowerY),
                           (int)(distWidth / this.ZoomPowerX), (int)(distHeight / this.ZoomPowerY) );
            // 画像を表示
            e.Graphics.DrawImage( this.SourceBitmap, destarea, srcarea, GraphicsUnit.Pixel );
        }
        /// <summary>倍率を表示されている画像の中心で計算するオーバーロード</summary>
        private void Zoom( ) {
            // Uses the centre of the visible area in image coordinates, so a key zoom or resize
            // keeps that point centred.
            this.Zoom( -this.AutoScrollPosition.X + ClientSize.Width / 2, -this.AutoScrollPosition.Y + ClientSize.Height / 2 );
        }
        /// <summary>倍率を計算して拡大/縮小された画像を元図に表示する</summary>
        /// <param name="centerX">画面の中心X位置</param>
        /// <param name="centerY">画面の中心Y座標</param>
        private void Zoom( int centerX, int centerY ) {
            // 現在中心位置である座標を原画像の座標系で示して退避させておく
            double oldCenterX = centerX / this.ZoomPowerX;
            double oldCenterY = centerY / this.ZoomPowerY;
            // ウインドウのズーム率を設定
            var titleText = string.Empty; // ウインドウのタイトルに表示するテキスト
            // In original-size mode the ratio is just OffsetPower, and the title shows a
            // percentage once it differs from 1, e.g. 1.5 gives "Original Size(150%)".
            if ( this.DefaultZoomPower == ImageZoomPowerOption.ORIGINAL_SIZE ) {
                this.ZoomPowerX = this.OffsetPower;
                this.ZoomPowerY = this.OffsetPower;
                titleText = "Original Size";
                if ( this.OffsetPower != 1.0 ) titleText += "(" + ((int)( this.OffsetPower * 100 )).ToString( ) + "%)";
            } else {
                // Rectangle-to-bitmap ratio times the default percentage times the offset, e.g.
                // 200/400 × 200/100 × 1.5 = 1.5, titled "300%".
                this.ZoomPowerX = 1.0 * this.SourceRect.Width / this.SourceBitmap.Width * this.DefaultZoomPower / 100 * this.OffsetPower;
                this.ZoomPowerY = 1.0 * this.SourceRect.Height / this.SourceBitmap.Height * this.DefaultZoomPower / 100 * this.OffsetPower;
                titleText = ((int)(this.DefaultZoomPower * this.OffsetPower)).ToString() + "%";
            }
            // 拡大率を計算して表示領域（スクロールバー含む）のサイズ及びスクロールをバーの位置などを設定する
            int zoomWidth = (int)(this.SourceBitmap.Width * this.ZoomPowerX);
            int zoomHeight = (int)(this.SourceBitmap.Height * this.ZoomPowerY);
            // The scroll area is never smaller than the client area, so a small image leaves no
            // scrollbars.
            int clientWidth = Math.Max( zoomWidth, ClientSize.Width );  // 窓の横幅
            int clientHeight = Math.Max( zoomHeight, ClientSize.Height ); // 窓の縦幅
            this.AutoScrollMinSize = new Size( clientWidth, clientHeight );
            // Scrolls so the saved point lands mid-window, clamped to between 0 and the zoomed
            // size minus the client size, e.g. 150 × 1.5 − 142 = 83.
            int scrhorz = (int)(oldCenterX * this.ZoomPowerX) - ClientSize.Width / 2; // 横軸スクロールバーの位置
            if( scrhorz < 0 ) {
                scrhorz = 0;
            } else if( zoomWidth < scrhorz + this.ClientSize.Width ) {
                scrhorz = Math.Max( zoomWidth - ClientSize.Width , 0);
            }
            int scrvert = (int)(oldCenterY * this.ZoomPowerY) - ClientSize.Height / 2; // 縦軸スクロールバーの位置
            if( scrvert < 0 ) {
                scrvert = 0;
            } else if( zoomHeight < scrvert + ClientSize.Height ) {
                scrvert = Math.Max( zoomHeight - ClientSize.Height, 0 );
            }
            // Assigned as positive offsets; reads return the negated values used elsewhere.
            this.AutoScrollPosition = new Point( scrhorz, scrvert );
            this.Refresh( );
            // ウインドウのタイトルを更新
            this.Text = "Magjector - " + titleText;
        }
    }
}
