using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;


namespace Magjector
{
	public partial class ViewerDialog : Form
	{
		/// <summary>
		/// テキスト検索
		/// </summary>
		/// <param name="targetTextList">--/ 検索するテキスト</param>
		/// <param name="caseSensitive">--/ 大文字小文字を区別するかどうか</param>
		/// <param name="forProgrammer">--/ プログラマ用のモードならtrue</param>
		/// <param name="targetRect">----/ 検索中心にするターゲット範囲</param>
		/// <param name="block">--------/ トグル型コードブロックマーカーの場合true</param>
		private List<TextRect> SearchText(List<string> targetTextList, bool caseSensitive, bool forProgrammer, Rectangle targetRect, bool block = false)
		{
			// Null, like an empty result, means nothing is to be marked; callers must check for
			// null rather than an empty list.
			if (targetTextList == null || !targetTextList.Any())
			{
				return null;
			}

			int rowHeight = this.CurrentBoard.GetRowHeight();

			// コードブロック検索の場合、ターゲット範囲を囲む矩形図形があればその範囲を、なければコードブロックの範囲を検索範囲にする
			int rowMin = 0;
			// A row count of zero is what is passed when no block range applies.
			int rowCnt = 0;
			if (block)
			{
				List<Rectangle> rectangles = this.CurrentBoard.OrderItems
					.SelectMany(o => o)
					.Where(i => i.Mode == ItemType.SQUARE)
					.Select(i => Tool.GetPointsOutlineRect(i.Points
						.Select(p => this.CurrentBoard.GetZoomedPoint(p, false, i.Zoom, false))
						.ToList()))
					.Where(r => r.Contains(targetRect))
					.ToList();
				if (rectangles.Any())
				{
					// Rounds the top up to the next whole row so a row cut by the rectangle's top
					// edge is left out; e.g. panned top 25 with row height 20 gives (25+19)/20 =
					// 2, not row 1.
					rowMin = (this.CurrentBoard.GetPannedY(rectangles.Min(r => r.Top)) + rowHeight - 1) / rowHeight;
					// The bottom is rounded down, so only rows lying wholly inside the rectangles
					// are searched; e.g. panned bottom 95 with row height 20 and rowMin 2 gives
					// 95/20 - 2 = 2 rows.
					rowCnt = this.CurrentBoard.GetPannedY(rectangles.Max(r => r.Bottom)) / rowHeight - rowMin;
					// A rectangle shorter than one full row leaves no whole row to search, so
					// nothing is returned.
					if (rowCnt <= 0)
					{
						return null;
					}
				}
				else
				{
					// The row under the vertical centre of the target picks the code block whose
					// range is searched.
					int targetRow = this.CurrentBoard.GetPannedY(targetRect.Top + targetRect.Height / 2) / rowHeight;
					this.CurrentBoard.GetCodeBlockRange(targetRow, out rowMin, out rowCnt, out int len);
				}
			}

			List<TextRect> foundRectList = targetTextList.Count == 1
				? this.CurrentBoard.SearchTextByRect(this, targetTextList.First(), forProgrammer, caseSensitive, false, rowMin, rowCnt)
				: this.CurrentBoard.SearchTextMultiLine(this, targetTextList.Where(l => l.Any()).ToList(), caseSensitive, rowMin, rowCnt).Select(r => new TextRect(string.Join("\r\n", targetTextList.Where(l => l.Any())), r)).ToList();
			if (foundRectList == null || !foundRectList.Any())
			{
				return null;
			}
			// Past FOUND_TEXT_MAX hits the user is told and nothing is marked, so a broad search
			// cannot flood the board with shapes.
			if (FOUND_TEXT_MAX < foundRectList.Count)
			{
				MessageBox.Show("Too many texts are found.", "Magjector");
				return null;
			}

			return foundRectList;
		}

