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
    public class TextBoardTest
    {
        internal static readonly string[] Code =
        {
            "class Program",
            "{",
            "    static void Main()",
            "    {",
            "        int count = 0;",
            "        count++;",
            "        Console.WriteLine(count);",
            "    }",
            "}",
        };

        private static readonly string[] TextSettings =
        {
            "BackTextTabWidth", "TextLineNoEnabled", "BackTextCommentOut", "BackTextBold", "BackTextFont",
            "BackTextColor", "BackColor", "BackTextRowMargin",
        };

        // #38: a text file opened as MainForm opens files becomes a board of its lines, read in the
        // encoding EncodingTool guesses.
        [Theory]
        [InlineData(932)]
        [InlineData(51932)]
        [InlineData(50220)]
        [InlineData(65001)]
        public void ATextFileOpensAsABoardOfItsLines(int codePage)
        {
            var lines = new[] { "日本語のテキストファイルです。", "int count = 0;", "二行目もあります。" };
            var path = Boards.Write("text.txt", Encoding.GetEncoding(codePage).GetBytes(string.Join("\r\n", lines)));
            using (var main = new MainForm())
            {
                var viewer = Ui.Open(main, false, path);

                Assert.Equal(lines, viewer.CurrentBoard.BackTextListWithTab);
                Assert.Equal(path + ".magjector", viewer.CurrentBoard.Name);
                Boards.Close(viewer);
            }
        }

        // A text opens only when it has a non-blank line and no line over 1000 characters; binary
        // data opens nothing and says nothing.
        [Theory]
        [InlineData("1001", "There are too long lines (Max:1000)")] // a line of 1001 characters
        [InlineData("1000", null)]
        [InlineData("blank", "Text is Empty")]
        [InlineData("binary", "")]
        public void OnlyAReadableTextOpens(string content, string message)
        {
            var bytes = content == "binary" ? new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0x01, 0xFF }
                : Encoding.ASCII.GetBytes(content == "blank" ? " \r\n\t\r\n" : "short\r\n" + new string('a', int.Parse(content)));
            var path = Boards.Write("content.txt", bytes);
            var shown = new List<string>();
            using (var main = new MainForm())
            using (Ui.Answer("MessageBoxForm", box => { shown.Add(Ui.MessageText(box)); Ui.ClickButton(box, "OK"); }))
            {
                var viewer = Ui.Open(main, false, path);

                Assert.Equal(message == null, viewer != null);
                Assert.Equal(string.IsNullOrEmpty(message) ? new string[0] : new[] { message }, shown);
                Boards.Close(viewer);
            }
        }

        // Shift held at open asks for the text settings first: Done opens the board with them and
        // keeps them for later boards, Cancel opens nothing.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ShiftAtOpenAsksForTheTextSettingsFirst(bool done)
        {
            var path = Boards.Write("shift.cs", Encoding.UTF8.GetBytes("a\r\n\tb"));
            using (Ui.Keep(TextSettings))
            using (var main = new MainForm())
            {
                var tabWidth = Ui.Setting<int>("BackTextTabWidth");
                Ui.WhenShown("BackTextDialog", dialog =>
                {
                    Ui.Get<NumericUpDown>(dialog, "TabWidthUpDown").Value = 8;
                    Ui.Get<Button>(dialog, done ? "DoneButton" : "CloseButton").PerformClick();
                });
                ViewerDialog viewer;
                using (Ui.Hold(Keys.Shift))
                {
                    viewer = Ui.Open(main, false, path);
                }

                Assert.Equal(done, viewer != null);
                Assert.Equal(done ? 8 : tabWidth, Ui.Setting<int>("BackTextTabWidth"));
                // two columns for the line number, then the tab
                Assert.Equal(done ? new string(' ', 2 + 8) + "b" : null, viewer?.CurrentBoard.BackTextList[1]);
                Boards.Close(viewer);
            }
        }

        // Shift+T changes the settings of an open text board and lays its text out again, as a
        // step that can be undone.
        [Fact]
        public void ShiftTLaysTheTextOutAgain()
        {
            var path = Boards.Write("layout.cs", Encoding.UTF8.GetBytes("a\r\n\tb"));
            using (Ui.Keep(TextSettings))
            using (var main = new MainForm())
            {
                var viewer = Ui.Open(main, false, path);
                Ui.WhenShown("BackTextDialog", dialog =>
                {
                    Ui.Get<NumericUpDown>(dialog, "TabWidthUpDown").Value = 2;
                    Ui.Get<Button>(dialog, "DoneButton").PerformClick();
                });
                Ui.Key(viewer, Keys.T | Keys.Shift);

                Assert.Equal(new string(' ', 2 + 2) + "b", viewer.CurrentBoard.BackTextList[1]);
                Assert.Single(Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack"));
                Boards.Close(viewer);
            }
        }

        // Shift+Right and Shift+Left show the next and previous numbered board of the folder.
        [Fact]
        public void ShiftRightAndLeftGoToTheNeighbourFiles()
        {
            using (var main = new MainForm())
            {
                var first = Boards.SaveTextBoard(main, "01_first.magjector", "first");
                var second = Boards.SaveTextBoard(main, "02_second.magjector", "second");
                var viewer = Ui.Open(main, false, first);

                using (Ui.Hold(Keys.Shift))
                {
                    Ui.Key(viewer, Keys.Right);
                    Assert.Equal(second, viewer.CurrentBoard.Name);
                    Assert.Equal(new[] { "second" }, viewer.CurrentBoard.BackTextListWithTab);

                    Ui.Key(viewer, Keys.Left);
                    Assert.Equal(first, viewer.CurrentBoard.Name);
                }
                Boards.Close(viewer);
            }
        }

        // Shift+Ctrl+C puts every line of the text on the clipboard.
        [Fact]
        public void ShiftCtrlCCopiesAllLines()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                Clipboard.Clear();
                Ui.Key(viewer, Keys.C | Keys.Shift | Keys.Control);

                Assert.Equal(Code.Select(l => l.Trim()), Clipboard.GetText().Split('\n').Select(l => l.Trim()));
                Boards.Close(viewer);
            }
        }

        // #38: a board reopened from history whose source changed asks ReflectTextChangesDialog.
        // Reflect takes the new text: markers stay on their words, a word marker is put on the
        // new hits, before the old lines or after them, and a phrase marker survives; Keep leaves
        // the board as it was.
        [Theory]
        [InlineData(true, false)]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void AChangedSourceIsReflectedOnReopenFromHistory(bool reflect, bool append)
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                var path = viewer.CurrentBoard.Name.Replace(".magjector", string.Empty);
                Boards.UseWordMarker(viewer);
                Boards.ClickWord(viewer, "count", 0);
                Ui.Drag(viewer, MouseButtons.Left, Boards.RowPoint(viewer, 5, 2), Boards.RowPoint(viewer, 6, 400));
                Boards.Close(viewer);
                var newCode = append ? Code.Concat(new[] { "count = 1;" }).ToArray() : new[] { "// count", "" }.Concat(Code).ToArray();
                File.WriteAllText(path, string.Join("\r\n", newCode));
                File.SetLastWriteTime(path, DateTime.Now.AddMinutes(1));

                Ui.WhenShown("ReflectTextChangesDialog", dialog => Ui.Get<Button>(dialog, reflect ? "DoneButton" : "CloseButton").PerformClick());
                viewer = main.OpenHistory(main.BoardHistoryList.First());
                Ui.Pump(500);

                var board = viewer.CurrentBoard;
                var items = board.OrderItems.SelectMany(o => o).ToList();
                var hits = board.SearchTextByRect(viewer, "count", true, true, false).Select(h => h.Rect);
                Assert.Equal(reflect ? newCode : Code, board.BackTextListWithTab);
                Assert.Equal(hits.OrderBy(r => r.Y).ThenBy(r => r.X), items.Where(i => i.Marker?.SearchWord == "count")
                    .Select(i => Tool.ItemPointsToRectangle(i.Points)).OrderBy(r => r.Y).ThenBy(r => r.X));
                Assert.Single(items, i => i.Marker?.SearchWord == Code[5] + "\r\n" + Code[6]);
                Boards.Close(viewer);
            }
        }

        // #39: hovering a word with the word marker (Shift+W) boxes it; a click marks every
        // occurrence and the title tells how many.
        [Fact]
        public void AClickedWordIsMarkedEverywhere()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                Boards.UseWordMarker(viewer);
                Boards.ClickWord(viewer, "count", 0);

                Assert.Equal(3, viewer.CurrentBoard.OrderItems.SelectMany(o => o).Count(i => i.Marker?.SearchWord == "count"));
                Assert.StartsWith(" \"count\" x3", viewer.Text);
                Boards.Close(viewer);
            }
        }

        // The word keys (the word menu's shortcuts) over a hovered word: W marks it, Down jumps to
        // the next hit, C copies the word, Delete removes its markers.
        [Fact]
        public void WordKeysMarkJumpCopyAndRemove()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                Boards.UseWordMarker(viewer);
                Ui.Hover(viewer, Boards.WordPoint(viewer, "count", 0));
                Func<int> markers = () => viewer.CurrentBoard.OrderItems.SelectMany(o => o).Count(i => i.Marker != null);

                Ui.Key(viewer, Keys.W);
                Assert.Equal(3, markers());

                Ui.Key(viewer, Keys.Down);
                Ui.Pump(200);
                Assert.Equal(viewer.PointToScreen(Boards.WordPoint(viewer, "count", 1)), Cursor.Position);

                Clipboard.Clear();
                Ui.Key(viewer, Keys.C);
                Assert.Equal("count", Clipboard.GetText());

                Ui.Key(viewer, Keys.Delete);
                Assert.Equal(0, markers());
                Boards.Close(viewer);
            }
        }

        // Past a thousand hits a jump from a word tells so and stays where it is, as a mark does
        // (the word marker may be on already, and Shift+W then marks the word under the pointer);
        // a right click tells so too and opens the word menu, with no hit to jump to.
        [Fact]
        public void AJumpOverTooManyHitsStays()
        {
            var line = string.Join(" ", Enumerable.Repeat("a", 100));
            var path = Boards.Write("many.txt", Encoding.UTF8.GetBytes(string.Join("\r\n", Enumerable.Repeat(line, 11))));
            var messages = new List<string>();
            using (var main = new MainForm())
            using (Ui.Answer("MessageBoxForm", box => { messages.Add(Ui.MessageText(box)); box.Close(); }))
            {
                var viewer = Ui.Open(main, false, path);
                Boards.UseWordMarker(viewer);
                Ui.Hover(viewer, Boards.WordPoint(viewer, "a", 0));
                var position = Cursor.Position;
                messages.Clear();

                Ui.Key(viewer, Keys.Down);
                Assert.Equal(new[] { "Too many texts are found." }, messages);
                Assert.Equal(position, Cursor.Position);

                Ui.Drag(viewer, MouseButtons.Right, Boards.WordPoint(viewer, "a", 0));
                var menu = Ui.Get<ContextMenuStrip>(viewer, "WordMenuStrip");
                Assert.True(menu.Visible);
                Assert.False(Ui.Get<ToolStripMenuItem>(viewer, "Word_ToNextWordMenuItem").Enabled);
                Assert.Equal(2, messages.Count);
                menu.Close();
                Boards.Close(viewer);
            }
        }

        // A drag over two lines with the word marker marks the phrase wherever the lines follow
        // each other, whatever their indent, also when they hold tabs.
        [Theory]
        [InlineData("    ")]
        [InlineData("\t")]
        public void DraggedLinesAreMarkedAsAPhrase(string indent)
        {
            var lines = new[] { "a = 1;", indent + "b" + indent + "= 2;", indent + "c = 3;", "b" + indent + "= 2;", "c = 3;" };
            var path = Boards.Write("phrase.cs", Encoding.UTF8.GetBytes(string.Join("\r\n", lines)));
            using (var main = new MainForm())
            {
                var viewer = Ui.Open(main, false, path);
                Boards.UseWordMarker(viewer);
                Ui.Drag(viewer, MouseButtons.Left, Boards.RowPoint(viewer, 1, 2), Boards.RowPoint(viewer, 2, 300));

                var rows = viewer.CurrentBoard.OrderItems.SelectMany(o => o).Where(i => i.Marker != null)
                    .Select(i => Tool.ItemPointsToRectangle(i.Points)).Select(r => r.Top / viewer.CurrentBoard.GetRowHeight());
                Assert.Equal(new[] { 1, 3 }, rows.OrderBy(r => r));
                Boards.Close(viewer);
            }
        }

        // A drag over blank lines only marks nothing.
        [Fact]
        public void DraggedBlankLinesMarkNothing()
        {
            var path = Boards.Write("blank.cs", Encoding.UTF8.GetBytes("a = 1;\r\n\r\n\r\nb = 2;"));
            using (var main = new MainForm())
            {
                var viewer = Ui.Open(main, false, path);
                Boards.UseWordMarker(viewer);
                Ui.Drag(viewer, MouseButtons.Left, Boards.RowPoint(viewer, 1, 2), Boards.RowPoint(viewer, 2, 300));

                Assert.Empty(viewer.CurrentBoard.OrderItems.SelectMany(o => o));
                Boards.Close(viewer);
            }
        }

        // Shift+S opens SearchTextDialog: Mark boxes every hit and counts them, Remove takes the
        // boxes away. A Remove with nothing marked leaves no hits for the next word.
        [Fact]
        public void TheSearchDialogMarksAndRemovesHits()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                int marked = -1;
                string result = null;
                Func<int> markers = () => viewer.CurrentBoard.OrderItems.SelectMany(o => o).Count(i => i.Marker?.SearchWord == "count");
                Ui.WhenShown("SearchTextDialog", dialog =>
                {
                    Ui.Get<CheckBox>(dialog, "RegularExpCheckBox").Checked = false;
                    Ui.Get<ComboBox>(dialog, "SearchTextComboBox").Text = "Main";
                    Ui.Get<Button>(dialog, "RemoveButton").PerformClick();
                    Ui.Get<ComboBox>(dialog, "SearchTextComboBox").Text = "count";
                    Ui.Get<Button>(dialog, "MarkButton").PerformClick();
                    marked = markers();
                    result = Ui.Get<ToolStripStatusLabel>(dialog, "ResultStripStatusLabel").Text;
                    Ui.Get<Button>(dialog, "RemoveButton").PerformClick();
                    dialog.Close();
                });
                Ui.Key(viewer, Keys.S | Keys.Shift);

                Assert.Equal(3, marked);
                Assert.Equal("\"count\" x3", result);
                Assert.Equal(0, markers());
                Boards.Close(viewer);
            }
        }

        // The code-block marker (Shift+L) boxes the block of lines under the pointer on a click.
        [Fact]
        public void TheCodeBlockMarkerBoxesTheBlock()
        {
            using (var main = new MainForm())
            {
                var viewer = Boards.OpenCode(main);
                Ui.Key(viewer, Keys.L | Keys.Shift);
                Boards.ClickWord(viewer, "count", 1);

                var rect = Tool.ItemPointsToRectangle(viewer.CurrentBoard.OrderItems.SelectMany(o => o).Single().Points);
                var rowHeight = viewer.CurrentBoard.GetRowHeight();
                Assert.Equal(new[] { 4, 6 }, new[] { rect.Top / rowHeight, (rect.Bottom - 1) / rowHeight });
                Boards.Close(viewer);
            }
        }
    }

    /// <summary>Temp files and text boards for the text, save and media tests.</summary>
    internal static class Boards
    {
        public static string Write(string name, byte[] bytes)
        {
            var path = Path.Combine(Ui.TempFolder(), name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public static ViewerDialog OpenCode(MainForm main)
        {
            return Ui.Open(main, false, Write("code.cs", Encoding.UTF8.GetBytes(string.Join("\r\n", TextBoardTest.Code))));
        }

        /// <summary>A square drawn with the square tool (S) from a point, 100 pixels wide.</summary>
        public static void DrawSquare(ViewerDialog viewer, int x, int y)
        {
            Ui.Key(viewer, Keys.S);
            Ui.Drag(viewer, MouseButtons.Left, new Point(x, y), new Point(x + 50, y + 30), new Point(x + 100, y + 60));
        }

        /// <summary>A short silent .wav file.</summary>
        public static byte[] Wave()
        {
            var data = new byte[800];
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + data.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write((short)1);
            writer.Write((short)1);
            writer.Write(8000);
            writer.Write(16000);
            writer.Write((short)2);
            writer.Write((short)16);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(data.Length);
            writer.Write(data);
            return stream.ToArray();
        }

        /// <summary>A numbered text board saved in a folder of its own kind.</summary>
        public static string SaveTextBoard(MainForm main, string name, string text)
        {
            var viewer = Ui.Open(main, false, Write(Path.GetFileNameWithoutExtension(name) + ".txt", Encoding.UTF8.GetBytes(text)));
            var path = Path.Combine(SharedFolder, name);
            Tool.SaveBoardFile(viewer.CurrentBoard, path);
            Close(viewer);
            return path;
        }

        private static readonly string SharedFolder = Ui.TempFolder();

        /// <summary>Closes a viewer without the question to save.</summary>
        public static void Close(ViewerDialog viewer)
        {
            if (viewer == null)
            {
                return;
            }
            Ui.Get<Stack<UndoHistory>>(viewer, "UndoHistoryStack").Clear();
            viewer.Close();
            Ui.Pump();
        }

        public static void UseWordMarker(ViewerDialog viewer)
        {
            Ui.Key(viewer, Keys.W | Keys.Shift);
        }

        /// <summary>A click on the index-th hit of a word, after resting on it.</summary>
        public static void ClickWord(ViewerDialog viewer, string word, int index)
        {
            var point = WordPoint(viewer, word, index);
            Ui.Hover(viewer, point);
            Ui.Drag(viewer, MouseButtons.Left, point, point);
        }

        /// <summary>The client point in the middle of the index-th hit of a word.</summary>
        public static Point WordPoint(ViewerDialog viewer, string word, int index)
        {
            var hit = viewer.CurrentBoard.SearchTextByRect(viewer, word, true, true, false)
                .Select(h => h.Rect).OrderBy(r => r.Y).ThenBy(r => r.X).ElementAt(index);
            return new Point(hit.X + hit.Width / 2 + viewer.AutoScrollPosition.X, hit.Y + hit.Height / 2 + viewer.AutoScrollPosition.Y);
        }

        /// <summary>A client point in a text row: near its top for a drag start, else near its bottom.</summary>
        public static Point RowPoint(ViewerDialog viewer, int row, int x)
        {
            var rowHeight = viewer.CurrentBoard.GetRowHeight();
            var y = row * rowHeight + (x < 10 ? 2 : rowHeight - 2);
            return new Point(x + viewer.AutoScrollPosition.X, y + viewer.AutoScrollPosition.Y);
        }
    }
}
