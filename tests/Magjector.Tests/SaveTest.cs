using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class SaveTest
    {
        // #40: a board with a shape, a text, an image and markers is saved with Shift+F12 (its
        // SaveFileDialog) and opened again with the same items; the save clears the undo history
        // and the title takes the file's name.
        [Fact]
        public void ABoardWithItemsOfEveryKindIsSavedAndReadBack()
        {
            var path = Path.Combine(Boards.Folder(), "board.magjector");
            using (Boards.Keep("PrevFileExtention"))
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                Boards.UseWordMarker(viewer);
                Boards.ClickWord(viewer, "count", 0);
                Boards.DrawSquare(viewer, 150, 10);
                var board = viewer.CurrentBoard;
                board.AddTextItem("hello", "DejaVu Sans", Color.Red, 100, false, new Rectangle(150, 100, 100, 20));
                board.AddImageItem(new Bitmap(30, 20), "pic.png", 100, new Rectangle(150, 140, 30, 20));
                var items = Describe(board);

                Boards.ChooseFile(path);
                using (Ui.Hold(Keys.Shift))
                {
                    Ui.Key(viewer, Keys.F12);
                }

                Assert.Empty(Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack"));
                Assert.StartsWith("board, ", viewer.Text);
                Boards.Close(viewer);
                var reopened = Boards.Open(main, path);
                Assert.Equal(items, Describe(reopened.CurrentBoard));
                Assert.Equal(board.BackTextListWithTab, reopened.CurrentBoard.BackTextListWithTab);
                Boards.Close(reopened);
            }
        }

        private static List<string> Describe(Board board)
        {
            return board.OrderItems.SelectMany(o => o).Select(i => string.Join(" | ", i.Mode, i.Marker?.SearchWord, i.Text,
                i.Image?.Size, i.ForeColor.ToArgb(), string.Join(";", i.Points))).ToList();
        }

        // Saving as a picture writes the flattened board, but the board itself stays unsaved:
        // its undo history and name are kept, and the extension is remembered for the next save.
        [Fact]
        public void APictureExportLeavesTheBoardUnsaved()
        {
            var path = Path.Combine(Boards.Folder(), "picture.png");
            using (Boards.Keep("PrevFileExtention"))
            using (var main = new MainForm())
            {
                var viewer = Boards.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                Boards.ChooseFile(path);
                using (Ui.Hold(Keys.Shift))
                {
                    Ui.Key(viewer, Keys.F12);
                }

                using (var picture = new Bitmap(path))
                {
                    Assert.Equal(viewer.CurrentBoard.GetZoomedSize(), picture.Size);
                }
                Assert.Single(Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack"));
                Assert.Equal(string.Empty, viewer.CurrentBoard.Name);
                Assert.Equal(".png", Boards.Settings["PrevFileExtention"]);
                Boards.Close(viewer);
            }
        }

        // Closing a named board with unsaved changes asks to save: Yes saves and closes, No closes,
        // Cancel keeps the board open.
        [Theory]
        [InlineData("Yes", true, true)]
        [InlineData("No", false, true)]
        [InlineData("Cancel", false, false)]
        public void ClosingAChangedBoardAsksToSave(string answer, bool saved, bool closed)
        {
            var source = Boards.Write("notes.txt", Encoding.UTF8.GetBytes("some notes"));
            var questions = new List<string>();
            using (var main = new MainForm())
            {
                var viewer = Boards.Open(main, source);
                Boards.DrawSquare(viewer, 10, 5);
                using (Boards.Answer("MessageBoxForm", box => { questions.Add(Boards.MessageText(box)); Boards.Click(box, answer); }))
                {
                    Ui.Key(viewer, Keys.Escape);
                }

                Assert.Equal(new[] { "Do you want to save this slide ?" }, questions);
                Assert.Equal(saved, File.Exists(source + ".magjector") && Tool.ReadBoardFile(source + ".magjector").GetItemCount() == 1);
                Assert.Equal(closed, viewer.IsDisposed);
                Boards.Close(closed ? null : viewer);
            }
        }

        // A .magjector file that cannot be read shows the error and opens nothing.
        [Fact]
        public void AnUnreadableBoardFileOpensNothing()
        {
            var path = Boards.Write("broken.magjector", Encoding.ASCII.GetBytes("not a board"));
            var shown = new List<string>();
            using (var main = new MainForm())
            using (Boards.Answer("MessageBoxForm", box => { shown.Add(Boards.MessageText(box)); Boards.Click(box, "OK"); }))
            {
                Assert.Null(Boards.Open(main, path));
                Assert.Equal(new[] { "An error occurred while loading file\n" + path }, shown);
            }
        }

        // Ctrl+F12 puts a copy of the board in the history; later drawing does not change it.
        [Fact]
        public void CtrlF12KeepsASnapshotInTheHistory()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                using (Ui.Hold(Keys.Control))
                {
                    Ui.Key(viewer, Keys.F12);
                }
                Boards.DrawSquare(viewer, 300, 100);

                Assert.Equal(1, main.BoardHistoryList.Single().Content.GetItemCount());
                Assert.Equal(2, viewer.CurrentBoard.GetItemCount());
                Boards.Close(viewer);
            }
        }

        // #51: Esc closes a board, which then heads the history; the toolbar can close again.
        [Fact]
        public void EscClosesTheBoardIntoTheHistory()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                Ui.Key(viewer, Keys.Escape);

                Assert.True(viewer.IsDisposed);
                Assert.Same(viewer.CurrentBoard, main.BoardHistoryList.Single().Content);
                Assert.True(main.ControlBox);
            }
        }

        // An empty board, a board opened while history is disabled and the operation manual are
        // not kept when they close.
        [Theory]
        [InlineData("empty")]
        [InlineData("history disabled")]
        [InlineData("manual")]
        public void SomeClosedBoardsAreNotKept(string kind)
        {
            using (Boards.Keep("DisableHistory"))
            using (var main = new MainForm())
            {
                Boards.Settings["DisableHistory"] = kind == "history disabled";
                ViewerDialog viewer;
                if (kind == "manual")
                {
                    main.OpenFiles(new[] { Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Manual", "01_Manual.magjector") }, true, true);
                    Ui.Pump(500);
                    viewer = Ui.Viewer();
                }
                else
                {
                    viewer = Boards.Blackboard(main);
                    if (kind != "empty")
                    {
                        Boards.DrawSquare(viewer, 100, 100);
                    }
                }
                Ui.Key(viewer, Keys.Escape);

                Assert.True(viewer.IsDisposed);
                Assert.Empty(main.BoardHistoryList);
            }
        }
    }
}