		/// <summary>
		/// テキスト枠をマーキングする
		/// </summary>
		/// <param name="rectList">--/ [in]  対象位置情報のリスト</param>
		/// <param name="targetText">-/ [in]  検索対象テキスト</param>
		/// <param name="markerInfo">-/ [in]  単語マーカー（nullならコードブロックマーカー）</param>
		public void MarkTextRects(List<TextRect> rectList, string targetText, WordMarkerInfo markerInfo)
		{
			Color color = Properties.Settings.Default.DrawColor;
			int density = Properties.Settings.Default.DrawDensity;
			int lineWidth = Properties.Settings.Default.LineWidth;
			string dash = Properties.Settings.Default.LineStyle ?? string.Empty;
			bool fill = Properties.Settings.Default.Fill;
			string hatch = Properties.Settings.Default.Hatch ?? string.Empty;
			bool punch = Properties.Settings.Default.Punch;
			bool hasMessage = !string.IsNullOrEmpty(targetText);
			this.MarkTextRects(rectList, markerInfo, ItemType.SQUARE, color, density, lineWidth, dash, fill, hatch, punch);
			if (hasMessage)
			{
				// Both ASCII and full-width spaces are trimmed before the text is shown in the
				// title bar.
				string text = targetText.Trim(' ', '　');
				// Text over 30 characters is cut to 30 and ends with "..." so the title bar stays
				// short.
				if (30 < text.Length)
				{
					text = text.Substring(0, 30) + "...";
				}
				// The count is formatted with group separators, e.g. 1234 shows as "x1,234".
				this.ShowTitleBarMessage("\"" + text + "\" x" + rectList.Count.ToString("N0"));
			}
		}

		/// <summary>
		/// テキスト枠をマーキングする
		/// </summary>
		/// <param name="rectList">--/ [in]  対象位置情報のリスト</param>
		/// <param name="markerInfo">-/ [in]  単語マーカー（nullならコードブロックマーカー）</param>
		/// <param name="itemType">--/ [in]  描画モード</param>
		/// <param name="color">-----/ [in]  色</param>
		/// <param name="density">---/ [in]  濃さ</param>
		/// <param name="lineWidth">-/ [in]  線の太さ</param>
		/// <param name="dash">------/ [in]  線の種類</param>
		/// <param name="fill">------/ [in]  塗りつぶしの有無</param>
		/// <param name="hatch">-----/ [in]  ハッチ種類</param>
		/// <param name="punch">-----/ [in]  弱く塗るのをスクリーン方式に切替えるかどうか</param>
		public void MarkTextRects(List<TextRect> rectList, WordMarkerInfo markerInfo, ItemType itemType, Color color, int density, int lineWidth, string dash, bool fill, string hatch, bool punch)
		{
			// History is pushed before any shape is added, so one undo removes every marker of
			// this call together.
			this.PushHistory(new UndoHistory(this.CurrentBoard, markerInfo != null ? "Word Marker" : "Code Block Marker"));

			this.PlaySound();

			if (itemType == ItemType.LINE)
			{
				// Line markers become an underline from the bottom-left to the bottom-right of
				// each text rectangle, and are never filled.
				rectList.ForEach(tr => this.CurrentBoard.AddItem(itemType, color, density, lineWidth, dash, false, hatch, punch, new List<Point>() { new Point(tr.Rect.Left, tr.Rect.Bottom), new Point(tr.Rect.Right, tr.Rect.Bottom) }, markerInfo, tr.Text, false));
			}
			else
			{
				rectList.ForEach(tr => this.CurrentBoard.AddItem(itemType, color, density, lineWidth, dash, fill, hatch, punch, tr.Rect, markerInfo, tr.Text, false));
			}
		}

		/// <summary>
		/// テキスト枠を削除する
		/// </summary>
		/// <param name="rectList">-/ [in]  対象位置情報のリスト</param>
		/// <returns></returns>
		public bool RemoveTextRects(List<TextRect> rectList)
		{
			// Shapes are matched by position only, so any two-point shape on a text rectangle is
			// removed whatever its type.
			List<DrawItem> itemListForDelete = this.CurrentBoard.OrderItems
				.SelectMany(o => o)
				.Where(i => rectList.Any(tr => this.IsMatchTextRect(i, tr.Rect)))
				.ToList();
			// With no match, no history entry is pushed and no sound plays.
			if (!itemListForDelete.Any())
			{
				return false;
			}

			this.PushHistory("Delete");

			this.PlaySound();

			// 図形を削除した後に、順に整える
			this.CurrentBoard.OrderItems.ForEach(o => o.RemoveAll(i => itemListForDelete.Contains(i)));
			// Removing shapes can leave empty order groups, which this tidies up.
			this.CurrentBoard.CondenseOrderItems();

			return true;
		}

		/// <summary>
		/// 図形が指定範囲のテキスト枠と一致するか確認
		/// </summary>
		/// <param name="item">-/ [in]  チェック対象図形</param>
		/// <param name="rect">-/ [in]  チェック範囲</param>
		/// <returns></returns>
		public bool IsMatchTextRect(DrawItem item, Rectangle rect)
		{
			// Allows one pixel of difference in each coordinate, since the stored points may
			// differ slightly from the search rectangle.
			bool close(int c, int d) { return Math.Abs(c - d) <= 1; }
			if (item.Points.Count != 2) { return false; }
			Point p1 = item.Points[0];
			Point p2 = item.Points[1];
			if (!close(p1.X, rect.Left)) { return false; }
			// The first point may sit on the top or on the bottom edge, so both a box shape
			// (top-left to bottom-right) and an underline (bottom-left to bottom-right) match.
			if (!close(p1.Y, rect.Top) && !close(p1.Y, rect.Bottom)) { return false; }
			if (!close(p2.X, rect.Right)) { return false; }
			if (!close(p2.Y, rect.Bottom)) { return false; }
			return true;
		}

