/*
 * Paints the viewer's client area for each display mode and builds the Modify menus that change
 * the items being edited. Fold, roulette, presentation and scroll modes each compose an already
 * rendered board image in their own way. PaintImageItem draws the board itself in layers:
 * background, grid, items (optionally through the reusable StretchBitmap), then back text. The
 * modify handlers share one pattern. A Setup method collects the distinct values of the enabled
 * items in ModifyItemList and builds a submenu. A click then calls PushHistory before changing the
 * items, and calls SettleModify afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class ViewerDialog : Form
    {
        /// <summary>
        /// Splits one long rendering of the board into strips that are stacked across the client
        /// area. Each strip except the outer ends fades into the background at its edges. A
        /// positive FoldTiers gives horizontal strips stacked downward, and a negative one gives
        /// vertical strips laid side by side.
        /// </summary>
        private void PaintForFold(Graphics grph)
        {
            // The sign of FoldTiers picks the direction and its magnitude is the strip count, so
            // zero draws nothing.
            int foldTier = Math.Abs(FoldTiers);
            if (foldTier == 0) {
                return;
            }
            if (Status == UIStatus.Fold && 0 < FoldTiers) {
                // Each strip shows ClientSize.Width pixels of the long image but advances by only
                // Width - FOLD_MARGIN, so neighbours overlap by FOLD_MARGIN. With an 800x600
                // client, 3 tiers and a margin of 40, this gives width 760*3+40 = 2320 and height
                // (600-60)/3 = 180.
                int width = (ClientSize.Width - FOLD_MARGIN) * foldTier + FOLD_MARGIN;
                int height = (ClientSize.Height - 30 * (foldTier - 1)) / foldTier;
                Bitmap bmp = new Bitmap(width, height);
                Graphics imgGraph = Graphics.FromImage(bmp);
                PaintImageItem(imgGraph, Point.Empty, new Size(width, height), Point.Empty);
                grph.Clear(VIEWER_BACK_COLOR);
                int rights = ClientSize.Width - FOLD_MARGIN;
                foreach (int tier in Enumerable.Range(0, foldTier)) {
                    // Strips are separated by a 30 pixel gap; in the example above they sit at y =
                    // 0, 210 and 420 and read source x = 0, 760 and 1520.
                    int y = (height + 30) * tier;
                    int left = rights * tier;
                    grph.DrawImage(bmp, 0, y, new Rectangle(left, 0, ClientSize.Width, height), GraphicsUnit.Pixel);

                    // Side 0 fades the left edge and side 1 the right edge. The first strip's left
                    // edge and the last strip's right edge are the true ends of the image, so they
                    // are skipped.
                    foreach (int side in Enumerable.Range(0, 2)) {
                        if (tier == 0 && side == 0) {
                            continue;
                        }
                        if (tier == foldTier - 1 && side == 1) {
                            continue;
                        }
                        // The fade runs from opaque background to transparent on the left side,
                        // and from transparent to opaque on the right side.
                        Rectangle rect = new Rectangle(rights * side, y, FOLD_MARGIN, height);
                        var brush = new LinearGradientBrush(rect,
                            Color.FromArgb(255 * (1 - side), VIEWER_BACK_COLOR),
                            Color.FromArgb(255 * side, VIEWER_BACK_COLOR),
                            LinearGradientMode.Horizontal);
                        grph.FillRectangle(brush, rect);
                        brush.Dispose();
                    }
                }
                imgGraph.Dispose();
                bmp.Dispose();

            } else if (Status == UIStatus.Fold && FoldTiers < 0) {
                // Mirror of the positive case with the axes swapped. Columns share the width with
                // 30 pixel gaps and overlap vertically by FOLD_MARGIN.
                int width = (ClientSize.Width - 30 * (foldTier - 1)) / foldTier;
                int height = (ClientSize.Height - FOLD_MARGIN) * foldTier + FOLD_MARGIN;
                Bitmap bmp = new Bitmap(width, height);
                Graphics imgGraph = Graphics.FromImage(bmp);
                PaintImageItem(imgGraph, Point.Empty, new Size(width, height), Point.Empty);
                grph.Clear(VIEWER_BACK_COLOR);
                int bottoms = ClientSize.Height - FOLD_MARGIN;
                foreach (int tier in Enumerable.Range(0, foldTier)) {
                    int x = (width + 30) * tier;
                    int top = bottoms * tier;
                    grph.DrawImage(bmp, x, 0, new Rectangle(0, top, width, ClientSize.Height), GraphicsUnit.Pixel);

                    foreach (int side in Enumerable.Range(0, 2)) {
                        if (tier == 0 && side == 0) {
                            continue;
                        }
                        if (tier == foldTier - 1 && side == 1) {
                            continue;
                        }
                        Rectangle rect = new Rectangle(x, bottoms * side, width, FOLD_MARGIN);
                        var brush = new LinearGradientBrush(rect,
                            Color.FromArgb(255 * (1 - side), VIEWER_BACK_COLOR),
                            Color.FromArgb(255 * side, VIEWER_BACK_COLOR),
                            LinearGradientMode.Vertical);
                        grph.FillRectangle(brush, rect);
                        brush.Dispose();
                    }
                }
                imgGraph.Dispose();
                bmp.Dispose();
            }

        }

        private Rectangle GetWideNarrowRect(Rectangle rect)
        {
            // The left and right edges are each scaled by the percentage ComputeXZoom()/100, and
            // the width is taken from the scaled edges. This keeps adjacent rectangles touching
            // after integer rounding.
            int xZoom = CurrentBoard.ComputeXZoom();
            int left = rect.Left * xZoom / 100;
            int right = rect.Right * xZoom / 100;
            // Integer division truncates, so with xZoom 150 a rectangle at left 10 and width 5
            // gives left 15 and right 22, which is width 7 rather than 7.5.
            return new Rectangle(left, rect.Top, right - left, rect.Height);
        }

        private void DrawDashRect(Graphics grph, Rectangle rect, Point drawPos)
        {
            Pen pen1 = new Pen(Color.White);
            Pen pen2 = new Pen(Color.Black) { DashStyle = DashStyle.Dash, DashPattern = new float[] { 3, 3 } };
            Rectangle dashRect = rect;
            // drawPos is subtracted so the board coordinates become client coordinates.
            dashRect.Offset(-drawPos.X, -drawPos.Y);
            // A solid white outline is drawn under the black 3-on-3 dashes so the rectangle shows
            // on both light and dark backgrounds.
            grph.DrawRectangle(pen1, dashRect);
            grph.DrawRectangle(pen2, dashRect);
        }

        /// <summary>
        /// Draws the cached roulette image stretched to the client area. While the blink is on, it
        /// adds a cursor over the order item currently selected.
        /// </summary>
        private void PaintForRoulette(Graphics grph)
        {
            if (RouletteSourceBitmap == null) {
                return;
            }
            grph.DrawImage(RouletteSourceBitmap, 0, 0, ClientSize.Width, ClientSize.Height);
            if (!RouletteBlinkOn) {
                return;
            }
            // RouletteIndex indexes RouletteEnabledIndexList, whose entries are themselves indexes
            // into CurrentBoard.OrderItems. Both levels are range-checked.
            if (RouletteIndex < 0 || RouletteEnabledIndexList.Count <= RouletteIndex) {
                return;
            }
            int orderIndex = RouletteEnabledIndexList[RouletteIndex];
            // Order index 0 is rejected, so the first order item never receives a cursor.
            if (orderIndex < 1 || CurrentBoard.OrderItems.Count <= orderIndex) {
                return;
            }
            int cursorWidth = Magjector.Properties.Settings.Default.RouletteCursorWidth;
            Rectangle cursorRect = GetRouletteRectangle(CurrentBoard.OrderItems[orderIndex], ClientSize);
            // A zero-width outline, such as that of a vertical line, is widened to cursorWidth*2
            // centred on it. For example, left 100 with cursorWidth 4 becomes x 96 with width 8.
            // Zero height is handled the same way.
            if (cursorRect.Width == 0) {
                cursorRect = new Rectangle(cursorRect.Left - cursorWidth, cursorRect.Top, cursorWidth * 2, cursorRect.Height);
            }
            if (cursorRect.Height == 0) {
                cursorRect = new Rectangle(cursorRect.Left, cursorRect.Top - cursorWidth, cursorRect.Width, cursorWidth * 2);
            }
            Color rouleteCursorColor = Tool.GetDensityColor(
                Magjector.Properties.Settings.Default.RouletteCursorColor,
                Magjector.Properties.Settings.Default.RouletteCursorDensity);
            // The RouletteCursorFill setting selects a filled block or an outline of cursorWidth.
            if (Magjector.Properties.Settings.Default.RouletteCursorFill) {
                grph.FillRectangle(new SolidBrush(rouleteCursorColor), cursorRect);
            } else {
                grph.DrawRectangle(new Pen(rouleteCursorColor, cursorWidth), cursorRect);
            }
        }

        /// <summary>
        /// Scales an item group's board outline into viewSize. The factor is view/board, with the
        /// zoom fraction N/D folded in by cross-multiplying. For example, a board 1000 wide, a view
        /// 500 wide and N = D = 1 map item left 200 to 100.
        /// </summary>
        private Rectangle GetRouletteRectangle(List<DrawItem> itemList, Size viewSize)
        {
            Rectangle itemRect = CurrentBoard.GetItemsOutlineRect(itemList, false);
            if (itemRect.IsEmpty) {
                // An empty outline is returned unchanged, with no scaling applied.
                return itemRect;
            }
            int viewWidth = viewSize.Width * CurrentBoard.ZoomPower.D;
            int boardWidth = CurrentBoard.Width * CurrentBoard.ZoomPower.N;
            int viewHeight = viewSize.Height * CurrentBoard.ZoomPower.D;
            int boardHeight = CurrentBoard.Height * CurrentBoard.ZoomPower.N;
            // Multiplying before dividing keeps integer precision, and the result is truncated.
            int left = itemRect.Left * viewWidth / boardWidth;
            int top = itemRect.Top * viewHeight / boardHeight;
            int width = itemRect.Width * viewWidth / boardWidth;
            int height = itemRect.Height * viewHeight / boardHeight;
            return new Rectangle(left, top, width, height);
        }

        private void PaintForPresentation(Graphics grph)
        {
            // The slide for PresentationIndex + 1 is stretched to AutoScrollMinSize.
            grph.DrawImage(CurrentBoard.GetFullScreenBitmap(PresentationIndex + 1, null), 0, 0, AutoScrollMinSize.Width, AutoScrollMinSize.Height);

            if (CurrentLinkItem != null) {
                // The current link item gets a half-transparent blue fill with a 2 pixel gold
                // border.
                var rect = CurrentBoard.GetItemOutlineRectInPresentation(CurrentLinkItem, ClientSize);
                var brush = new SolidBrush(Color.FromArgb(128, 128, 128, 255));
                grph.FillRectangle(brush, rect);
                var pen = new Pen(Color.Gold, 2.0f);
                grph.DrawRectangle(pen, rect);
            }

            grph.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var scribbleItem in ScribbleItemList) {
                Pen pen = new Pen(Tool.GetDensityColor(scribbleItem.ForeColor, scribbleItem.Density), scribbleItem.LineWidth);
                // Scribble points are stored as fractions of the client size and are scaled to
                // pixels here, so strokes keep their place when the window is resized.
                grph.DrawCurve(pen, scribbleItem.Points.Select(p => new Point((int)(p.X * ClientSize.Width), (int)(p.Y * ClientSize.Height))).ToArray());
                pen.Dispose();
            }

            if (TimerRunning) {
                // After TimerStartTime is set the timer is drawn every paint. Before that, it is
                // drawn only while TimerBlinkOn is false, so it blinks.
                if (TimerStartTime != DateTime.MinValue || !TimerBlinkOn) {
                    DrawTimer(grph);
                }
            }

        }

        private void DrawTimer(Graphics grph)
        {
            // In countdown mode the shown value is the configured TimerSecond minus the elapsed
            // TimerSeconds, and it goes negative after overrun. For example, 300 - 310 shows
            // "-00:10".
            int timerValue = Magjector.Properties.Settings.Default.TimerCountDown ? Magjector.Properties.Settings.Default.TimerSecond - TimerSeconds : TimerSeconds;
            int timerAbsValue = Math.Abs(timerValue);
            // Minutes wrap at 100, so the text never grows past the two-digit field for those
            // values.
            int timerMinute = (timerAbsValue / 60) % 100;
            int timerSecond = timerAbsValue % 60;
            string timerText = (timerValue < 0 ? "-" : "") + timerMinute.ToString("D2") + ":" + timerSecond.ToString("D2");
            Brush timerBrush = new SolidBrush(Tool.GetDensityColor(Magjector.Properties.Settings.Default.TimerColor, Magjector.Properties.Settings.Default.TimerDensity));
            Font timerFont = new Font("MS UI Gothic", Magjector.Properties.Settings.Default.TimerSize);
            StringFormat timerFormat = new StringFormat();
            int xPosition = Magjector.Properties.Settings.Default.TimerPositionX;
            // The sign of TimerPositionX picks the anchor x: -1 gives 0, 0 gives half the width,
            // and 1 gives the full width. The alignment chosen below keeps the text inside the
            // view.
            int timerX = (Math.Sign(xPosition) + 1) * AutoScrollMinSize.Width / 2;
            timerFormat.Alignment = xPosition < 0 ? StringAlignment.Near : xPosition == 0 ? StringAlignment.Center : StringAlignment.Far;
            // A negative TimerPositionY anchors the text at the top edge. Any other value anchors
            // it at the bottom edge, with the text drawn upward from it.
            bool upper = Magjector.Properties.Settings.Default.TimerPositionY < 0;
            int timerY = upper ? 0 : AutoScrollMinSize.Height;
            timerFormat.LineAlignment = upper ? StringAlignment.Near : StringAlignment.Far;
            grph.TextRenderingHint = TextRenderingHint.AntiAlias;
            grph.DrawString(timerText, timerFont, timerBrush, new Point(timerX, timerY), timerFormat);
            timerFont.Dispose();
            timerBrush.Dispose();
            timerFormat.Dispose();
        }

        /// <summary>
        /// Draws the board bitmap shifted by AutoScrollX/AutoScrollY so that it wraps around. The
        /// part pushed past the edge reappears at the opposite side, separated by a 50 pixel band
        /// of background.
        /// </summary>
        private void PaintForScroll(Graphics grph)
        {
            // During the blink-off phase the alternate blink bitmap is drawn instead.
            Bitmap bitmapPaint = ((BlinkEnabled && !BlinkOn) ? AutoScrollBitmapBlink : AutoScrollBitmap);
            int notOverX = AutoScrollX - 50;
            int notOverY = AutoScrollY - 50;
            if (0 < AutoScrollX) {
                // Clears the 50 pixel band just before the shifted image. For example, with
                // AutoScrollX 200 it clears x 150..200.
                int clearX = AutoScrollX < 50 ? 0 : AutoScrollX - 50;
                Rectangle clearRect = new Rectangle(clearX, 0, 50, AutoScrollMinSize.Height);
                grph.FillRectangle(new SolidBrush(VIEWER_BACK_COLOR), clearRect);
            }
            if (0 < notOverX) {
                // The rightmost notOverX columns of the bitmap are drawn at x 0, so in the example
                // above columns width-150 to width fill x 0..150.
                Rectangle overRect = new Rectangle(bitmapPaint.Width - notOverX, 0, notOverX, AutoScrollMinSize.Height);
                grph.DrawImage(bitmapPaint, 0, 0, overRect, GraphicsUnit.Pixel);
            }
            if (0 < AutoScrollY) {
                int clearY = AutoScrollY < 50 ? 0 : AutoScrollY - 50;
                Rectangle clearRect = new Rectangle(0, clearY, AutoScrollMinSize.Width, 50);
                grph.FillRectangle(new SolidBrush(VIEWER_BACK_COLOR), clearRect);
            }
            if (0 < notOverY) {
                Rectangle overRect = new Rectangle(0, bitmapPaint.Height - notOverY, AutoScrollMinSize.Width, notOverY);
                grph.DrawImage(bitmapPaint, 0, 0, overRect, GraphicsUnit.Pixel);
            }
            // The main copy starts at the scroll offset and is cut to what still fits inside
            // AutoScrollMinSize. Nothing is drawn once the offset reaches the full size.
            int boardVisibleWidth = AutoScrollMinSize.Width - AutoScrollX;
            int boardVisibleHeight = AutoScrollMinSize.Height - AutoScrollY;
            if (0 < boardVisibleWidth && 0 < boardVisibleHeight) {
                Rectangle mapRectBoard = new Rectangle(0, 0, boardVisibleWidth, boardVisibleHeight);
                grph.DrawImage(bitmapPaint, AutoScrollX, AutoScrollY, mapRectBoard, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Renders the drawSize area of the board that starts at the zoomed position srcPosition
        /// into grph at clientPosition. Both the normal view and PaintForFold's off-screen bitmap
        /// use it.
        /// </summary>
        private void PaintImageItem(Graphics grph, Point srcPosition, Size drawSize, Point clientPosition)
        {
            // Paint - Back

            Rectangle drawRect = new Rectangle(clientPosition, drawSize);
            // The checkerboard lies under any transparent pixels of the background image, or under
            // the whole area for a transparent board.
            if (CurrentBoard.BackTransparent || CurrentBoard.SourceBitmap != null) {
                HatchBrush darkBrush = new HatchBrush(HatchStyle.LargeCheckerBoard, Color.FromArgb(99, 99, 99), Color.FromArgb(66, 66, 66));
                grph.FillRectangle(darkBrush, drawRect);
                darkBrush.Dispose();
            }
            if (CurrentBoard.SourceBitmap != null) {
                Rectangle srcRect = new Rectangle(srcPosition, drawSize);
                // GetPannedX and GetPannedY turn zoomed view coordinates into source bitmap
                // pixels, so only the visible part of the image is scaled into drawRect.
                Rectangle panRect = new Rectangle(
                    CurrentBoard.GetPannedX(srcRect.Left),
                    CurrentBoard.GetPannedY(srcRect.Top),
                    CurrentBoard.GetPannedX(srcRect.Width),
                    CurrentBoard.GetPannedY(srcRect.Height));
                grph.DrawImage(CurrentBoard.SourceBitmap, drawRect, panRect, GraphicsUnit.Pixel);
            } else if (CurrentBoard.BackGradation != null) {
                RectangleF absRect = new RectangleF(0, 0, drawSize.Width, drawSize.Height);
                // The gradient brush spans the whole zoomed board, shifted by -srcPosition. This
                // keeps the gradient fixed to the board while scrolling, instead of restarting at
                // each drawn area.
                RectangleF logRect = new RectangleF(new PointF(-srcPosition.X, -srcPosition.Y), CurrentBoard.GetZoomedSize());
                Brush brush = CurrentBoard.BackGradation.CreateBrush(logRect);
                if (brush != null) {
                    grph.FillRectangle(brush, absRect);
                }
            }  else if (!CurrentBoard.BackTransparent) {
                grph.FillRectangle(new SolidBrush(CurrentBoard.BackColor), drawRect);
            }

            // Paint - Grid
            if (CurrentBoard.GridEnabled && 0 < CurrentBoard.GridSize && TextTiers <= 1) {
                // Finds the first grid line after the panned position. With GridSize 20 and a
                // panned X of 45, it is 20 - 5 = 15. An exact multiple gives GridSize, so no line
                // is drawn at 0.
                int gridInitX = CurrentBoard.GridSize - CurrentBoard.GetPannedX(CurrentBoard.Position.X) % CurrentBoard.GridSize;
                int gridInitY = CurrentBoard.GridSize - CurrentBoard.GetPannedY(CurrentBoard.Position.Y) % CurrentBoard.GridSize;
                int gridEndX = CurrentBoard.GetPannedX(drawSize.Width);
                int gridEndY = CurrentBoard.GetPannedY(drawSize.Height);
                Pen dashPen = new Pen(Color.Blue) { DashStyle = DashStyle.Dash };
                Pen solidPen = new Pen(Color.Yellow);
                // The loop steps in panned units and converts each line with GetZoomedX. Drawing
                // the blue dashes over a solid yellow line makes the grid two-coloured.
                for (int x = gridInitX; x < gridEndX; x += CurrentBoard.GridSize) {
                    int paintX = CurrentBoard.GetZoomedX(x);
                    grph.DrawLine(solidPen, paintX, 0, paintX, drawSize.Height);
                    grph.DrawLine(dashPen, paintX, 0, paintX, drawSize.Height);
                }
                for (int y = gridInitY; y < gridEndY; y += CurrentBoard.GridSize) {
                    int paintY = CurrentBoard.GetZoomedY(y);
                    grph.DrawLine(solidPen, 0, paintY, drawSize.Width, paintY);
                    grph.DrawLine(dashPen, 0, paintY, drawSize.Width, paintY);
                }
            }

            // clientOrigin is the board position that falls on client (0,0), which the item and
            // back-text drawing use to place their output.
            Point clientOrigin = new Point(srcPosition.X - clientPosition.X, srcPosition.Y - clientPosition.Y);
            // Items are hidden during the blink-off phase, while the background, grid and back
            // text still show.
            if (!(BlinkEnabled && !BlinkOn)) {
                List<DrawItem> modifyTopItems = null;
                if (Status == UIStatus.Draw) {
                    // DeleteItem takes precedence over ModifyItemList. ModifyItemList is passed as
                    // a copy, while SelectedItemList is passed as it is.
                    if (DeleteItem != null) {
                        modifyTopItems = new List<DrawItem> { DeleteItem };
                    } else if (ModifyItemList.Any()) {
                        modifyTopItems = new List<DrawItem>(ModifyItemList);
                    }
                } else if (Status == UIStatus.ChangeOrder && SelectedItemList.Any()) { 
                    modifyTopItems = SelectedItemList;
                }
                // This must run before the branch so StretchBitmap exists, at the current
                // unstretched size, whenever WideNarrow is nonzero.
                UpdateStretchBitmap();
                if (CurrentBoard.WideNarrow == 0) {
                    CurrentBoard.DrawItems(grph, false, clientOrigin, drawSize, clientPosition, OpenedOrderItems, modifyTopItems, int.MaxValue);
                } else {
                    // Items are drawn unstretched into StretchBitmap and then scaled to the
                    // stretched zoomed size dstW x dstH.
                    int dstW = CurrentBoard.GetZoomedX(CurrentBoard.Width);
                    int dstH = CurrentBoard.GetZoomedY(CurrentBoard.Height);
                    Graphics tmpGraph = Graphics.FromImage(StretchBitmap);
                    // The bitmap is cleared to fully transparent so the background already painted
                    // in grph shows through around the items.
                    tmpGraph.Clear(Color.FromArgb(0, 0, 0, 0));
                    CurrentBoard.DrawItems(tmpGraph, false, Point.Empty, StretchBitmap.Size, Point.Empty, OpenedOrderItems, modifyTopItems, int.MaxValue);
                    grph.InterpolationMode = InterpolationMode.Bicubic;
                    // AutoScrollPosition holds the negated scroll offset, so the stretched image
                    // stays aligned with the scrolled board.
                    grph.DrawImage(StretchBitmap, this.AutoScrollPosition.X, this.AutoScrollPosition.Y, dstW, dstH);
                    tmpGraph.Dispose();
                }
            }

            // Back text is drawn last, over the items.
            if (CurrentBoard.IsBackText()) {
                CurrentBoard.DrawBackText(grph, clientOrigin, drawSize, CurrentBoard.GetZoom());
            }

        }

        /// <summary>
        /// Keeps StretchBitmap matched to the board's unstretched zoomed size. It is disposed and
        /// set to null when WideNarrow is 0, reused when the size is unchanged, and otherwise
        /// replaced by a 32 bpp ARGB bitmap that keeps transparency.
        /// </summary>
        private void UpdateStretchBitmap()
        {
            if (CurrentBoard.WideNarrow == 0) {
                if (StretchBitmap != null) {
                    StretchBitmap.Dispose();
                }
                StretchBitmap = null;
                return;
            }
            int dstW = CurrentBoard.GetZoomedXWithoutStretch(CurrentBoard.Width);
            int dstH = CurrentBoard.GetZoomedY(CurrentBoard.Height);
            if (StretchBitmap != null) {
                if (StretchBitmap.Width == dstW && StretchBitmap.Height == dstH) {
                    return;
                }
                StretchBitmap.Dispose();
            }
            StretchBitmap = new Bitmap(dstW, dstH, PixelFormat.Format32bppArgb);
        }

        private void PushHistory(string historyText)
        {
            // The snapshot is taken from CurrentBoard before the caller changes it, so undoing
            // restores the earlier state.
            PushHistory(new UndoHistory(CurrentBoard, historyText));
        }
        private void PushHistory(UndoHistory history)
        {
            UndoHistoryStack.Push(history);
            // Any new recorded change discards the redo chain.
            RedoHistoryStack.Clear();
        }

        private void SecondNoTimer_Tick(object sender, EventArgs e)
        {
            // The timer stops itself, so it fires once per start and only clears Expect2ndNo.
            Expect2ndNoTimer.Stop();
            Expect2ndNo = false;
        }

        /// <summary>
        /// Rebuilds every Modify submenu from the current ModifyItemList, setting each submenu's
        /// text, enabled state and entries.
        /// </summary>
        private void SetupModifyMenu()
        {
            SetupModifyColorMenu();
            SetupModifyDensityMenu();
            SetupModifyLineWidthMenu();
            SetupModifyLineStyleMenu();
            SetupModifyFillMenu();
            SetupModifyPunchMenu();
            SetupModifyFontMenu();
            SetupModifyTextMenu();
            SetupModifyLinkMenu();
            SetupModifyImageMenu();
            SetupModifyExtractOptionsMenu();
            SetupModifySelectSimilarMenu();
            SetupModifySelectReverseMenu();
            SetupModifyDisplayOrderMenu();
            SetupModifyDecorateMenu();
            SetupModifyMoveMenu();
            SetupModifyDuplicateMenu();
            SetupModifyResizeMenu();
            SetupModifyDeleteMenu();
            SetupModifyTweakMenu();
            SetupModifyArrangeMenu();
            SetupModifyAdjustIntervalMenu();
        }

        private void SetupModifyColorMenu()
        {
            // Only items for which IsColorEnabled is true count, and duplicate colours are
            // removed.
            List<Color> itemColors = ModifyItemList.Where(i => i.IsColorEnabled()).Select(i => i.ForeColor).Distinct().ToList();

            ModifyColorMenuItem.Text = "Color";
            ModifyColorMenuItem.Enabled = itemColors.Any();
            // With no such items the submenu is disabled and its old drop-down entries are left as
            // they were.
            if (!itemColors.Any()) {
                return;
            }
            // One distinct colour is named in the menu text, and several show "...".
            ModifyColorMenuItem.Text += " (" + (itemColors.Count == 1 ? Tool.GetColorName(itemColors.First()) : "...") + ")";
            ModifyColorOptions = new ColorOptions(ModifyColorMenuItem_Click);
            // Options are the custom colours, then the colours used on the board, then the default
            // draw colour if it is not already present.
            ModifyColorOptions.AddColors(CustomColorList);
            ModifyColorOptions.AddUsedColors(CurrentBoard);
            if (!ModifyColorOptions.IsColorExist(Magjector.Properties.Settings.Default.DrawColor)) {
                ModifyColorOptions.AddColors(new List<Color>() { Magjector.Properties.Settings.Default.DrawColor });
            }

            // Every option whose colour appears among the selected items is checked.
            ModifyColorOptions.UpdateChecks(c => Tool.ContainsColor(itemColors, c));

            ModifyColorMenuItem.DropDownItems.Clear();
            ModifyColorMenuItem.DropDownItems.AddRange(ModifyColorOptions.MenuItemList.ToArray());

            ModifyColorMenuItem.DropDownItems.Add(new ToolStripSeparator());
            var customItem = new ToolStripMenuItem("Custom Color", null, ModifyCustomColorMenuItem_Click);
            ModifyColorMenuItem.DropDownItems.Add(customItem);
            var registerItem = new ToolStripMenuItem("Custom Color -> Register", null, ModifyCustomColorRegisterMenuItem_Click);
            ModifyColorMenuItem.DropDownItems.Add(registerItem);
        }
        private void ModifyColorMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            Color modifyColor;
            // Select returns false when the sender is not one of this menu's options, and then
            // nothing changes.
            if (ModifyColorOptions.Select(sender, out modifyColor)) {
                ModifyColor(modifyColor);
            }
        }
        private void ModifyCustomColorMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyCustomColor(false);
        }
        private void ModifyCustomColorRegisterMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyCustomColor(true);
        }
        /// <summary>
        /// Returns false when the palette is cancelled, before any history is pushed. Otherwise it
        /// applies the chosen colour.
        /// </summary>
        private bool ModifyCustomColor(bool register)
        {
            Color modifyOriginColor = Magjector.Properties.Settings.Default.DrawColor;
            // The palette starts from the first colour-enabled item's colour, or from the default
            // draw colour if there is none.
            DrawItem onlyEnabledItem = ModifyItemList.Where(i => i.IsColorEnabled()).FirstOrDefault();
            if (onlyEnabledItem != null) {
                modifyOriginColor = onlyEnabledItem.ForeColor;
            }

            var dialog = new PaletteDialog(modifyOriginColor);
            if (dialog.ShowDialog(this) == DialogResult.Cancel) {
                return false;
            }
            Color modifyColor = dialog.SelectedColor;
            ModifyColor(modifyColor);
            // Registering adds the colour only when it is neither a default colour nor already in
            // CustomColorList, then calls AfterUpdateCustomColorList.
            if (register && !Tool.ContainsDefaultColor(modifyColor) && !Tool.ContainsColor(CustomColorList, modifyColor)) {
                CustomColorList.Add(modifyColor);
                AfterUpdateCustomColorList();
            }
            return true;
        }

        private void ModifyColor(Color newColor)
        {
            // History is pushed before any item changes, so one undo reverts the whole batch.
            PushHistory("Modify Color");
            // Items without colour support are skipped.
            ModifyItemList.ForEach(i => { if (i.IsColorEnabled()) { i.ForeColor = newColor; } });
            DisplayTitle();
            SettleModify();
        }

        private void SetupModifyDensityMenu()
        {
            List<int> itemDensities = ModifyItemList.Where(i => i.IsDensityEnabled()).Select(i => i.Density).Distinct().ToList();

            ModifyDensityMenuItem.Text = "Density";
            ModifyDensityMenuItem.Enabled = itemDensities.Any();
            if (!itemDensities.Any()) {
                return;
            }
            // A single shared density is shown with a "%" suffix.
            ModifyDensityMenuItem.Text += " (" + (itemDensities.Count == 1 ? itemDensities.First() + "%" : "...") + ")";
            // The predicate lets the options mark each density that some selected item already
            // uses.
            ModifyDensityOptions = new DensityOptions(ModifyDensityMenuItem_Click, (d) => itemDensities.Contains(d));

            ModifyDensityMenuItem.DropDownItems.Clear();
            ModifyDensityMenuItem.DropDownItems.AddRange(ModifyDensityOptions.MenuItemList.ToArray());
        }
        private void ModifyDensityMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            int modifyDensity;
            // The null check covers clicks that arrive before the density options have been built.
            if (ModifyDensityOptions != null && ModifyDensityOptions.Select(sender, out modifyDensity)) {
                ModifyDensity(modifyDensity);
            }
        }

        private void ModifyDensity(int newDensity)
        {
            PushHistory("Modify Density");
            // Only items where IsDensityEnabled is true are changed, and SettleModify runs after
            // the history entry and the changes.
            ModifyItemList.ForEach(i => { if (i.IsDensityEnabled()) { i.Density = newDensity; } });
            SettleModify();
        }

        private void SetupModifyLineWidthMenu()
        {
            List<int> itemWidths = ModifyItemList.Where(i => i.IsLineWidthEnabled()).Select(i => i.LineWidth).Distinct().ToList();

            ModifyLineWidthMenuItem.Text = "Line Width";
            ModifyLineWidthMenuItem.Enabled = itemWidths.Any();
            if (!itemWidths.Any()) {
                return;
            }
            ModifyLineWidthMenuItem.Text += " (" + (itemWidths.Count == 1 ? itemWidths.First() + "px" : "...") + ")";
            // When the items have several widths, the first distinct width in ModifyItemList order
            // is passed to the options.
            ModifyLineWidthOptions = new LineWidthOptions(itemWidths.First(), ModifyLineWidthMenuItem_Click, (w) => itemWidths.Contains(w));

            ModifyLineWidthMenuItem.DropDownItems.Clear();
            ModifyLineWidthMenuItem.DropDownItems.AddRange(ModifyLineWidthOptions.MenuItemList.ToArray());
        }
        private void ModifyLineWidthMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            int modifyWidth;
            if (ModifyLineWidthOptions != null && ModifyLineWidthOptions.Select(sender, out modifyWidth)) {
                ModifyLineWidth(modifyWidth);
            }
        }

        private void ModifyLineWidth(int newWidth)
        {
            PushHistory("Modify Line Width");
            // Items without line-width support keep their width.
            ModifyItemList.ForEach(i => { if (i.IsLineWidthEnabled()) { i.LineWidth = newWidth; } });
            SettleModify();
        }

        private void SetupModifyLineStyleMenu()
        {
            var modifyLineStyles = GetModifyTargetLineStyles().ToList();
            // The suffix is built before the enabled check, so a disabled menu reads just "Line
            // Style".
            string modifyText = modifyLineStyles.Any() ? " (" + (modifyLineStyles.Count == 1 ? GetLineStyleName(modifyLineStyles.First()) : "...") + ")" : string.Empty;
            ModifyLineStyleMenuItem.Text = string.Format("Line Style{0}", modifyText);
            ModifyLineStyleMenuItem.Enabled = modifyLineStyles.Any();
            if (!modifyLineStyles.Any()) {
                return;
            }
            AddLineStyleMenu(ModifyLineStyleMenuItem, modifyLineStyles, ModifyLineStyleMenuItem_Click);
        }
    }
}
