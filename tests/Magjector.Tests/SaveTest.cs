using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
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
            var path = Path.Combine(Ui.TempFolder(), "board.magjector");
            using (Ui.Keep("PrevFileExtention"))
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

                Ui.ChooseFile(path);
                Ui.Key(viewer, Keys.F12 | Keys.Shift);

                Assert.Empty(Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack"));
                Assert.StartsWith("board, ", viewer.Text);
                Boards.Close(viewer);
                var reopened = Ui.Open(main, false, path);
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

        // Saving as a picture writes the flattened board in the format its extension names, but the
        // board itself stays unsaved: its undo history and name are kept, and the extension is
        // remembered for the next save.
        [Fact]
        public void APictureExportLeavesTheBoardUnsaved()
        {
            var path = Path.Combine(Ui.TempFolder(), "picture.jpg");
            using (Ui.Keep("PrevFileExtention"))
            using (var main = new MainForm())
            {
                var viewer = Ui.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                Ui.ChooseFile(path);
                Ui.Key(viewer, Keys.F12 | Keys.Shift);

                using (var picture = new Bitmap(path))
                {
                    Assert.Equal(viewer.CurrentBoard.GetZoomedSize(), picture.Size);
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg, picture.RawFormat);
                }
                Assert.Single(Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack"));
                Assert.Equal(string.Empty, viewer.CurrentBoard.Name);
                Assert.Equal(".jpg", Ui.Setting<string>("PrevFileExtention"));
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
                var viewer = Ui.Open(main, false, source);
                Boards.DrawSquare(viewer, 10, 5);
                using (Ui.Answer("MessageBoxForm", box => { questions.Add(Ui.MessageText(box)); Ui.ClickButton(box, answer); }))
                {
                    Ui.Key(viewer, Keys.Escape);
                }

                Assert.Equal(new[] { "Do you want to save this slide ?" }, questions);
                Assert.Equal(saved, File.Exists(source + ".magjector") && Tool.ReadBoardFile(source + ".magjector").GetItemCount() == 1);
                Assert.Equal(closed, viewer.IsDisposed);
                Boards.Close(closed ? null : viewer);
            }
        }

        // A .magjector file that cannot be read, or that holds another object than a board, shows
        // the error and opens nothing; that other object is not even made.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnUnreadableBoardFileOpensNothing(bool otherObject)
        {
            var path = Boards.Write("broken.magjector", Encoding.ASCII.GetBytes("not a board"));
            NotABoard.Made = false;
            if (otherObject)
            {
                using (var stream = File.Create(path))
                {
                    new BinaryFormatter().Serialize(stream, new NotABoard());
                }
            }
            var shown = new List<string>();
            using (var main = new MainForm())
            using (Ui.Answer("MessageBoxForm", box => { shown.Add(Ui.MessageText(box)); Ui.ClickButton(box, "OK"); }))
            {
                Assert.Null(Ui.Open(main, false, path));
                Assert.Equal(new[] { "An error occurred while loading file\n" + path }, shown);
                Assert.False(NotABoard.Made);
            }
        }

        [Serializable]
        private class NotABoard
        {
            public static bool Made;

            [OnDeserialized]
            private void Deserialized(StreamingContext context)
            {
                Made = true;
            }
        }

        // Ctrl+F12 puts a copy of the board in the history; later drawing does not change it.
        [Fact]
        public void CtrlF12KeepsASnapshotInTheHistory()
        {
            using (var main = new MainForm())
            {
                var viewer = Ui.Blackboard(main);
                Boards.DrawSquare(viewer, 100, 100);
                Ui.Key(viewer, Keys.F12 | Keys.Control);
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
                var viewer = Ui.Blackboard(main);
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
            using (Ui.Keep("DisableHistory"))
            using (var main = new MainForm())
            {
                Ui.Settings["DisableHistory"] = kind == "history disabled";
                ViewerDialog viewer;
                if (kind == "manual")
                {
                    main.OpenFiles(new[] { Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Manual", "01_Manual.magjector") }, true, true);
                    Ui.Pump(500);
                    viewer = Ui.Viewer();
                }
                else
                {
                    viewer = Ui.Blackboard(main);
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
