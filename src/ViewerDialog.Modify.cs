/*
 * Runs the viewer's item-modify menu on the items in ModifyItemList: copy, move, duplicate,
 * resize, delete, tweak, arrange and spacing. Move, duplicate and resize only set Status and draw
 * a starting dashed frame from ModifyCursorRectangle; later calls to
 * DrawMoveDuplicateCursor(Point) and DrawResizeCursor(Point) redraw that frame relative to
 * ModifyStartPoint. Operations that act at once push undo history before changing item points.
 * When the menu closes, a 100 ms timer clears the selection unless a chosen item has set
 * DisabledModifyCancelTimer first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class ViewerDialog
    {
        #region コピー

        private void ModifyCopyMenuItem_Click(object sender, EventArgs e)
        {
            // Set before acting so the cancel timer started by the menu's Closed event returns
            // without clearing ModifyItemList.
            DisabledModifyCancelTimer = true;
            ModifyCopy();
        }
        /// <summary>
        /// 項目の変更: コピー
        /// </summary>
        private void ModifyCopy()
        {
            // Keeps the board's order grouping: each OrderItems group is filtered to the selected
            // items, each item is copied with new DrawItem(i), and groups left empty are dropped.
            // For example, groups [a,b],[c],[d] with b and d selected give [b'],[d'].
            Program.CopiedItems = new CopiedItemsInfo(CurrentBoard.OrderItems.Select(o => o.Where(i => ModifyItemList.Contains(i)).Select(i => new DrawItem(i)).ToList()).Where(o => o.Any()).ToList(), CurrentBoard);

            SettleModify();
        }

        #endregion

        #region ムーブ

        /// <summary>
        /// 項目の変更メニューのムーブの項目の有効化
        /// </summary>
        private void SetupModifyMoveMenu()
        {
            // Enabled when the current ModifyCursorRectangle has any width or height; a
            // zero-by-zero outline disables it.
            ModifyMoveMenuItem.Enabled = (0 < ModifyCursorRectangle.Width || 0 < ModifyCursorRectangle.Height);
        }
        private void ModifyMoveMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyMove();
        }
        /// <summary>
        /// 項目の変更: ムーブ
        /// </summary>
        private void ModifyMove()
        {
            Status = UIStatus.ModifyMove;
            // Recomputed from the selection with the true flag; this rectangle is the base that
            // later cursor frames are offset from.
            ModifyCursorRectangle = CurrentBoard.GetItemsOutlineRect(ModifyItemList, true);

            // Draws the frame at zero offset. Because DrawReversibleFrame inverts pixels, drawing
            // the same rectangle again erases it, so each drawn frame must be redrawn once to
            // remove it.
            DrawMoveDuplicateCursor(0, 0);
            ChangeCursor();
        }

        #endregion

        #region デュプリケート

        /// <summary>
        /// 項目の変更メニューのデュプリケートの項目の有効化
        /// </summary>
        private void SetupModifyDuplicateMenu()
        {
            ModifyDuplicateMenuItem.Enabled = (0 < ModifyCursorRectangle.Width || 0 < ModifyCursorRectangle.Height);
        }
        private void ModifyDuplicateMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyDuplicate();
        }
        /// <summary>
        /// 項目の変更: デュプリケート
        /// </summary>
        private void ModifyDuplicate()
        {
            Status = UIStatus.ModifyDuplicate;
            ModifyCursorRectangle = CurrentBoard.GetItemsOutlineRect(ModifyItemList, true);

            DrawMoveDuplicateCursor(0, 0);
            ChangeCursor();
        }

        /// <summary>
        /// ムーブ・デュプリケートのカーソルの描画
        /// </summary>
        /// <param name="mousePoint"></param>
        private void DrawMoveDuplicateCursor(Point mousePoint)
        {
            // The offset is taken from the drag start; for example, start (100,50) and mouse
            // (130,40) give (30,-10), moving the frame right 30 and up 10.
            var offsetX = mousePoint.X - ModifyStartPoint.X;
            var offsetY = mousePoint.Y - ModifyStartPoint.Y;

            DrawMoveDuplicateCursor(offsetX, offsetY);
        }
        private void DrawMoveDuplicateCursor(int offsetX, int offsetY)
        {
            var x = ModifyCursorRectangle.Left + offsetX;
            var y = ModifyCursorRectangle.Top + offsetY;
            var rect = new Rectangle(x, y, ModifyCursorRectangle.Width, ModifyCursorRectangle.Height);

            DrawReverseRectangle(rect);
        }

        #endregion

        #region リサイズ

        /// <summary>
        /// 項目の変更メニューのリサイズの項目の有効化
        /// </summary>
        private void SetupModifyResizeMenu()
        {
            ModifyResizeMenuItem.Enabled = (0 < ModifyCursorRectangle.Width || 0 < ModifyCursorRectangle.Height);
        }
        private void ModifyResizeMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyResize();
        }
        private void ModifyResize()
        {
            ModifyCursorRectangle = CurrentBoard.GetItemsOutlineRect(ModifyItemList, true);
            Status = UIStatus.ModifyResize;

            DrawResizeCursor();
        }

        /// <summary>
        /// リサイズのカーソルの描画
        /// </summary>
        private void DrawResizeCursor()
        {
            // With Point.Empty as the mouse point, the rectangle differs from
            // ModifyCursorRectangle only on axes where ModifyResizeSign is non-zero.
            DrawResizeCursor(Point.Empty);
        }
        private void DrawResizeCursor(Point mousePoint)
        {
            var rect = GetModifyResizeRectangle(mousePoint);

            DrawReverseRectangle(rect);
        }
        private void DrawReverseRectangle(Rectangle rect)
        {
            // DrawReversibleFrame takes screen coordinates, so the location is converted and then
            // shifted by AutoScrollPosition, which is zero or negative when scrolled.
            var rectStart = PointToScreen(rect.Location);
            rectStart.Offset(AutoScrollPosition);
            // One is added to each side so the frame covers both the first and the last pixel row
            // and column of the rectangle.
            var size = new Size(rect.Width + 1, rect.Height + 1);
            ControlPaint.DrawReversibleFrame(new Rectangle(rectStart, size), FRAME_BACK_COLOR, FrameStyle.Dashed);
        }

        /// <summary>
        /// リサイズの変形符号の取得
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        private Point GetModifyResizeSign(Point mousePoint)
        {
            // Decides which edges a resize drag moves: -1 when the mouse is left of or above the
            // outline, 1 when right of or below, and 0 inside the span or when that side has zero
            // extent. For example, outline (10,10,100,50) with mouse (5,30) gives (-1,0), so only
            // the left edge moves.
            var xSign = 0;
            var ySign = 0;

            if (ModifyCursorRectangle.Width == 0)
            {
                xSign = 0;
            }
            else if (mousePoint.X < ModifyCursorRectangle.Left)
            {
                xSign = -1;
            }
            else if (ModifyCursorRectangle.Right < mousePoint.X)
            {
                xSign = 1;
            }

            if (ModifyCursorRectangle.Height == 0)
            {
                ySign = 0;

            }
            else if (mousePoint.Y < ModifyCursorRectangle.Top)
            {
                ySign = -1;
            }
            else if (ModifyCursorRectangle.Bottom < mousePoint.Y)
            {
                ySign = 1;
            }

            return new Point(xSign, ySign);
        }
        /// <summary>
        /// リサイズ範囲の取得
        /// </summary>
        /// <param name="mousePoint"></param>
        /// <returns></returns>
        private Rectangle GetModifyResizeRectangle(Point mousePoint)
        {
            // Builds the resized frame from the drag delta. Without CenterZoom, only the edge
            // chosen by ModifyResizeSign moves. With CenterZoom, the delta is doubled and the
            // opposite edge moves the other way. For example, outline x 10 width 100 with sign X 1
            // and a drag of 20 gives width 120, or x -10 width 140 with CenterZoom.
            var x = ModifyCursorRectangle.Left;
            var y = ModifyCursorRectangle.Top;
            var width = ModifyCursorRectangle.Width;
            var height = ModifyCursorRectangle.Height;

            var dWidth = mousePoint.X - ModifyStartPoint.X;
            var dwDoubled = dWidth * (CenterZoom ? 2 : 1);
            if (ModifyResizeSign.X < 0)
            {
                x += dWidth;
                width -= dwDoubled;
            }
            else if (0 < ModifyResizeSign.X)
            {
                x -= CenterZoom ? dWidth : 0;
                width += dwDoubled;
            }
            // Dragging past the fixed edge gives a negative width, so the rectangle is flipped to
            // keep the width non-negative; x 10 with width -30 becomes x -20 with width 30.
            if (width < 0)
            {
                x += width;
                width *= -1;
            }

            var dHeight = mousePoint.Y - ModifyStartPoint.Y;
            var dhDoubled = dHeight * (CenterZoom ? 2 : 1);
            if (ModifyResizeSign.Y < 0)
            {
                y += dHeight;
                height -= dhDoubled;
            }
            else if (0 < ModifyResizeSign.Y)
            {
                y -= CenterZoom ? dHeight : 0;
                height += dhDoubled;
            }
            if (height < 0)
            {
                y += height;
                height *= -1;
            }

            // The zero checks keep the aspect division defined and leave degenerate frames
            // unadjusted.
            if (KeepAspect && ModifyCursorRectangle.Width != 0 && ModifyCursorRectangle.Height != 0 && width != 0 && height != 0)
            {
                var aspect = (double)ModifyCursorRectangle.Width / ModifyCursorRectangle.Height;
                var addWidth = (int)(height * aspect) - width;
                var addHeight = (int)(width / aspect) - height;

                // When only one axis is dragged, the other side is derived from it and grown
                // equally on both ends. With a 100x50 outline (aspect 2) and height dragged to 80,
                // addWidth is 160-100=60, so the width becomes 160 and x moves left by 30.
                if (ModifyResizeSign.X == 0)
                {
                    width += addWidth;
                    x -= addWidth / 2;
                }
                else if (ModifyResizeSign.Y == 0)
                {
                    height += addHeight;
                    y -= addHeight / 2;
                }
                else if (0 < addWidth)
                {
                    width += addWidth;
                    if (CenterZoom)
                    {
                        x -= addWidth / 2;
                    }
                    else if (x != (ModifyResizeSign.X < 0 ? ModifyCursorRectangle.Right : ModifyCursorRectangle.Left))
                    {
                        // 固定した辺が右にあるときは、動かした左の辺の側に足す
                        x -= addWidth;
                    }
                }
                else if (0 < addHeight)
                {
                    height += addHeight;
                    if (CenterZoom)
                    {
                        y -= addHeight / 2;
                    }
                    else if (y != (ModifyResizeSign.Y < 0 ? ModifyCursorRectangle.Bottom : ModifyCursorRectangle.Top))
                    {
                        // 固定した辺が下にあるときは、動かした上の辺の側に足す
                        y -= addHeight;
                    }
                }
            }

            return new Rectangle(x, y, width, height);
        }

        #endregion

        #region デリート

        /// <summary>
        /// 項目の変更メニューのデリートの項目の有効化
        /// </summary>
        private void SetupModifyDeleteMenu()
        {
            // Delete needs at least one selected item, unlike the outline-based checks above.
            ModifyDeleteMenuItem.Enabled = ModifyItemList.Any();
        }
        private void ModifyDeleteMenuItem_Click(object sender, EventArgs e)
        {
            DisabledModifyCancelTimer = true;
            ModifyDelete();
        }
        /// <summary>
        /// 項目の変更: デリート
        /// </summary>
        private void ModifyDelete()
        {
            // History is pushed before removal so undo can restore the items; CondenseOrderItems
            // runs once, after every removal.
            PushHistory("Delete");
            ModifyItemList.ForEach(i => CurrentBoard.RemoveItem(i));
            CurrentBoard.CondenseOrderItems();

            DisplayTitle();

            SettleModify();
        }

        #endregion

        #region 調整

        /// <summary>
        /// 項目の変更メニューの調整の項目の有効化
        /// </summary>
        private void SetupModifyTweakMenu()
        {
            ModifyTweakMenuItem.Enabled = (ModifyItemList.Count == 1);
        }
        private void ModifyTweakMenuItem_Click(object sender, EventArgs e)
        {
            ModifyTweak();
        }
        /// <summary>
        /// 項目の変更: 調整
        /// </summary>
        private void ModifyTweak()
        {
            // Tweak edits exactly one item; this guard repeats the menu rule for any other caller.
            if (ModifyItemList.Count != 1)
            {
                return;
            }

            // The snapshot is taken before the dialog can change the item, but it is pushed only
            // on OK, so a cancelled tweak leaves no undo entry.
            var history = new UndoHistory(CurrentBoard, "Tweak");
            var dialog = new TweakDialog { TargetItem = ModifyItemList.First() };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                PushHistory(history);
            }
            // Forms shown with ShowDialog are not disposed on close, so this one is disposed
            // explicitly.
            dialog.Dispose();
            SettleModify();
        }

        #endregion

        #region 配置

        /// <summary>
        /// 項目の変更メニューの配置の項目の有効化
        /// </summary>
        private void SetupModifyArrangeMenu()
        {
            // Arranging needs two or more selected items.
            ModifyArrangeMenuItem.Enabled = 1 < ModifyItemList.Count;
        }
        private void ModifyArrangeLeftMenuItem_Click(object sender, EventArgs e)
        {
            ModifyArrangeLeft();
        }
        /// <summary>
        /// 項目の変更: 左寄せ配置
        /// </summary>
        private void ModifyArrangeLeft()
        {
            if (ModifyItemList.Count < 2)
            {
                return;
            }

            PushHistory("Arrange Left");

            // The target is the leftmost outline edge of the whole selection. Each item's distance
            // from it is scaled by item.Zoom / zoom before being applied to the item's points. For
            // example, target 40, item left 100, item.Zoom 2 and board zoom 1 give moveX 120,
            // subtracted from every point X.
            var moveXMax = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false).Left;

            var zoom = CurrentBoard.GetZoom();
            foreach (var item in ModifyItemList)
            {
                var moveOffsetX = CurrentBoard.GetItemOutlineRect(item, false).Left;
                var moveX = (moveOffsetX - moveXMax) * item.Zoom / zoom;

                var points = item.Points.Select(p => new Point(p.X - moveX, p.Y)).ToList();
                item.Points = points;
            }

            // SettleModify is not called here, so ModifyItemList stays selected after arranging.
            Refresh();
        }

        private void ModifyArrangeRightMenuItem_Click(object sender, EventArgs e)
        {
            ModifyArrangeRight();
        }
        /// <summary>
        /// 項目の変更: 右寄せ配置
        /// </summary>
        private void ModifyArrangeRight()
        {
            if (ModifyItemList.Count < 2)
            {
                return;
            }

            PushHistory("Arrange Right");

            // Mirrors the left alignment using the rightmost edge; moveX is non-negative and is
            // added, pushing each item right.
            var moveXMax = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false).Right;

            var zoom = CurrentBoard.GetZoom();
            foreach (var item in ModifyItemList)
            {
                var moveOffsetX = CurrentBoard.GetItemOutlineRect(item, false).Right;
                var moveX = (moveXMax - moveOffsetX) * item.Zoom / zoom;

                var points = item.Points.Select(p => new Point(p.X + moveX, p.Y)).ToList();
                item.Points = points;
            }

            Refresh();
        }

        private void ModifyArrangeTopMenuItem_Click(object sender, EventArgs e)
        {
            ModifyArrangeTop();
        }
        /// <summary>
        /// 項目の変更: 上寄せ配置
        /// </summary>
        private void ModifyArrangeTop()
        {
            if (ModifyItemList.Count < 2)
            {
                return;
            }

            PushHistory("Arrange Top");

            // Mirrors the left alignment on the vertical axis, using the topmost edge.
            var moveYMax = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false).Top;

            var zoom = CurrentBoard.GetZoom();
            foreach (var item in ModifyItemList)
            {
                var moveOffsetY = CurrentBoard.GetItemOutlineRect(item, false).Top;
                var moveY = (moveOffsetY - moveYMax) * item.Zoom / zoom;
                var points = item.Points.Select(p => new Point(p.X, p.Y - moveY)).ToList();
                item.Points = points;
            }

            Refresh();
        }

        private void ModifyArrangeBottomMenuItem_Click(object sender, EventArgs e)
        {
            ModifyArrangeBottom();
        }
        /// <summary>
        /// 項目の変更: 下寄せ配置
        /// </summary>
        private void ModifyArrangeBottom()
        {
            if (ModifyItemList.Count < 2)
            {
                return;
            }

            PushHistory("Arrange Bottom");

            // Mirrors the right alignment on the vertical axis; moveY is added, pushing items
            // down.
            var moveYMax = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false).Bottom;

            var zoom = CurrentBoard.GetZoom();
            foreach (var item in ModifyItemList)
            {
                var moveOffsetY = CurrentBoard.GetItemOutlineRect(item, false).Bottom;
                var moveY = (moveYMax - moveOffsetY) * item.Zoom / zoom;
                var points = item.Points.Select(p => new Point(p.X, p.Y + moveY)).ToList();
                item.Points = points;
            }

            Refresh();
        }

        #endregion

        #region 間隔調整

        /// <summary>
        /// 項目の変更メニューの間隔調整の項目の有効化
        /// </summary>
        private void SetupModifyAdjustIntervalMenu()
        {
            // Spacing needs three or more items, because the two outer items stay put and only the
            // inner ones move.
            ModifyAdjustIntervalsMenuItem.Enabled = 2 < ModifyItemList.Count;
        }
        private void AdjustHorizontalIntervalMenuItem_Click(object sender, EventArgs e)
        {
            AdjustHorizontalInterval();
        }
        /// <summary>
        /// 項目の変更: 水平方向の間隔調整
        /// </summary>
        private void AdjustHorizontalInterval()
        {
            if (ModifyItemList.Count < 3)
            {
                return;
            }

            PushHistory("Adjust Interval H");

            var rect = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false);

            var sumWidth = ModifyItemList.Sum(i => CurrentBoard.GetItemOutlineRect(i, true).Width);
            // The gap equals the span minus the summed item widths, divided by the Count - 1 gaps.
            // For example, a span of 300 with widths 50, 60 and 40 gives (300-150)/2 = 75.
            var space = (double)(rect.Width - sumWidth) / (ModifyItemList.Count - 1);

            var items = new List<DrawItem>(ModifyItemList);

            var itemRectDict = items.ToDictionary(i => i, i => CurrentBoard.GetItemOutlineRect(i, true));

            // Sorting by left edge makes the first and last items the outer ones;
            // Skip(1).Take(Count - 2) then visits only the inner items.
            items.Sort((a, b) => itemRectDict[a].Left.CompareTo(itemRectDict[b].Left));

            var zoom = CurrentBoard.GetZoom();
            // x accumulates fractional gaps and is truncated per item, so rounding does not build
            // up across many items.
            var x = 0.0;
            // itemX holds the summed width of the items already placed, starting with the first
            // one.
            var itemX = CurrentBoard.GetItemOutlineRect(items.First(), false).Width;

            foreach (var item in items.Skip(1).Take(items.Count - 2))
            {
                x += space;

                var outlineRect = itemRectDict[item];
                // The new left edge is rect.Left plus the placed widths plus the gaps so far. In
                // the example above, the middle item goes to rect.Left + 50 + 75, and the
                // difference from its current left is scaled by item.Zoom / zoom.
                var moveX = (rect.Left + itemX + (int)x - outlineRect.Left) * item.Zoom / zoom;

                var points = item.Points.Select(p => new Point(p.X + moveX, p.Y)).ToList();
                item.Points = points;

                itemX += outlineRect.Width;
            }
            Refresh();
        }

        private void AdjustVerticalIntervalMenuItem_Click(object sender, EventArgs e)
        {
            AdjustVerticalInterval();
        }
        /// <summary>
        /// 項目の変更: 垂直方向の間隔調整
        /// </summary>
        private void AdjustVerticalInterval()
        {
            if (ModifyItemList.Count < 3)
            {
                return;
            }

            PushHistory("Adjust Interval V");

            var rect = CurrentBoard.GetItemsOutlineRect(ModifyItemList, false);

            var sumHeight = ModifyItemList.Sum(i => CurrentBoard.GetItemOutlineRect(i, true).Height);
            // Works like the horizontal version, using heights and top edges in place of widths
            // and left edges.
            var space = (double)(rect.Height - sumHeight) / (ModifyItemList.Count - 1);

            var items = new List<DrawItem>(ModifyItemList);

            var itemRectDict = items.ToDictionary(i => i, i => CurrentBoard.GetItemOutlineRect(i, true));

            items.Sort((a, b) => itemRectDict[a].Top.CompareTo(itemRectDict[b].Top));

            var zoom = CurrentBoard.GetZoom();
            var y = 0.0;
            var itemY = CurrentBoard.GetItemOutlineRect(items.First(), false).Height;

            foreach (var item in items.Skip(1).Take(items.Count - 2))
            {
                y += space;

                var outlineRect = itemRectDict[item];
                // The new top edge is rect.Top plus the placed heights plus the truncated gaps so
                // far.
                var moveY = (rect.Top + itemY + (int)y - outlineRect.Top) * item.Zoom / zoom;

                var points = item.Points.Select(p => new Point(p.X, p.Y + moveY)).ToList();
                item.Points = points;

                itemY += outlineRect.Height;
            }
            Refresh();
        }

        #endregion

        /// <summary>
        /// 項目の変更の終了
        /// </summary>
        private void SettleModify()
        {
            // Ends a modify action: the selection is cleared first, so the following repaint draws
            // without it.
            ModifyItemList.Clear();
            ChangeCursor();
            ResumeBlink();
            Refresh();
        }

        private void ModifyMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // The delay gives a chosen item's Click time to set DisabledModifyCancelTimer before
            // the tick decides whether to cancel.
            ModifyCancelTimer.Interval = 100;
            ModifyCancelTimer.Start();

            DisableKeyUp = true;
        }
        private void ModifyCancelTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so it fires only once per menu close.
            ModifyCancelTimer.Stop();

            // The flag is consumed and reset, so each menu choice suppresses exactly one cancel.
            if (DisabledModifyCancelTimer)
            {
                DisabledModifyCancelTimer = false;
                return;
            }

            // No item was chosen, so the selection is dropped; blinking resumes only when Status
            // is Draw.
            ModifyItemList.Clear();
            if (Status == UIStatus.Draw)
            {
                ResumeBlink();
            }
            ChangeCursor();
            Refresh();
        }
    }
}
