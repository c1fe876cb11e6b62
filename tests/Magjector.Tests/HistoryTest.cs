/*
 * Tests the board history through the UI. A closed viewer's board enters
 * MainForm.BoardHistoryList, and HistoryDialog reorders, protects, deletes, saves and reopens its
 * entries. Handlers for dialogs are registered with Ui.WhenShown before the call that opens them.
 * Settings a test changes are wrapped in Ui.Keep scopes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    /// <summary>The board history (#12): closed viewers go in, HistoryDialog manages and reopens them.</summary>
    public class HistoryTest : IDisposable
    {
        /// <summary>
        /// Each test gets its own temporary folder, which Dispose deletes with everything in it.
        /// </summary>
        private readonly string dir = Ui.TempFolder();
        private readonly MainForm main = new MainForm();

        /// <summary>
        /// Closes leftover viewers before disposing the main form, then removes the folder.
        /// </summary>
        public void Dispose()
        {
            Ui.CloseViewers();
            main.Dispose();
            Directory.Delete(dir, true);
        }

        // #12: a board drawn on and closed goes into the history; protected there and picked, it
        // reopens with its items, window and protection, and goes back in when closed again.
        [Fact]
        public void AClosedBoardGoesIntoTheHistoryAndReopensWithItsState()
        {
            Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Ui.Pump(500);
            var viewer = main.ViewerList.Single();
            // The key press and the three-point drag are expected to leave exactly one item on the
            // board.
            Ui.Key(viewer, Keys.S);
            Ui.Drag(viewer, MouseButtons.Left, new Point(100, 100), new Point(150, 130), new Point(200, 160));
            viewer.Close();
            // Single also asserts that closing the viewer added exactly one entry.
            var history = main.BoardHistoryList.Single();
            Assert.Equal(1, history.Content.GetItemCount());

            // Inside the dialog, the first thumbnail is protected and then clicked. It is selected
            // again before the click.
            Ui.WhenShown("HistoryDialog", form =>
            {
                Select(form, 0);
                Ui.Call(form, "ProhibitDeletionMenuItem_Click", form, EventArgs.Empty);
                Select(form, 0);
                Ui.Call(form, "HistoryListView_MouseClick", form, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
            });
            using (Ui.Resident())
            {
                Ui.Call(main, "HistoryButton_Click", main, EventArgs.Empty);
            }
            Ui.Pump(500);

            var reopened = main.ViewerList.Single();
            // The reopened viewer shows the very Board object kept in the history, not a copy.
            Assert.Same(history.Content, reopened.CurrentBoard);
            Assert.Equal(history.WindowRect, reopened.Bounds);
            Assert.True(reopened.UnDeletable);
            // Reopening takes the entry out of the history; closing the viewer again puts it back
            // with its protection.
            Assert.Empty(main.BoardHistoryList);
            reopened.Close();
            Assert.True(main.BoardHistoryList.Single().Undeletable);
        }

        // #12: what a closing viewer leaves in the history (CloseViewerDialog, InsertBoard).
        [Theory]
        [InlineData("picture", 1)]
        [InlineData("empty blackboard", 0)]
        [InlineData("manual", 0)]
        [InlineData("history disabled", 0)]
        [InlineData("same name twice", 1)]
        public void InsertBoardKeepsOnlyBoardsWorthKeeping(string kind, int kept)
        {
            using (Ui.Keep("DisableHistory"))
            {
                Ui.Settings["DisableHistory"] = kind == "history disabled";
                // A factory, because each pass of the loop needs a new viewer after the previous
                // one has closed. Only the empty blackboard is built from a colour; the other
                // cases wrap a picture board in a BoardHistory.
                Func<ViewerDialog> viewer = () => kind == "empty blackboard"
                    ? new ViewerDialog(Color.Green, null, false, 100)
                    : new ViewerDialog(new BoardHistory(Picture(kind == "same name twice" ? Path.Combine(dir, "same.magjector") : string.Empty)))
                    {
                        ForOperationManual = kind == "manual",
                    };

                // Runs twice for "same name twice" and once otherwise. The two boards share one
                // path, so the history ends with one entry, not two.
                for (int i = kind == "same name twice" ? 2 : 1; 0 < i; i--)
                {
                    var shown = viewer();
                    Ui.Call(main, "OpenViewerDialog", shown);
                    Ui.Pump(300);
                    shown.Close();
                }

                Assert.Equal(kept, main.BoardHistoryList.Count);
            }
        }

        // #12: To Head, To End, Delete and Delete All (which spares protected boards) in the
        // history's menu, on the middle one of three boards.
        [Theory]
        [InlineData("ToHeadMenuItem_Click", "b a c")]
        [InlineData("ToEndMenuItem_Click", "a c b")]
        [InlineData("DeleteMenuItem_Click", "a c")]
        [InlineData("ProhibitDeletionMenuItem_Click", "b")]
        public void TheHistoryMenuReordersAndDeletes(string command, string order)
        {
            // Index 1 is "b". Each command acts on it, and the dialog changes this list in place.
            var list = new List<BoardHistory> { History("a"), History("b"), History("c") };
            using (var dialog = new HistoryDialog(list))
            {
                dialog.Show();
                Ui.Pump();
                Select(dialog, 1);
                Ui.Call(dialog, command, dialog, EventArgs.Empty);
                // Protecting "b" and then using Delete All leaves only "b".
                if (command == "ProhibitDeletionMenuItem_Click")
                {
                    Ui.Call(dialog, "DeleteAllButton_Click", dialog, EventArgs.Empty);
                }
                dialog.Close();
            }

            Assert.Equal(order, string.Join(" ", list.Select(h => Path.GetFileNameWithoutExtension(h.Content.Name))));
        }

        // #12: the capacity chosen in the history dialog drops the oldest boards beyond it;
        // "unlimited" keeps them all.
        [Theory]
        [InlineData("10", 10)]
        [InlineData("unlimited", 11)]
        public void TheCapacityChosenInTheDialogDropsTheOldest(string capacity, int kept)
        {
            using (Ui.Keep("HistoryCapacity"))
            {
                using (var dialog = new HistoryDialog(main.BoardHistoryList))
                {
                    dialog.Show();
                    Ui.Pump();
                    var combo = Ui.Get<ComboBox>(dialog, "HistoryCapacityComboBox");
                    // Picks the combo entry by its displayed text. IndexOf gives -1 if no entry
                    // has that text.
                    combo.SelectedIndex = combo.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(capacity);
                    dialog.Close();
                }

                // Inserts boards named 0 to 10, eleven in all. The newest is placed first, so "10"
                // heads the list, and a capacity of 10 drops "0".
                Enumerable.Range(0, 11).ToList().ForEach(i => main.InsertHistory(History(i.ToString())));

                Assert.Equal(kept, main.BoardHistoryList.Count);
                Assert.Equal("10", Path.GetFileNameWithoutExtension(main.BoardHistoryList.First().Content.Name));
            }
        }

        // #12: Save All asks a folder for the unnamed boards and saves them there.
        [Fact]
        public void SaveAllSavesUnnamedBoardsInTheChosenFolder()
        {
            var list = new List<BoardHistory> { new BoardHistory(Picture(string.Empty)) };
            Ui.WhenShown("DialogForm", form =>
            {
                // Sets the chosen folder in the dialog that owns the shown form, then confirms it
                // with OK.
                Ui.Set(Ui.Get<CommonDialog>(form, "owner"), "selectedPath", dir);
                form.DialogResult = DialogResult.OK;
            });
            using (var dialog = new HistoryDialog(list))
            {
                dialog.Show();
                Ui.Pump();
                Ui.Call(dialog, "SaveAllButton_Click", dialog, EventArgs.Empty);
                dialog.Close();
            }

            var saved = Directory.GetFiles(dir, "*.magjector").Single();
            // The board's Name becomes the path of the file written for it, and that file reads
            // back as a board.
            Assert.Equal(saved, list.Single().Content.Name);
            Assert.NotNull(Tool.ReadBoardFile(saved));
        }

        // #12: Save on an unnamed board asks for a file name and suggests a .magjector file.
        [Fact]
        public void SaveSuggestsAMagjectorFileForAnUnnamedBoard()
        {
            string suggested = null;
            Ui.WhenShown("DialogForm", form =>
            {
                suggested = Ui.Get<SaveFileDialog>(form, "owner").FileName;
                // Cancelling means nothing is written; only the suggested name is checked.
                form.DialogResult = DialogResult.Cancel;
            });
            using (var dialog = new HistoryDialog(new List<BoardHistory> { new BoardHistory(Picture(string.Empty)) }))
            {
                dialog.Show();
                Ui.Pump();
                Select(dialog, 0);
                Ui.Call(dialog, "SaveMenuItem_Click", dialog, EventArgs.Empty);
                dialog.Close();
            }

            // The suggested name is eight digits, an underscore, six digits and the .magjector
            // extension.
            Assert.Matches(@"^\d{8}_\d{6}\.magjector$", suggested);
        }

        /// <summary>Selects the history dialog's one thumbnail at the index.</summary>
        private static void Select(Form dialog, int index)
        {
            var view = Ui.Get<ListView>(dialog, "HistoryListView");
            // Clears any existing selection first, so only the given item ends up selected.
            view.SelectedItems.Cast<ListViewItem>().ToList().ForEach(i => i.Selected = false);
            view.Items[index].Selected = true;
        }

        /// <summary>A picture board with the given name and a thumbnail, as the history shows it.</summary>
        private static Board Picture(string name)
        {
            var board = new Board(name, new Bitmap(40, 30), Color.Gray, 100);
            // The history list shows thumbnails, so one is made before the board is used.
            board.UpdateThumbnail();
            return board;
        }

        private BoardHistory History(string name)
        {
            // A full path ending in .magjector, so tests can read back the bare name with
            // Path.GetFileNameWithoutExtension.
            return new BoardHistory(Picture(Path.Combine(dir, name + ".magjector")));
        }
    }
}