		/// <summary>
		/// 見つけたテキストの位置を取得
		/// </summary>
		/// <param name="foundRectList">--/ [in]  見つけたテキストの位置リスト</param>
		/// <param name="forward">--------/ [in]  検索方向</param>
		/// <returns></returns>
		public int FindTextRect(List<TextRect> foundRectList, bool forward)
		{
			int marginY = this.GetItemScrollMargin().Height;
			if (forward)
			{
				// Returns -1 when no hit lies below the top margin of the view; IndexOf on the
				// null from FirstOrDefault finds nothing.
				return foundRectList.IndexOf(foundRectList.Where(tr => this.CurrentBoard.Position.Y + marginY <= tr.Rect.Top).FirstOrDefault());
			}
			else
			{
				// LastIndexOf is used so that the hit found is the last one above the bottom
				// margin, searching backwards.
				return foundRectList.LastIndexOf(foundRectList.Where(tr => tr.Rect.Bottom <= this.CurrentBoard.Position.Y + this.ClientSize.Height - marginY).LastOrDefault());
			}
		}

		/// <summary>
		/// 見つけたテキストの位置を表示
		/// </summary>
		/// <param name="foundRect">-/ [in]  表示する位置</param>
		/// <param name="forward">---/ [in]  検索方向</param>
		public void ShowFoundText(Rectangle foundRect, bool forward)
		{
			this.ShowDashedRectWithZoom(foundRect);
			// Only the position is zoomed; width and height stay in the found rectangle's own
			// units.
			Rectangle rect = new Rectangle(this.CurrentBoard.GetZoomedXWithoutStretch(foundRect.Left), this.CurrentBoard.GetZoomedY(foundRect.Top), foundRect.Width, foundRect.Height);
			this.ScrollToFoundRect(rect, forward);
		}

		/// <summary>
		/// スクロールして座標を調整
		/// </summary>
		/// <param name="foundRect">-/ [in]  表示する位置</param>
		/// <param name="forward">---/ [in]  検索方向</param>
		/// <returns></returns>
		public bool ScrollToFoundRect(Rectangle foundRect, bool forward)
		{
			Size scrollMargin = this.GetItemScrollMargin();

			Rectangle visibleRect = this.GetVisibleRect(scrollMargin);
			// Nothing scrolls when the hit already lies inside the view less the margins.
			if (visibleRect.Contains(foundRect))
			{
				return false;
			}

			// 図形を確認しやすくするため、マージンをつける
			int posX = 0;
			// Horizontal scroll is only set when the hit runs past the right edge; otherwise X
			// goes back to 0.
			if (this.ClientSize.Width < foundRect.Right)
			{
				// 画面幅からはみ出す場合だけ横にスクロール
				posX = (forward
					? foundRect.Left - scrollMargin.Width
					: foundRect.Right + scrollMargin.Width - this.ClientSize.Width);
			}
			// Forward search puts the hit near the top with a margin; backward search puts it near
			// the bottom.
			int posY = forward
				? foundRect.Top - scrollMargin.Height
				: foundRect.Bottom + scrollMargin.Height - this.ClientSize.Height;
			// AutoScrollPosition takes positive values to set, although reading it gives negative
			// ones.
			this.AutoScrollPosition = new Point(posX, posY);

			return true;
		}

		/// <summary>
		/// 操作アイテム用に、表示範囲を取得
		/// </summary>
		/// <param name="scrollMargin"></param>
		/// <returns></returns>
		private Rectangle GetVisibleRect(Size scrollMargin)
		{
			Point pos = new Point(this.CurrentBoard.Position.X + scrollMargin.Width, this.CurrentBoard.Position.Y + scrollMargin.Height);
			// The margin is taken off both sides, so the visible area is smaller by twice the
			// margin in each direction.
			Size size = new Size(this.ClientSize.Width - scrollMargin.Width * 2, this.ClientSize.Height - scrollMargin.Height * 2);
			return new Rectangle(pos, size);
		}

