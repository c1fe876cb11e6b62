using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    /// <summary>
    /// Board viewer jobs: display order (#30) and zoom, pan and scroll (#32).
    /// </summary>
    public class ViewerBoardTest
    {
        // #30 Tab opens the order dialog; the order chosen there is what the board then holds.
        [Fact]
        public void TabOpensTheDisplayOrderAndTheBoardTakesTheNewOrder()
        {
            using (var b = BoardRun.Blackboard())
            {
                var squares = b.Squares(3);
                Ui.WhenShown("OrderDialog", d =>
                {
                    Ui.Get<ListBox>(d, "OrderListBox").SetSelected(3, true);
                    Ui.Call(d, "FirstButton_Click", d, EventArgs.Empty);
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                Ui.Key(b.Viewer, Keys.Tab);

                Assert.Equal(new[] { squares[2], squares[0], squares[1] }, b.Board.OrderItems.Skip(1).Select(o => o.Single()));
                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
            }
        }

        // #30 a cancelled order dialog leaves the board's order, its undo list and its highlight.
        [Fact]
        public void ACancelledDisplayOrderLeavesTheBoardAsItWas()
        {
            using (var b = BoardRun.Blackboard())
            {
                var squares = b.Squares(2);
                var undo = b.UndoCount;
                Ui.WhenShown("OrderDialog", d =>
                {
                    Ui.Get<ListBox>(d, "OrderListBox").SetSelected(2, true);
                    Ui.Call(d, "FirstButton_Click", d, EventArgs.Empty);
                    Ui.Call(d, "CloseButton_Click", d, EventArgs.Empty);
                });
                Ui.Key(b.Viewer, Keys.Tab);

                Assert.Equal(squares, b.Board.OrderItems.Skip(1).Select(o => o.Single()));
                Assert.Equal(undo, b.UndoCount);
                Assert.Null(Ui.Get<object>(b.Viewer, "OpenedOrderItems"));
            }
        }

        // #32 Up/Down zoom by 150 %, Ctrl+Up/Down by 120 %; Home goes back to 100 % at the top left.
        [Fact]
        public void ArrowKeysZoomAndHomeGoesBackToTheDefault()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                var zooms = new List<int>();
                foreach (var key in new[] { Keys.Up, Keys.Up | Keys.Control, Keys.Down, Keys.Down | Keys.Control, Keys.Up })
                {
                    b.Key(key);
                    zooms.Add(b.Board.GetZoom());
                }
                b.Key(Keys.PageDown);
                Assert.Contains("150%", b.Viewer.Text);
                b.Key(Keys.Home);

                Assert.Equal(new[] { 150, 180, 120, 100, 150 }, zooms);
                Assert.Equal(100, b.Board.GetZoom());
                Assert.Equal(Point.Empty, b.Viewer.AutoScrollPosition);
            }
        }

        // #32 zooming stops once past 3000 % or below 10 %.
        [Theory]
        [InlineData(Keys.Up, 3000, 4500)]
        [InlineData(Keys.Down, 1, 9)]
        public void ZoomKeysStopAtTheLimits(Keys key, int low, int high)
        {
            using (var b = BoardRun.Picture(400, 300))
            {
                for (int i = 0; i < 12; i++)
                {
                    b.Key(key);
                }
                var zoom = b.Board.GetZoom();
                var undo = b.UndoCount;
                b.Key(key);

                Assert.InRange(zoom, low, high);
                Assert.Equal(zoom, b.Board.GetZoom());
                Assert.Equal(undo, b.UndoCount);
            }
        }

        // #32 Right widens and Left narrows the board by 10 % steps, strictly between 50 % and 200 %.
        [Theory]
        [InlineData(Keys.Right, 7, "(+94%)")]
        [InlineData(Keys.Left, -7, "(-49%)")]
        public void WideAndNarrowStopInsideTheirRange(Keys key, int steps, string title)
        {
            using (var b = BoardRun.Picture(800, 600))
            {
                for (int i = 0; i < 10; i++)
                {
                    b.Key(key);
                }

                Assert.Equal(steps, b.Board.WideNarrow);
                Assert.Contains(title, b.Viewer.Text);
                Assert.Equal(b.Board.GetZoomedSize(), b.Viewer.AutoScrollMinSize);
            }
        }

        // #32 Shift+Z: the zoom dialog sets an exact zoom; a width entry gives the exact ratio.
        [Fact]
        public void ShiftZSetsTheZoomTypedInTheZoomDialog()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                Ui.WhenShown("ZoomDialog", d =>
                {
                    Ui.Get<NumericUpDown>(d, "WidthUpDown").Value = 400;
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.Z | Keys.Shift);

                Assert.Equal(25, b.Board.GetZoom());
                Assert.Equal(new Size(400, 300), b.Board.GetZoomedSize());
            }
        }

        // #32 the Loupe (Z) zooms the dragged frame to the window; the frame's corner becomes the view's.
        [Fact]
        public void TheLoupeZoomsTheDraggedFrameToTheWindow()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                var client = b.Viewer.ClientSize;
                b.Key(Keys.Z);
                b.Drag(new Point(40, 30), new Point(40 + client.Width / 8, 30 + client.Height / 8), new Point(40 + client.Width / 4, 30 + client.Height / 4));

                Assert.InRange(b.Board.GetZoom(), 390, 410);
                Assert.Equal(new Point(-40 * b.Board.GetZoom() / 100, -30 * b.Board.GetZoom() / 100), b.Viewer.AutoScrollPosition);
            }
        }

        // #32 at a low zoom (six Downs give 64/729) the Loupe zooms a 1000 px frame to the window too,
        // not to the top zoom.
        [Fact]
        public void TheLoupeZoomsAWideFrameAtALowZoom()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                for (int i = 0; i < 6; i++)
                {
                    b.Key(Keys.Down);
                }
                var power = b.Board.ZoomPower.GetPowerDouble() * b.Viewer.ClientSize.Width / 1000;
                b.Key(Keys.Z);
                b.Drag(new Point(50, 50), new Point(550, 300), new Point(1050, 550));

                Assert.InRange(b.Board.ZoomPower.GetPowerDouble(), power * 0.97, power * 1.03);
            }
        }

        // #32 the Hand (D) pans the board with the drag.
        [Fact]
        public void TheHandPansTheBoardWithTheDrag()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                b.Key(Keys.D);
                b.Drag(new Point(300, 300), new Point(250, 280), new Point(200, 250));

                Assert.Equal(new Point(-100, -50), b.Viewer.AutoScrollPosition);
            }
        }

        // #32 PgDn scrolls a page, Shift+PgUp half a page back.
        [Fact]
        public void PageKeysScrollByAPageOrHalfAPage()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(2, 3)))
            {
                var page = b.Viewer.ClientSize.Height;
                b.Key(Keys.PageDown);
                var down = -b.Viewer.AutoScrollPosition.Y;
                b.Key(Keys.PageUp | Keys.Shift);

                Assert.Equal(page, down);
                Assert.Equal(page - page / 2, -b.Viewer.AutoScrollPosition.Y);
            }
        }

        // #32 Ctrl+PgDn scrolls to the next item below the view, Ctrl+PgUp back to the previous one.
        [Fact]
        public void CtrlPageKeysScrollToTheNextAndPreviousItem()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(2, 3)))
            {
                b.Squares(1);
                var top = BoardRun.Screens(1, 2).Height;
                var far = b.Board.AddItem(ItemType.SQUARE, Color.Red, 100, 3, string.Empty, false, string.Empty, false, new Rectangle(100, top, 100, 100));
                b.Key(Keys.PageDown | Keys.Control);
                var view = new Rectangle(Point.Empty, b.Viewer.ClientSize);
                view.Offset(-b.Viewer.AutoScrollPosition.X, -b.Viewer.AutoScrollPosition.Y);
                Assert.True(view.Contains(b.Board.GetItemOutlineRect(far)), view + " misses the item");

                b.Key(Keys.PageUp | Keys.Control);
                Assert.Equal(Point.Empty, b.Viewer.AutoScrollPosition);
            }
        }

        // #32 J turns the grid on (and makes it the default for new boards); shapes snap to it.
        [Fact]
        public void JTurnsOnTheGridAndShapesSnapToIt()
        {
            using (var b = BoardRun.Blackboard())
            {
                b.Key(Keys.J);
                b.Key(Keys.S);
                b.Drag(new Point(103, 97), new Point(180, 120), new Point(251, 149));
                var rect = b.Board.GetItemOutlineRect(b.Board.OrderItems.Last().Single(), false);
                var size = b.Board.GridSize;

                Assert.True(b.Board.GridEnabled);
                Assert.True(Ui.Setting<bool>("GridEnabled"));
                Assert.True(new[] { rect.Left, rect.Top, rect.Right, rect.Bottom }.All(v => v % size == 0), rect.ToString());
            }
        }
    }
}
