/*
 * Drives the viewer's modify mode through a BoardRun harness of simulated keys, clicks and drags
 * on a blackboard. Most tests draw squares, select them with Ctrl+right-clicks and press a key.
 * They then read private viewer state by name through Ui.Get, such as the selection list, the
 * pending draw points and the modify menu. Item rectangles, styles, display order groups and
 * settings are checked against numbers traced from the drags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class ViewerModifyTest
    {
        private static readonly Color RED = Color.FromArgb(255, 0, 0);

        // Squares a, b and c from left to right, each in its own display group.
        private static void DrawThreeSquares(BoardRun board)
        {
            // S picks the square tool, and each left drag draws one square from corner to corner:
            // a is (100,100) 60x40, b is (300,120) 80x60, c is (500,110) 40x40. The click points
            // used below lie on their left edges.
            board.Key(Keys.S);
            board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
            board.Drag(MouseButtons.Left, new Point(300, 120), new Point(380, 180));
            board.Drag(MouseButtons.Left, new Point(500, 110), new Point(540, 150));
        }

        private static void Select(BoardRun board, params Point[] points)
        {
            // Ctrl is held only for the clicks, and the using block releases it. With Ctrl a right
            // click toggles an item in the selection and opens no menu.
            using (Ui.Hold(Keys.Control))
            {
                foreach (var p in points)
                {
                    board.Click(MouseButtons.Right, p);
                }
            }
        }

        private static List<DrawItem> Selection(BoardRun board)
        {
            // Reads the viewer's ModifyItemList member by name, so these tests depend on that name
            // and on its type being a list of items.
            return Ui.Get<List<DrawItem>>(board.Viewer, "ModifyItemList");
        }

        // #26 a right click on an item selects it and opens the modify menu; its colour item
        // restyles the item and ends the selection.
        [Fact]
        public void ARightClickedItemIsRestyledFromTheModifyMenu()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                // The point (100,130) lies on the left edge of the square drawn from (100,100) to
                // (200,160).
                board.Click(MouseButtons.Right, new Point(100, 130));
                var menu = Ui.Get<ContextMenuStrip>(board.Viewer, "ModifyMenuStrip");
                Assert.True(menu.Visible);
                Assert.Equal(board.Items, Selection(board));

                BoardRun.MenuItem(Ui.Get<ToolStripMenuItem>(board.Viewer, "ModifyColorMenuItem"), "Red").PerformClick();
                menu.Close();

                Assert.Equal(RED.ToArgb(), board.Items.Single().ForeColor.ToArgb());
                Assert.Empty(Selection(board));
            }
        }

        // #26 a right drag selects the items inside its frame, whatever drawing tool is on; it
        // starts no shape.
        [Theory]
        [InlineData(Keys.S)]
        [InlineData(Keys.L)]
        [InlineData(Keys.F)]
        [InlineData(Keys.D)]
        public void ARightDragSelectsTheItemsInside(Keys tool)
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                board.Key(tool);
                // The frame (80,80)-(400,200) encloses a (100..160, 100..140) and b (300..380,
                // 120..180) but not c, which starts at x 500, so the expected selection is the
                // first two items.
                board.Drag(MouseButtons.Right, new Point(80, 80), new Point(400, 200));

                Assert.Equal(board.Items.Take(2), Selection(board));
                // An empty DrawPointList shows that the right drag began no shape with the current
                // tool.
                Assert.Empty(Ui.Get<List<Point>>(board.Viewer, "DrawPointList"));
                Assert.False(Ui.Get<ContextMenuStrip>(board.Viewer, "ModifyMenuStrip").Visible);
            }
        }

        // #26 Ctrl+right-click adds an item to the selection or takes it out, with no menu;
        // Shift+Ctrl+right-click selects all.
        [Fact]
        public void CtrlRightClickTogglesAnItemAndShiftCtrlRightClickSelectsAll()
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                // Clicks a, then b, then a again: the second click on a takes it back out, so only
                // b stays selected.
                Select(board, new Point(100, 120), new Point(300, 150), new Point(100, 120));
                Assert.Equal(new[] { board.Items[1] }, Selection(board));
                Assert.False(Ui.Get<ContextMenuStrip>(board.Viewer, "ModifyMenuStrip").Visible);

                using (Ui.Hold(Keys.Shift | Keys.Control))
                {
                    // The point (700,500) is off every square, which shows that
                    // Shift+Ctrl+right-click selects all wherever it lands.
                    board.Click(MouseButtons.Right, new Point(700, 500));
                }
                Assert.Equal(board.Items, Selection(board));
            }
        }

        /// <summary>
        /// Each row gives the key, its modifier, the DrawItem property name read back by
        /// reflection, and the value that property should then hold on every selected item.
        /// </summary>
        public static IEnumerable<object[]> StyleKeys()
        {
            yield return new object[] { Keys.R, Keys.None, "ForeColor", RED };
            yield return new object[] { Keys.F3, Keys.None, "Density", 30 };
            yield return new object[] { Keys.D8, Keys.None, "LineWidth", 8 };
            yield return new object[] { Keys.F4, Keys.Shift, "LineStyle", "DashDot" };
            yield return new object[] { Keys.Space, Keys.None, "Fill", true };
            yield return new object[] { Keys.F5, Keys.Control, "Hatch", "SmallGrid" };
            yield return new object[] { Keys.Return, Keys.None, "Punch", true };
        }

        // #26 the pen keys restyle every selected item instead of the pen.
        [Theory]
        [MemberData(nameof(StyleKeys))]
        public void PenKeysRestyleTheSelection(Keys key, Keys modifiers, string property, object value)
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                // Selects a and c but not b, so b's unchanged value shows that only the selection
                // is restyled.
                Select(board, new Point(100, 120), new Point(500, 130));
                board.Key(key, modifiers);

                // One theory covers every style key by reading the named property from each item
                // in drawing order.
                var look = board.Items.Select(i => typeof(DrawItem).GetProperty(property).GetValue(i)).ToList();
                Assert.Equal(new[] { value, value }, new[] { look[0], look[2] });
                Assert.NotEqual(value, look[1]);
                // Restyling ends the selection, so later tests select again before each further
                // key.
                Assert.Empty(Selection(board));
            }
        }

        // #26 a width digit still pending from the pen joins the digit typed for the selection,
        // as two digits do in draw mode.
        [Fact]
        public void APendingWidthDigitJoinsTheDigitTypedForTheSelection()
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                // The 2 is typed while still in draw mode and left pending. After a is selected,
                // the 5 joins it, so a's line width becomes 25 rather than 5.
                board.Key(Keys.D2);
                Select(board, new Point(100, 120));
                board.Key(Keys.D5);
                Assert.Equal(25, board.Items[0].LineWidth);
            }
        }

        // #26 F (FontFamilyDialog) and T (TextDialog) change the font and the text of a selected
        // text item.
        [Fact]
        public void TheFontAndTextDialogsChangeASelectedText()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.T);
                // The handler is registered before the action that opens the dialog, and it fills
                // the box and confirms the dialog when it is shown.
                Ui.WhenShown("TextDialog", f =>
                {
                    Ui.Get<TextBox>(f, "InputTextBox").Text = "before";
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(300, 140));
                board.Key(Keys.D);

                Select(board, new Point(120, 120));
                Ui.WhenShown("FontFamilyDialog", f =>
                {
                    Ui.Get<ListBox>(f, "FontListBox").SelectedItem = "DejaVu Serif";
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Key(Keys.F);
                // The font change ended the selection, so the text item is selected again before
                // T.
                Select(board, new Point(120, 120));
                Ui.WhenShown("TextDialog", f =>
                {
                    Ui.Get<TextBox>(f, "InputTextBox").Text = "after";
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Key(Keys.T);

                var text = board.Items.Single();
                Assert.Equal("after", text.Text);
                Assert.Equal("DejaVu Serif", text.TextFont);
            }
        }

        // #26 O takes the look of the selected item as the pen; S adds the items that look the
        // same; N turns the selection round.
        [Fact]
        public void ExtractOptionsSelectSimilarAndSelectReverse()
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                // Selects b and makes it red with R, which ends the selection. It then selects b
                // again so that O copies its look, red colour included, into the DrawColor
                // setting.
                Select(board, new Point(300, 150));
                board.Key(Keys.R);
                Select(board, new Point(300, 150));
                board.Key(Keys.O);
                Assert.Equal(RED.ToArgb(), Ui.Setting<Color>("DrawColor").ToArgb());

                // After that, a and c still share the default look while b is red, so S grows a
                // selection of a to a and c. The title reports 2 of the 3 items, and N leaves only
                // b.
                Select(board, new Point(100, 120));
                board.Key(Keys.S);
                Assert.Equal(new[] { board.Items[0], board.Items[2] }, Selection(board));
                Assert.Contains("2 / 3 items were selected", board.Viewer.Text);
                board.Key(Keys.N);
                Assert.Equal(new[] { board.Items[1] }, Selection(board));
            }
        }

        // #27 a duplicate (D, then a drag) adds a clone of the selected item and leaves the other
        // items once, as the display order dialog shows.
        [Fact]
        public void ADuplicateAddsTheCloneAndLeavesTheOtherItemsOnce()
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                Select(board, new Point(300, 150));
                board.Key(Keys.D);
                // The drag starts inside b and goes 200 pixels down, so the clone of b's (300,120)
                // 80x60 rectangle lands at (300,320).
                board.Drag(MouseButtons.Left, new Point(340, 150), new Point(340, 350));

                Assert.Equal(4, board.Items.Count);
                Assert.Equal(new Rectangle(300, 320, 80, 60), Tool.ItemPointsToRectangle(board.Items[3].Points));
                var lines = new List<string>();
                Ui.WhenShown("OrderDialog", f =>
                {
                    lines.AddRange(Ui.Get<ListBox>(f, "OrderListBox").Items.Cast<object>().Select(o => o.ToString()));
                    Ui.Get<Button>(f, "CloseButton").PerformClick();
                });
                board.Key(Keys.Tab);
                // The dialog's first line is skipped; each remaining line begins with its place,
                // so exactly four numbered lines mean the three squares appear once each beside
                // the clone.
                Assert.Equal(new[] { "1: ", "2: ", "3: ", "4: " }, lines.Skip(1).Select(l => l.Substring(0, 3)));
            }
        }

        // #27 at another zoom the clone lands where the dragged frame was let go, as a moved item
        // does.
        [Theory]
        [InlineData(Keys.V)]
        [InlineData(Keys.D)]
        public void AtAnotherZoomTheItemLandsUnderTheDroppedFrame(Keys key)
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                // Up zooms to 150%, so the square at (100,100) 60x40 shows at (150,150) 90x60 on
                // screen. That is why it is selected at (150,180).
                board.Key(Keys.Up);
                Assert.Contains("150%", board.Viewer.Text);
                Select(board, new Point(150, 180));
                board.Key(key);
                // The drag moves 90 screen pixels right, so the outline, measured on screen, goes
                // from x 150 to 240 and keeps its 90x60 size.
                board.Drag(MouseButtons.Left, new Point(200, 180), new Point(290, 180));

                Assert.Equal(new Rectangle(240, 150, 90, 60), board.Viewer.CurrentBoard.GetItemOutlineRect(board.Items.Last()));
            }
        }

        // #27 Alt while moving keeps the move to the longer axis.
        [Fact]
        public void AltKeepsAMoveToOneAxis()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                Select(board, new Point(100, 120));
                board.Key(Keys.V);
                using (Ui.Hold(Keys.Alt))
                {
                    // The drag is 50 across and 10 down; with Alt only the longer, horizontal part
                    // applies, so the square moves from x 100 to 150 and stays at y 100.
                    board.Drag(MouseButtons.Left, new Point(130, 120), new Point(180, 130));
                }

                Assert.Equal(new Rectangle(150, 100, 60, 40), Tool.ItemPointsToRectangle(board.Items.Single().Points));
            }
        }

        // #27 Z resizes the selection from the side the pointer comes from; Ctrl+T (TweakDialog)
        // sets its rectangle in numbers.
        [Fact]
        public void ResizeAndTweakChangeTheItemRectangle()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                Select(board, new Point(100, 120));
                board.Key(Keys.Z);
                // The pointer comes in from the lower right of the square (100..160, 100..140), so
                // Z resizes from that corner. The drag of +40 and +20 then gives 100x60 with the
                // top left kept.
                board.Move(new Point(170, 150));
                board.Drag(MouseButtons.Left, new Point(170, 150), new Point(210, 170));
                Assert.Equal(new Rectangle(100, 100, 100, 60), Tool.ItemPointsToRectangle(board.Items.Single().Points));

                Select(board, new Point(100, 120));
                Ui.WhenShown("TweakDialog", f =>
                {
                    // Only X and height are changed, so the result keeps y 100 and width 100 from
                    // the resize and becomes (50,100,100,30). The undo menu names the step Tweak.
                    Ui.Get<NumericUpDown>(f, "XUpDown").Value = 50;
                    Ui.Get<NumericUpDown>(f, "HeightUpDown").Value = 30;
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Key(Keys.T, Keys.Control);
                Assert.Equal(new Rectangle(50, 100, 100, 30), Tool.ItemPointsToRectangle(board.Items.Single().Points));
                Assert.Equal("Undo (Tweak)", board.MenuText("UndoMenuItem"));
            }
        }

        // #27 Ctrl keeps the aspect of a resize from the top left corner; the frame grows on the
        // dragged side.
        [Theory]
        [InlineData(90, 60, 55, 70, 105, 70)]
        [InlineData(60, 90, 70, 80, 90, 60)]
        public void AKeptAspectResizeFromTheTopLeftGrowsOnThatSide(int x, int y, int left, int top, int width, int height)
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                Select(board, new Point(100, 120));
                board.Key(Keys.Z);
                // Starting at (90,90) puts the pointer at the top left of the square (100,100)
                // 60x40, whose aspect is 3:2.
                board.Move(new Point(90, 90));
                using (Ui.Hold(Keys.Control))
                {
                    // The bottom right stays at (160,140). Dragging to (90,60) adds 30 to the
                    // height: 70 high means 105 wide, so left 55 and top 70. Dragging to (60,90)
                    // adds 30 to the width: 90 wide means 60 high, so left 70 and top 80.
                    board.Drag(MouseButtons.Left, new Point(90, 90), new Point(x, y));
                }
                Assert.Equal(new Rectangle(left, top, width, height), Tool.ItemPointsToRectangle(board.Items.Single().Points));
            }
        }

        // #27 the arrow keys line the selection up, Shift+H spaces it evenly.
        [Fact]
        public void ArrowKeysLineUpAndShiftHSpacesTheSelection()
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                board.Key(Keys.D);
                // This right-drag frame encloses all three squares.
                board.Drag(MouseButtons.Right, new Point(80, 80), new Point(600, 200));
                board.Key(Keys.Up);
                board.Key(Keys.H, Keys.Shift);

                var rects = board.Items.Select(i => Tool.ItemPointsToRectangle(i.Points)).ToList();
                // Up lines the tops up at 100, the top of a, which is the highest of the three (b
                // at 120, c at 110).
                Assert.All(rects, r => Assert.Equal(100, r.Top));
                // Shift+H leaves the gap between a and b equal to the gap between b and c.
                Assert.Equal(rects[1].Left - rects[0].Right, rects[2].Left - rects[1].Right);
            }
        }

        // #27 the display order keys: forward, backward, exchange (also with a selection it
        // cannot swap), fix/unfix, group/break. Each step is "selection:key".
        [Theory]
        [InlineData("b:Shift+Up", "|b|a|c")]
        [InlineData("b:Shift+Down", "|a|c|b")]
        [InlineData("ac:E", "|c|b|a")]
        [InlineData("b:E", "|a|b|c")]
        [InlineData("abc:E", "|a|b|c")]
        [InlineData("b:X", "b|a|c")]
        [InlineData("b:X b:Shift+X", "|a|c|b")]
        [InlineData("ab:P", "|ab|c")]
        [InlineData("ab:P a:Shift+P", "|b|c|a")]
        public void OrderKeysRestackTheSelection(string steps, string order)
        {
            using (var board = BoardRun.Blackboard())
            {
                DrawThreeSquares(board);
                board.Key(Keys.D);
                var items = board.Items;
                // Maps each square to a letter for the expected order string and each letter to a
                // point on that square's left edge.
                var names = new Dictionary<DrawItem, char> { { items[0], 'a' }, { items[1], 'b' }, { items[2], 'c' } };
                var places = new Dictionary<char, Point> { { 'a', new Point(100, 120) }, { 'b', new Point(300, 150) }, { 'c', new Point(500, 130) } };
                foreach (var step in steps.Split(' '))
                {
                    var parts = step.Split(':');
                    // Each step selects its letters with Ctrl+right-clicks. It then sends the key,
                    // turning a "Shift+" prefix into the Shift modifier.
                    Select(board, parts[0].Select(c => places[c]).ToArray());
                    var shift = parts[1].StartsWith("Shift+");
                    board.Key((Keys)Enum.Parse(typeof(Keys), parts[1].Replace("Shift+", "")), shift ? Keys.Shift : Keys.None);
                }

                // OrderItems is a list of groups, each joined into its letters and separated by
                // "|". The first group is empty except when X fixes an item into it: "b:X" gives
                // "b|a|c". "ab:P" joins a and b into one group, giving "|ab|c".
                Assert.Equal(order, string.Join("|", board.Viewer.CurrentBoard.OrderItems.Select(o => new string(o.Select(i => names[i]).ToArray()))));
            }
        }

        // #28 Shift+B puts a border over a filled item, Shift+C a cross over an item, Shift+Space
        // a filled copy under an item; each in the item's own group.
        [Theory]
        [InlineData(true, Keys.B, ItemType.SQUARE, 1, false)]
        [InlineData(false, Keys.C, ItemType.CROSS, 1, false)]
        [InlineData(false, Keys.Space, ItemType.SQUARE, 0, true)]
        public void DecorateAddsABorderACrossOrAFill(bool filled, Keys key, ItemType added, int place, bool fill)
        {
            using (var board = BoardRun.Blackboard())
            {
                if (filled)
                {
                    // Space turns the pen's fill on before drawing, so only the border case starts
                    // from a filled square.
                    board.Key(Keys.Space);
                }
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                var square = board.Items.Single();
                Select(board, new Point(100, 120));
                board.Key(key, Keys.Shift);

                // The added item shares the square's group. The border and the cross sit at place
                // 1, over the square. The filled copy sits at place 0, under it. All of them take
                // the square's points.
                var group = board.Viewer.CurrentBoard.OrderItems.Single(o => o.Contains(square));
                Assert.Equal(2, group.Count);
                Assert.Equal(added, group[place].Mode);
                Assert.Equal(fill, group[place].Fill);
                Assert.Equal(square.Points, group[place].Points);
            }
        }

        // #29 C copies the selection; Insert in another board pastes it, and the pasted items
        // follow a drag to their place.
        [Fact]
        public void CopiedItemsArePastedInAnotherBoard()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                Select(board, new Point(100, 120));
                board.Key(Keys.C);
                // A second blackboard on the same Main receives the paste. Insert puts it in
                // ModifyMove, so the pasted items follow the next drag.
                var other = BoardRun.Blackboard(board.Main);
                other.Key(Keys.Insert);
                Assert.Equal("ModifyMove", Ui.Get<object>(other.Viewer, "Status").ToString());
                // The drag moves (300,200), so the copy of the square at (100,100) 60x40 lands at
                // (400,300), while the source board still holds its single square.
                other.Drag(MouseButtons.Left, new Point(130, 120), new Point(430, 320));

                Assert.Single(board.Items);
                Assert.Equal(new Rectangle(400, 300, 60, 40), Tool.ItemPointsToRectangle(other.Items.Single().Points));
            }
        }

        // #29 pasted items keep the size on the screen that they had when copied, whatever the
        // zoom of the two boards.
        [Fact]
        public void PastedItemsKeepTheirSizeOnTheScreen()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));
                // Copying at 150% takes the square as it shows on screen, 90x60. The zero-length
                // drag drops the paste in place, and its outline on the other board keeps that
                // size.
                board.Key(Keys.Up);
                Select(board, new Point(150, 180));
                board.Key(Keys.C);
                var other = BoardRun.Blackboard(board.Main);
                other.Key(Keys.Insert);
                other.Drag(MouseButtons.Left, new Point(400, 400), new Point(400, 400));

                Assert.Equal(new Size(90, 60), other.Viewer.CurrentBoard.GetItemOutlineRect(other.Items.Single()).Size);
            }
        }

        // I with no registered image leaves a selected picture as it is.
        [Fact]
        public void TheImageKeyWithoutARegisteredImageKeepsThePicture()
        {
            // Before the board opens, the setting action points the item image folder at a folder
            // from Ui.TempFolder.
            using (var board = BoardRun.Blackboard(() => Ui.Settings["ItemImageFolderPath"] = Ui.TempFolder()))
            {
                // Drops a 40x30 all-red picture file at (100,100), and any message box the drop
                // shows is closed.
                Ui.ClosingMessageBoxes(() => board.Drop(Ui.PictureFile("red.png", 40, 30, Color.Red, Color.Red), new Point(100, 100)));
                board.Move(new Point(200, 180));
                board.Click(MouseButtons.Left, new Point(200, 180));
                board.Key(Keys.D);
                Select(board, new Point(150, 150));
                board.Key(Keys.I);
                // Lets queued work run for a while after I, so that a late change to the picture
                // would be seen by the check.
                Ui.Pump(200);

                Assert.NotNull(board.Items.Single().Image);
            }
        }
    }
}
