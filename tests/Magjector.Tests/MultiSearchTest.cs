using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class MultiSearchTest : IDisposable
    {
        // The code lower-cases folder paths, so the folder's path is lower-case.
        private readonly string Folder = Ui.TempFolder();

        public MultiSearchTest()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "sub"));
            File.WriteAllText(Path.Combine(Folder, "a.cs"), "int apple = 1;\nint pear = 2;\n");
            File.WriteAllText(Path.Combine(Folder, "b.cs"), "no fruit here\n");
            File.WriteAllText(Path.Combine(Folder, "long.cs"), "apple" + new string(' ', 1000) + "\n");
            File.WriteAllText(Path.Combine(Folder, "d.txt"), "apple in text\n");
            File.WriteAllText(Path.Combine(Folder, "sub", "c.cs"), "// apple again\nvoid apple() {}\n");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        // #16: a folder opened on the toolbar opens the multi search; searching it lists the files
        // with hits, and Open shows them in text viewers with every hit marked.
        [Fact]
        public void AFolderIsSearchedAndOpenShowsTheHitsMarked()
        {
            var main = new MainForm();
            List<string> rows = null;
            Ui.WhenShown("MultiSearchDialog", dialog =>
            {
                rows = Search(dialog, "apple", "*.cs", true);
                Check(dialog, "AllCheckBox");
                Check(dialog, "MarkCheckBox");
                Ui.Call(dialog, "OpenButton_Click", dialog, EventArgs.Empty);
            });
            main.OpenFiles(new[] { Folder }, false, false);
            Ui.Pump(300);

            Assert.Equal(new[] { "File - /a.cs 1", "File - /sub/c.cs 2" }, rows);
            var marks = Application.OpenForms.OfType<ViewerDialog>().ToDictionary(
                v => Path.GetFileName(v.CurrentBoard.Name),
                v => v.CurrentBoard.OrderItems.SelectMany(o => o).Count(i => i.Marker != null && i.Text == "apple"));
            Assert.Equal(new Dictionary<string, int>() { { "a.cs.magjector", 1 }, { "c.cs.magjector", 2 } }, marks);
            CloseAll(main);
        }

        // #16: the filter takes patterns split by ';', Sub Folder adds the subfolders, and a file
        // with a line of 1000 characters or more is left out.
        [Theory]
        [InlineData("*.cs", false, "File - /a.cs 1")]
        [InlineData("*.cs", true, "File - /a.cs 1|File - /sub/c.cs 2")]
        [InlineData("*.cs;*.txt", false, "File - /a.cs 1|File - /d.txt 1")]
        public void TheFilterAndSubFolderChooseTheFiles(string filter, bool subFolders, string expected)
        {
            var main = new MainForm();
            List<string> rows = null;
            Ui.WhenShown("MultiSearchDialog", dialog =>
            {
                rows = Search(dialog, "apple", filter, subFolders);
                dialog.Close();
            });
            main.OpenFiles(new[] { Folder }, false, false);

            Assert.Equal(expected.Split('|'), rows);
            main.Dispose();
        }

        // #16: opened from a text viewer, the search also covers that window (Current), the other
        // text viewers (Other) and the text boards in the history (History).
        [Fact]
        public void TheCurrentAndOtherWindowsAndTheHistoryAreSearched()
        {
            var main = new MainForm();
            var current = main.OpenFileForText(Path.Combine(Folder, "a.cs"));
            main.OpenFileForText(Path.Combine(Folder, "sub", "c.cs"));
            main.OpenFileForText(Path.Combine(Folder, "d.txt"));
            Ui.Pump(300);
            Ui.Viewer().Close();
            Ui.Pump(300);
            List<string> rows = null;
            bool offered = false;
            Ui.WhenShown("MultiSearchDialog", dialog =>
            {
                var targets = new[] { "CurrentWindowCheckBox", "OtherWindowCheckBox", "HistoryCheckBox" };
                offered = targets.All(t => Ui.Get<CheckBox>(dialog, t).Enabled);
                Ui.Get<ComboBox>(dialog, "SearchTextComboBox").Text = "apple";
                targets.ToList().ForEach(t => Check(dialog, t));
                rows = Search(dialog);
                dialog.Close();
            });
            Ui.Call(current, "SearchOthersMenuItem_Click", current, EventArgs.Empty);

            Assert.True(offered);
            Assert.Equal(new[] { "Current - /a.cs.magjector 1", "Other - /sub/c.cs.magjector 2", "History - /d.txt.magjector 1" }, rows);
            CloseAll(main);
        }

        // #16: the folder must be given and must exist.
        [Theory]
        [InlineData("", "Select Folder.")]
        [InlineData("/no-such-folder", "Folder(/no-such-folder) not found.")]
        public void AMissingFolderIsRefused(string folder, string message)
        {
            var main = new MainForm();
            string shown = null;
            List<string> rows = null;
            Ui.WhenShown("MultiSearchDialog", dialog =>
            {
                Ui.WhenShown("MessageBoxForm", box =>
                {
                    shown = Ui.MessageText(box);
                    box.Close();
                });
                Ui.Get<TextBox>(dialog, "FolderTextBox").Text = folder;
                rows = Search(dialog, "apple", "*.*", true);
                dialog.Close();
            });
            main.OpenFiles(new[] { Folder }, false, false);

            Assert.Equal(message, shown);
            Assert.Empty(rows);
            main.Dispose();
        }

        /// <summary>Searches the folder for the text with the filter, and gives the result rows.</summary>
        private static List<string> Search(Form dialog, string text, string filter, bool subFolders)
        {
            Ui.Get<ComboBox>(dialog, "SearchTextComboBox").Text = text;
            Check(dialog, "FileCheckBox");
            Ui.Get<CheckBox>(dialog, "SubFolderCheckBox").Checked = subFolders;
            Ui.Get<ComboBox>(dialog, "FileFilterComboBox").Text = filter;
            return Search(dialog);
        }

        /// <summary>Clicks Search, waits until the search ends, and gives the rows "Type Name Count".</summary>
        private static List<string> Search(Form dialog)
        {
            Ui.Call(dialog, "SearchButton_Click", dialog, EventArgs.Empty);
            var search = Ui.Get<Button>(dialog, "SearchButton");
            for (int i = 0; i < 100 && !search.Enabled; i++)
            {
                Ui.Pump(50);
            }
            return Ui.Get<DataGridView>(dialog, "SearchResultGridView").Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Skip(2).Select(c => c.Value.ToString().Trim())))
                .ToList();
        }

        private static void Check(Form dialog, string checkBox)
        {
            Ui.Get<CheckBox>(dialog, checkBox).Checked = true;
        }

        /// <summary>Closes the viewers, answering No to saving the marked ones.</summary>
        private static void CloseAll(MainForm main)
        {
            using (Ui.Answer("MessageBoxForm", box => Ui.ClickButton(box, "No")))
            {
                Ui.CloseViewers();
            }
            main.Dispose();
        }
    }
}