		/// <summary>
		/// ドラッグ枠を描画
		/// </summary>
		/// <param name="dashedRect">-/ [in]  ドラッグ枠の位置</param>
		public void ShowDashedRectWithZoom(Rectangle dashedRect)
		{
			Rectangle rect = new Rectangle(this.CurrentBoard.GetZoomedX(dashedRect.Left), this.CurrentBoard.GetZoomedY(dashedRect.Top), this.CurrentBoard.GetZoomedX(dashedRect.Width), this.CurrentBoard.GetZoomedY(dashedRect.Height));
			this.ShowDashedRect(rect);
		}

		/// <summary>
		/// ドラッグ枠を描画
		/// </summary>
		/// <param name="dashedRect">-/ [in]  ドラッグ枠の位置</param>
		public void ShowDashedRect(Rectangle dashedRect)
		{
			// The old frame is cleared and repainted first, so no trace of it is left behind.
			this.HideDashedRect();
			this.DashedCursorRect = dashedRect;
			this.InvalidateDrawRect(dashedRect);
		}

		/// <summary>
		/// ドラッグ枠を非表示にする
		/// </summary>
		public void HideDashedRect()
		{
			Rectangle dashedRect = this.DashedCursorRect;
			this.DashedCursorRect = Rectangle.Empty;
			this.InvalidateDrawRect(dashedRect);
		}

		/// <summary>
		/// 指定範囲を再描画
		/// </summary>
		/// <param name="rect">--/ [in]  対象範囲</param>
		public void InvalidateDrawRect(Rectangle rect)
		{
			// 空の範囲なら何もしない
			if (rect.IsEmpty) { return; }

			// 指定エリアを再描画
			// スクロール分だけ指定エリアもずらす
			Rectangle invalidateRect = rect;
			// AutoScrollPosition is negative when scrolled, so adding it turns board coordinates
			// into client coordinates.
			invalidateRect.Offset(this.AutoScrollPosition);
			// Grown by one pixel on each side so the frame's edge pixels are repainted too.
			invalidateRect.Inflate(1, 1);
			this.Invalidate(invalidateRect);
		}

		/// <summary>
		/// マウスアップ時の図形移動モードの処理
		/// </summary>
		private void ModifyMoveDuplicateMouseUp()
		{
			int moveX = this.ModifyPrevPoint.X - this.ModifyStartPoint.X;
			int moveY = this.ModifyPrevPoint.Y - this.ModifyStartPoint.Y;
			if (moveX != 0 || moveY != 0)
			{
				double zoom = this.CurrentBoard.GetZoom();
				double xZoom = this.CurrentBoard.ComputeXZoom();
				// 図形ごとの倍率での移動量
				List<Point> getOffsets(DrawItem i) => zoom == i.Zoom ? Tool.Get2PointList(moveX, moveY) : Tool.Get2PointList(i.GetZoomed(moveX, zoom, xZoom), i.GetZoomed(moveY, zoom));
				if (this.Status == UIStatus.ModifyMove)
				{
					// 移動
					this.PushHistory("Move");

					// 移動量を図形に反映
					this.ModifyItemList.ForEach(i => i.ModifyPoints(getOffsets(i)));
				}
				else
				{
					// 複製
					this.PushHistory("Duplicate");
					// 複製した図形を順序に追加
					List<List<DrawItem>> orderItems = this.ModifyItemList
						.Select(i => i.Clone(getOffsets(i)))
						.ToList();
					// The clones go after the board's groups, one group each.
					this.CurrentBoard.OrderItems.AddRange(orderItems);
				}
			}

			// These steps run whether or not anything moved, so a click without a drag still
			// leaves the modify mode.
			this.Status = UIStatus.Draw;
			this.ModifyStartPoint = new Point(-1, -1);
			this.ModifyItemList.Clear();
			this.ChangeCursor();
			this.RefreshTitleBar();
			this.ResumeBlink();
			this.Refresh();
		}

