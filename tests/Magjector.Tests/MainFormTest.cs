using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    /// <summary>The toolbar's jobs (#1-#3, #7-#9, #11, #14, #15, #17, #18), through MainForm's own handlers.</summary>
    public class MainFormTest : IDisposable
    {
        private readonly string dir = Ui.TempFolder();
        private readonly MainForm main = new MainForm();

        public void Dispose()
        {
            Ui.CloseViewers();
            main.Dispose();
            Directory.Delete(dir, true);
        }

        // #1: the first start shows the toolbar and opens the operation manual.
        [Fact]
        public void TheFirstStartShowsTheToolbarAndTheManual()
        {
            using (var program = new Started(dir, dir))
            {
                Assert.True(Until(() => WindowTitles().Contains("Magjector") && WindowTitles().Any(t => t.StartsWith("01_Manual ("))));
            }
        }

        // #2: -P opens even one file as a presentation; -M opens the manual whatever else is named.
        [Theory]
        [InlineData("-P", "one (")]
        [InlineData("-M", "01_Manual (")]
        public void TheCommandLineOpensFilesAsTheOptionSays(string option, string title)
        {
            BoardFile("one");
            using (var program = new Started(dir, dir, option, "one.magjector"))
            {
                Assert.True(Until(() => WindowTitles().Any(t => t.StartsWith(title))));
            }
        }

        // #3: a second start hands its file (named relative to its own folder) to the running
        // program and ends; the running program opens it.
        [Fact]
        public void ASecondStartHandsItsFileToTheFirst()
        {
            BoardFile("handed");
            using (var first = new Started(dir, "/"))
            {
                Assert.True(Until(() => File.Exists(Path.Combine(first.Temp, "magjector_ipc"))));
                using (var second = new Started(dir, dir, "handed.magjector"))
                {
                    Assert.True(second.Process.WaitForExit(20000));
                    Assert.Equal(0, second.Process.ExitCode);
                }
                Assert.True(Until(() => WindowTitles().Any(t => t.StartsWith("handed,"))));
            }
        }

        // #3: the message a later start sends opens its files a moment later, as a presentation
        // when asked.
        [Fact]
        public void AHandedOverFileOpensWhenTheTimerTicks()
        {
            var message = new IpcMessage();
            message.OnReceive += arg => Ui.Call(main, "OnReceiveIpcMessage", arg);
            var file = BoardFile("handed");

            message.Send(new[] { file }, true, false);
            Assert.Empty(main.ViewerList);
            Ui.Pump(800);

            var viewer = main.ViewerList.Single();
            Assert.Equal(file, viewer.CurrentBoard.Name);
            Assert.Equal("Presentation", Ui.Get<object>(viewer, "Status").ToString());
        }

        // #7: the power picked in the toolbar's zoom menu shows on the button and sizes the next
        // board; the remembered auto power is offered too, and Auto opens a board at 100%.
        [Theory]
        [InlineData("200%", 200)]
        [InlineData("375%", 375)]
        [InlineData("Auto", 100)]
        public void TheZoomMenuChoiceSizesTheNextBoard(string choice, int zoom)
        {
            Ui.Set(main, "ZoomPower", 300);
            Ui.Set(main, "AutoPower", 375);
            Ui.Call(main, "PowerButton_Click", main, EventArgs.Empty);
            var menu = Ui.Get<ContextMenuStrip>(main, "ZoomPowerMenu");
            menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == choice).PerformClick();
            menu.Close();
            Assert.Equal(choice, Ui.Get<Button>(main, "PowerButton").Text);

            Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Ui.Pump(300);
            Assert.Equal(zoom, main.ViewerList.Single().CurrentBoard.GetZoom());
        }

        // #8: with one screen the tray menu offers no screen choice, and a choice beyond the
        // screens falls back to the primary screen.
        [Fact]
        public void WithOneScreenTheTargetIsThePrimaryScreen()
        {
            Ui.Call(main, "NotifyMenuStrip_Opening", main, new CancelEventArgs());
            Assert.False(Ui.Get<ToolStripMenuItem>(main, "TargetScreenMenuItem").Available);

            Ui.Set(main, "TargetScreenIndexForNotify", 2);
            using (Ui.Keep("StayNotify"))
            {
                Ui.Settings["StayNotify"] = true;
                Assert.Equal(Screen.PrimaryScreen.DeviceName, ((Screen)Ui.Call(main, "GetTargetScreen")).DeviceName);
            }
        }

        // #9: several .magjector files open as one presentation that starts at the lowest number.
        [Fact]
        public void SeveralMagjectorFilesOpenAsAPresentationFromTheLowestNumber()
        {
            var files = new[] { BoardFile("02_second"), BoardFile("01_first") };

            main.OpenFiles(files, false, false);
            Ui.Pump(300);

            var viewer = main.ViewerList.Single();
            Assert.Equal(files[1], viewer.CurrentBoard.Name);
            Assert.Equal("Presentation", Ui.Get<object>(viewer, "Status").ToString());
        }

        // #9: what OpenFiles opens for each kind of entry: a text board, an area selection over a
        // picture, a multi search in a folder.
        [Theory]
        [InlineData("notes.txt", "ViewerDialog text")]
        [InlineData("picture.png", "AreaForm")]
        [InlineData("folder", "MultiSearchDialog folder")]
        public void OpenFilesOpensWhatTheEntryNeeds(string name, string opened)
        {
            var path = Entry(name);
            string seen = null;
            Ui.WhenShown(opened.Split(' ')[0], form =>
            {
                seen = form.GetType().Name
                    + (form is ViewerDialog viewer && viewer.CurrentBoard.IsBackText() ? " text" : "")
                    + (form is MultiSearchDialog && Ui.Get<string>(form, "DefaultFolderPath") == path ? " folder" : "");
                form.Close();
            });

            main.OpenFiles(new[] { path }, false, false);
            Ui.Pump(300);

            Assert.Equal(opened, seen);
        }

        // #9: the rules of what can be opened together (a drop, the command line, a hand-over).
        [Theory]
        [InlineData(false, "", "File is not specified.")]
        [InlineData(false, "no.magjector", "File({0}/no.magjector) is not exist.")]
        [InlineData(false, "folder|a.magjector", "Folder and file are specified together.")]
        [InlineData(false, "folder|other", "Multiple folders are specified.")]
        [InlineData(false, "a.magjector|a.txt", "There are two or more files of a same name(a).")]
        [InlineData(false, "a.magjector|b.txt", "It is only a *.magjector file that can read more than one.")]
        [InlineData(true, "a.magjector", "Can not drop file while scrolling capture.")]
        [InlineData(false, "a.magjector|b.magjector", "")]
        [InlineData(false, "folder", "")]
        public void CheckOpenFilesRefusesWhatCannotOpenTogether(bool joining, string names, string reason)
        {
            var paths = names.Split('|').Select(n => n.Length == 0 ? n : n.StartsWith("no.") ? Path.Combine(dir, n) : Entry(n)).ToList();
            if (joining)
            {
                Ui.Get<BitmapJoiner>(main, "BmpJoiner").Set(new Bitmap(10, 10));
            }

            Assert.Equal(string.Format(reason, dir), Ui.Call(main, "CheckOpenFiles", paths));
        }

        // #11: Shift picks the board's colour (PaletteDialog), Ctrl a gradation (GradationDialog),
        // Alt makes it transparent.
        [Theory]
        [InlineData(Keys.Shift, "PaletteDialog", "FF0A141E")]
        [InlineData(Keys.Control, "GradationDialog", "gradation")]
        [InlineData(Keys.Alt, null, "transparent")]
        public void TheBlackboardButtonWithAModifierChoosesTheBackground(Keys modifier, string dialog, string background)
        {
            using (Ui.Keep("BackColor", "BackTransparent", "GradationEnable"))
            {
                if (dialog != null)
                {
                    Ui.WhenShown(dialog, form =>
                    {
                        if (form is PaletteDialog)
                        {
                            Ui.Call(form, "SetColor", Color.FromArgb(10, 20, 30));
                        }
                        Ui.Call(form, "DoneButton_Click", form, EventArgs.Empty);
                    });
                }
                using (Ui.Hold(modifier))
                {
                    Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
                }
                Ui.Pump(300);

                var board = main.ViewerList.Single().CurrentBoard;
                Assert.Equal(background, board.BackTransparent ? "transparent" : board.BackGradation != null ? "gradation" : board.BackColor.ToArgb().ToString("X8"));
            }
        }

        // #14: Alt while magnifying asks how to save; the image then goes where chosen, in the
        // chosen format, and no viewer opens.
        [Theory]
        [InlineData("ToHistoryRadioButton", null)]
        [InlineData("ToPngRadioButton", "shot1.png")]
        [InlineData("ToJpegRadioButton", "shot1.jpg")]
        [InlineData("ToMagjectorRadioButton", "shot1.magjector")]
        public void AltWhileMagnifyingSavesTheImageAsChosen(string mode, string file)
        {
            using (Ui.Keep("AutoSave", "AutoSaveMode", "AutoSaveFileName", "AutoSaveNumbering", "AutoSaveNumber", "ShowViewerWindowAfterAutoSave"))
            {
                Ui.WhenShown("AutoSaveDialog", form =>
                {
                    Ui.Pump(100);
                    Ui.Get<RadioButton>(form, mode).Checked = true;
                    Ui.Get<TextBox>(form, "FileNameTextBox").Text = Path.Combine(dir, "shot");
                    Ui.Get<CheckBox>(form, "NumberingCheckBox").Checked = true;
                    Ui.Call(form, "DoneButton_Click", form, EventArgs.Empty);
                });
                object viewer;
                using (Ui.Hold(Keys.Alt))
                {
                    viewer = Ui.Call(main, "ZoomBitmap", new Bitmap(40, 30), 100);
                }

                Assert.Null(viewer);
                Assert.Equal(file == null ? 1 : 0, main.BoardHistoryList.Count);
                Assert.Equal(file != null, file != null && File.Exists(Path.Combine(dir, file)));
                if (file != null && file.EndsWith(".jpg"))
                {
                    using (var saved = Image.FromFile(Path.Combine(dir, file)))
                    {
                        Assert.Equal(ImageFormat.Jpeg, saved.RawFormat);
                    }
                }
            }
        }

        // #15: the toolbar dragged off every working area goes into the notification area
        // when the timer ticks, and stays there at the next start.
        [Fact]
        public void TheToolbarDraggedOffTheScreenGoesResident()
        {
            using (Ui.Keep("StayNotify"))
            {
                main.Location = new Point(-1000, -1000);
                Ui.Call(main, "MainForm_Move", main, EventArgs.Empty);
                Assert.True(Ui.Get<System.Windows.Forms.Timer>(main, "TaskBarTimer").Enabled);

                Ui.Call(main, "TaskBarTimer_Tick", main, EventArgs.Empty);
                Assert.True(Ui.Setting<bool>("StayNotify"));
                Assert.True(Ui.Get<NotifyIcon>(main, "MainNotifyIcon").Visible);
                Assert.False(main.Visible);
                Ui.Get<NotifyIcon>(main, "MainNotifyIcon").Visible = false;
            }
        }

        // #17: Help, then Operation Manual, opens the manual as a read-only presentation that
        // stays out of the history.
        [Fact]
        public void TheHelpDialogOpensTheOperationManual()
        {
            var folder = Constants.MANUAL_FOLDER;
            Constants.MANUAL_FOLDER = Path.Combine(Path.GetDirectoryName(typeof(MainForm).Assembly.Location), "Manual");
            try
            {
                Ui.WhenShown("HelpDialog", form => Ui.Call(form, "ManualButton_Click", form, EventArgs.Empty));
                Ui.Call(main, "HelpMenuItem_Click", main, EventArgs.Empty);
            }
            finally
            {
                Constants.MANUAL_FOLDER = folder;
            }
            Ui.Pump(300);

            var viewer = main.ViewerList.Single();
            Assert.Equal("01_Manual.magjector", Path.GetFileName(viewer.CurrentBoard.Name));
            Assert.True(viewer.ForOperationManual && viewer.UpdateDisabled);
            viewer.Close();
            Assert.Empty(main.BoardHistoryList);
        }

        // #17: with no Manual folder beside the program the manual cannot open, and Help says so.
        [Fact]
        public void WithoutTheManualFolderHelpSaysSo()
        {
            bool told = false;
            Ui.WhenShown("HelpDialog", form => Ui.Call(form, "ManualButton_Click", form, EventArgs.Empty));
            Ui.WhenShown("MessageBoxForm", form =>
            {
                told = Ui.MessageText(form) == "An error occurred while open help file";
                form.Close();
            });

            Ui.Call(main, "HelpMenuItem_Click", main, EventArgs.Empty);

            Assert.True(told);
            Assert.Empty(main.ViewerList);
        }

        // #18: quitting keeps the zoom and the toolbar's place for the next start.
        [Fact]
        public void QuittingKeepsTheZoomAndThePlace()
        {
            using (Ui.Keep("Zoom", "MainFormLocation"))
            {
                Ui.Set(main, "ZoomPower", 250);
                main.Location = new Point(123, 45);
                var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);

                Ui.Call(main, "MainForm_FormClosing", main, closing);
                Ui.Call(main, "MainForm_FormClosed", main, new FormClosedEventArgs(CloseReason.UserClosing));

                Assert.False(closing.Cancel);
                Assert.Equal(250, Ui.Setting<int>("Zoom"));
                Assert.Equal(new Point(123, 45), Ui.Setting<Point>("MainFormLocation"));
            }
        }

        // #18 with #12: a protected board in the history stops the quit; the history opens so the
        // user can allow its deletion, and then the quit goes on.
        [Theory]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void AProtectedBoardStopsTheQuitUntilAllowed(bool allow, bool cancelled)
        {
            var board = new Board(string.Empty, new Bitmap(20, 20), Color.Gray, 100);
            board.UpdateThumbnail();
            main.InsertHistory(new BoardHistory(board) { Undeletable = true });
            Ui.WhenShown("HistoryDialog", form =>
            {
                if (allow)
                {
                    Ui.Get<ListView>(form, "HistoryListView").Items[0].Selected = true;
                    Ui.Call(form, "AllowDeletionMenuItem_Click", form, EventArgs.Empty);
                }
                Ui.Call(form, "CloseButton_Click", form, EventArgs.Empty);
            });
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);

            using (Ui.Resident())
            {
                Ui.Call(main, "MainForm_FormClosing", main, closing);
            }

            Assert.Equal(cancelled, closing.Cancel);
        }

        /// <summary>A .magjector file of an empty blackboard, saved by the program in the test folder.</summary>
        private string BoardFile(string name)
        {
            var path = Path.Combine(dir, name + ".magjector");
            Assert.True(Tool.SaveBoardFile(new Board(string.Empty, Color.Navy, null, false, 100) { Width = 200, Height = 100 }, path));
            return path;
        }

        /// <summary>A folder (no extension), picture, .magjector or text file in the test folder.</summary>
        private string Entry(string name)
        {
            var path = Path.Combine(dir, name);
            if (!Path.HasExtension(name))
            {
                Directory.CreateDirectory(path);
            }
            else if (name.EndsWith(".png"))
            {
                new Bitmap(64, 48).Save(path);
            }
            else if (name.EndsWith(".magjector"))
            {
                path = BoardFile(Path.GetFileNameWithoutExtension(name));
            }
            else
            {
                File.WriteAllText(path, "int main() {\n  return 0;\n}\n");
            }
            return path;
        }

        /// <summary>
        /// The built program started as a user would, in the given working folder, with settings
        /// and a temp folder (so an IPC socket) of its own under folder; killed when disposed.
        /// </summary>
        private class Started : IDisposable
        {
            public readonly Process Process;
            public readonly string Temp;

            public Started(string folder, string workDir, params string[] args)
            {
                var data = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;
                Temp = Directory.CreateDirectory(Path.Combine(folder, "tmp")).FullName;
                var start = new ProcessStartInfo("mono", "\"" + typeof(MainForm).Assembly.Location + "\" " + string.Join(" ", args))
                {
                    UseShellExecute = false,
                    WorkingDirectory = workDir,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                start.EnvironmentVariables["HOME"] = data;
                start.EnvironmentVariables["XDG_DATA_HOME"] = data;
                start.EnvironmentVariables["TMPDIR"] = Temp;
                Process = Process.Start(start);
                Process.OutputDataReceived += (s, e) => { };
                Process.ErrorDataReceived += (s, e) => { };
                Process.BeginOutputReadLine();
                Process.BeginErrorReadLine();
            }

            public void Dispose()
            {
                if (!Process.HasExited)
                {
                    Process.Kill();
                }
                Process.WaitForExit();
            }
        }

        /// <summary>Waits up to 20 s for the condition.</summary>
        private static bool Until(Func<bool> condition)
        {
            for (var end = DateTime.Now.AddSeconds(20); DateTime.Now < end; Thread.Sleep(200))
            {
                if (condition())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The titles of the display's top-level windows (no window manager here).</summary>
        private static List<string> WindowTitles()
        {
            var titles = new List<string>();
            var display = XOpenDisplay(IntPtr.Zero);
            foreach (var window in new TopLevelWindowHandles())
            {
                if (XFetchName(display, window, out IntPtr name) != 0 && name != IntPtr.Zero)
                {
                    titles.Add(Marshal.PtrToStringAnsi(name));
                    XFree(name);
                }
            }
            XCloseDisplay(display);
            return titles;
        }

        [DllImport("libX11")]
        private static extern IntPtr XOpenDisplay(IntPtr name);

        [DllImport("libX11")]
        private static extern int XCloseDisplay(IntPtr display);

        [DllImport("libX11")]
        private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);

        [DllImport("libX11")]
        private static extern int XFree(IntPtr data);
    }
}
