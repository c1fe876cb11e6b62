using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class ViewerDrawTest
    {
        // #11 a blackboard opens from the toolbar; #19 a square dragged on it becomes an item.
        [Fact]
        public void ASquareDraggedOnABlackboardIsOnTheBoard()
        {
            var main = new MainForm();
            var viewer = Ui.Blackboard(main);
            Ui.Key(viewer, Keys.S);
            Ui.Drag(viewer, MouseButtons.Left, new Point(100, 100), new Point(150, 130), new Point(200, 160));

            var item = viewer.CurrentBoard.OrderItems.SelectMany(o => o).Single();
            Assert.Equal(ItemType.SQUARE, item.Mode);
            viewer.Close();
            main.Dispose();
        }

        // #19 each tool key picks the shape that a drag draws; the title names the tool.
        [Theory]
        [InlineData(Keys.X, Keys.None, ItemType.CROSS)]
        [InlineData(Keys.O, Keys.None, ItemType.OVAL)]
        [InlineData(Keys.L, Keys.None, ItemType.LINE)]
        [InlineData(Keys.A, Keys.None, ItemType.ARROW)]
        [InlineData(Keys.F, Keys.None, ItemType.FREE)]
        [InlineData(Keys.E, Keys.Shift, ItemType.RULER)]
        public void AToolKeyPicksTheShapeThatADragDraws(Keys key, Keys modifiers, ItemType shape)
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(key, modifiers);
                Assert.Contains(", " + DrawItem.GetTypeCaption(shape) + ",", board.Viewer.Text);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));

                Assert.Equal(shape, board.Items.Single().Mode);
            }
        }

        // #19 Shift grows the shape from the point pressed, Alt keeps it 1:1, Ctrl draws the oval
        // around the dragged rectangle.
        [Theory]
        [InlineData(Keys.S, Keys.None, 100, 100, 60, 20)]
        [InlineData(Keys.S, Keys.Shift, 40, 80, 120, 40)]
        [InlineData(Keys.S, Keys.Alt, 100, 100, 60, 60)]
        [InlineData(Keys.O, Keys.Control, 88, 96, 84, 28)]
        public void ModifiersShapeTheDraggedRectangle(Keys tool, Keys modifiers, int x, int y, int width, int height)
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(tool);
                using (Ui.Hold(modifiers))
                {
                    board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 120));
                }

                Assert.Equal(new Rectangle(x, y, width, height), Tool.ItemPointsToRectangle(board.Items.Single().Points));
            }
        }

        // #19 with the grid on (J) the corners snap to the grid lines.
        [Fact]
        public void TheGridSnapsTheCorners()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.J);
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(113, 107), new Point(287, 233));

                Assert.Equal(new[] { new Point(110, 110), new Point(290, 230) }, board.Items.Single().Points);
            }
        }

        // #19 a polygon starts with a click, takes a corner at each right click and ends with a
        // left click; the rubber line follows the pointer in between.
        [Fact]
        public void APolygonTakesACornerAtEachRightClickAndEndsWithALeftClick()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.P);
                board.Click(MouseButtons.Left, new Point(100, 100));
                board.Move(new Point(200, 100));
                board.Click(MouseButtons.Right, new Point(200, 100));
                board.Move(new Point(200, 200));
                board.Click(MouseButtons.Right, new Point(200, 200));
                board.Move(new Point(120, 180));
                board.Click(MouseButtons.Left, new Point(120, 180));

                var polygon = board.Items.Single();
                Assert.Equal(ItemType.POLYGON, polygon.Mode);
                Assert.Equal(new[] { new Point(100, 100), new Point(200, 100), new Point(200, 200), new Point(120, 180) }, polygon.Points);
            }
        }

        // #20 colour, density, width, line style, hatch and punch keys set the pen: the title shows
        // it and the next shape takes it.
        [Fact]
        public void StyleKeysSetThePenOfTheNextShape()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.R);
                board.Key(Keys.F5);
                board.Key(Keys.D7);
                board.Key(Keys.F2, Keys.Shift);
                board.Key(Keys.F3, Keys.Control);
                board.Key(Keys.Return);
                board.Key(Keys.S);
                Assert.Contains("Square, Red, Density(50%), 7px, Dot, Fill(DarkDownwardDiagonal), Punch", board.Viewer.Text);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));

                var square = board.Items.Single();
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), square.ForeColor.ToArgb());
                Assert.Equal(50, square.Density);
                Assert.Equal(7, square.LineWidth);
                Assert.Equal("Dot", square.LineStyle);
                Assert.True(square.Fill);
                Assert.Equal(HatchStyle.DarkDownwardDiagonal.ToString(), square.Hatch);
                Assert.True(square.Punch);
            }
        }

        // #20 a digit below 10 waits for a second digit (0 counts as 10); "-" is the end of the
        // wait.
        [Theory]
        [InlineData("2 5", 25)]
        [InlineData("1 0", 10)]
        [InlineData("0 5", 5)]
        [InlineData("2 - 5", 5)]
        public void TwoDigitsInARowMakeOneLineWidth(string keys, int width)
        {
            using (var board = BoardRun.Blackboard())
            {
                foreach (var key in keys.Split(' '))
                {
                    if (key == "-")
                    {
                        Ui.Call(board.Viewer, "SecondNoTimer_Tick", board.Viewer, EventArgs.Empty);
                    }
                    else
                    {
                        board.Key((Keys)Enum.Parse(typeof(Keys), "D" + key));
                    }
                }

                Assert.Equal(width, Ui.Setting<int>("LineWidth"));
                Assert.Contains(", " + width + "px", board.Viewer.Text);
            }
        }

        // #20 Ctrl+S, Ctrl+Space and Ctrl+C open the line style, hatch and palette dialogs; Ctrl+C
        // also keeps the colour among the custom colours.
        [Fact]
        public void TheStyleDialogsSetThePen()
        {
            using (var board = BoardRun.Blackboard())
            {
                // the third line style row (Dash), the first hatch, the orange swatch
                Ui.WhenShown("LineStyleDialog", f => Ui.Call(f, "LineStyleDialog_MouseUp", f, new MouseEventArgs(MouseButtons.Left, 1, 30, 39 * 2 + 20, 0)));
                board.Key(Keys.S, Keys.Control);
                Ui.WhenShown("HatchDialog", f => Ui.Call(f, "HatchDialog_MouseUp", f, new MouseEventArgs(MouseButtons.Left, 1, 30, 30, 0)));
                board.Key(Keys.Space, Keys.Control);
                var orange = Color.FromArgb(255, 128, 0);
                Ui.WhenShown("PaletteDialog", f =>
                {
                    Ui.Get<NumericUpDown>(f, "RUpDown").Value = orange.R;
                    Ui.Get<NumericUpDown>(f, "GUpDown").Value = orange.G;
                    Ui.Get<NumericUpDown>(f, "BUpDown").Value = orange.B;
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Key(Keys.C, Keys.Control);

                Assert.Equal("Dash", Ui.Setting<string>("LineStyle"));
                Assert.Equal(HatchStyleOptions.GetStyles().First().ToString(), Ui.Setting<string>("Hatch"));
                Assert.True(Ui.Setting<bool>("Fill"));
                Assert.Equal(orange.ToArgb(), Ui.Setting<Color>("DrawColor").ToArgb());
                Assert.Contains(orange.ToArgb(), Ui.Get<List<Color>>(board.Viewer, "CustomColorList").Select(c => c.ToArgb()));
            }
        }

        // #20 a right click on an empty spot opens the edit menu; its colour and width items set
        // the pen.
        [Fact]
        public void TheEditMenuSetsThePen()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Click(MouseButtons.Right, new Point(300, 300));
                var menu = Ui.Get<ContextMenuStrip>(board.Viewer, "EditMenuStrip");
                Assert.True(menu.Visible);
                BoardRun.MenuItem(Ui.Get<ToolStripMenuItem>(board.Viewer, "ColorMenuItem"), "Red").PerformClick();
                BoardRun.MenuItem(Ui.Get<ToolStripMenuItem>(board.Viewer, "LineWidthMenuItem"), "5px").PerformClick();
                menu.Close();

                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Ui.Setting<Color>("DrawColor").ToArgb());
                Assert.Equal(5, Ui.Setting<int>("LineWidth"));
                Assert.Contains(", Red, 5px", board.Viewer.Text);
            }
        }

        // #21 the syringe (.) takes the colour under the pointer from the screen, then gives the
        // previous tool back.
        [Fact]
        public void TheSyringeTakesTheColourUnderThePointer()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.Space);
                board.Key(Keys.Y);
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                board.Key(Keys.K);
                board.Key(Keys.OemPeriod);
                Ui.Pump(300);
                board.Click(MouseButtons.Left, new Point(150, 130));

                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), Ui.Setting<Color>("DrawColor").ToArgb());
                Assert.Contains(", Square, Yellow,", board.Viewer.Text);
            }
        }

        // #22 the text dialog's lines become one item each, a box height apart; a blank line makes
        // no item but still takes its place.
        [Fact]
        public void EachLineOfTheTextDialogIsAnItem()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.T);
                Ui.WhenShown("TextDialog", f =>
                {
                    Ui.Get<TextBox>(f, "InputTextBox").Text = "one\r\n\r\ntwo";
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(300, 140));

                var texts = board.Items;
                Assert.Equal(new[] { "one", "two" }, texts.Select(i => i.Text));
                Assert.All(texts, i => Assert.Equal(ItemType.TEXT, i.Mode));
                Assert.Equal(new[] { 100, 180 }, texts.Select(i => i.Points[0].Y));
            }
        }

        // #22 AdjustTextEnd: the box shrinks to a short text only with TextAutoShorten and grows
        // for a long text only with TextAutoExpand.
        [Theory]
        [InlineData(true, false, "i", -1)]
        [InlineData(false, false, "i", 0)]
        [InlineData(false, true, "WWWWWWWWWWWWWWWW", 1)]
        [InlineData(false, false, "WWWWWWWWWWWWWWWW", 0)]
        public void TheTextBoxFollowsItsTextAsTheSettingsSay(bool shorten, bool expand, string text, int sign)
        {
            using (var board = BoardRun.Blackboard())
            {
                Ui.Settings["TextAutoShorten"] = shorten;
                Ui.Settings["TextAutoExpand"] = expand;
                board.Key(Keys.T);
                Ui.WhenShown("TextDialog", f =>
                {
                    Ui.Get<TextBox>(f, "InputTextBox").Text = text;
                    Ui.Get<Button>(f, "DoneButton").PerformClick();
                });
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(300, 140));

                Assert.Equal(sign, Math.Sign(board.Items.Single().Points[1].X - 300));
            }
        }

        // #23 an image file dropped on the viewer starts a picture at the drop point that a click
        // ends; dropped on a picture, it replaces that picture.
        [Fact]
        public void AnImageFileDroppedOnTheViewerBecomesAPicture()
        {
            using (var board = BoardRun.Blackboard())
            {
                var red = Ui.PictureFile("red.png", 40, 30, Color.Red, Color.Red);
                var blue = Ui.PictureFile("blue.png", 40, 30, Color.Blue, Color.Blue);
                Ui.ClosingMessageBoxes(() => board.Drop(red, new Point(100, 100)));
                board.Move(new Point(220, 180));
                board.Click(MouseButtons.Left, new Point(220, 180));
                Ui.ClosingMessageBoxes(() => board.Drop(blue, new Point(150, 150)));

                var picture = board.Items.Single();
                Assert.Equal(ItemType.IMAGE, picture.Mode);
                Assert.Equal(new Rectangle(100, 100, 120, 80), Tool.ItemPointsToRectangle(picture.Points));
                Assert.Equal("blue.png", picture.Text);
                Assert.Equal(Color.Blue.ToArgb(), picture.Image.GetPixel(5, 5).ToArgb());
                Assert.Equal("Undo (Replace Image)", board.MenuText("UndoMenuItem"));
            }
        }

        // #23 Ctrl+I copies the chosen file into the image library (a folder that does not exist
        // yet) and takes it as the picture tool.
        [Fact]
        public void CtrlIRegistersTheImageInTheLibrary()
        {
            var library = Path.Combine(Ui.TempFolder(), "Magjector", "ItemImage");
            using (var board = BoardRun.Blackboard(() => Ui.Settings["ItemImageFolderPath"] = library))
            {
                var file = Ui.PictureFile("dot.png", 40, 30, Color.Green, Color.Green);
                Ui.ChooseFile(file);
                Ui.ClosingMessageBoxes(() => board.Key(Keys.I, Keys.Control));
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(160, 140));

                Assert.True(File.Exists(Path.Combine(library, "dot.png")));
                Assert.Contains(", Image(dot.png),", board.Viewer.Text);
                Assert.Equal("dot.png", board.Items.Single().Text);
            }
        }

        // #24 the scissors (@) cut what the screen shows under the frame, without the frame, into
        // an item that a drag puts in place.
        [Fact]
        public void TheScissorsCutThePictureUnderTheFrameIntoAnItem()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.Space);
                board.Key(Keys.Y);
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(120, 120), new Point(180, 160));
                board.Key(Keys.Oemtilde);
                Ui.Pump(300);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 180));
                Assert.Equal("ModifyDuplicate", Ui.Get<object>(board.Viewer, "Status").ToString());
                board.Drag(MouseButtons.Left, new Point(150, 150), new Point(450, 450));

                var clip = board.Items.Last();
                Assert.Equal("Clipped", clip.Text);
                Assert.Equal(new Rectangle(400, 400, 100, 80), Tool.ItemPointsToRectangle(clip.Points));
                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), clip.Image.GetPixel(50, 40).ToArgb());
                var back = board.Viewer.CurrentBoard.BackColor.ToArgb();
                Assert.All(Enumerable.Range(0, clip.Image.Width), x => Assert.Equal(back, clip.Image.GetPixel(x, 0).ToArgb()));
                Assert.All(Enumerable.Range(0, clip.Image.Height), y => Assert.Equal(back, clip.Image.GetPixel(0, y).ToArgb()));
            }
        }

        // #25 the eraser deletes the item clicked twice, Backspace the last one; undo and redo
        // step through them and the menu names the steps.
        [Fact]
        public void EraseThenUndoAndRedo()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                board.Key(Keys.O);
                board.Drag(MouseButtons.Left, new Point(300, 100), new Point(400, 160));
                board.Key(Keys.E);
                board.Click(MouseButtons.Left, new Point(100, 130));
                Assert.Equal(2, board.Items.Count);
                board.Click(MouseButtons.Left, new Point(100, 130));
                Assert.Equal(ItemType.OVAL, board.Items.Single().Mode);
                board.Key(Keys.Back);
                Assert.Empty(board.Items);
                Assert.Equal("Undo (Delete)", board.MenuText("UndoMenuItem"));

                board.Key(Keys.U);
                board.Key(Keys.U);
                Assert.Equal("SQUARE OVAL", string.Join(" ", board.Items.Select(i => i.Mode)));
                Assert.Equal("Undo (Oval)", board.MenuText("UndoMenuItem"));
                Assert.Equal("Redo (Delete)", board.MenuText("RedoMenuItem"));
                board.Key(Keys.U, Keys.Shift);
                Assert.Equal(ItemType.OVAL, board.Items.Single().Mode);
            }
        }

        // #25 Delete clears the board, Shift+D clears it before each new shape.
        [Fact]
        public void DeleteAndAutoDeleteClearTheBoard()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                board.Key(Keys.Delete);
                Assert.Empty(board.Items);
                board.Key(Keys.D, Keys.Shift);
                Assert.Contains(", Auto Delete", board.Viewer.Text);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                board.Drag(MouseButtons.Left, new Point(300, 100), new Point(400, 160));

                Assert.Equal(300, board.Items.Single().Points[0].X);
            }
        }

        // #25 an undo step keeps the board as it was when the step was made, even after the
        // items on the board change.
        [Fact]
        public void UndoBringsBackTheLookAnItemHadBeforeItChanged()
        {
            using (var board = BoardRun.Blackboard())
            {
                board.Key(Keys.R);
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                using (Ui.Hold(Keys.Control))
                {
                    board.Click(MouseButtons.Right, new Point(100, 130));
                }
                board.Key(Keys.B);
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), board.Items.Single().ForeColor.ToArgb());

                board.Key(Keys.U);
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), board.Items.Single().ForeColor.ToArgb());
                board.Key(Keys.U, Keys.Shift);
                Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), board.Items.Single().ForeColor.ToArgb());
            }
        }
    }
}
