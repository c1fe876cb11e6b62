/*
 * Handles mouse-button releases on the viewer form. ViewerDialog_MouseUp dispatches on Status, and
 * its Draw branch (DrawMouseUp) does one of several jobs: finishes a right-button selection, runs
 * the two-click eraser or the colour picker, or turns the points in DrawPointList and the pointed
 * rectangle into a new item, a trim, a cut, a zoom or a text search. The helpers constrain points
 * by modifier keys, snap points to text rows, choose resize cursors and draw reversible feedback
 * for links and scribbles. In DrawMouseUp an UndoHistory is built before an item is added and is
 * pushed only if the add returned non-null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
	public partial class ViewerDialog : Form {
		/// <summary>
		/// Pulls the point onto a fixed ratio relative to the last collected point: 1:1 with Alt,
		/// or the image's width:height with Control while placing an image. The shorter leg is
		/// lengthened to match the longer one. For example, with a 1:1 ratio, last point (0,0) and
		/// point (10,4), constrainedValidX is 4-10=-6 and constrainedValidY is 10-4=6, so y becomes
		/// 10. With a 200x100 image, (10,4) becomes (10,5). Integer division truncates.
		/// </summary>
		private Point AdjustDrawPointWithAltCtrl(Point point) {
			if (!DrawPointList.Any()) { return point; }
			int baseW = 0;
			int baseH = 0;
			if (Tool.IsModifierKey(Keys.Alt)) {
				baseW = 1;
				baseH = 1;
			} else if (Tool.IsModifierKey(Keys.Control) && (CurrentItem == ItemType.IMAGE) && ItemImagePath.Any() && (ItemImageBitmap != null)) {
				baseW = ItemImageBitmap.Width;
				baseH = ItemImageBitmap.Height;
			}
			// Without a modifier the point is returned unchanged. This guard also keeps baseW and
			// baseH from reaching the divisions below as zero.
			if (baseW <= 0 || baseH <= 0) { return point; }
			int validX = point.X - DrawPointList.Last().X;
			int validY = point.Y - DrawPointList.Last().Y;
			int constrainedValidX = Math.Abs(validY) * baseW / baseH - Math.Abs(validX);
			int constrainedValidY = Math.Abs(validX) * baseH / baseW - Math.Abs(validY);
			int x = point.X;
			int y = point.Y;
			// If neither value is positive, the point already lies on the ratio and is left as it
			// is.
			if (0 < constrainedValidX) {
				x += constrainedValidX * Math.Sign(validX);
			} else if (0 < constrainedValidY) {
				y += constrainedValidY * Math.Sign(validY);
			}
			return new Point(x, y);
		}

		/// <summary>
		/// Snaps Y to the nearest row boundary at the current zoom. For example, row height 20 at
		/// zoom 150 gives a lineHeight of 30. Then Y=44 gives (44+15)/30=1.96, row 1, Y=30, and
		/// Y=46 gives row 2, Y=60.
		/// </summary>
		private Point AdjustTextLinePoint(Point point) {
			var lineHeight = (float)CurrentBoard.GetRowHeight() * (float)CurrentBoard.GetZoom() / 100.0f;
			int row = (int)((point.Y + lineHeight / 2.0f) / lineHeight);
			return new Point(point.X, (int)(lineHeight * row));
		}

		/// <summary>
		/// signPoint is expected to hold -1, 0 or 1 in each axis, which indexes row Y+1 and column
		/// X+1. For example, (-1,-1) gives SizeNWSE and (0,0) gives No. Other values fall outside
		/// the array.
		/// </summary>
		private Cursor GetResizeCursor(Point signPoint) {
			Cursor[,] cursorPatterns = {
					{Cursors.SizeNWSE, Cursors.SizeNS,     Cursors.SizeNESW},
					{Cursors.SizeWE,   Cursors.No,         Cursors.SizeWE  },
					{Cursors.SizeNESW, Cursors.SizeNS,     Cursors.SizeNWSE}
			};
			return cursorPatterns[signPoint.Y + 1, signPoint.X + 1];
		}

		private void DrawLinkReverse(Point point) {
			// Only items shown so far in the presentation (order groups up to PresentationIndex)
			// with a link count as links; the topmost hit wins.
			var linkItem = CurrentBoard.OrderItems.Take(PresentationIndex + 1).SelectMany(i => i).Where(i => !string.IsNullOrEmpty(i.LinkFile)).Where(i => CurrentBoard.GetItemOutlineRectInPresentation(i, ClientSize).Contains(point)).LastOrDefault();
			// If the hit item equals CurrentLinkItem, both flags are false and nothing is redrawn.
			// Moving from item A to item B redraws A after clearing CurrentLinkItem, then sets and
			// draws B. Moving off all links only redraws the old item.
			bool backChange = (CurrentLinkItem != null) && !CurrentLinkItem.Equals(linkItem);
			bool drawNewLink = (CurrentLinkItem == null) || !CurrentLinkItem.Equals(linkItem);
			if (backChange) {
				var item = CurrentLinkItem;
				CurrentLinkItem = null;
				DrawLinkRect(item);
			}
			if (drawNewLink) {
				CurrentLinkItem = linkItem;
				if (CurrentLinkItem != null) {
					DrawLinkRect(CurrentLinkItem);
				}
			}
		}

		/// <summary>
		/// Appends the point and joins it to the previous one with a reversible line. PointToScreen
		/// is needed because DrawReversibleLine works in screen coordinates. The first point draws
		/// nothing.
		/// </summary>
		private void DrawScribbleReverse(Point point) {
			DrawPointList.Add(point);
			var len = DrawPointList.Count;
			if (1 < len) {
				ControlPaint.DrawReversibleLine(PointToScreen(DrawPointList[len - 2]), PointToScreen(DrawPointList[len - 1]), FRAME_BACK_COLOR);
			}
		}

		private void ViewerDialog_MouseUp(object sender, MouseEventArgs e) {
			// A release of any button other than the one that started the press is ignored.
			// ClickedButton is reset below, so a second release of the same press is ignored too.
			if (e.Button != ClickedButton) return;
			Point clickedPoint = GetScrolledPoint(e.X, e.Y);	// not e.Location
			// Used only by a left release in TextFold. The client width is split into TextTiers
			// equal columns, each one client height further down the board. For example, width
			// 900, TextTiers 3 and e.X=650 give tier 2, so boardY adds two client heights before
			// the panned Y is divided into a row index.
			Func<int> computeLinePos = () => {
				int height = CurrentBoard.GetRowHeight();
				int tierNo = e.X * TextTiers / this.ClientSize.Width;
				int boardY = clickedPoint.Y + (this.ClientSize.Height * tierNo);
				return CurrentBoard.GetPannedY(boardY) / height;
			};
			ClickedButton = MouseButtons.None;
			switch (Status) {
			case UIStatus.Draw:
				DrawMouseUp(e.Button, clickedPoint);
				break;
			case UIStatus.AutoScroll:
				// Leaves auto-scroll by putting back the scroll size and position saved in
				// BeforeFoldScrollSize and BeforeFoldScrollPosition. AutoScroll is switched on
				// first so that the saved minimum size and position take effect.
				Status = UIStatus.Draw;
				AutoScrollTimer.Stop();
				AutoScroll = true;
				SetAutoScrollMinSize(BeforeFoldScrollSize);
				AutoScrollPosition = BeforeFoldScrollPosition;
				ChangeCursor();
				Zoom();
				break;
			case UIStatus.Fold:
				RejectFold();
				break;
			case UIStatus.TextFold:
				// A right release opens the fold menu at the screen mouse position. A left release
				// records the row under the pointer in LinePosInTextFold before calling
				// RejectTextFold.
				if (e.Button == MouseButtons.Right) {
					ResumeBlink();
					this.Refresh();
					SetupFoldTextMenu();
					FoldTextMenuStrip.Show(Control.MousePosition);
				} else {
					LinePosInTextFold = computeLinePos();
					RejectTextFold();
				}
				break;
			case UIStatus.ModifyMove:
			case UIStatus.ModifyDuplicate:
				ModifyMoveDuplicateMouseUp();
				break;
			case UIStatus.ModifyResize:
				ModifyResizeMouseUp();
				break;
			case UIStatus.Presentation:
				PresentationMouseUp(e.Button, clickedPoint);
				break;
			case UIStatus.Roulette:
				RouletteMouseUp(e.Button, clickedPoint);
				break;
			}
		}

		/// <summary>
		/// Works through the cases in order: a click (not a drag) with the right or left button
		/// while no erase is pending, then the eraser, the colour picker, checks on left drags, and
		/// a right release that ends a multi-click shape. Only a left release that survives these
		/// reaches the tool switch, which builds an item or applies a board operation.
		/// </summary>
		private void DrawMouseUp(MouseButtons upButton, Point position) {
			DashedCursorRect = Rectangle.Empty;
			// This block runs only for a plain click, when no eraser target is pending and no
			// drawing points have been collected.
			if ((DeleteItem == null) && !DrawPointList.Any()) {
				if (upButton == MouseButtons.Right) {
					if (Tool.IsModifierKey(Keys.Shift, Keys.Control)) {
						ModifyItemList.Clear();
						ModifyItemList.AddRange(CurrentBoard.OrderItems.SelectMany(i => i));
						if (ModifyItemList.Any()) { ShowItemSelectMessage(ModifyItemList.Count); }
					} else if ((RightClickPrev.X == int.MinValue) || (RightClickStart == RightClickPrev)) {
						DrawItem item = CurrentBoard.GetClickedItem(RightClickStart);
						if (CurrentBoard.IsBackText() && (CurrentItem == ItemType.WORD_MARKER) && !WordBlockMarkerRect.IsEmpty) {
							ResumeBlink();
							SetupWordMenu(item != null);
							this.Refresh();
							WordMenuStrip.Show(Control.MousePosition);
							return;
						} else if ((item == null) && !ModifyItemList.Any()) {
							ResumeBlink();
							this.Refresh();
							SetupEditMenu();
							EditMenuStrip.Show(Control.MousePosition);
							return;
						}
						// With Control, a click adds an unselected item or removes a selected one,
						// and no menu opens, so several items can be gathered. Without Control,
						// the item is only added and the modify menu opens around the outline of
						// all selected items.
						bool keepLast = Tool.IsModifierKey(Keys.Control);
						if (item != null) {
							if (!ModifyItemList.Contains(item)) {
								ModifyItemList.Add(item);
							} else if (keepLast) {
								ModifyItemList.Remove(item);
							}
						}
						if (!keepLast && ModifyItemList.Any()) {
							this.Refresh();
							ModifyCursorRectangle = CurrentBoard.GetItemsOutlineRect(ModifyItemList, true);
							SetupModifyMenu();
							ModifyMenuStrip.Show(Control.MousePosition);
						}
					} else {
						// Adds the items inside the dragged rectangle, skipping ones already
						// selected. No menu is shown.
						var dragItems = CurrentBoard.GetDraggedItems(Tool.DraggedPointsToRectangle(RightClickStart, RightClickPrev));
						ModifyItemList.AddRange(dragItems.Where(i => !ModifyItemList.Contains(i)));
					}
					if (!ModifyItemList.Any()) { ResumeBlink(); }
					ChangeCursor();
					this.Refresh();
					RefreshTitleBar();
					return;
				} else if ((upButton == MouseButtons.Left) && ModifyItemList.Any()) {
					ModifyItemList.Clear();
					ResumeBlink();
					ChangeCursor();
					this.Refresh();
					RefreshTitleBar();
					return;
				}
			}
			// The eraser takes two left clicks: the first marks the item under the pointer, and a
			// second click on the same item deletes it. Clicking on another item or releasing the
			// right button cancels. History is pushed before the removal so the delete can be
			// undone.
			if (CurrentItem == ItemType.ERASER) {
				if (upButton == MouseButtons.Right) {
					DeleteItem = null;
				} else if (DeleteItem == null) {
					DeleteItem = CurrentBoard.GetClickedItem(position);
				} else {
					if (DeleteItem == CurrentBoard.GetClickedItem(position)) {
						PushHistory("Delete");
						CurrentBoard.RemoveItem(DeleteItem);
						CurrentBoard.CondenseOrderItems();
					}
					DeleteItem = null;
				}
				RefreshTitleBar();
				if (DeleteItem == null) { ResumeBlink(); }
				this.Refresh();
				return;
			} else if (CurrentItem == ItemType.SYRINGE) {
				// The screen is captured, and the capture's offset is subtracted from the cursor
				// position to get image coordinates. Only a point inside the image updates the
				// colour, turns AutoColor off and returns to the previous tool. The capture is
				// disposed in both cases.
				Point offset;
				var image = Tool.GetWholeScreenImage(out offset);
				int clickedX = Cursor.Position.X - offset.X;
				int clickedY = Cursor.Position.Y - offset.Y;
				if ((0 <= clickedX) && (clickedX < image.Width) && (0 <= clickedY) && (clickedY < image.Height)) {
					Properties.Settings.Default.DrawColor = image.GetPixel(clickedX, clickedY);
					Properties.Settings.Default.AutoColor = false;
					Properties.Settings.Default.Save();
					ChangeCurrentItem(PreviousItem);
				}
				image.Dispose();
				return;
			} else if ((upButton == MouseButtons.Left) && WordBlockMarkerRectForDisp.IsEmpty) {
				if (DragMode) {
					// In drag mode, a two-point drag whose ends differ by less than 5 pixels on
					// both axes counts as a click. For example, (10,10) and (13,12) differ by 3
					// and 2, so the second point is dropped, drag mode ends and the method returns
					// with the first point kept.
					if (DrawPointList.Count <= 1) {
						DragMode = false;
					} else if (DrawPointList.Count == 2) {
						int diffX = Math.Abs(DrawPointList[0].X - DrawPointList[1].X);
						int diffY = Math.Abs(DrawPointList[0].Y - DrawPointList[1].Y);
						if ((diffX < 5) && (diffY < 5)) {
							DragMode = false;
							DrawPointList.RemoveAt(1);
						}
					}
					if (!DragMode) {
						return;
					}
				} else if (DrawPointList.Count <= 1) {
					LineDrawn = false;
					DrawPointList.Clear();
					return;
				}
			} else if (upButton == MouseButtons.Right) {
				// A right release ends a multi-click shape without creating it here. For a polygon
				// with three or more points, a reversible line is drawn between its first and last
				// points.
				if ((CurrentItem == ItemType.POLYGON) && (3 <= DrawPointList.Count)) {
					ControlPaint.DrawReversibleLine(GetCursorPoint(DrawPointList.First()), GetCursorPoint(DrawPointList.Last()), FRAME_BACK_COLOR);
				}
				if ((CurrentItem == ItemType.LINE) || (CurrentItem == ItemType.ARROW) || (CurrentItem == ItemType.POLYGON)) { LineDrawn = false; }
				return;
			}

			// Centre zoom is not applied to the rectangle for the text tool.
			var rect = GetPointedRectangle((CurrentItem != ItemType.TEXT) && CenterZoom);
			if (CurrentItem == ItemType.SCISSORS) {
				if (!rect.IsEmpty) {
					this.Refresh();
					// With Control on a text background, the dragged lines are copied to the
					// clipboard, joined with the board's LineFeedCode, or with Environment.NewLine
					// when that is empty.
					if (Tool.IsModifierKey(Keys.Control) && CurrentBoard.IsBackText()) {
						var draggedText = CurrentBoard.GetDraggedText(this, rect);
						if ((draggedText != null) && draggedText.Any()) {
							Clipboard.SetText(string.Join(string.IsNullOrEmpty(CurrentBoard.LineFeedCode) ? Environment.NewLine : CurrentBoard.LineFeedCode, draggedText));
						}
					} else {
						Point pos;
						// Converted before the capture: under X this waits until the repaint
						// that erased the drag frame has reached the screen.
						var clippedRect = this.RectangleToScreen(rect);
						var image = Tool.GetWholeScreenImage(out pos);
						// The rectangle is moved by the scroll position and then by the capture
						// origin, so that it indexes pixels of the captured image.
						clippedRect.Offset(this.AutoScrollPosition);
						clippedRect.Offset(new Point(-pos.X, -pos.Y));
						var clippedImage = new Bitmap(clippedRect.Width, clippedRect.Height);
						using (var g = Graphics.FromImage(clippedImage)) {
							g.DrawImage(image, 0, 0, clippedRect, GraphicsUnit.Pixel);
						}
						image.Dispose();
						var item = new DrawItem(clippedImage, "Clipped", Properties.Settings.Default.DrawDensity, CurrentBoard.GetZoom(), rect);
						// The clipped image becomes a new item that is passed to ModifyDuplicate
						// through ModifyItemList.
						ModifyItemList.Add(item);
						ModifyDuplicate();
						DisplayTitle();
					}
				}
				DrawPointList = new List<Point>();
				return;
			}

			// History is pushed before every order group is discarded, so the automatic clear can
			// be undone.
			if (Properties.Settings.Default.AutoClear) {
				PushHistory("AutoDelete");
				CurrentBoard.OrderItems = new List<List<DrawItem>>();
			}
			if (CurrentBoard.WideNarrow != 0) {
				var xZoom = CurrentBoard.ComputeXZoom();
				// Divides X by the board's horizontal zoom percentage. For example, with xZoom
				// 200, x=300 becomes 150.
				DrawPointList = DrawPointList.Select(p => new Point(p.X * 100 / xZoom, p.Y)).ToList();
			}
			SetAutoColor();
			Color color = Properties.Settings.Default.DrawColor;
			int density = Properties.Settings.Default.DrawDensity;
			int lineWidth = Properties.Settings.Default.LineWidth;
			string lineStyle = Properties.Settings.Default.LineStyle ?? "";
			bool fill = Properties.Settings.Default.Fill;
			string hatch = Properties.Settings.Default.Hatch ?? "";
			bool punch = Properties.Settings.Default.Punch;
			// Scaling each axis by √2 makes the oval pass through the corners of the dragged
			// rectangle. Each side grows by (√2−1)/2 of the size, so a 100x60 rectangle gets dx=20
			// and dy=12 and becomes 140x84.
			if ((CurrentItem == ItemType.OVAL) && Tool.IsModifierKey(Keys.Control)) {
				int dx = (int)((rect.Width * (Math.Sqrt(2) - 1)) / 2);
				int dy = (int)((rect.Height * (Math.Sqrt(2) - 1)) / 2);
				rect.Inflate(dx, dy);
			}
			// Each UndoHistory is built before its AddItem call and is dropped when the add
			// returns null, so nothing is pushed for an item that was not created.
			UndoHistory undoHistory = null;
			switch (CurrentItem) {
			case ItemType.SQUARE:
				undoHistory = new UndoHistory(CurrentBoard, "Square");
				if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, fill, hatch, punch, rect) == null) {
					undoHistory = null;
				}
				break;
			case ItemType.OVAL:
				undoHistory = new UndoHistory(CurrentBoard, "Oval");
				if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, fill, hatch, punch, rect) == null) {
					undoHistory = null;
				}
				break;
			case ItemType.CROSS:
				undoHistory = new UndoHistory(CurrentBoard, "Cross");
				if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, false, string.Empty, punch, rect) == null) {
					undoHistory = null;
				}
				break;
			case ItemType.LINE:
				undoHistory = new UndoHistory(CurrentBoard, "Line");
				if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, false, string.Empty, punch, DrawPointList) == null) {
					undoHistory = null;
				}
				break;
			case ItemType.ARROW:
				undoHistory = new UndoHistory(CurrentBoard, "Arrow");
				// For arrows, the fill argument carries the state of the Shift key.
				if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, Tool.IsModifierKey(Keys.Shift), string.Empty, punch, DrawPointList) == null) {
					undoHistory = null;
				}
				break;
			case ItemType.POLYGON:
				if (3 <= DrawPointList.Count) {
					undoHistory = new UndoHistory(CurrentBoard, "Polygon");
					if (CurrentBoard.AddItem(CurrentItem, color, density, lineWidth, lineStyle, fill, hatch, punch, DrawPointList) == null) {
						undoHistory = null;
					}
				}
				break;
			case ItemType.FREE:
				// The freehand points are thinned first, and at least two must remain for a free
				// line.
				var list = Tool.ThinFreeLine(DrawPointList);
				if (1 < list.Count) {
					undoHistory = new UndoHistory(CurrentBoard, "Free");
					if (CurrentBoard.AddItem(ItemType.FREE, color, density, lineWidth, lineStyle, fill, hatch, punch, list) == null) {
						undoHistory = null;
					}
				}
				break;
			case ItemType.TEXT:
				ShowDashedRect(rect);
				var textRect = GetWideNarrowRect(rect);
				textRect.Offset(this.AutoScrollPosition);
				var frm = new TextDialog(RectangleToScreen(textRect));
				var dlgRes = frm.ShowDialog(this);
				var inputedText = frm.InputedText;
				if ((dlgRes == DialogResult.OK) && inputedText.Any()) {
					var hstr = new UndoHistory(CurrentBoard, "Text");
					// Each non-blank line becomes its own item. The rectangle moves down one
					// rectangle height per line, snapped by AdjustGridPoint, and blank lines still
					// advance it. All lines share one UndoHistory, which is kept only if some item
					// was added.
					foreach (var line in inputedText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)) {
						var item = (line.Trim().Any()) ? CurrentBoard.AddTextItem(line, frm.SelectedFont, color, density, punch, rect) : null;
						if (item != null) {
							AdjustTextEnd(item);
							undoHistory = hstr;
						}
						var nextPos = AdjustGridPoint(new Point(rect.Left, rect.Top + rect.Height));
						rect = new Rectangle(nextPos, rect.Size);
					}
					// The chosen font is saved as the default only when text was added and the
					// font differs from the stored one.
					if ((undoHistory != null) && (frm.SelectedFont != Properties.Settings.Default.TextFont)) {
						Properties.Settings.Default.TextFont = frm.SelectedFont;
						Properties.Settings.Default.Save();
					}
				}
				frm.Dispose();
				HideDashedRect();
				break;
			case ItemType.IMAGE:
				if (ItemImagePath.Any() && (ItemImageBitmap != null)) {
					undoHistory = new UndoHistory(CurrentBoard, "Image");
					if (CurrentBoard.AddImageItem(ItemImageBitmap, Path.GetFileName(ItemImagePath), density, rect) == null) {
						undoHistory = null;
					}
				}
				break;
			case ItemType.WORD_MARKER:
				if(CurrentBoard.IsBackText()) {
					var words = CurrentBoard.GetDraggedText(this, rect);
					List<string> targetWords = null;
					var targetRect = Rectangle.Empty;
					// If GetDraggedText returns null, the search falls back to WordMarkerText
					// within WordBlockMarkerRect. An empty list of words does nothing.
					if (words == null) {
						if(!string.IsNullOrEmpty(WordMarkerText)) {
							targetWords = new List<string> { WordMarkerText };
							targetRect = WordBlockMarkerRect;
						}
					} else if (words.Any()) {
						targetWords = words;
						targetRect = rect;
					}
					if ((targetWords != null) && targetWords.Any()) {
						// A single word with Shift and Control opens multi-search, and a single
						// dragged word opens the search dialog. Otherwise every match is marked,
						// with Shift turning case sensitivity off, Alt turning off forProgrammer,
						// and Control passed as the last flag.
						if ((targetWords.Count == 1) && Tool.IsModifierKey(Keys.Shift, Keys.Control)) {
							OpenMultiSearchDialog(targetWords.First());
						} else if ((targetWords.Count == 1) && (words != null)) {
							OpenSearchTextDialog(targetWords.First());
						} else {
							bool caseSensitive = !Tool.IsModifierKey(Keys.Shift);
							bool forProgrammer = !Tool.IsModifierKey(Keys.Alt);
							var textRects = SearchText(targetWords, caseSensitive, forProgrammer, targetRect, Tool.IsModifierKey(Keys.Control));
							if ((textRects != null) && textRects.Any()) {
								var markerInfo = new WordMarkerInfo(string.Join("\r\n", targetWords), caseSensitive, forProgrammer, false);
								MarkTextRects(textRects, targetWords.Where(l => l.Any()).First(), markerInfo);
							}
						}
					}
				}
				break;
			case ItemType.CODE_BLOCK_MARKER:
				if (CurrentBoard.IsBackText() && !WordBlockMarkerRect.IsEmpty) {
					MarkTextRects(new List<TextRect> { new TextRect(string.Empty, WordBlockMarkerRect) }, null, null);
				}
				break;
			case ItemType.LOUPE:
				PushHistory("Loupe");
				// The zoom ratio numN/numD is ZoomPower times client width over rectangle width.
				// It is clamped to ZOOM_MIN..ZOOM_MAX percent, and the comparisons use long
				// products to avoid overflow. For example, power 1/1, client width 1000 and
				// rectangle width 250 give 400%. A zero-width rectangle clamps to the maximum.
				var numN = CurrentBoard.ZoomPower.N * this.ClientSize.Width;
				var numD = CurrentBoard.ZoomPower.D * rect.Width;
				if ((long)numD * Constants.ZOOM_MAX < (long)numN * 100) {
					numN = Constants.ZOOM_MAX;
					numD = 100;
				} else if ((long)numN * 100 < (long)numD * Constants.ZOOM_MIN) {
					numN = Constants.ZOOM_MIN;
					numD = 100;
				}
				Zoom(numN, numD, rect.Location);
				if (Tool.IsModifierKey(Keys.Control)) {
					TrimBoard(false);
				}
				break;
			case ItemType.TRIMMER:
				// The margins are in board coordinates and clamped to zero or more. On a text
				// background the width is left untouched. For example, width 1000 with panned
				// edges 100 and 700 gives left 100 and right 300, leaving 600. The trim runs only
				// if a positive area remains.
				if (CurrentBoard.IsBackText() || (0 < rect.Width)) {
					if (0 < rect.Height) {
						int left = CurrentBoard.IsBackText() ? 0 : Math.Max(0, CurrentBoard.GetPannedX(rect.Left));
						int right = CurrentBoard.IsBackText() ? 0 : Math.Max(0, CurrentBoard.Width - CurrentBoard.GetPannedX(rect.Right));
						int top = Math.Max(0, CurrentBoard.GetPannedY(rect.Top));
						int bottom = Math.Max(0, CurrentBoard.Height - CurrentBoard.GetPannedY(rect.Bottom));
						if ((0 < CurrentBoard.Width - left - right) && (0 < CurrentBoard.Height - top - bottom)) {
							PushHistory("Trim");
							TrimExpand(-left, -right, -top, -bottom);
						}
					}
				}
				break;
			case ItemType.CUTTER_H:
				if (0 < rect.Width) {
					// Both edges are clamped into 0..Width in board coordinates, and the strip
					// between them is cut only if it has a positive width.
					int left = restrictX(rect.Left);
					int right = restrictX(rect.Right);
					int wid = Math.Max(0, right - left);
					if (0 < wid) {
						PushHistory("CutH");
						Cut(left, wid, true);
					}
				}
				break;
			case ItemType.CUTTER_V:
				if (0 < rect.Height) {
					int top = restrictY(rect.Top);
					int bottom = restrictY(rect.Bottom);
					int hgt = Math.Max(0, bottom - top);
					if (0 < hgt) {
						PushHistory("CutV");
						Cut(top, hgt, false);
					}
				}
				break;
			case ItemType.RULER:
				undoHistory = new UndoHistory(CurrentBoard, "Ruler");
				// Rulers always use density 100, width 1, no line style, no fill and no punch.
				if (CurrentBoard.AddItem(CurrentItem, color, 100, 1, string.Empty, false, string.Empty, false, DrawPointList) == null) {
					undoHistory = null;
				}
				break;
			}
			// Converts a client position to board coordinates clamped to the board size.
			int restrictX(int pos) {
				return Math.Max(0, Math.Min(CurrentBoard.Width, CurrentBoard.GetPannedX(pos)));
			}
			int restrictY(int pos) {
				return Math.Max(0, Math.Min(CurrentBoard.Height, CurrentBoard.GetPannedY(pos)));
			}
			// Only an added item refreshes the title, pushes its history and plays the sound.
			if (undoHistory != null) {
				RefreshTitleBar();
				PushHistory(undoHistory);
				PlaySound();
			}
			DrawPointList = new List<Point>();
			ResumeBlink();
			this.Refresh();
		}

		/// <summary>
		/// Wraps a single search string in a list and passes false for the final flag.
		/// </summary>
		private List<TextRect> SearchText(string targetText, bool caseSensitive, bool forProgrammer, Rectangle targetRect) {
			return SearchText(new List<string> { targetText }, caseSensitive, forProgrammer, targetRect, false);
		}
	}
}