		/// <summary>
		/// マウスアップ時の図形リサイズモードの処理
		/// </summary>
		private void ModifyResizeMouseUp()
		{
			Rectangle resizeRect = this.GetModifyResizeRectangle(this.ModifyPrevPoint);
			// Resizing goes ahead if either side of the new or old frame is positive, so a frame
			// flat on one axis can still be resized.
			if (0 < resizeRect.Width || 0 < resizeRect.Height)
			{
				if (0 < this.ModifyCursorRectangle.Width || 0 < this.ModifyCursorRectangle.Height)
				{
					// History is only pushed when the frame actually changed.
					if (resizeRect != this.ModifyCursorRectangle)
					{
						// リサイズ
						this.PushHistory("Resize");

						double zoom = this.CurrentBoard.GetZoom();
						double xZoom = this.CurrentBoard.ComputeXZoom();
						this.ModifyItemList.ForEach(i =>
						{
							// Horizontal scale takes the X stretch into account and is given in
							// percent, hence the factor of 100; the vertical scale uses zoom
							// alone.
							double itemZoomX = i.Zoom * 100.0 / (zoom * xZoom);
							double itemZoomY = i.Zoom / zoom;
							i.Points = i.Points.Select(p => new Point(
								ResizeCoordinate(p.X, this.ModifyCursorRectangle.Left, this.ModifyCursorRectangle.Width, resizeRect.Left, resizeRect.Width, itemZoomX),
								ResizeCoordinate(p.Y, this.ModifyCursorRectangle.Top, this.ModifyCursorRectangle.Height, resizeRect.Top, resizeRect.Height, itemZoomY))).ToList();
							if (i.IsTextEnabled())
							{
								// Text shapes have their end adjusted to the new size.
								this.AdjustTextEnd(i);
							}
						});
					}
				}
			}

			this.Status = UIStatus.Draw;
			// int.MinValue marks that no resize handle is chosen.
			this.ModifyResizeSign = new Point(int.MinValue, int.MinValue);
			this.ModifyStartPoint = new Point(-1, -1);
			this.ModifyItemList.Clear();
			this.ChangeCursor();
			this.RefreshTitleBar();
			this.ResumeBlink();
			this.Refresh();
		}

		/// <summary>
		/// マウスアップ時のプレゼンテーションモードの処理
		/// </summary>
		/// <param name="upButton"></param>
		/// <param name="position"></param>
		private void PresentationMouseUp(MouseButtons upButton, Point position)
		{
			// 右ボタンの場合は、右クリックメニューを表示
			if (upButton == MouseButtons.Right)
			{
				this.PresentationRightClickPosition = position;
				this.SetupPresentationGroupMenu();
				this.PresentationMenuStrip.Show(Control.MousePosition);
				return;
			}

			// 自由線を追加
			List<PointF> relativeList = Tool.ThinFreeLine(this.DrawPointList).Select(p => new PointF((float)p.X / (float)this.ClientSize.Width, (float)p.Y / (float)this.ClientSize.Height)).ToList();
			// Three or more points after thinning count as a scribble; fewer counts as a click,
			// which goes on to links or the next step.
			if (2 < relativeList.Count)
			{
				Color color = Properties.Settings.Default.ScribbleColor;
				int density = Properties.Settings.Default.ScribbleDensity;
				int lineWidth = Properties.Settings.Default.ScribbleWidth;
				this.ScribbleItemList.Add(new ScribbleItem(color, density, lineWidth, relativeList, null));
				this.Refresh();
				return;
			}

			// リンクを開く
			if (this.CurrentLinkItem != null)
			{
				if (!this.InvokeLinkCommand(this.CurrentLinkItem.LinkFile))
				{
					// A relative link needs the board's file name to resolve against, so an
					// unnamed board cannot follow one.
					if (this.CurrentBoard.Name.Any())
					{
						string linkPath = Path.Combine(Path.GetDirectoryName(this.CurrentBoard.Name), this.CurrentLinkItem.LinkFile);
						// With a list of presentation files, only links to one of them are
						// followed, compared without case.
						if (this.PresentationFiles == null || this.PresentationFiles.Any(pf => pf.ToLower() == linkPath.ToLower()))
						{
							if (this.SlideshowPlaying)
							{
								// スライドショー中なら止める
								this.StopSlideshow();
							}

							// 戻る用に記録する
							this.LinkStack.Push(string.Format("{0};{1}", this.CurrentBoard.Name, this.PresentationIndex));
							this.CurrentLinkItem = null;
							this.OpenOtherFile(linkPath, 0);
							return;
						}
					}
				}
				// A click on a link never moves to the next step, even when the link could not be
				// opened.
				return;
			}

			// 次へ
			this.GoNext();
		}

