/*
 * Runs the viewer's presentation mode. It shows a board's order groups one step at a time, moves
 * to neighbouring board files, plays a slideshow, and keeps scribbles, link history, picture zoom
 * and an elapsed-time timer. Moves within a file go through ShowPresentationIndex, which clamps
 * the index. Moves to another file go through GoOtherFile, GetDestFileName and OpenOtherFile,
 * which return false when there is no such file, so the callers and the slideshow can stop or wrap
 * around. SetupPresentationGroupMenu sets the menu from Settings.Default and the current position,
 * and ExitPresentationMode stops every timer before going back to draw mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Magjector.Properties;

namespace Magjector
{
    /// <summary>
    /// プレゼンテーションモード
    /// </summary>
    public partial class ViewerDialog
    {
        /// <summary>
        /// Index of the last order group shown: groups 0 through this index are visible, as
        /// GetPresentationImageItem's Take shows. ShowPresentationIndex keeps it between 0 and
        /// GetLastPresentationIndex.
        /// </summary>
        private int PresentationIndex;
        /// <summary>
        /// When not null, GetDestFileName takes neighbouring files from this list instead of
        /// scanning the board's folder.
        /// </summary>
        private List<string> PresentationFiles;
        /// <summary>
        /// Set back to null every time OpenOtherFile loads another board.
        /// </summary>
        private List<string> NeighborFileList;
        /// <summary>
        /// The item whose link highlight is painted, or null; it is cleared on every file change
        /// and on exit.
        /// </summary>
        private DrawItem CurrentLinkItem;

        /// <summary>
        /// True from StartSlideshow until StopSlideshow, or until a tick finds no next step while
        /// endless play is off; the slideshow menu items read it.
        /// </summary>
        private bool SlideshowPlaying;
        /// <summary>
        /// Chooses what each tick does: true runs Skip (to the last group, then to the next file),
        /// false runs GoNext (one group).
        /// </summary>
        private bool SlideshowByFile;
        /// <summary>
        /// Interval option sets filled by UpdateIntervalMenu through ref; the click handlers use
        /// them to turn the clicked menu item back into a value.
        /// </summary>
        private IntOptions SlideshowItemIntervalOptions;
        private IntOptions SlideshowFileIntervalOptions;

        /// <summary>
        /// Rebuilt on every SetupPresentationGroupMenu, so they always match the menu items the
        /// click handlers receive.
        /// </summary>
        private ColorOptions ScribbleColorOptions;
        private DensityOptions ScribbleDensityOptions;
        private LineWidthOptions ScribbleLineWidthOptions;

        /// <summary>
        /// Starts at original size and keeps the last power chosen from the zoom menu for later
        /// ZoomItemImage calls.
        /// </summary>
        private int ImageZoomPower = ImageZoomPowerOption.ORIGINAL_SIZE;
        private ImageZoomPowerOption ImageZoomPowerOptions;

        /// <summary>
        /// TimerSeconds holds whole elapsed seconds; TimerBlinkOn flips on each blink tick while
        /// the timer is paused.
        /// </summary>
        private bool TimerRunning;
        private int TimerSeconds;
        private bool TimerBlinkOn;

        private void PresentationModeMenuItem_Click(object sender, EventArgs e)
        {
            EnterPresentationMode();
        }
        private void EnterPresentationMode()
        {
            // Boards with a text background are never presented; the status stays unchanged.
            if (CurrentBoard.IsBackText())
            {
                return;
            }

            // Pending edits must be saved first; if SaveBeforeEndEdit returns false, the view
            // stays in its current mode.
            if (!SaveBeforeEndEdit())
            {
                return;
            }

            Status = UIStatus.Presentation;

            // Every entry starts at the first group with no scribbles and an empty link history.
            PresentationIndex = 0;
            BlinkEnabled = false;
            BlinkTimer.Stop();
            ScribbleItemList = new List<ScribbleItem>();
            LinkStack = new Stack<string>();

            ChangeCursor();
            TimerRunning = false;

            DisplayTitle();
            // With AutoScroll off and the minimum size equal to the client size, the page cannot
            // scroll; both scroll and board positions go back to the origin.
            AutoScroll = false;
            SetAutoScrollMinSize(ClientSize);
            AutoScrollPosition = Point.Empty;
            CurrentBoard.Position = Point.Empty;

            Refresh();
        }

        private void SlideshowByItemMenuItem_Click(object sender, EventArgs e)
        {
            StartSlideshow(false);
        }
        private void SlideshowByFileMenuItem_Click(object sender, EventArgs e)
        {
            StartSlideshow(true);
        }
        private void StartSlideshow(bool byFile)
        {
            SlideshowPlaying = true;
            SlideshowByFile = byFile;
            // Only the first tick takes its interval from the mode; SlideshowTimer_Tick picks each
            // later interval from the position.
            SlideshowTimer.Interval = byFile ? Settings.Default.SlideshowFileInterval : Settings.Default.SlideshowItemInterval;
            SlideshowTimer.Start();
        }

        private void StopSlideshowMenuItem_Click(object sender, EventArgs e)
        {
            StopSlideshow();
        }
        private void StopSlideshow()
        {
            SlideshowTimer.Stop();
            SlideshowPlaying = false;
        }

        private void SlideshowEndlessMenuItem_Click(object sender, EventArgs e)
        {
            // The setting is read at tick time, so the toggle takes effect at the next end of a
            // file list.
            var value = !Settings.Default.SlideshowEndless;
            Settings.Default.SlideshowEndless = value;
            Settings.Default.Save();
        }
        private void SlideshowItemIntervalMenuItem_Click(object sender, EventArgs e)
        {
            int value;
            if (!SlideshowItemIntervalOptions.Select(sender, out value))
            {
                return;
            }
            Settings.Default.SlideshowItemInterval = value;
            Settings.Default.Save();
        }
        private void SlideshowFileIntervalMenuItem_Click(object sender, EventArgs e)
        {
            int value;
            if (!SlideshowFileIntervalOptions.Select(sender, out value))
            {
                return;
            }
            Settings.Default.SlideshowFileInterval = value;
            Settings.Default.Save();
        }

        private void SlideshowTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped during the step and started again only if play goes on, with a
            // new interval.
            SlideshowTimer.Stop();

            // A false result means the last step was reached and there is no next file.
            if (!(SlideshowByFile ? Skip() : GoNext()))
            {
                if (Settings.Default.SlideshowEndless)
                {
                    // Endless play wraps to the first file. In file mode it shows the whole file
                    // (int.MaxValue is clamped to the last group); in item mode it shows group 0.
                    GoOtherFile(int.MinValue, SlideshowByFile ? int.MaxValue : 0);
                }
                else
                {
                    SlideshowPlaying = false;
                }
            }

            if (!SlideshowPlaying)
            {
                return;
            }

            // Groups still remain: item interval; last group: file interval. Example: with 5
            // groups, indices 0 to 3 wait the item interval and index 4 waits the file interval.
            // Skip always lands on the last group, so file mode always waits the file interval.
            SlideshowTimer.Interval = (PresentationIndex < CurrentBoard.OrderItems.Count - 1) ? Settings.Default.SlideshowItemInterval : Settings.Default.SlideshowFileInterval;
            SlideshowTimer.Start();
        }

        private void PreviousFileAsTextModeMenuItem_Click(object sender, EventArgs e)
        {
            // The previous file opens with itemIndex -1, so a presented board shows all its groups
            // and a text board is scrolled to its end.
            GoOtherFile(-1, -1);
        }
        private void NextFileAsTextModeMenuItem_Click(object sender, EventArgs e)
        {
            // The next file opens at group 0, or at the top for a text board.
            GoOtherFile(1, 0);
        }

        private void BackFromLinkMenuItem_Click(object sender, EventArgs e)
        {
            BackFromLink();
        }

        private void ExitPresentationModeMenuItem_Click(object sender, EventArgs e)
        {
            ExitPresentationMode();
        }

        private void ExitPresentationMode()
        {
            // Every timer is stopped so none ticks in draw mode.
            StopSlideshow();
            TimerTimer.Stop();
            TimerBlinkTimer.Stop();
            TimerRunning = false;
            // Scribbles belong to presentation mode only and are dropped here.
            ScribbleItemList.Clear();
            // The points of the last click or scribble would hold back the next key and drag.
            DrawPointList.Clear();
            CurrentLinkItem = null;

            Status = UIStatus.Draw;
            ChangeCursor();
            AutoScroll = true;

            // Restores the board's zoom, scroll size and title.
            Zoom();
        }

        private void DrawLinkRect(DrawItem item)
        {
            // PaintForPresentation draws the highlight of CurrentLinkItem only, so repainting the
            // item's area shows or erases it. The 2px outline reaches past the rectangle.
            var rect = CurrentBoard.GetItemOutlineRectInPresentation(item, ClientSize);
            rect.Inflate(2, 2);
            Invalidate(rect);
        }

        private int GetLastPresentationIndex()
        {
            // Even a board with no order groups gives 0, so index 0 is always valid. Example: 3
            // groups give 2; 0 groups give 0.
            return Math.Max(0, CurrentBoard.OrderItems.Count - 1);
        }

        private void ShowPresentationIndex(int index)
        {
            // Clamps any request, so int.MaxValue means the last group and -1 means the first.
            // Example: with 4 groups, 10 becomes 3.
            PresentationIndex = Math.Max(0, Math.Min(index, GetLastPresentationIndex()));
            DisplayTitle();
            Refresh();
        }

        private bool GoNext()
        {
            // True while the move stays in this file; at the last group the result is whether a
            // next file opened at group 0.
            if (PresentationIndex < GetLastPresentationIndex())
            {
                ShowPresentationIndex(PresentationIndex + 1);
                return true;
            }
            return GoNextFile(false);
        }

        private void GoBack()
        {
            if (0 < PresentationIndex)
            {
                ShowPresentationIndex(PresentationIndex - 1);
                return;
            }
            // Going back across a file boundary shows the previous file whole, so the step lands
            // on its last group.
            GoPrevFile(true);
        }

        private bool Skip()
        {
            if (PresentationIndex < GetLastPresentationIndex())
            {
                // Shows every remaining group at once; at the last group it opens the next file
                // already complete.
                ShowPresentationIndex(int.MaxValue);
                return true;
            }
            return GoNextFile(true);
        }

        private void SkipBack()
        {
            if (0 < PresentationIndex)
            {
                ShowPresentationIndex(0);
                return;
            }
            // From the first group, goes to the previous file at its group 0.
            GoPrevFile(false);
        }

        private void GoFirstItem()
        {
            ShowPresentationIndex(0);
        }
        private void GoPrevItem()
        {
            // Unlike GoBack this never leaves the file; at index 0 the clamp keeps it at 0.
            ShowPresentationIndex(PresentationIndex - 1);
        }
        private void GoNextItem()
        {
            ShowPresentationIndex(PresentationIndex + 1);
        }
        private void GoLastItem()
        {
            ShowPresentationIndex(int.MaxValue);
        }

        private void GoFirstFile()
        {
            GoOtherFile(int.MinValue, 0);
        }
        private bool GoPrevFile(bool showAll)
        {
            // showAll passes int.MaxValue, which ShowPresentationIndex clamps to the last group.
            return GoOtherFile(-1, showAll ? int.MaxValue : 0);
        }
        private bool GoNextFile(bool showAll)
        {
            return GoOtherFile(1, showAll ? int.MaxValue : 0);
        }
        private void GoLastFile()
        {
            GoOtherFile(int.MaxValue, 0);
        }

        // Link commands
        private void OpenFirstFile()
        {
            GoFirstFile();
        }
        private void OpenPreviousFile()
        {
            GoPrevFile(false);
        }
        private void OpenNextFile()
        {
            GoNextFile(false);
        }
        private void OpenLastFile()
        {
            GoLastFile();
        }
        private void RunSlideshowByItem()
        {
            StartSlideshow(false);
        }
        private void RunSlideshowByFile()
        {
            StartSlideshow(true);
        }
        private void StartStopTimerByLink()
        {
            // The link reads "Timer Start/Stop".
            StartStopTimer();
        }
        private void ShowRouletteMenu()
        {
            // Child windows never open roulettes, and with no roulette files there is nothing to
            // list.
            if (IsChildWindow() || !Roulettes.Any())
            {
                return;
            }
            SetupPresentationRouletteMenu();
            // A menu of its own: on Mono the drop-down of an item whose menu was never shown
            // throws when the roulette window it opens closes.
            var menu = new ContextMenuStrip() { RenderMode = PresentationMenuStrip.RenderMode };
            // ToArray copies the items first, because adding an item to another strip removes it
            // from its old collection during the loop.
            menu.Items.AddRange(PresentationRouletteMenuItem.DropDownItems.Cast<ToolStripItem>().ToArray());
            menu.Show(Control.MousePosition);
        }
        private void CloseViewerByLink()
        {
            CloseDialog();
        }

        /// <summary>
        /// offset: int.MinValue = first file, int.MaxValue = last file.
        /// itemIndex: a negative index or one past the last order group shows the whole file.
        /// </summary>
        private bool GoOtherFile(int offset, int itemIndex)
        {
            return OpenOtherFile(GetDestFileName(offset), itemIndex);
        }

        /// <summary>
        /// Returns the path of the file offset places away in PresentationFiles, or else among the
        /// presentation files of the board's folder; empty if there is none.
        /// </summary>
        private string GetDestFileName(int offset)
        {
            // A board with an empty name has no folder to look in.
            if (!CurrentBoard.Name.Any())
            {
                return string.Empty;
            }

            // Without PresentationFiles the folder is scanned again on every call.
            var files = PresentationFiles ?? Tool.GetPresentationFiles(Path.GetDirectoryName(CurrentBoard.Name));
            // Names are matched without regard to case; if the current board is not in the list,
            // there is no neighbour.
            var current = files.FindIndex(f => string.Equals(f, CurrentBoard.Name, StringComparison.OrdinalIgnoreCase));
            if (current < 0)
            {
                return string.Empty;
            }
            // int.MinValue and int.MaxValue are handled first, so current + offset never meets
            // those extremes. Example: current 2 of 5 files, offset -1 gives 1, MaxValue gives 4,
            // and offset 1 from index 4 gives 5, which is out of range and returns empty.
            var dest = offset == int.MinValue ? 0 : offset == int.MaxValue ? files.Count - 1 : current + offset;
            return (0 <= dest && dest < files.Count) ? files[dest] : string.Empty;
        }

        /// <summary>
        /// Shows another file in this window: a text board in draw mode (scrolled to its end when
        /// itemIndex is negative), any other board in presentation mode at itemIndex.
        /// </summary>
        private bool OpenOtherFile(string path, int itemIndex)
        {
            // An empty path means GetDestFileName found no file; nothing changes.
            if (!path.Any())
            {
                return false;
            }
            // Presentation mode has no edits to save; in draw mode a refused save cancels the
            // move.
            if (Status != UIStatus.Presentation && !SaveBeforeEndEdit())
            {
                return false;
            }
            // If reading fails, the current board and all its state stay as they were.
            var board = Tool.ReadBoardFile(path);
            if (board == null)
            {
                return false;
            }

            // Undo and redo history belong to the old board and are cleared along with its link
            // highlight and scribbles.
            CurrentBoard = board;
            DefaultZoom = CurrentBoard.GetZoom();
            UndoHistoryStack.Clear();
            RedoHistoryStack.Clear();
            NeighborFileList = null;
            CurrentLinkItem = null;
            ScribbleItemList.Clear();

            // Text boards are always shown in draw mode, so presenting one ends presentation mode.
            if (CurrentBoard.IsBackText())
            {
                if (Status == UIStatus.Presentation)
                {
                    // ExitPresentationMode already calls Zoom, so Zoom runs only on the draw-mode
                    // path.
                    ExitPresentationMode();
                }
                else
                {
                    Zoom();
                }
                // A negative itemIndex scrolls to the bottom, using the zoomed height; any other
                // value scrolls to the top.
                AutoScrollPosition = new Point(0, itemIndex < 0 ? CurrentBoard.GetZoomedSize().Height : 0);
                Refresh();
                return true;
            }

            // Coming from draw mode, this sets the same view as EnterPresentationMode but keeps
            // LinkStack, so a way back from a link survives.
            if (Status != UIStatus.Presentation)
            {
                Status = UIStatus.Presentation;
                BlinkEnabled = false;
                BlinkTimer.Stop();
                ChangeCursor();
                AutoScroll = false;
                SetAutoScrollMinSize(ClientSize);
                AutoScrollPosition = Point.Empty;
            }
            // A negative index shows the whole file; other indices are clamped by
            // ShowPresentationIndex.
            ShowPresentationIndex(itemIndex < 0 ? int.MaxValue : itemIndex);
            return true;
        }

        private void BackFromLink()
        {
            if (!LinkStack.Any())
            {
                return;
            }
            // "{path};{index}"
            var link = LinkStack.Pop();
            // LastIndexOf splits at the final ';', so a path that itself holds ';' stays whole.
            // Example: "dir;x;3" gives path "dir;x" and index 3.
            var separator = link.LastIndexOf(';');
            OpenOtherFile(link.Substring(0, separator), int.Parse(link.Substring(separator + 1)));
        }

        private void SetupPresentationGroupMenu()
        {
            // A slideshow cannot start twice; Stop is enabled only while one plays.
            SlideshowByItemMenuItem.Enabled = !SlideshowPlaying;
            SlideshowByFileMenuItem.Enabled = !SlideshowPlaying;
            StopSlideShowMenuItem.Enabled = SlideshowPlaying;
            UpdateIntervalMenu(Settings.Default.SlideshowItemInterval, ref SlideshowItemIntervalOptions, SlideshowItemIntervalMenuItem, "Item Interval", SlideshowItemIntervalMenuItem_Click);
            UpdateIntervalMenu(Settings.Default.SlideshowFileInterval, ref SlideshowFileIntervalOptions, SlideshowFileIntervalMenuItem, "File Interval", SlideshowFileIntervalMenuItem_Click);
            SlideshowEndlessMenuItem.Checked = Settings.Default.SlideshowEndless;

            var prevItem = 0 < PresentationIndex;
            var nextItem = PresentationIndex < GetLastPresentationIndex();
            // Each GetDestFileName call may scan the folder, so this runs twice per menu setup.
            var prevFile = GetDestFileName(-1).Any();
            var nextFile = GetDestFileName(1).Any();
            // Next and Skip stay enabled at the last group if a next file exists; the same holds
            // for Back and SkipBack with a previous file.
            PresentationNextMenuItem.Enabled = PresentationSkipMenuItem.Enabled = nextItem || nextFile;
            PresentationBackMenuItem.Enabled = PresentationSkipBackMenuItem.Enabled = prevItem || prevFile;
            PresentationFirstFileMenuItem.Enabled = PresentationPrevFileMenuItem.Enabled = prevFile;
            PresentationNextFileMenuItem.Enabled = PresentationLastFileMenuItem.Enabled = nextFile;
            PresentationFirstItemMenuItem.Enabled = PresentationPrevItemMenuItem.Enabled = prevItem;
            PresentationNextItemMenuItem.Enabled = PresentationLastItemMenuItem.Enabled = nextItem;
            PresentationBackFromLinkMenuItem.Enabled = LinkStack.Any();

            // The zoom items appear only when the right-click spot lies on a picture that is
            // already shown.
            var imageFound = GetPresentationImageItem(PresentationRightClickPosition) != null;
            PresentationZoomImageMenuItem.Visible = imageFound;
            PresentationZoomImageSeparator.Visible = imageFound;
            // The power options are rebuilt with the current power checked, and the old drop-down
            // items are replaced.
            ImageZoomPowerOptions = new ImageZoomPowerOption(PresentationZoomImageMenuItem_Click);
            ImageZoomPowerOptions.UpdateChecks(ImageZoomPower);
            PresentationZoomImageMenuItem.DropDownItems.Clear();
            PresentationZoomImageMenuItem.DropDownItems.AddRange(ImageZoomPowerOptions.MenuItemList.ToArray());

            ScribbleColorOptions = new ColorOptions(ScribbleColorMenuItem_Click);
            ScribbleColorOptions.UpdateChecks(c => Tool.EqualsColor(Settings.Default.ScribbleColor, c));
            ScribbleColorMenuItem.DropDownItems.Clear();
            ScribbleColorMenuItem.DropDownItems.AddRange(ScribbleColorOptions.MenuItemList.ToArray());
            var density = Settings.Default.ScribbleDensity;
            // The density and width are copied into locals, so the check lambdas compare with the
            // values read here.
            ScribbleDensityOptions = new DensityOptions(ScribbleDensityMenuItem_Click, d => d == density);
            ScribbleDensityMenuItem.DropDownItems.Clear();
            ScribbleDensityMenuItem.DropDownItems.AddRange(ScribbleDensityOptions.MenuItemList.ToArray());
            var width = Settings.Default.ScribbleWidth;
            ScribbleLineWidthOptions = new LineWidthOptions(width, ScribbleWidthMenuItem_Click, w => w == width);
            ScribbleWidthMenuItem.DropDownItems.Clear();
            ScribbleWidthMenuItem.DropDownItems.AddRange(ScribbleLineWidthOptions.MenuItemList.ToArray());
            deleteAllToolStripMenuItem.Enabled = ScribbleItemList.Any();

            // Pause stays disabled until the timer runs.
            TimerStartStopMenuItem.Checked = TimerRunning;
            TimerPauseResumeMenuItem.Enabled = TimerRunning;

            SetupPresentationRouletteMenu();

            PresentationOperationManualMenuItem.Visible = !IsChildWindow() && !OperationManualDisabled;
        }

        private void SetupPresentationRouletteMenu()
        {
            // Roulette files open in a child window, which cannot open another one.
            PresentationRouletteMenuItem.Visible = !IsChildWindow();
            // Shown but disabled when there are no roulette files.
            PresentationRouletteMenuItem.Enabled = Roulettes.Any();
            PresentationRouletteMenuItem.DropDownItems.Clear();
            AddRouletteFileMenus(PresentationRouletteMenuItem);
        }

        private void PresentationNextMenuItem_Click(object sender, EventArgs e)
        {
            GoNext();
        }
        private void PresentationBackMenuItem_Click(object sender, EventArgs e)
        {
            GoBack();
        }
        private void PresentationSkipMenuItem_Click(object sender, EventArgs e)
        {
            Skip();
        }
        private void PresentationSkipBackMenuItem_Click(object sender, EventArgs e)
        {
            SkipBack();
        }
        private void PresentationFirstFileMenuItem_Click(object sender, EventArgs e)
        {
            GoFirstFile();
        }
        private void PresentationPrevFileMenuItem_Click(object sender, EventArgs e)
        {
            GoPrevFile(false);
        }
        private void PresentationNextFileMenuItem_Click(object sender, EventArgs e)
        {
            GoNextFile(false);
        }
        private void PresentationLastFileMenuItem_Click(object sender, EventArgs e)
        {
            GoLastFile();
        }
        private void PresentationFirstItemMenuItem_Click(object sender, EventArgs e)
        {
            GoFirstItem();
        }
        private void PresentationPrevItemMenuItem_Click(object sender, EventArgs e)
        {
            GoPrevItem();
        }
        private void PresentationNextItemMenuItem_Click(object sender, EventArgs e)
        {
            GoNextItem();
        }
        private void PresentationLastItemMenuItem_Click(object sender, EventArgs e)
        {
            GoLastItem();
        }
        private void PresentationBackFromLinkMenuItem_Click(object sender, EventArgs e)
        {
            // Shares the link-back action with the other menu item.
            BackFromLinkMenuItem_Click(sender, e);
        }

        /// <summary>
        /// The topmost picture item shown so far whose area holds the client point, or null.
        /// </summary>
        private DrawItem GetPresentationImageItem(Point clientPoint)
        {
            // Only groups shown so far are searched. LastOrDefault keeps the last match in order,
            // which is the one drawn on top.
            return CurrentBoard.OrderItems.Take(PresentationIndex + 1).SelectMany(i => i)
                .Where(i => i.IsImageEnabled() && i.Image != null)
                .LastOrDefault(i => CurrentBoard.GetItemOutlineRectInPresentation(i, ClientSize).Contains(clientPoint));
        }

        private void ZoomItemImage(Point clientPoint)
        {
            var item = GetPresentationImageItem(clientPoint);
            if (item == null)
            {
                return;
            }
            var rect = CurrentBoard.GetItemOutlineRectInPresentation(item, ClientSize);
            // The picture is enlarged around the pointed spot.
            var center = new Point(clientPoint.X - rect.Left, clientPoint.Y - rect.Top);
            // The item's area goes to the dialog in screen coordinates; the dialog is modal to
            // this window.
            new ImageViewerDialog(item.Image, RectangleToScreen(rect), center, ImageZoomPower).ShowDialog(this);
        }

        private void PresentationZoomImageMenuItem_Click(object sender, EventArgs e)
        {
            int power;
            if (!ImageZoomPowerOptions.Select(sender, out power))
            {
                return;
            }
            // The chosen power also serves the Z key from now on.
            ImageZoomPower = power;
            ZoomItemImage(PresentationRightClickPosition);
        }

        private void DeleteAllScribble()
        {
            // Removes every scribble and repaints at once; the deleteAll menu item is enabled only
            // when scribbles exist.
            ScribbleItemList.Clear();
            Refresh();
        }

        private void DeleteAllScribbleMenuItem_Click(object sender, EventArgs e)
        {
            DeleteAllScribble();
        }
        private void ScribbleColorMenuItem_Click(object sender, EventArgs e)
        {
            Color color;
            // Each scribble setting is saved as soon as Select reports a valid choice; any other
            // click changes nothing.
            if (ScribbleColorOptions.Select(sender, out color))
            {
                Settings.Default.ScribbleColor = color;
                Settings.Default.Save();
            }
        }
        private void ScribbleDensityMenuItem_Click(object sender, EventArgs e)
        {
            int density;
            if (ScribbleDensityOptions.Select(sender, out density))
            {
                Settings.Default.ScribbleDensity = density;
                Settings.Default.Save();
            }
        }
        private void ScribbleWidthMenuItem_Click(object sender, EventArgs e)
        {
            int width;
            if (ScribbleLineWidthOptions.Select(sender, out width))
            {
                Settings.Default.ScribbleWidth = width;
                Settings.Default.Save();
            }
        }

        private void StartStopTimer()
        {
            // Both timers stop first, so stopping while paused also ends the blinking.
            TimerTimer.Stop();
            TimerBlinkTimer.Stop();
            TimerRunning = !TimerRunning;
            if (TimerRunning)
            {
                // Each start counts from zero; stopping keeps the last TimerSeconds and
                // TimerStartTime.
                TimerSeconds = 0;
                TimerStartTime = DateTime.Now;
                TimerTimer.Interval = TIMER_TIMER_INTERVAL;
                TimerTimer.Start();
            }
            Refresh();
        }

        /// <summary>
        /// While paused TimerStartTime is DateTime.MinValue and the time blinks.
        /// </summary>
        private void PauseResumeTimer()
        {
            if (TimerStartTime == DateTime.MinValue)
            {
                TimerBlinkTimer.Stop();
                // Resuming moves the start time back by the seconds already counted. Example:
                // paused at 75 seconds, the start becomes now minus 75 seconds and the next tick
                // reads 75 again.
                TimerStartTime = DateTime.Now.AddSeconds(-TimerSeconds);
                TimerTimer.Start();
            }
            else
            {
                TimerTimer.Stop();
                // DateTime.MinValue marks the paused state, which the next call tests.
                TimerStartTime = DateTime.MinValue;
                // Blinking always starts from off at the configured blink interval.
                TimerBlinkOn = false;
                TimerBlinkTimer.Interval = Settings.Default.BlinkInterval;
                TimerBlinkTimer.Start();
            }
            Refresh();
        }

        private void ShowTimerSettingDialog()
        {
            // Settings are saved and the screen repainted only when the dialog returns OK.
            if (new TimerSettingDialog().ShowDialog(this) == DialogResult.OK)
            {
                Settings.Default.Save();
                Refresh();
            }
        }

        private void TimerTimer_Tick(object sender, EventArgs e)
        {
            // Fractions of a second are dropped; the screen is repainted only when the
            // whole-second count changes, however often the timer ticks.
            var seconds = (int)(DateTime.Now - TimerStartTime).TotalSeconds;
            if (seconds != TimerSeconds)
            {
                TimerSeconds = seconds;
                Refresh();
            }
        }

        private void TimerBlinkTimer_Tick(object sender, EventArgs e)
        {
            TimerBlinkOn = !TimerBlinkOn;
            Refresh();
        }

        private void TimerStartStopMenuItem_Click(object sender, EventArgs e)
        {
            StartStopTimer();
        }
        private void TimerPauseResumeMenuItem_Click(object sender, EventArgs e)
        {
            // Pause and resume mean nothing while the timer is stopped, so the click is ignored.
            if (TimerRunning)
            {
                PauseResumeTimer();
            }
        }
        private void TimerSettingMenuItem_Click(object sender, EventArgs e)
        {
            ShowTimerSettingDialog();
        }
    }
}
