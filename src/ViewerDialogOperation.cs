/*
 * Handles the viewer's view operations: zooming, horizontal stretch, resizing, trimming and
 * expanding, paging, jumping between drawn items, timed auto scroll, and screen or text folding,
 * plus the key handlers for the fold and roulette modes. Most actions push a history entry, change
 * the board, then send the scroll extent through SetAutoScrollMinSize and repaint. All Zoom
 * overloads funnel into the three-argument one, which keeps the visible spot stable. Fold and
 * auto-scroll modes save the scroll size and position in the BeforeFold fields and switch Status.
 * Some of these calls act differently depending on Status, so Status must be set before they run.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
	public partial class ViewerDialog  {
		/// <summary>
		/// Always returns true, so every key counts as handled while text folding. V moves one tier
		/// up, Shift+V one down, and Ctrl+V jumps to the largest tier count that fits. A key
		/// outside D0–D9 gives IndexOf -1, so it cancels the fold just as D0 and D1 do. D2 to D9
		/// fold into that many tiers.
		/// </summary>
		private bool FoldTextKeyUp( Keys upKey ) {
			var	foldKeys = new Keys[] { Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9 };
			if( upKey == Keys.V ) {
				if( Tool.IsModifierKey( Keys.Control ) ) {
					FoldText( ComputeTextTiersMax() );
				} else {
					FoldText( !Tool.IsModifierKey( Keys.Shift ) );
				}
			} else {
				var keyValue = foldKeys.ToList().IndexOf( upKey );
				if( keyValue < 2 ) {	// Zero to One = Cancel
					LinePosInTextFold = 0;
					RejectTextFold();
				} else {
					FoldText( keyValue );
				}
			}
			return true;
		}

		/// <summary>
		/// Returns false while the spin runs, so the key is not consumed. Otherwise it returns
		/// whether any action matched the key.
		/// </summary>
		private bool RouletteKeyUp( Keys upKey ) {
			// ルーレット描画中の前提なので、描画は無効
			if( RouletteRunning ) {
				return false;
			}
			bool done = true;

			// The current density and width are the starting values that the selectors below may
			// change through ref.
			int density = Properties.Settings.Default.RouletteCursorDensity;
			int width = Properties.Settings.Default.RouletteCursorWidth;
			switch( upKey ) {
				case Keys.Return:
					StartRoulette();
					break;
				case Keys.Back:
					SwitchRouletteItem();
					break;
				case Keys.Delete:
					SwitchAllRouletteItem();
					break;
				case Keys.Space:
					InvertRouletteFill();
					break;
				case Keys.OemQuestion:
					ShowOperationManual();
					break;
				case Keys.X:
					ExitRouletteMode();
					break;
				case Keys.Escape:
					CloseDialog();
					break;

				// The checks run in order: colour, then density, then line width. A key accepted
				// by an earlier selector never reaches a later one.
				default: {
					Color	color;
					if( ColorOptions.SelectByKey( upKey, out color ) ) {
						SetRouletteColor( color );
					} else if( DensityOptions.SelectByKey( upKey, ref density ) ) {
						SetRouletteDensity( density );
					} else if( LineWidthKeyUp( upKey, ref width ) ) {
						SetRouletteWidth( width );
					} else {
						done = false;
					}
					break;
				}
			}
			return done;
		}

		private void ZoomDefault() {
			// The scroll is reset first, so the Zoom overload reads an empty position and anchors
			// the view at the top-left. Passing 0 also clears the wide/narrow stretch.
			PushHistory( "Zoom(Default)" );
			AutoScrollPosition = Point.Empty;
			Zoom( DefaultZoom, 100, 0 );
		}

		/// <summary>
		/// Each step scales the current ratio by (100 + zoomStep) / 100; with zoomStep 10, 1/1
		/// becomes 110/100. The ratio is not reduced, so N and D grow with each step.
		/// </summary>
		private void ZoomIn( int zoomStep ) {
			// The check uses the current zoom only, so a single step can still carry the zoom past
			// ZOOM_MAX.
			if( Constants.ZOOM_MAX <= CurrentBoard.GetZoom() ) {
				return;
			}
			PushHistory( "Zoom In" );
			Zoom(
				CurrentBoard.ZoomPower.N * ( 100 + zoomStep ),
				CurrentBoard.ZoomPower.D *   100
				);
		}

		/// <summary>
		/// The mirror of ZoomIn: the step goes into the denominator, so with the same numbers 1/1
		/// becomes 100/110.
		/// </summary>
		private void ZoomOut( int zoomStep ) {
			// Constants.ZOOM_MIN is the lowest zoom here and ZoomMin in ZoomStrictly.
			if( CurrentBoard.GetZoom() < Constants.ZOOM_MIN ) {
				return;
			}
			PushHistory( "Zoom Out" );
			Zoom(
				CurrentBoard.ZoomPower.N *   100,
				CurrentBoard.ZoomPower.D * ( 100 + zoomStep )
				);
		}

		private void ZoomStrictly() {
			// The dialog gets the board size and the current ratio so it can preview the result.
			// Its ZoomPower holds the chosen ratio only when it returns OK.
			var	dialog	= new ZoomDialog() {
				OriginalWidth	= CurrentBoard.Width,
				OriginalHeight	= CurrentBoard.Height,
				ZoomPower		= CurrentBoard.ZoomPower,
				ZoomMax			= Constants.ZOOM_MAX,
				ZoomMin			= Constants.ZOOM_MIN,
			};
			if( dialog.ShowDialog( this ) != DialogResult.OK ) {
				return;
			}
			PushHistory( "Zoom Fine" );
			Zoom( dialog.ZoomPower );
		}

		private void WideNarrow( bool wide ) {
			// Text backgrounds are left out of horizontal stretching.
			if( CurrentBoard.IsBackText() ) {
				return;
			}
			PushHistory( wide ? "Wide" : "Narrow" );
			var wn = CurrentBoard.WideNarrow + ( wide ? +1 : -1 );
			// ComputeXZoom with the candidate value gives the horizontal factor it would produce.
			// The stretch is applied only when that factor lies strictly between 50 and 200.
			// Otherwise the board keeps its old stretch.
			var newZoom = CurrentBoard.ComputeXZoom( wn );
			if( 50 < newZoom && newZoom < 200 ) {
				Zoom( CurrentBoard.ZoomPower, wn );
			}
		}

		/// <summary>
		/// Reapplies the current ratio and stretch at the current scroll spot. This recomputes the
		/// scroll extent and repaints, for example after a fold is undone.
		/// </summary>
		private void Zoom() {
			Zoom( CurrentBoard.ZoomPower, CurrentBoard.WideNarrow, Tool.InvertPoint( AutoScrollPosition ) );
		}
		private void Zoom( int zoomN, int zoomD ) {
			Zoom( new Power( zoomN, zoomD ), CurrentBoard.WideNarrow, Tool.InvertPoint( AutoScrollPosition ) );
		}
		private void Zoom( int zoomN, int zoomD, int wideNarrow ) {
			Zoom( new Power( zoomN, zoomD ), wideNarrow, Tool.InvertPoint( AutoScrollPosition ) );
		}
		private void Zoom( int zoomN, int zoomD, Point location ) {
			Zoom( new Power( zoomN, zoomD ), CurrentBoard.WideNarrow, location );
		}
		private void Zoom( Power zoomPower ) {
			Zoom( zoomPower, CurrentBoard.WideNarrow, Tool.InvertPoint( AutoScrollPosition ) );
		}
        private void Zoom(Power zoomPower, int wideNarrow ) {
            Zoom(zoomPower, wideNarrow, Tool.InvertPoint(AutoScrollPosition));
        }
		/// <summary>
		/// location is the scroll offset at the old zoom. The old X and Y zoom must be read before
		/// SetZoom replaces them, because the new offset is the old one times the new/old ratio.
		/// </summary>
		private void Zoom( Power zoomPower, int wideNarrow, Point location ) {
			// (OLi + Pcl) * Zm = ORi
			// ORi = OLi * Zm + Pcl * Zm
			// ORi - OLi = Pcl * Zm - Pcl = (Zm - 1) * Pcl

			int computePos( int oXY, int zWH, int cWH, double zm ) {
				// Worked case: offset 200 at ratio 1.5 gives 300. With a 1000-pixel zoomed width
				// and an 800-pixel client, 300+800 overruns, so the offset becomes 200. A board
				// smaller than the client gives a negative value, which is clamped to 0.
				int value = (int)( oXY * zm );
				if( zWH < value + cWH ) {
					value = zWH - cWH;
				}

				if( 0 <= value ) {
					return value;
				}
				return 0;
			}

			double	zmy	= CurrentBoard.GetZoom();
			var zmx = zmy * CurrentBoard.ComputeXZoom();
			// X zoom is the Y zoom times the stretch factor, so the two axes are scaled
			// separately.
			CurrentBoard.SetZoom( zoomPower, wideNarrow );

			DisplayTitle();

			var	newSize = CurrentBoard.GetZoomedSize();
			double	newZmy = CurrentBoard.GetZoom();
			var newZmx = newZmy * CurrentBoard.ComputeXZoom();
			// Goes through SetAutoScrollMinSize, so text-fold mode gets its shortened height.
			SetAutoScrollMinSize( newSize );

			// 現在のClient[X,Y]がズーム後どこになるかを計算
			if( LinePosInTextFold == 0 ) {
				AutoScrollPosition = new Point(
					computePos( location.X, newSize.Width, ClientSize.Width, ( newZmx / zmx ) ),
					computePos( location.Y, newSize.Height, ClientSize.Height, ( newZmy / zmy ) )
					);
			} else {
				var	rH = CurrentBoard.GetRowHeight();
				var	y = Math.Max( 0, rH * LinePosInTextFold * zoomPower.N / zoomPower.D - ClientSize.Height / 2 );
				AutoScrollPosition = new Point( 0, y );
				// Cleared so the next zoom goes back to offset scaling.
				LinePosInTextFold = 0;
			}

			Refresh();
		}

		private void ResizeByDialog() {
			if( CurrentBoard.IsBackText() ) {
				return;
			}
			// ParentDialog lets the dialog refer back to this viewer. The board is changed only
			// when the dialog returns OK.
			var	dialog	= new ResizeDialog { ParentDialog = this, OriginalWidth = CurrentBoard.Width, OriginalHeight = CurrentBoard.Height };
			if( dialog.ShowDialog( this ) != DialogResult.OK ) {
				return;
			}
			PushHistory( "Resize" );
			CurrentBoard.Width = dialog.NewWidth;
			CurrentBoard.Height = dialog.NewHeight;
			// A picture background is stretched to the new size, as copies, prints and slides show it.
			if( CurrentBoard.IsBackImage() ) {
				CurrentBoard.SourceBitmap = new Bitmap( CurrentBoard.SourceBitmap, dialog.NewWidth, dialog.NewHeight );
			}
			SetAutoScrollMinSize( CurrentBoard.GetZoomedSize() );
			// The old offset may be past the end of the new size, so the view goes back to the
			// origin.
			AutoScrollPosition = Point.Empty;
			Refresh();
		}

		private void TrimExpandByDialog() {
			var	dialog	= new TrimExpandDialog { ParentDialog = this, OriginalWidth = CurrentBoard.Width, OriginalHeight = CurrentBoard.Height };
			if( dialog.ShowDialog( this ) != DialogResult.OK ) {
				return;
			}
			PushHistory( "Trim/Expand" );
			// The four values go straight to the board as signed amounts. TrimBoard passes
			// negatives to remove margins.
			TrimExpand( dialog.LeftValue, dialog.RightValue, dialog.TopValue, dialog.BottomValue );
		}

		/// <summary>
		/// leftTop = true : 左上からトリミング
		/// </summary>
		/// <param name="leftTop"></param>
		private void TrimBoard( bool leftTop ) {
			if( CurrentBoard.IsBackText() ) {
				return;
			}
			// GetPanned turns the zoomed scroll offset into board pixels. These values are the
			// hidden left and top strips.
			var	left	= CurrentBoard.GetPannedX( CurrentBoard.Position.X );
			var	top		= CurrentBoard.GetPannedY( CurrentBoard.Position.Y );
			var	right	= 0;
			var	bottom	= 0;
			if( !leftTop ) {
				// 画像の右側、下側
				right  = CurrentBoard.Width  - CurrentBoard.GetPannedX( ClientSize.Width  + CurrentBoard.Position.X );
				bottom = CurrentBoard.Height - CurrentBoard.GetPannedY( ClientSize.Height + CurrentBoard.Position.Y );
			}
			// Nothing is hidden, so no trim and no history entry.
			if( left <= 0 && top <= 0 && right <= 0 && bottom <= 0 ) {
				return;
			}
			PushHistory( leftTop ? "Trim(Left-Top)" : "Trim(Screen)" );
			TrimExpand( -left, -right, -top, -bottom );
		}

		/// <summary>
		/// 座標を含んだリサイズ（トリミング・エクスパンド）
		/// </summary>
		private void TrimExpand( int leftTX, int rightTX, int topTX, int bottomTX ) {
			// The board changes size, so the scroll extent is recomputed and the view resets to
			// the origin.
			CurrentBoard.TrimExpand( leftTX, rightTX, topTX, bottomTX );

			SetAutoScrollMinSize( CurrentBoard.GetZoomedSize() );
			AutoScrollPosition = Point.Empty;
			Refresh();
		}

		/// <summary>
		/// 背景固定前提。
		/// </summary>
		/// <param name="start">真値(TXの値）</param>
		/// <param name="range">真値(TXの値）</param>
		/// <param name="horizontal"></param>
		private void Cut( int start, int range, bool horizontal ) {
			CurrentBoard.Cut( start, range, horizontal );

			// Only the extent is refreshed; the scroll position is kept. No history is pushed
			// here.
			SetAutoScrollMinSize( CurrentBoard.GetZoomedSize() );
            Refresh();
		}

        /// <summary>
        /// pageRate is a fraction of the client height. With 0.5 and a 600-pixel client the view
        /// moves down 300, and a negative rate moves up. The AutoScrollPosition getter is negative,
        /// so it is negated before adding, and the result is clamped at 0.
        /// </summary>
        private void ScrollPage( float pageRate ) {
			PushHistory( "Scroll Vertical" );

			var	top = Math.Max( 0, -AutoScrollPosition.Y + (int)( ClientSize.Height * pageRate ) );
			AutoScrollPosition	= new Point( AutoScrollPosition.X, top );
		}

		private bool ScrollToItem( bool forward, bool similar ) {
			/*
			 * 範囲拡大し座標*のうち１つでも左上より下であれば、よりYが低い+Xが低い対象で、XYとも範囲右下より高く左であれば、その座標*と一致するXYを取り、それが範囲内であればそこに移動
			 */

			var	clientRect	= new Rectangle( -AutoScrollPosition.X, -AutoScrollPosition.Y, ClientSize.Width, ClientSize.Height );
			var	sourceRect	= new Rectangle( Point.Empty, CurrentBoard.GetZoomedSize() );
			var	itemsList	= CurrentBoard.OrderItems;
			if( similar ) {
				var	defaultColor		= Properties.Settings.Default.DrawColor;
				var	defaultDensity		= Properties.Settings.Default.DrawDensity;
				var	defaultLineWidth	= Properties.Settings.Default.LineWidth;
				var	defaultLineStyle	= Properties.Settings.Default.LineStyle ?? String.Empty;
				var	defaultFill			= Properties.Settings.Default.Fill;
				var	defaultHatch		= Properties.Settings.Default.Hatch ?? String.Empty;
				var	defaultPunch		= Properties.Settings.Default.Punch;
				var	defaultFont			= Properties.Settings.Default.TextFont;
				// In similar mode, only item groups with at least one item matching every current
				// drawing default are kept. Font is compared only for items whose font is enabled.
				var	similars = CurrentBoard.OrderItems.Where( o => o.Any( i =>
					( i.ForeColor == defaultColor ) &&
					( i.Density == defaultDensity ) &&
					( i.LineWidth == defaultLineWidth ) &&
					( i.LineStyle == defaultLineStyle ) &&
					( i.Fill == defaultFill ) &&
					( i.Hatch == defaultHatch ) &&
					( i.Punch == defaultPunch ) &&
					( !i.IsFontEnabled() || i.TextFont == defaultFont ) ) ).ToList();
				if( !similars.Any() ) {
					return false;
				}
				itemsList	= similars;
			}
			var	rectList	= itemsList.Select( o => Rectangle.Intersect( CurrentBoard.GetItemsOutlineRect( o, true ), sourceRect ) ).Where( r => !r.IsEmpty );
			var	margin		= GetItemScrollMargin();
			if( forward ) {
				// Going forward, only items whose top is at or below the view's top are
				// considered.
				var	items	= rectList.Where( r => clientRect.Top <= r.Top ).ToList();
				if( !items.Any() ) {
					return false;
				}
				// This first tries moving right within the current band. It looks for items that
				// end above the view's bottom, stick out past its right edge, and start past the
				// left margin. The int.MaxValue sentinel keeps Min from throwing when nothing
				// matches.
				var	right	= items.Where( r => r.Bottom < clientRect.Bottom && clientRect.Right < r.Right && ( -AutoScrollPosition.X + margin.Width ) < r.Left ).Select( r => r.Left ).Concat( new int[] { int.MaxValue } ).Min();
				if( right < int.MaxValue ) {
					var	nextX	= Math.Max( 0, Math.Min( right - margin.Width, sourceRect.Width - clientRect.Width ) );
					if( -AutoScrollPosition.X < nextX ) {
						PushHistory( "Scroll To Next Item" );
						AutoScrollPosition	= new Point( nextX, -AutoScrollPosition.Y );
						Refresh();
						return true;
					}
				}
				// Otherwise it takes the nearest item top at or below the view's bottom minus the
				// margin. Items starting within one screen, less two margins, of that top form the
				// next band.
				var	nextTop = items.Select( r => r.Top ).Where( t => clientRect.Bottom - margin.Height <= t ).Concat( new int[] { int.MaxValue } ).Min();
				if( nextTop == int.MaxValue ) {
					return false;
				}
				var	nextListX	= items.Where( r => nextTop <= r.Top && r.Top < nextTop + clientRect.Height - margin.Height * 2 ).ToList();
				if( !nextListX.Any() ) {
					return false;
				}
				// That top is placed one margin below the view's top. Example: a top of 1000 with
				// a 60-pixel margin scrolls to 940, clamped to the scrollable range. Nothing
				// happens unless this actually moves the view down.
				nextTop	= Math.Max( 0, Math.Min( nextTop - margin.Height, sourceRect.Height - clientRect.Height ) );
				if( nextTop <= -AutoScrollPosition.Y ) {
					return false;
				}
				var	clientLeft	= nextListX.Select( r => r.Left ).Min();
				var	rightPos	= nextListX.Select( r => r.Right ).Max();
				// X stays at 0 if the band fits in one client width. Otherwise the view aligns one
				// margin left of the band's leftmost edge.
				var	cl	= ( clientRect.Width < rightPos ) ? ( clientLeft - margin.Width ) : 0;
				cl	= Math.Max( 0, Math.Min( cl, sourceRect.Width - clientRect.Width ) );
				PushHistory( "Scroll To Next Item" );
				AutoScrollPosition	= new Point( cl, nextTop );
			} else {
				// Going backward mirrors the forward case. It uses items ending above the view's
				// bottom, tries moving left first, then places the nearest bottom above the view's
				// top plus the margin one margin above the view's bottom edge.
				var	items	= rectList.Where( r => r.Bottom <= clientRect.Bottom ).ToList();
				if( !items.Any() ) {
					return false;
				}
				var	left = items.Where( r => clientRect.Top < r.Top && r.Left < clientRect.Left && r.Right < ( -AutoScrollPosition.X + clientRect.Width - margin.Width ) ).Select( r => r.Right ).Concat( new int[] { int.MinValue } ).Max();
				if( int.MinValue < left ) {
					var	nextX	= Math.Max( 0, Math.Min( left + margin.Width - clientRect.Width, sourceRect.Width - clientRect.Width ) );
					if( nextX < -AutoScrollPosition.X ) {
						PushHistory( "Scroll To Next Item" );
						AutoScrollPosition	= new Point( nextX, -AutoScrollPosition.Y );
						Refresh();
						return true;
					}
				}
				var	nextBottom = items.Select( r => r.Bottom ).Where( b => b <= clientRect.Top + margin.Height ).Concat( new int[] { int.MinValue } ).Max();
				if( nextBottom == int.MinValue ) {
					return false;
				}
				var	nextListX	= items.Where( r => r.Bottom <= nextBottom && ( nextBottom - clientRect.Height + margin.Height * 2 ) < r.Bottom ).ToList();
				if( !nextListX.Any() ) {
					return false;
				}
				nextBottom	= Math.Max( 0, Math.Min( nextBottom - clientRect.Height + margin.Height, sourceRect.Height - clientRect.Height ) );
				if( -AutoScrollPosition.Y <= nextBottom ) {
					return false;
				}
				var	clientLeft	= nextListX.Select( r => r.Left ).Min();
				var	rightPos	= nextListX.Select( r => r.Right ).Max();
				// Going backward, a wide band is aligned on its right edge, so its rightmost item
				// stays in view.
				var	cl	= ( clientRect.Width < rightPos ) ? ( rightPos - clientRect.Width ) : 0;
				cl	= Math.Max( 0, Math.Min( cl, sourceRect.Width - clientRect.Width ) );
				PushHistory( "Scroll To Next Item" );
				AutoScrollPosition	= new Point( cl, nextBottom );
			}
			return true;
		}

		private Size GetItemScrollMargin() {
			// The margin is a fixed fraction of the client size, so it scales with the window.
			var	margin	= new Size(
				(int)(ClientSize.Width * ITEM_SCROLL_MARGIN_RATE_X),
				(int)(ClientSize.Height * ITEM_SCROLL_MARGIN_RATE_Y) );
			return margin;
		}

		/// <summary>
		/// speed >= 0 : x = 0, speed < 0 : x = width + 50, y も同様
		/// </summary>
		/// <param name="speedX"></param>
		/// <param name="speedY"></param>
		private void StartAutoScroll( int speedX, int speedY) {
			if ( CurrentBoard.IsBackText() ) {
				return;
			}
			// Saved so a cancelled start, or the end of scrolling, can restore the view.
			BeforeFoldScrollSize		= AutoScrollMinSize;
			BeforeFoldScrollPosition	= CurrentBoard.Position;
			AutoScroll	= false;

			// The zoomed extent from the current scroll spot to the board's right and bottom
			// edges.
			var width  = CurrentBoard.GetZoomedX(CurrentBoard.Width) - CurrentBoard.Position.X;
			var height = CurrentBoard.GetZoomedY(CurrentBoard.Height) - CurrentBoard.Position.Y;

			// スクロールする必要がない場合は中止
			if( speedX == 0 || ClientSize.Width >= width ) {
				if( speedY == 0 || ClientSize.Height >= height ) {
					AutoScroll = true;
					SetAutoScrollMinSize( BeforeFoldScrollSize );
					// Turning AutoScroll off scrolled to the top, so the view is put back.
					AutoScrollPosition = BeforeFoldScrollPosition;
					return;
				}
			}

			// 1つ以上の軸が スクロールする必要がある場合は続行
			//   speedXの値がなければ（speedYがあれば）heightを軸にしてスクロール、
			//   speedXの値もあれば（speedYがなければ）widthを軸にしてスクロール

			if( speedX != 0) {
				// Only the axis being scrolled keeps its full length. The other is cut to the
				// client size so the buffer stays small.
				if( ClientSize.Height < height ) {
					height = ClientSize.Height;
				}
			} else if( speedY != 0 ) {
				if (ClientSize.Width < width) {
					width = ClientSize.Width;
				}
			}

			// These width and height values were measured from the old position, before it is
			// reset here.
			CurrentBoard.Position	= Point.Empty;
			AutoScrollPosition		= Point.Empty;

			// スクロール元となる静的画像を仮保存
			AutoScrollBitmapBlink?.Dispose();
			AutoScrollBitmapBlink = new Bitmap( width, height );
			Graphics g = Graphics.FromImage(AutoScrollBitmapBlink);

			#region 1.Backgroundを描画

			if (!CurrentBoard.BackTransparent) {
				if (CurrentBoard.SourceBitmap != null) {
					// 背景画像スクロール
					var srcRect = new Rectangle(0, 0, width, height);
					var destRect = new Rectangle(
						CurrentBoard.GetPannedX(CurrentBoard.Position.X), CurrentBoard.GetPannedY(CurrentBoard.Position.Y),
						CurrentBoard.GetPannedX(srcRect.Width), CurrentBoard.GetPannedY( srcRect.Height ) );
					// DrawImage takes the destination first, so the whole buffer (srcRect) is
					// filled from the board region destRect, measured in board pixels.
					g.DrawImage(CurrentBoard.SourceBitmap, srcRect, destRect, GraphicsUnit.Pixel);
				} else {
					// 背景単色
					if (CurrentBoard.BackGradation == null) {
						// 単色
						g.Clear( CurrentBoard.BackColor);
					} else {
						// グラデーション
						var	backRect	= new Rectangle( 0, 0, width, height );
						// The brush spans the whole zoomed board, so the gradient lines up with
						// the normal view while the fill covers only the buffer.
						var backSize = new Rectangle( Point.Empty, CurrentBoard.GetZoomedSize() );
						Brush	brush	= CurrentBoard.BackGradation.CreateBrush( backSize );
						if( brush != null ) {
							g.FillRectangle( brush, backRect );
							brush.Dispose();
						}
					}
				}
			}

			#endregion
			g.Dispose();

			#region 2.Strokeを描画

			// 背景透過描画
			UpdateStretchBitmap(); // 透明バッファ更新
			AutoScrollBitmap?.Dispose();
			// AutoScrollBitmapBlink keeps the background alone, and this copy gets the strokes
			// added on top.
			AutoScrollBitmap = new Bitmap( AutoScrollBitmapBlink );
			Graphics g2 = Graphics.FromImage(AutoScrollBitmap);

			if( CurrentBoard.WideNarrow == 0 ) {
				CurrentBoard.DrawItems( g2, false, Point.Empty, AutoScrollBitmap.Size, Point.Empty, null, null );
			} else {
				var zoomedWidth		= CurrentBoard.GetZoomedX(CurrentBoard.Width);
				var zoomedHeight	= CurrentBoard.GetZoomedY(CurrentBoard.Height);

				// When the board is stretched, items are drawn unstretched into the transparent
				// StretchBitmap. That bitmap is then scaled bicubically to the zoomed size.
				var gTemp = Graphics.FromImage(StretchBitmap);
				gTemp.Clear(Color.FromArgb(0, 0, 0, 0)); // 透過バッファ消去
				CurrentBoard.DrawItems( gTemp, false, Point.Empty, StretchBitmap.Size, Point.Empty, null, null );
				gTemp.Dispose();

				g2.InterpolationMode	= InterpolationMode.Bicubic;
				g2.DrawImage(StretchBitmap, 0, 0, zoomedWidth, zoomedHeight);
			}
			g2.Dispose();

			#endregion

			// The speeds and start offsets are state read by the timer. The sign of each speed
			// sets the direction and the starting edge.
			AutoScrollSpeedX = speedX;
			AutoScrollSpeedY = speedY;

			// startX : 0=左から右へ、 width+50=右から左へ
			// startY : 0=上から下へ、height+50=下から上へ
			AutoScrollX = 0 <= speedX ? 0 : width  + 50;
			AutoScrollY = 0 <= speedY ? 0 : height + 50;

			AutoScrollTimer.Interval = Properties.Settings.Default.AutoScrollInterval;
			AutoScrollTimer.Start();
			Status = UIStatus.AutoScroll;
			DisplayTitle();
			ChangeCursor();
		}

		private void FoldScreen( bool horizontal, int tiers ) {
			if( CurrentBoard.IsBackText() || CurrentBoard.SourceBitmap == null ) {
				return;
			}
			BeforeFoldScrollSize		= AutoScrollMinSize;
			BeforeFoldScrollPosition	= CurrentBoard.Position;
			AutoScroll	= false;
			// Folding is cancelled when the content is shorter than the space the requested tiers
			// need. Example: 3 tiers need more than two client widths, less FOLD_MARGIN.
			if( horizontal && BeforeFoldScrollSize.Width < ( ClientSize.Width - FOLD_MARGIN ) * ( tiers - 1 ) || 
				!horizontal && BeforeFoldScrollSize.Height < ( ClientSize.Height - FOLD_MARGIN ) * ( tiers - 1 ) ) {
				AutoScroll = true;
				SetAutoScrollMinSize( BeforeFoldScrollSize );
				// Turning AutoScroll off scrolled to the top, so the view is put back.
				AutoScrollPosition = BeforeFoldScrollPosition;
				return;
			}
			CurrentBoard.Position	= Point.Empty;
			AutoScrollPosition		= Point.Empty;
			Status		= UIStatus.Fold;
			// The sign of FoldTiers records the direction: positive is horizontal, negative is
			// vertical.
			FoldTiers	= horizontal ? tiers : -tiers;
			// The folded view fits in one screen, so the scroll extent is only the client size.
			SetAutoScrollMinSize( ClientSize );
			ChangeCursor();
			Refresh();
		}

		private void RejectFold() {
			Status	= UIStatus.Draw;
			AutoScroll	= true;
			SetAutoScrollMinSize( BeforeFoldScrollSize );
			AutoScrollPosition	= BeforeFoldScrollPosition;
			ChangeCursor();
			// Zoom() reapplies the current ratio at the restored spot to repaint.
			Zoom();
		}

		private void FoldText( bool plus ) {
			// Example: at 3 tiers a minus step asks for 2. At 2 it asks for 1, which cancels the
			// fold.
			var	newTiers	= TextTiers + ( plus ? +1 : -1 );
			FoldText( newTiers );
		}

		private void FoldText( int tiers ) {
			if( ComputeTextTiersMax() < tiers ) {
				return;
			}
			// One tier or fewer means no fold. LinePosInTextFold is cleared so the restoring zoom
			// does not centre on a line.
			if( tiers <= 1 ) {
				LinePosInTextFold = 0;
				RejectTextFold();
				return;
			}

			// The pre-fold zoom is saved only when entering from Draw. Changing tiers while
			// already folded keeps the zoom to go back to.
			if( Status == UIStatus.Draw ) {
				BeforeFoldTextPower	= CurrentBoard.ZoomPower;
			}
			TextTiers			= tiers;
			// Status is set before Zoom, so SetAutoScrollMinSize applies the folded height.
			Status				= UIStatus.TextFold;
			// The ratio is client width over board width times tiers, so the tiers sit side by
			// side. Example: client 1200, board 800, 3 tiers gives 1200/2400, which is half size.
			Zoom( ClientSize.Width, CurrentBoard.Width * TextTiers );
		}

		private void RejectTextFold() {
			// Outside text fold there is no saved zoom to restore, so this does nothing.
			if( Status != UIStatus.TextFold ) {
				return;
			}
			Status		= UIStatus.Draw;
			TextTiers	= 1;
			ChangeCursor();
			Zoom( BeforeFoldTextPower );
		}

		/// <summary>
		/// Only text backgrounds can fold; any other background gives 1.
		/// </summary>
		private int ComputeTextTiersMax() {
			if( !CurrentBoard.IsBackText() ) {
				return 1;
			}
			var	maxTiers = 1;
			for( maxTiers = 1; maxTiers <= 10; ++maxTiers ) {
				// For each tier count, the zoom that fits that many columns across the client is
				// worked out. The loop stops when that zoom falls to 0.1 or below, or when the
				// zoomed height fits in that many screen heights. Example: client 1000x600, board
				// 500x3000 stops at 4, since 3000×0.5=1500 ≤ 2400. With no stop up to 10, the loop
				// ends at 11.
				var	zoomPercentRate = ClientSize.Width / ( CurrentBoard.Width * (double)maxTiers );
				if( zoomPercentRate <= 0.1 ) {
					break;
				}
				if( CurrentBoard.Height * zoomPercentRate <= ClientSize.Height * (double)maxTiers ) {
					break;
				}
			}
			return maxTiers;
		}

		private void SetAutoScrollMinSize( Size size ) {
			if( Status != UIStatus.TextFold ) {
				AutoScrollMinSize	= size;
				return;
			}
			// In text fold, each screen height holds TextTiers rows of columns. The extent is one
			// client height plus whatever overflows TextTiers screens. Example: client 600, 3
			// tiers, height 2000 gives 800.
			var height	= ClientSize.Height + Math.Max( 0, size.Height - ClientSize.Height * TextTiers );
			AutoScrollMinSize = new Size( size.Width, height );
		}
	}
}