		/// <summary>
		/// リンクコマンドを実行する
		/// </summary>
		/// <param name="link"></param>
		/// <returns>trueならコマンド実行済み</returns>
		private bool InvokeLinkCommand(string link)
		{
			bool invoked = false;
			void selectControl(ToolStripMenuItem targetMenu, Action action)
			{
				// A link is matched against the Text of each link menu item; more than one match
				// runs every matching action.
				if (targetMenu.Text.Equals(link))
				{
					action();
					invoked = true;
				}
			}
			selectControl(this.ModifyLinkFirstFileMenuItem, () => this.OpenFirstFile());
			selectControl(this.ModifyLinkPreviousFileMenuItem, () => this.OpenPreviousFile());
			selectControl(this.ModifyLinkNextFileMenuItem, () => this.OpenNextFile());
			selectControl(this.ModifyLinkLastFileMenuItem, () => this.OpenLastFile());
			selectControl(this.ModifyLinkFirstItemMenuItem, () => this.GoFirstItem());
			selectControl(this.ModifyLinkPreviousItemMenuItem, () => this.GoPrevItem());
			selectControl(this.ModifyLinkNextItemMenuItem, () => this.GoNextItem());
			selectControl(this.ModifyLinkLastItemMenuItem, () => this.GoLastItem());
			selectControl(this.ModifyLinkSlideshowItemMenuItem, () => this.RunSlideshowByItem());
			selectControl(this.ModifyLinkSlideshowFileMenuItem, () => this.RunSlideshowByFile());
			selectControl(this.ModifyLinkStopSlideshowMenuItem, () => this.StopSlideshow());
			selectControl(this.ModifyLinkTimerMenuItem, () => this.StartStopTimerByLink());
			selectControl(this.ModifyLinkRouletteMenuItem, () => this.ShowRouletteMenu());
			selectControl(this.ModifyLinkCloseMenuItem, () => this.CloseViewerByLink());
			return invoked;
		}

		/// <summary>
		/// マウスアップ時のルーレットモードの処理
		/// </summary>
		/// <param name="upButton"></param>
		/// <param name="position"></param>
		private void RouletteMouseUp(MouseButtons upButton, Point position)
		{
			// ルーレット中なら何もしない
			if (this.RouletteRunning)
			{
				return;
			}

			// 右ボタンの場合は、右クリックメニューを表示
			if (upButton == MouseButtons.Right)
			{
				// ルーレット部分を右クリックしてたら、そのルーレットへ切替え
				IEnumerable<int> itemIndexes = Enumerable.Range(1, this.CurrentBoard.OrderItems.Count - 1)
					.Where(i => GetRouletteRectangle(this.CurrentBoard.OrderItems[i], this.ClientSize).Contains(position));
				if (itemIndexes.Any())
				{
					this.SwitchRouletteItem(itemIndexes.First());
				}
				else
				{
					this.SetupRouletteModeMenu();
					this.RouletteMenuStrip.Show(Control.MousePosition);
				}
				return;
			}

			// ルーレット開始
			if (upButton == MouseButtons.Left)
			{
				this.StartRoulette();
				return;
			}
		}

		/// <summary>
		/// 効果音を鳴らす
		/// </summary>
		private void PlaySound()
		{
			string soundName = Properties.Settings.Default.EffectSound;
			// An empty setting means no sound.
			if (!soundName.Any())
			{
				return;
			}

			System.Media.SystemSound sysSound;
			// A system sound name wins over a file of the same name.
			if (SysSoundOptions.GetVaule(soundName, out sysSound))
			{
				sysSound.Play();
				return;
			}

			// A sound file only plays if it is the one currently selected.
			if (this.Sounds.Any() && this.Sounds.GetSelectedFileName().Equals(soundName))
			{
				this.Sounds.GetSelectedSound().Play();
			}
		}

		/// <summary>
		/// タイトルバー再表示
		/// </summary>
		private void RefreshTitleBar()
		{
			// メッセージ表示中は再表示しない
			if (this.TitleBarMessageTimer.Enabled)
			{
				return;
			}

			// ブランクをセットしてから表示しなおす
			this.Text = string.Empty;
			this.DisplayTitle();
		}

		/// <summary>
		/// 座標チェック
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns>範囲外ならtrue</returns>
		private bool CheckPosition(int x, int y)
		{
			// Edge values equal to the client size count as inside.
			return (x < 0 || this.ClientSize.Width < x || y < 0 || this.ClientSize.Height < y);
		}

		/// <summary>
		/// ボードズーム初期化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomDefaultMenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomDefault();
		}

