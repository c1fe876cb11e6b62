using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    /// <summary>
    /// The presentation side of the viewer (#31, #43-#48), on slide files made with the program's
    /// own classes in a lower-case temp folder and opened the way MainForm opens them.
    /// </summary>
    public class PresentationTest : IDisposable
    {
        private readonly string folder = Ui.TempFolder();
        private readonly MainForm main = new MainForm();

        public void Dispose()
        {
            foreach (var viewer in Application.OpenForms.OfType<ViewerDialog>().Reverse().ToList())
            {
                viewer.Close();
            }
            main.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>A board of the given texts, each in its own order group after group 0.</summary>
        private string MakeBoard(string name, params string[] texts)
        {
            var board = new Board(string.Empty, Color.Navy, null, false, 100) { Width = 800, Height = 600 };
            for (var i = 0; i < texts.Length; i++)
            {
                board.AddTextItem(texts[i], "DejaVu Sans", Color.White, 100, false, new Rectangle(50 + 180 * i, 250, 160, 50));
            }
            return Save(board, name);
        }

        private string Save(Board board, string name)
        {
            var path = Path.Combine(folder, name + ".magjector");
            Assert.True(Tool.SaveBoardFile(board, path));
            return path;
        }

        /// <summary>The shown file and step, e.g. "02_b 1".</summary>
        private static string Slide(ViewerDialog viewer)
        {
            return Path.GetFileNameWithoutExtension(viewer.CurrentBoard.Name) + " " + Ui.Get<int>(viewer, "PresentationIndex");
        }

        /// <summary>The middle of an item as shown: its points at zoom 100, scaled from the board to the window.</summary>
        private static Point Center(ViewerDialog viewer, DrawItem item)
        {
            var rect = Tool.GetPointsOutlineRect(item.PannedPoints);
            var board = viewer.CurrentBoard;
            return new Point((rect.Left + rect.Width / 2) * viewer.ClientSize.Width / board.Width,
                (rect.Top + rect.Height / 2) * viewer.ClientSize.Height / board.Height);
        }

        /// <summary>A click in a presentation: the mouse comes over the point, then the button.</summary>
        private static void Click(ViewerDialog viewer, Point point)
        {
            Ui.Hover(viewer, point);
            Ui.Drag(viewer, MouseButtons.Left, point);
        }

        private static void PumpUntil(Func<bool> done, int milliseconds)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Ui.Pump(20);
            }
        }

        // #43 several files open as a presentation in number order; Space and a click reveal the
        // next group, then the next file; Backspace goes back, to the previous file shown whole;
        // F11 leaves the presentation and the very next key (Esc) already works.
        [Fact]
        public void APresentationStepsThroughGroupsAndAcrossFiles()
        {
            var second = MakeBoard("02_b", "b1");
            var first = MakeBoard("01_a", "a1", "a2");
            var viewer = Ui.Open(main, false, second, first);
            Assert.Equal("01_a ( 0 / 2 ) - Magjector", viewer.Text);

            Ui.Key(viewer, Keys.Space);
            Click(viewer, new Point(10, 10));
            Assert.Equal("01_a 2", Slide(viewer));
            Ui.Key(viewer, Keys.Space);
            Assert.Equal("02_b ( 0 / 1 ) - Magjector", viewer.Text);
            Ui.Key(viewer, Keys.Back);
            Assert.Equal("01_a 2", Slide(viewer));

            Ui.Key(viewer, Keys.F11);
            Assert.Equal("Draw", Ui.Get<object>(viewer, "Status").ToString());
            Ui.Key(viewer, Keys.Escape);
            Assert.False(viewer.Visible);
        }

        // #43 the keys of a presentation on a folder of 01_a (2 groups), 02_b (1), 03_c (1),
        // started at 01_a step 0; neither end of the file list is passed.
        [Theory]
        [InlineData("Return", "01_a 2")]                      // skip to the last step
        [InlineData("Return Return", "02_b 1")]               // then to the next file, shown whole
        [InlineData("Down Down Down Up", "01_a 1")]           // items stay within the file
        [InlineData("Shift+Down Shift+Return", "01_a 0")]     // skip back to the first step
        [InlineData("Right Shift+Return", "01_a 0")]          // at step 0: the previous file, at 0
        [InlineData("Shift+Right", "03_c 0")]
        [InlineData("Shift+Right Shift+Left", "01_a 0")]
        [InlineData("Shift+Right Return Return Space Right", "03_c 1")]   // end of the list
        [InlineData("Back Left Shift+Return", "01_a 0")]                  // start of the list
        public void PresentationKeysMoveBetweenStepsAndFiles(string keys, string expected)
        {
            var first = MakeBoard("01_a", "a1", "a2");
            MakeBoard("02_b", "b1");
            MakeBoard("03_c", "c1");
            MakeBoard("notes", "not numbered, so not a slide");
            var viewer = Ui.Open(main, true, first);

            foreach (var key in keys.Split(' '))
            {
                var shift = key.StartsWith("Shift+");
                Ui.Key(viewer, (Keys)Enum.Parse(typeof(Keys), key.Replace("Shift+", "")) | (shift ? Keys.Shift : Keys.None));
            }
            Assert.Equal(expected, Slide(viewer));
        }

        // #43 with files named at the start only those files are slides; the presentation menu
        // offers only the moves that exist.
        [Fact]
        public void TheMenuOffersOnlyMovesWithinTheNamedFiles()
        {
            var first = MakeBoard("01_a", "a1");
            MakeBoard("02_b", "b1");
            var third = MakeBoard("03_c", "c1");
            var viewer = Ui.Open(main, true, first, third);
            Ui.Key(viewer, Keys.Right);
            Assert.Equal("03_c 0", Slide(viewer));

            Ui.Drag(viewer, MouseButtons.Right, new Point(10, 10));
            var menu = Ui.Get<ContextMenuStrip>(viewer, "PresentationMenuStrip");
            Assert.True(menu.Visible);
            Assert.False(Ui.Get<ToolStripMenuItem>(viewer, "PresentationNextFileMenuItem").Enabled);
            Assert.False(Ui.Get<ToolStripMenuItem>(viewer, "PresentationBackFromLinkMenuItem").Enabled);
            Assert.True(Ui.Get<ToolStripMenuItem>(viewer, "PresentationNextItemMenuItem").Enabled);
            Ui.Get<ToolStripMenuItem>(viewer, "PresentationFirstFileMenuItem").PerformClick();
            menu.Close();
            Assert.Equal("01_a 0", Slide(viewer));
        }

        // #31 a link set from the modify menu is followed by a click in the presentation; Home
        // comes back to the same step. A new board's menu, opened once before it is saved, lists
        // the files beside it after the save.
        [Fact]
        public void ALinkFromTheModifyMenuOpensItsFileAndHomeReturns()
        {
            var first = Path.Combine(folder, "01_a.magjector");
            MakeBoard("03_c", "c1");
            var viewer = Ui.Blackboard(main);
            viewer.CurrentBoard.AddTextItem("a1", "DejaVu Sans", Color.White, 100, false, new Rectangle(50, 250, 160, 50));
            var linkItem = viewer.CurrentBoard.AddTextItem("to c", "DejaVu Sans", Color.White, 100, false, new Rectangle(230, 250, 160, 50));
            var itemPoint = viewer.CurrentBoard.GetItemOutlineRect(linkItem);
            var onItem = new Point(itemPoint.Left + 5, itemPoint.Top + 5);
            Ui.Drag(viewer, MouseButtons.Right, onItem);
            Ui.Get<ContextMenuStrip>(viewer, "ModifyMenuStrip").Close();
            // the menu's cancel timer (100 ms) runs before the next key, as it does for a user
            Ui.Pump(300);
            using (Ui.Keep("PrevFileExtention"))
            {
                Ui.ChooseFile(first);
                Ui.Key(viewer, Keys.F12 | Keys.Shift);
            }
            Ui.Drag(viewer, MouseButtons.Right, onItem);
            var files = Ui.Get<ToolStripMenuItem>(viewer, "ModifyLinkFilesMenuItem");
            files.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "03_c.magjector").PerformClick();
            Ui.Get<ContextMenuStrip>(viewer, "ModifyMenuStrip").Close();
            Assert.Equal("03_c.magjector", linkItem.LinkFile);

            Ui.WhenShown("MessageBoxForm", box => Ui.ClickButton(box, "Yes"));
            Ui.Key(viewer, Keys.F11);
            Ui.Key(viewer, Keys.Down);
            Ui.Key(viewer, Keys.Down);
            Click(viewer, Center(viewer, linkItem));
            Assert.Equal("03_c 0", Slide(viewer));
            Ui.Key(viewer, Keys.Home);
            Assert.Equal("01_a 2", Slide(viewer));
            Assert.Equal("03_c.magjector", Tool.ReadBoardFile(first).OrderItems[2].Single().LinkFile);
        }

        // #31 link commands run by a click, also on a board shown at another zoom than the one
        // its items were made at; a click on a link never moves to the next step.
        [Theory]
        [InlineData("Next Item", "01_a 2", 100)]
        [InlineData("Last File", "02_b 0", 100)]
        [InlineData("Last File", "02_b 0", 200)]
        [InlineData("03_c.magjector", "01_a 1", 100)]    // not one of the named files: not followed
        public void ALinkCommandRunsOnAClick(string link, string expected, int zoom)
        {
            var board = new Board(string.Empty, Color.Navy, null, false, 100) { Width = 800, Height = 600 };
            board.AddTextItem("a1", "DejaVu Sans", Color.White, 100, false, new Rectangle(50, 50, 160, 50)).LinkFile = link;
            board.AddTextItem("a2", "DejaVu Sans", Color.White, 100, false, new Rectangle(50, 250, 160, 50));
            board.ZoomPower = new Power(zoom);
            var first = Save(board, "01_a");
            var second = MakeBoard("02_b", "b1");
            MakeBoard("03_c", "c1");
            var viewer = Ui.Open(main, true, first, second);
            Ui.Key(viewer, Keys.Space);

            Click(viewer, Center(viewer, viewer.CurrentBoard.OrderItems[1].Single()));
            Assert.Equal(expected, Slide(viewer));
        }

        // #44 a slideshow by item advances by itself into the next file and, not endless, stops
        // at the end of the list.
        [Fact]
        public void ASlideshowAdvancesByItselfAndStopsAtTheEnd()
        {
            var first = MakeBoard("01_a", "a1", "a2");
            MakeBoard("02_b", "b1");
            var viewer = Ui.Open(main, true, first);
            using (Ui.Keep("SlideshowItemInterval", "SlideshowFileInterval", "SlideshowEndless"))
            {
                Ui.Settings["SlideshowItemInterval"] = 300;
                Ui.Settings["SlideshowFileInterval"] = 300;
                Ui.Settings["SlideshowEndless"] = false;
                var seen = new List<string>();
                Ui.Key(viewer, Keys.Space | Keys.Control);
                PumpUntil(() =>
                {
                    if (seen.LastOrDefault() != Slide(viewer)) seen.Add(Slide(viewer));
                    return !Ui.Get<bool>(viewer, "SlideshowPlaying");
                }, 3000);
                Assert.Equal(new[] { "01_a 0", "01_a 1", "01_a 2", "02_b 0", "02_b 1" }, seen);
                Assert.False(Ui.Get<bool>(viewer, "SlideshowPlaying"));
            }
        }

        // #44 an endless slideshow by file wraps from the last file to the first; End stops it.
        [Fact]
        public void AnEndlessSlideshowByFileWrapsUntilEnd()
        {
            var first = MakeBoard("01_a", "a1", "a2");
            var second = MakeBoard("02_b", "b1");
            var viewer = Ui.Open(main, true, second);
            using (Ui.Keep("SlideshowItemInterval", "SlideshowFileInterval", "SlideshowEndless"))
            {
                Ui.Settings["SlideshowItemInterval"] = 100;
                Ui.Settings["SlideshowFileInterval"] = 100;
                Ui.Settings["SlideshowEndless"] = true;
                Ui.Key(viewer, Keys.Return | Keys.Control);
                PumpUntil(() => Slide(viewer) == "01_a 2", 2000);
                Assert.Equal("01_a 2", Slide(viewer));

                Ui.Key(viewer, Keys.End);
                var stopped = Slide(viewer);
                Ui.Pump(400);
                Assert.Equal(stopped, Slide(viewer));
            }
        }

        // #45 a drag scribbles over the slide in the scribble pen, without moving on; Delete
        // clears the scribbles.
        [Fact]
        public void ADragScribblesAndDeleteClearsIt()
        {
            var viewer = Ui.Open(main, true, MakeBoard("01_a", "a1"));
            using (Ui.Keep("ScribbleColor"))
            {
                Ui.Key(viewer, Keys.B);
                Ui.Drag(viewer, MouseButtons.Left, new Point(100, 100), new Point(160, 140), new Point(220, 100), new Point(280, 150));

                var scribble = Ui.Get<List<ScribbleItem>>(viewer, "ScribbleItemList").Single();
                Assert.Equal(Color.Blue.ToArgb(), scribble.ForeColor.ToArgb());
                Assert.Equal("01_a 0", Slide(viewer));
                Ui.Key(viewer, Keys.Delete);
                Assert.Empty(Ui.Get<List<ScribbleItem>>(viewer, "ScribbleItemList"));
            }
        }

        // #46 T starts a timer that counts seconds, P holds it and P again lets it go on, T
        // stops it.
        [Fact]
        public void TheTimerCountsPausesAndStops()
        {
            var viewer = Ui.Open(main, true, MakeBoard("01_a", "a1"));
            Ui.Key(viewer, Keys.T);
            Ui.Pump(1100);
            Assert.Equal(1, Ui.Get<int>(viewer, "TimerSeconds"));

            Ui.Key(viewer, Keys.P);
            Ui.Pump(1100);
            Assert.Equal(1, Ui.Get<int>(viewer, "TimerSeconds"));
            Ui.Key(viewer, Keys.P);
            Ui.Pump(1000);
            Assert.Equal(2, Ui.Get<int>(viewer, "TimerSeconds"));

            Ui.Key(viewer, Keys.T);
            Assert.False(Ui.Get<bool>(viewer, "TimerRunning"));
        }

        // #46 Shift+T sets the timer to count down from a number of seconds.
        [Fact]
        public void TheTimerSettingDialogSetsACountDown()
        {
            var viewer = Ui.Open(main, true, MakeBoard("01_a", "a1"));
            using (Ui.Keep("TimerCountDown", "TimerSecond"))
            {
                Ui.WhenShown("TimerSettingDialog", dialog =>
                {
                    Ui.Get<CheckBox>(dialog, "CountDownCheckBox").Checked = true;
                    Ui.Get<NumericUpDown>(dialog, "SecondUpDown").Value = 90;
                    Ui.Get<Button>(dialog, "DoneButton").PerformClick();
                });
                Ui.Key(viewer, Keys.T | Keys.Shift);
                Assert.True(Ui.Setting<bool>("TimerCountDown"));
                Assert.Equal(90, Ui.Setting<int>("TimerSecond"));
            }
        }

        // #47 Z opens the picture under the mouse, only once its step is shown.
        [Theory]
        [InlineData(true, true, true)]
        [InlineData(false, true, false)]
        [InlineData(true, false, false)]
        public void ZoomOpensAShownPictureUnderTheMouse(bool shown, bool overPicture, bool opens)
        {
            var board = new Board(string.Empty, Color.Navy, null, false, 100) { Width = 800, Height = 600 };
            board.AddTextItem("a1", "DejaVu Sans", Color.White, 100, false, new Rectangle(50, 50, 160, 50));
            var picture = new Bitmap(60, 40);
            Graphics.FromImage(picture).Clear(Color.Yellow);
            board.AddImageItem(picture, "pic", 100, new Rectangle(400, 300, 240, 160));
            var viewer = Ui.Open(main, true, Save(board, "01_a"));
            if (shown)
            {
                Ui.Key(viewer, Keys.Return);
            }
            var item = viewer.CurrentBoard.OrderItems[2].Single();
            Cursor.Position = viewer.PointToScreen(overPicture ? Center(viewer, item) : new Point(20, 20));

            Bitmap zoomed = null;
            if (opens)
            {
                Ui.WhenShown("ImageViewerDialog", dialog =>
                {
                    zoomed = Ui.Get<Bitmap>(dialog, "SourceBitmap");
                    dialog.Close();
                });
            }
            Ui.Key(viewer, Keys.Z);
            Assert.Equal(opens ? item.Image : null, zoomed);
            Assert.Empty(Application.OpenForms.OfType<ImageViewerDialog>());
        }

        // #48 Shift+R enters roulette mode; Backspace and a right click on an item disable items
        // (the picture of the items they replace is released); a spin stops on an enabled item,
        // and the choice of items is kept for the file.
        [Fact]
        public void ARouletteSpinStopsOnAnEnabledItem()
        {
            var viewer = Ui.Open(main, false, MakeBoard("roulette", "a", "b", "c", "d"));
            using (Ui.Keep("RouletteDefaultEnables", "RouletteDefaultPath"))
            {
                Ui.Key(viewer, Keys.R | Keys.Shift);
                Assert.Equal("roulette ( 4 / 4 ) - Magjector", viewer.Text);
                var enabled = Ui.Get<List<int>>(viewer, "RouletteEnabledIndexList");
                var current = enabled[Ui.Get<int>(viewer, "RouletteIndex")];
                var picture = Ui.Get<Bitmap>(viewer, "RouletteSourceBitmap");
                Ui.Key(viewer, Keys.Back);
                Assert.Throws<ArgumentException>(() => picture.Width);
                var other = enabled.First();
                Ui.Drag(viewer, MouseButtons.Right, Center(viewer, viewer.CurrentBoard.OrderItems[other].Single()));
                Assert.Equal("roulette ( 2 / 4 ) - Magjector", viewer.Text);

                Ui.Key(viewer, Keys.Return);
                Assert.True(Ui.Get<bool>(viewer, "RouletteRunning"));
                PumpUntil(() => !Ui.Get<bool>(viewer, "RouletteRunning"), 6000);
                Assert.False(Ui.Get<bool>(viewer, "RouletteRunning"));
                var stop = enabled[Ui.Get<int>(viewer, "RouletteIndex")];
                Assert.DoesNotContain(stop, new[] { current, other });

                Ui.Key(viewer, Keys.X);
                Ui.Key(viewer, Keys.R | Keys.Shift);
                Assert.Equal("roulette ( 2 / 4 ) - Magjector", viewer.Text);
            }
        }

        // #48 a disabled item that is a punch (a sheet with a hole) is drawn dimmed, with its hole.
        [Fact]
        public void ADisabledPunchItemIsDimmedWithItsHole()
        {
            var board = new Board(string.Empty, Color.Navy, null, false, 100) { Width = 800, Height = 600 };
            board.AddItem(ItemType.SQUARE, Color.Red, 100, 1, string.Empty, true, string.Empty, true, new Rectangle(300, 200, 200, 200));
            var viewer = Ui.Open(main, false, Save(board, "punch"));
            using (Ui.Keep("RouletteDefaultEnables", "RouletteDefaultPath"))
            {
                Ui.Key(viewer, Keys.R | Keys.Shift);
                Ui.Key(viewer, Keys.Back);
                var shown = Ui.Get<Bitmap>(viewer, "RouletteSourceBitmap");

                Assert.Equal(Color.Navy.ToArgb(), shown.GetPixel(shown.Width / 2, shown.Height / 2).ToArgb());
                Assert.InRange(shown.GetPixel(10, 10).R, 1, 127);
            }
        }

        // #48 EM "Roulette → Register This File" puts a copy of the board in the roulette
        // library, and the board keeps its own file. Ctrl+R, and #31 a click on an "Open Roulette"
        // link and the choice of a file, open the library's file in a roulette window of its own;
        // the presentation goes on.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TheRouletteLibraryOpensFromAPresentation(bool byLink)
        {
            var board = new Board(string.Empty, Color.Navy, null, false, 100) { Width = 800, Height = 600 };
            board.AddTextItem("spin", "DejaVu Sans", Color.White, 100, false, new Rectangle(50, 50, 160, 50)).LinkFile = "Open Roulette";
            var library = Path.Combine(folder, "library");
            Directory.CreateDirectory(library);
            var roulettes = Ui.Get<RouletteCache>(main, "Roulettes");
            var folderPath = Ui.Setting<string>("RouletteFolderPath");
            try
            {
                roulettes.Refresh(library);
                var names = MakeBoard("names", "a", "b", "c");
                var editor = Ui.Open(main, false, names);
                Ui.Call(editor, "RegisterThisRouletteFileMenuItem_Click", editor, EventArgs.Empty);
                Assert.Equal(names, editor.CurrentBoard.Name);
                editor.Close();
                var viewer = Ui.Open(main, true, Save(board, "01_a"));
                string title = null;
                var timer = new Timer() { Interval = 50 };
                timer.Tick += (sender, e) =>
                {
                    var child = Application.OpenForms.OfType<ViewerDialog>().FirstOrDefault(f => f != viewer && f.Visible);
                    if (child != null)
                    {
                        timer.Stop();
                        title = child.Text;
                        Ui.Key(child, Keys.Escape);
                    }
                };
                timer.Start();
                if (byLink)
                {
                    Ui.Key(viewer, Keys.Space);
                    Click(viewer, Center(viewer, viewer.CurrentBoard.OrderItems[1].Single()));
                    Ui.Call(viewer, "RouletteFileMenuItem_Click", new ToolStripMenuItem("names.magjector"), EventArgs.Empty);
                }
                else
                {
                    Ui.Key(viewer, Keys.R | Keys.Control);
                }
                timer.Dispose();
                // What Mono does when a window manager gives the presentation the focus again.
                typeof(ToolStripManager).GetMethod("FireAppFocusChanged", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(Form) }, null)
                    .Invoke(null, new object[] { viewer });
                Ui.Pump(300);
                Assert.Equal("names ( 3 / 3 ) - Magjector", title);
                Assert.Equal("01_a", Path.GetFileNameWithoutExtension(viewer.CurrentBoard.Name));
            }
            finally
            {
                roulettes.Refresh(folderPath);
            }
        }
    }
}
