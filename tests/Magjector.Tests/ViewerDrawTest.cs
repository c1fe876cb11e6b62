using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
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
            Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Ui.Pump(500);
            var viewer = Ui.Viewer();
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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

                Assert.Equal(width, Blackboard.Setting<int>("LineWidth"));
                Assert.Contains(", " + width + "px", board.Viewer.Text);
            }
        }

        // #20 Ctrl+S, Ctrl+Space and Ctrl+C open the line style, hatch and palette dialogs; Ctrl+C
        // also keeps the colour among the custom colours.
        [Fact]
        public void TheStyleDialogsSetThePen()
        {
            using (var board = new Blackboard())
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

                Assert.Equal("Dash", Blackboard.Setting<string>("LineStyle"));
                Assert.Equal(HatchStyleOptions.GetStyles().First().ToString(), Blackboard.Setting<string>("Hatch"));
                Assert.True(Blackboard.Setting<bool>("Fill"));
                Assert.Equal(orange.ToArgb(), Blackboard.Setting<Color>("DrawColor").ToArgb());
                Assert.Contains(orange.ToArgb(), Ui.Get<List<Color>>(board.Viewer, "CustomColorList").Select(c => c.ToArgb()));
            }
        }

        // #20 a right click on an empty spot opens the edit menu; its colour and width items set
        // the pen.
        [Fact]
        public void TheEditMenuSetsThePen()
        {
            using (var board = new Blackboard())
            {
                board.Click(MouseButtons.Right, new Point(300, 300));
                var menu = Ui.Get<ContextMenuStrip>(board.Viewer, "EditMenuStrip");
                Assert.True(menu.Visible);
                Blackboard.MenuItem(Ui.Get<ToolStripMenuItem>(board.Viewer, "ColorMenuItem"), "Red").PerformClick();
                Blackboard.MenuItem(Ui.Get<ToolStripMenuItem>(board.Viewer, "LineWidthMenuItem"), "5px").PerformClick();
                menu.Close();

                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), Blackboard.Setting<Color>("DrawColor").ToArgb());
                Assert.Equal(5, Blackboard.Setting<int>("LineWidth"));
                Assert.Contains(", Red, 5px", board.Viewer.Text);
            }
        }

        // #21 the syringe (.) takes the colour under the pointer from the screen, then gives the
        // previous tool back.
        [Fact]
        public void TheSyringeTakesTheColourUnderThePointer()
        {
            using (var board = new Blackboard())
            {
                board.Key(Keys.Space);
                board.Key(Keys.Y);
                board.Key(Keys.S);
                board.Drag(MouseButtons.Left, new Point(100, 100), new Point(200, 160));
                board.Key(Keys.K);
                board.Key(Keys.OemPeriod);
                Ui.Pump(300);
                board.Click(MouseButtons.Left, new Point(150, 130));

                Assert.Equal(Color.FromArgb(255, 255, 0).ToArgb(), Blackboard.Setting<Color>("DrawColor").ToArgb());
                Assert.Contains(", Square, Yellow,", board.Viewer.Text);
            }
        }

        // #22 the text dialog's lines become one item each, a box height apart; a blank line makes
        // no item but still takes its place.
        [Fact]
        public void EachLineOfTheTextDialogIsAnItem()
        {
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
            {
                Blackboard.SetSetting("TextAutoShorten", shorten);
                Blackboard.SetSetting("TextAutoExpand", expand);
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
            using (var board = new Blackboard())
            {
                var red = Blackboard.ImageFile("red.png", Color.Red);
                var blue = Blackboard.ImageFile("blue.png", Color.Blue);
                Blackboard.ClosingMessageBoxes(() => board.Drop(red, new Point(100, 100)));
                board.Move(new Point(220, 180));
                board.Click(MouseButtons.Left, new Point(220, 180));
                Blackboard.ClosingMessageBoxes(() => board.Drop(blue, new Point(150, 150)));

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
            var library = Path.Combine(Blackboard.TempFolder(), "Magjector", "ItemImage");
            using (var board = new Blackboard(() => Blackboard.SetSetting("ItemImageFolderPath", library)))
            {
                var file = Blackboard.ImageFile("dot.png", Color.Green);
                Ui.WhenShown("DialogForm", f => Blackboard.OpenInFileDialog(f, file));
                Blackboard.ClosingMessageBoxes(() => board.Key(Keys.I, Keys.Control));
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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
            using (var board = new Blackboard())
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

    /// <summary>
    /// A blackboard opened from the toolbar as the program does it, driven by its handlers. The
    /// settings are put back as they were when it is disposed.
    /// </summary>
    internal class Blackboard : IDisposable
    {
        public MainForm Main { get; private set; }
        public ViewerDialog Viewer { get; private set; }
        private readonly Dictionary<string, object> savedSettings;

        public Blackboard(Action before = null)
        {
            this.savedSettings = Settings.Properties.Cast<SettingsProperty>().ToDictionary(p => p.Name, p => Settings[p.Name]);
            before?.Invoke();
            this.Main = new MainForm();
            this.Viewer = Open(this.Main);
        }

        /// <summary>Another blackboard of the same program; the first one closes it.</summary>
        public Blackboard(MainForm main)
        {
            this.Main = main;
            this.Viewer = Open(main);
        }

        public static ViewerDialog Open(MainForm main)
        {
            Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Ui.Pump(500);
            return Ui.Viewer();
        }

        public List<DrawItem> Items
        {
            get { return this.Viewer.CurrentBoard.OrderItems.SelectMany(o => o).ToList(); }
        }

        public void Key(Keys key, Keys modifiers = Keys.None)
        {
            using (Ui.Hold(modifiers))
            {
                Ui.Key(this.Viewer, key);
            }
        }

        /// <summary>A drag with the frame shown on the screen before the button goes up.</summary>
        public void Drag(MouseButtons button, Point from, Point to)
        {
            Ui.Call(this.Viewer, "ViewerDialog_MouseDown", this.Viewer, new MouseEventArgs(button, 1, from.X, from.Y, 0));
            foreach (var p in new[] { new Point((from.X + to.X) / 2, (from.Y + to.Y) / 2), to })
            {
                Cursor.Position = this.Viewer.PointToScreen(p);
                Ui.Call(this.Viewer, "ViewerDialog_MouseMove", this.Viewer, new MouseEventArgs(button, 0, p.X, p.Y, 0));
            }
            Ui.Pump();
            Ui.Call(this.Viewer, "ViewerDialog_MouseUp", this.Viewer, new MouseEventArgs(button, 1, to.X, to.Y, 0));
            Ui.Pump();
        }

        /// <summary>The pointer moved with no button held.</summary>
        public void Move(Point p)
        {
            Cursor.Position = this.Viewer.PointToScreen(p);
            Ui.Call(this.Viewer, "ViewerDialog_MouseMove", this.Viewer, new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
            Ui.Pump();
        }

        public void Click(MouseButtons button, Point p)
        {
            Cursor.Position = this.Viewer.PointToScreen(p);
            Ui.Call(this.Viewer, "ViewerDialog_MouseDown", this.Viewer, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            Ui.Call(this.Viewer, "ViewerDialog_MouseUp", this.Viewer, new MouseEventArgs(button, 1, p.X, p.Y, 0));
            Ui.Pump();
        }

        /// <summary>A file dragged from another program and dropped at a client point.</summary>
        public void Drop(string path, Point p)
        {
            var screen = this.Viewer.PointToScreen(p);
            var e = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy);
            Ui.Call(this.Viewer, "ViewerDialog_DragEnter", this.Viewer, e);
            Assert.Equal(DragDropEffects.Copy, e.Effect);
            Ui.Call(this.Viewer, "ViewerDialog_DragDrop", this.Viewer, e);
            Ui.Pump();
        }

        /// <summary>The text of an edit menu item as the menu shows it when it opens.</summary>
        public string MenuText(string item)
        {
            Ui.Call(this.Viewer, "SetupEditMenu");
            return Ui.Get<ToolStripMenuItem>(this.Viewer, item).Text;
        }

        public static ToolStripMenuItem MenuItem(ToolStripMenuItem parent, string text)
        {
            return parent.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.EndsWith(text));
        }

        private static ApplicationSettingsBase Settings
        {
            get
            {
                var type = typeof(MainForm).Assembly.GetType("Magjector.Properties.Settings");
                return (ApplicationSettingsBase)type.GetProperty("Default", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
            }
        }

        public static T Setting<T>(string name)
        {
            return (T)Settings[name];
        }

        public static void SetSetting(string name, object value)
        {
            Settings[name] = value;
        }

        /// <summary>A new folder with a lower-case path, as the program lower-cases image paths.</summary>
        public static string TempFolder()
        {
            var folder = Path.Combine(Path.GetTempPath().ToLower(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string ImageFile(string name, Color color)
        {
            var path = Path.Combine(TempFolder(), name);
            using (var bitmap = new Bitmap(40, 30))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(color);
                }
                bitmap.Save(path);
            }
            return path;
        }

        /// <summary>
        /// Types the path into Mono's file dialog and opens it, once the dialog has listed its
        /// folder (it lists it in the background).
        /// </summary>
        public static void OpenInFileDialog(Form dialog, string path)
        {
            var timer = new Timer() { Interval = 100 };
            var listed = -1;
            timer.Tick += (sender, e) =>
            {
                var controls = All(dialog).ToList();
                var count = controls.OfType<ListView>().Sum(v => v.Items.Count);
                if (count != listed)
                {
                    listed = count;
                    return;
                }
                timer.Dispose();
                controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Runs the action with any message box closed as it shows, so that an error message
        /// fails the test instead of waiting for a user.
        /// </summary>
        public static void ClosingMessageBoxes(Action action)
        {
            using (var timer = new Timer() { Interval = 50 })
            {
                timer.Tick += (sender, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList().ForEach(f => f.Close());
                timer.Start();
                action();
            }
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public void Dispose()
        {
            foreach (var viewer in Application.OpenForms.OfType<ViewerDialog>().ToList())
            {
                viewer.Close();
            }
            this.Main.Dispose();
            foreach (var setting in this.savedSettings)
            {
                Settings[setting.Key] = setting.Value;
            }
            Settings.Save();
        }
    }
}