		/// <summary>
		/// 縮小して表示ズーム初期化
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomStrictlyMenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomStrictly();
		}

		/// <summary>
		/// ボードズームイン
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomInMenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomIn(50);
		}

		/// <summary>
		/// ボードズームアウト
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomOutMenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomOut(50);
		}

		/// <summary>
		/// ボードズームイン小ステップ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Zoom120MenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomIn(ZOOM_STEP_120);
		}

		/// <summary>
		/// ボードズームアウト小ステップ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Zoom83MenuItem_Click(object sender, EventArgs e)
		{
			this.ZoomOut(ZOOM_STEP_120);
		}

		/// <summary>
		/// ズーム（幅）延長
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WideMenuItem_Click(object sender, EventArgs e)
		{
			this.WideNarrow(true);
		}

		/// <summary>
		/// ズーム（幅）短縮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NarrowMenuItem_Click(object sender, EventArgs e)
		{
			this.WideNarrow(false);
		}

		/// <summary>
		/// 画像サイズを変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ResizeMenuItem_Click(object sender, EventArgs e)
		{
			this.ResizeByDialog();
		}

		/// <summary>
		/// 画像キャンバスを広げるか切り取る
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TrimExpandMenuItem_Click(object sender, EventArgs e)
		{
			this.TrimExpandByDialog();
		}

		/// <summary>
		/// 画像キャンバスを切り取る＆位置を左上にそろえる
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TrimLeftTopMenuItem_Click(object sender, EventArgs e)
		{
			this.TrimBoard(true);
		}

		/// <summary>
		/// 現在画面の表示対象範囲を画像キャンバスにする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TrimScreenMenuItem_Click(object sender, EventArgs e)
		{
			this.TrimBoard(false);
		}

		/// <summary>
		/// 上に１ページスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollUpMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollPage(-1.0f);
		}

		/// <summary>
		/// 下に１ページスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollDownMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollPage(1.0f);
		}

		/// <summary>
		/// 上に半ページスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollUpHalfMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollPage(-0.5f);
		}

		/// <summary>
		/// 下に半ページスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollDownHalfMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollPage(0.5f);
		}

		/// <summary>
		/// 前のアイテムまでスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PrevItemMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollToItem(false, false);
		}

		/// <summary>
		/// 次のアイテムまでスクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NextItemMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollToItem(true, false);
		}

		/// <summary>
		/// 前のアイテム遷移をシミュレーション
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void PrevItemSimMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollToItem(false, true);
		}

		/// <summary>
		/// 次のアイテム遷移をシミュレーション
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void NextItemSimMenuItem_Click(object sender, EventArgs e)
		{
			this.ScrollToItem(true, true);
		}

		/// <summary>
		/// 左に自動スクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollLeftMenuItem_Click(object sender, EventArgs e)
		{
			this.StartAutoScroll(-Properties.Settings.Default.AutoScrollStride, 0);
		}

		/// <summary>
		/// 右に自動スクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollRightMenuItem_Click(object sender, EventArgs e)
		{
			this.StartAutoScroll(Properties.Settings.Default.AutoScrollStride, 0);
		}

		/// <summary>
		/// 上に自動スクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollUpMenuItem_Click(object sender, EventArgs e)
		{
			this.StartAutoScroll(0, -Properties.Settings.Default.AutoScrollStride);
		}

		/// <summary>
		/// 下に自動スクロール
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollDownMenuItem_Click(object sender, EventArgs e)
		{
			this.StartAutoScroll(0, Properties.Settings.Default.AutoScrollStride);
		}

		/// <summary>
		/// 自動スクロール間隔設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollIntervalMenuItem_Click(object sender, EventArgs e)
		{
			int selectedValue;
			if (!AutoScrollIntervalOptions.Select(sender, out selectedValue))
			{
				return;
			}
			Properties.Settings.Default.AutoScrollInterval = selectedValue;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// 自動スクロール歩幅設定
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AutoScrollStrideMenuItem_Click(object sender, EventArgs e)
		{
			int selectedValue;
			if (!AutoScrollStrideOptions.Select(sender, out selectedValue))
			{
				return;
			}
			Properties.Settings.Default.AutoScrollStride = selectedValue;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// 横に２画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldHorizontal2MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(true, 2);
		}

		/// <summary>
		/// 横に３画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldHorizontal3MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(true, 3);
		}

		/// <summary>
		/// 横に４画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldHorizontal4MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(true, 4);
		}

		/// <summary>
		/// 縦に２画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVertical2MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(false, 2);
		}

		/// <summary>
		/// 縦に３画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVertical3MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(false, 3);
		}

		/// <summary>
		/// 縦に４画面に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVertical4MenuItem_Click(object sender, EventArgs e)
		{
			this.FoldScreen(false, 4);
		}

		/// <summary>
		/// 縦書きで ＋ に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVTextPlusMenuItem_Click(object sender, EventArgs e)
		{
			this.FoldText(true);
		}

		/// <summary>
		/// 縦書きで －に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVTextMinusMenuItem_Click(object sender, EventArgs e)
		{
			this.FoldText(false);
		}

		/// <summary>
		/// 縦書きで N 列に折り畳む
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldVTextNMenuItem_Click(object sender, EventArgs e)
		{
			// メニュー位置から折り畳み数を求めるローカル関数
			ToolStripItem clickedMenu = sender as ToolStripItem;
			bool foldText(ToolStripItemCollection items, ToolStripItem separator)
			{
				int foldCount = items.IndexOf(clickedMenu);
				int menuIndex = items.IndexOf(separator);
				if (foldCount < 0 || menuIndex < 0)
				{
					return false;
				}
				if (menuIndex < foldCount)
				{
					// The fold count comes from how far past the separator the clicked item is:
					// the first item after it folds into 2 columns.
					this.FoldText(foldCount - menuIndex + 1);
					return true;
				}
				// An item before the separator turns the fold off.
				this.RejectTextFold();
				return true;
			}

			if (clickedMenu == null)
			{
				this.RejectTextFold();
				return;
			}

			// The same handler serves the main menu and the context menu; the context menu is
			// tried only when the item is not in the main menu.
			if (foldText(this.FoldMenuItem.DropDownItems, this.FoldVTextMenuSeparator))
			{
				return;
			}

			foldText(this.FoldTextMenuStrip.Items, this.FoldTextMenuSeparator);
		}

		/// <summary>
		/// 折り畳み解除
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FoldTextOffMenuItem_Click(object sender, EventArgs e)
		{
			this.RejectTextFold();
		}

		/// <summary>
		/// グリットサイズを変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void GridSizeMenuItem_Click(object sender, EventArgs e)
		{
			int gridSize;
			if (!GridSizeOptions.Select(sender, out gridSize))
			{
				return;
			}

			// A size of zero or less turns the grid off and keeps the last grid size.
			this.PushHistory(gridSize <= 0 ? "Grid:Off" : "Grid");

			this.CurrentBoard.GridEnabled = (0 < gridSize);
			if (0 < gridSize)
			{
				this.CurrentBoard.GridSize = gridSize;
			}

			// Only an unnamed board saves its grid in the settings, as the default for new boards.
			if (!this.CurrentBoard.Name.Any())
			{
				// ノンネームの場合は記憶しておく
				Properties.Settings.Default.GridEnabled = this.CurrentBoard.GridEnabled;
				Properties.Settings.Default.GridSize = this.CurrentBoard.GridSize;
				Properties.Settings.Default.Save();
			}

			this.Refresh();
		}

		/// <summary>
		/// 描画図形モード変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ModeMenuItem_Click(object sender, EventArgs e)
		{
			ItemType itemType;
			if (ItemModeOptions.Select(sender, out itemType))
			{
				this.ChangeCurrentItem(itemType, false);
			}
		}

		/// <summary>
		/// 画像入替
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ImageMenuItemClick(object sender, EventArgs e)
		{
			if (!(sender is ToolStripMenuItem)) { return; }
			ToolStripMenuItem menu = (ToolStripMenuItem)sender;

			// 画像を選択
			if (!this.Images.Select(menu.Text)) { return; }

			// 画像を渡して描画図形モードチェンジ
			if (this.Images.Any())
			{
				this.ItemImagePath = this.Images.GetSelectedFilePath();
				this.ItemImageBitmap = this.Images.GetSelectedBitmap();
			}
			this.ChangeCurrentItem(ItemType.IMAGE, false);
			this.DisplayTitle();
		}

		/// <summary>
		/// クリップボードから画像を取得
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectClipboardImageMenuItem_Click(object sender, EventArgs e)
		{
			this.SelectItemImageClipboard();
		}

		/// <summary>
		/// 画像の貼り付け
		/// </summary>
		private void SelectItemImageClipboard()
		{
			Bitmap bitmap = Tool.GetCopiedImage();

			if (bitmap == null)
			{
				MessageBox.Show("An error occurred while loading Image\n", "Magjector");
				return;
			}

			this.ItemImageBitmap = bitmap;
			this.ItemImagePath = Constants.COPIED_FILE_NAME;

			// 描画図形モードを画像に変更
			this.ChangeCurrentItem(ItemType.IMAGE, false);

			// フリーラインをクリア
			this.DrawPointList = new List<Point>();
		}

		/// <summary>
		/// 貼り付け画像変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectImageFileMenuItem_Click(object sender, EventArgs e)
		{
			this.SelectItemImageFile(false);
		}

		/// <summary>
		/// 貼り付け画像を登録して変更
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectImageFileRegisterMenuItem_Click(object sender, EventArgs e)
		{
			this.SelectItemImageFile(true);
		}
	}
}
