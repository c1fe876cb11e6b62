/*
 * Handles the viewer dialog's menu clicks and its keyboard commands. Keys act on key-up, not
 * key-down: ViewerDialog_KeyDown records the pressed key and the modifiers held at that moment,
 * and ViewerDialog_KeyUp acts only if the released key is the one recorded. KeyUp picks a handler
 * by the current UIStatus, and most handlers then branch on the exact set of recorded modifiers.
 * Changes to pen, scribble, fill and scroll settings are written to Properties.Settings.Default
 * and saved at once, so they carry over to later sessions. Two-digit line widths are entered as
 * two keys, tracked by Expect2ndNo and its timer between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    /// <summary>
    /// ビューアダイアログ
    /// </summary>
    public partial class ViewerDialog : Form
    {
        #region [イベントハンドラ]

        private void PasteItemsMenuItem_Click(object sender, EventArgs e)
        {
            // Uses the same paste routine as the Insert key in draw mode.
            PasteItems();
        }

        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            CopyImage();
        }

        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            // SaveFile's flag is the only difference between this handler and Save As; false is
            // also what plain F12 passes in draw mode.
            SaveFile(false);
        }

        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            // Passes true, as Shift+F12 does in draw mode.
            SaveFile(true);
        }

        private void AutoSaveMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is shown modally with this form as its owner, and its result is not read
            // here.
            var dlg = new AutoSaveDialog();

            dlg.ShowDialog(this);
        }

        private void SaveHistoryMenuItem_Click(object sender, EventArgs e)
        {
            // Ctrl+F12 in draw mode calls the same method.
            SaveHistory();
        }

        private void PrintMenuItem_Click(object sender, EventArgs e)
        {
            PrintBoard();
        }

        private void OperationManualMenuItem_Click(object sender, EventArgs e)
        {
            // This handler and the presentation and roulette manual handlers below all open the
            // same manual.
            ShowOperationManual();
        }

        private void PresentationOperationManualMenuItem_Click(object sender, EventArgs e)
        {
            ShowOperationManual();
        }

        private void RouletteOperaitionManualMenuItem_Click(object sender, EventArgs e)
        {
            ShowOperationManual();
        }

        private void CloseMenuItem_Click(object sender, EventArgs e)
        {
            // The draw-menu and presentation-menu close handlers both call CloseDialog, as Escape
            // does.
            CloseDialog();
        }

        private void PresentationCloseMenuItem_Click(object sender, EventArgs e)
        {
            CloseDialog();
        }

        private void ViewerDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // Records which key went down so KeyUp can ignore a release that has no matching
            // press. For example, a key held when the dialog opened releases here with no matching
            // DownedKey.
            DownedKey = e.KeyCode;
            // Takes a snapshot of the modifiers held at press time. If Ctrl is released before the
            // letter, the command still counts as a Ctrl command.
            ModifierKeysWithDownedKey = GetModifierKeys().ToList();
            // Each new key press clears DisableKeyUp. Code elsewhere can set it to suppress the
            // release of the current key.
            DisableKeyUp = false;
        }

        private void ViewerDialog_KeyUp(object sender, KeyEventArgs e)
        {
            // Skips the release once key handling has been disabled for the current press.
            if (DisableKeyUp)
            {
                return;
            }

            // A release only counts if it matches the most recent press. After Ctrl+A, releasing
            // Ctrl first is ignored here, and the later release of A does the work.
            if (e.KeyCode != DownedKey)
            {
                return;
            }

            // Releasing Shift or Ctrl on its own never triggers a command, so these keys only act
            // as modifiers.
            if (new[] { Keys.ShiftKey, Keys.ControlKey }.Contains(e.KeyCode))
            {
                return;
            }

            // Adds any modifiers held at release time to those held at press time. A modifier
            // pressed after the main key but before its release still counts.
            ModifierKeysWithDownedKey = ModifierKeysWithDownedKey.Union(GetModifierKeys()).ToList();

            bool handled = true;
            switch (Status)
            {
                case UIStatus.Draw:
                    handled = DrawKeyUp(e.KeyCode);
                    break;
                case UIStatus.AutoScroll:
                    AutoScrollKeyUp(e.KeyCode);
                    break;
                // In fold mode, any released key goes to RejectFold and is reported as handled.
                case UIStatus.Fold:
                    RejectFold();
                    break;
                case UIStatus.TextFold:
                    handled = FoldTextKeyUp(e.KeyCode);
                    break;
                // Any key released while moving, duplicating or resizing ends that operation and
                // returns to draw mode. The sentinel values for the resize sign and start point,
                // and the emptied ModifyItemList, mark that no modification is in progress.
                case UIStatus.ModifyMove:
                case UIStatus.ModifyDuplicate:
                case UIStatus.ModifyResize:
                    Status = UIStatus.Draw;
                    ModifyResizeSign = new Point(int.MinValue, int.MinValue);
                    ModifyStartPoint = new Point(-1, -1);
                    ModifyItemList.Clear();
                    ChangeCursor();
                    ResumeBlink();
                    Refresh();
                    break;
                case UIStatus.ChangeOrder:
                    // Keys are left unhandled while the display-order mode is active.
                    handled = false;
                    break;
                case UIStatus.Presentation:
                    handled = PresentationKeyUp(e.KeyCode);
                    break;
                case UIStatus.Roulette:
                    handled = RouletteKeyUp(e.KeyCode);
                    break;
                default:
                    handled = false;
                    break;
            }

            // The handler's result tells WinForms whether the key was consumed.
            e.Handled = handled;
        }

        IEnumerable<Keys> GetModifierKeys()
        {
            // Keeps each entry of MODIFIER_KEYS whose bits are all set in the form's current
            // ModifierKeys mask.
            return MODIFIER_KEYS.Where(k => (ModifierKeys & k) == k);
        }

        bool IsModifierKeyWithDownedKey(params Keys[] modifyKeies)
        {
            // With no arguments, or only Keys.None, the method checks that no modifier was
            // recorded at all. This is how ItemModeKeyUp checks that no modifier was held.
            if (!modifyKeies.Any() || modifyKeies.Length == 1 && modifyKeies.First() == Keys.None)
            {
                return !ModifierKeysWithDownedKey.Any();
            }

            // The match is exact. The recorded list must contain every requested key and nothing
            // more. With Shift and Control recorded, a call with Shift alone returns false because
            // the counts differ (1 vs 2).
            return modifyKeies.All(k => ModifierKeysWithDownedKey.Contains(k))
                && modifyKeies.Length == ModifierKeysWithDownedKey.Count;
        }

        bool PresentationKeyUp(Keys upKey)
        {
            bool handled = true;
            // Both flags use exact matching, so Shift+Ctrl sets neither and falls back to the
            // plain behaviour of each key below.
            bool isShift = IsModifierKeyWithDownedKey(Keys.Shift);
            bool isCtrl = IsModifierKeyWithDownedKey(Keys.Control);

            // Ctrl+R is checked before the switch, so it opens a roulette file even though R has
            // no case of its own.
            if (upKey == Keys.R && isCtrl)
            {
                OpenRouletteFile();
                return handled;
            }

            // Starts from the saved values because the option selectors update these by reference
            // only when the key matches.
            int scribbleDensity = Properties.Settings.Default.ScribbleDensity;
            int scribbleWidth = Properties.Settings.Default.ScribbleWidth;

            switch (upKey)
            {
                case Keys.Space:
                    if (isCtrl) StartSlideshow(false); else GoNext();
                    break;
                case Keys.Back:
                    GoBack();
                    break;
                case Keys.Return:
                    if (isShift) SkipBack(); else if (isCtrl) StartSlideshow(true); else Skip();
                    break;
                case Keys.Left:
                    if (isShift) GoFirstFile(); else GoPrevFile(false);
                    break;
                case Keys.Right:
                    if (isShift) GoLastFile(); else GoNextFile(false);
                    break;
                case Keys.Up:
                    if (isShift) GoFirstItem(); else GoPrevItem();
                    break;
                case Keys.Down:
                    if (isShift) GoLastItem(); else GoNextItem();
                    break;
                case Keys.End:
                    StopSlideshow();
                    break;
                case Keys.Home:
                    BackFromLink();
                    break;
                case Keys.Z:
                    // Zooms the item under the mouse pointer, converted from screen to client
                    // coordinates.
                    ZoomItemImage(this.PointToClient(Cursor.Position));
                    break;
                case Keys.Delete:
                    DeleteAllScribble();
                    break;
                case Keys.T:
                    if (isShift) ShowTimerSettingDialog(); else StartStopTimer();
                    break;
                case Keys.P:
                    // P does nothing, though it is still reported as handled, unless the timer is
                    // running.
                    if (TimerRunning) PauseResumeTimer();
                    break;
                case Keys.OemQuestion:
                    ShowOperationManual();
                    break;
                case Keys.F11:
                    ExitPresentationMode();
                    break;
                case Keys.Escape:
                    CloseDialog();
                    break;
                default:
                    // Presentation keys change only the scribble settings. The colour, density and
                    // line-width keys used for drawing are reused here for the scribble pen, and
                    // the key is handled only if one of them matched.
                    handled = false;

                    Color color;
                    if (ColorOptions.SelectByKey(upKey, out color))
                    {
                        Properties.Settings.Default.ScribbleColor = color;
                        Properties.Settings.Default.Save();
                        handled = true;
                    }
                    else if (DensityOptions.SelectByKey(upKey, ref scribbleDensity))
                    {
                        Properties.Settings.Default.ScribbleDensity = scribbleDensity;
                        Properties.Settings.Default.Save();
                        handled = true;
                    }
                    else if (LineWidthKeyUp(upKey, ref scribbleWidth))
                    {
                        Properties.Settings.Default.ScribbleWidth = scribbleWidth;
                        Properties.Settings.Default.Save();
                        handled = true;
                    }
                    break;
            }

            return handled;
        }

        bool DrawKeyUp(Keys upKey)
        {
            // A key released while a stroke or a delete is in progress cancels it and clears the
            // partial state. Nothing else is done with the key, and it is reported as unhandled.
            if (DrawPointList.Any() || DeleteItem != null)
            {
                DrawPointList.Clear();
                DeleteItem = null;
                ResumeBlink();
                Refresh();

                return false;
            }

            // On a text-background board with the word marker tool and a marked word, the word
            // commands get the first chance at the key. An unrecognised key falls through to the
            // normal draw handling.
            if (CurrentBoard.IsBackText() && CurrentItem == ItemType.WORD_MARKER
                && !WordBlockMarkerRect.IsEmpty)
            {
                var ret = WordKeyUp(upKey);
                if (ret) return ret;
            }

            // Any item selected for modification sends every key to the modification handlers,
            // ahead of all draw-mode handling.
            if (ModifyItemList.Any())
            {
                return ModifyKeyUp(upKey);
            }

            // Exact matching means the Shift+Ctrl check must come first. A Shift+Ctrl press would
            // not pass the single-modifier checks below anyway, but each branch only receives its
            // own exact combination.
            if (IsModifierKeyWithDownedKey(Keys.Shift, Keys.Control))
            {
                return DrawKeyUpWithCtrlShift(upKey);
            }

            if (IsModifierKeyWithDownedKey(Keys.Shift))
            {
                return DrawKeyUpWithShift(upKey);
            }

            if (IsModifierKeyWithDownedKey(Keys.Control))
            {
                return DrawKeyUpWithCtrl(upKey);
            }

            // Alt on its own is left unhandled. Other combinations that match none of these checks
            // continue to the unmodified switch below.
            if (IsModifierKeyWithDownedKey(Keys.Alt))
            {
                return false;
            }

            bool handled = true;

            int drawDensity = Properties.Settings.Default.DrawDensity;
            int lineWidth = Properties.Settings.Default.LineWidth;

            switch (upKey)
            {
                case Keys.Home:
                    ZoomDefault();
                    break;
                case Keys.PageUp:
                    ScrollPage(-1.0f);
                    break;
                case Keys.PageDown:
                    ScrollPage(1.0f);
                    break;
                case Keys.Up:
                    ZoomIn(50);
                    break;
                case Keys.Down:
                    ZoomOut(50);
                    break;
                case Keys.Right:
                    WideNarrow(true);
                    break;
                case Keys.Left:
                    WideNarrow(false);
                    break;
                case Keys.H:
                    FoldScreen(true, 2);
                    break;
                case Keys.V:
                    if (!CurrentBoard.IsBackText())
                    {
                        FoldScreen(false, 2);
                    }
                    else
                    {
                        FoldText(true);
                    }
                    break;
                case Keys.J:
                    // The history entry is pushed before the toggle, so its label names the state
                    // being switched to.
                    PushHistory(CurrentBoard.GridEnabled ? "Grid:Off" : "Grid:On");
                    CurrentBoard.GridEnabled = !CurrentBoard.GridEnabled;
                    // A board with an empty name also stores the grid state as the default in the
                    // settings.
                    if (!CurrentBoard.Name.Any())
                    {
                        Properties.Settings.Default.GridEnabled = CurrentBoard.GridEnabled;
                        Properties.Settings.Default.Save();
                    }
                    Refresh();
                    break;
                case Keys.N:
                    BlinkEnabled = !BlinkEnabled;
                    if (BlinkEnabled)
                    {
                        BlinkTimer.Interval = Properties.Settings.Default.BlinkInterval;
                        BlinkTimer.Start();
                        // Blinking restarts from the off phase, with the interval re-read from the
                        // settings.
                        BlinkOn = false;
                    }
                    else
                    {
                        BlinkTimer.Stop();
                    }
                    DisplayTitle();
                    Refresh();
                    break;
                case Keys.Space:
                    Properties.Settings.Default.Fill = !Properties.Settings.Default.Fill;
                    // Toggling fill clears any hatch, so fill goes back to solid. Ctrl+Space and
                    // the Ctrl hatch keys set a hatch.
                    Properties.Settings.Default.Hatch = string.Empty;
                    Properties.Settings.Default.Save();
                    DisplayTitle();
                    ChangeCursor();
                    break;
                case Keys.Return:
                    Properties.Settings.Default.Punch = !Properties.Settings.Default.Punch;
                    Properties.Settings.Default.Save();
                    DisplayTitle();
                    ChangeCursor();
                    break;
                case Keys.Tab:
                    OpenDisplayOrder();
                    break;
                case Keys.Delete:
                    ClearItems();
                    break;
                case Keys.Back:
                    RemoveLastItem();
                    break;
                case Keys.U:
                    UndoUpdate();
                    break;
                case Keys.C:
                    CopyImage();
                    break;
                case Keys.Insert:
                    PasteItems();
                    break;
                case Keys.F12:
                    SaveFile(false);
                    break;
                case Keys.F11:
                    EnterPresentationMode();
                    break;
                case Keys.Escape:
                    CloseDialog();
                    break;
                default:
                    // Passing Keys.None lets ItemModeKeyUp require that no modifier was recorded
                    // before it switches the drawing tool. A key that matches a tool is not tried
                    // as a colour, density or width key.
                    if (ItemModeKeyUp(upKey, Keys.None))
                    {
                        break;
                    }

                    Color color;
                    if (ColorOptions.SelectByKey(upKey, out color))
                    {
                        Properties.Settings.Default.DrawColor = color;
                        // Picking a colour by key turns automatic colouring off, so the chosen
                        // colour sticks.
                        Properties.Settings.Default.AutoColor = false;
                        Properties.Settings.Default.Save();
                        DisplayTitle();
                    }
                    else if (DensityOptions.SelectByKey(upKey, ref drawDensity))
                    {
                        Properties.Settings.Default.DrawDensity = drawDensity;
                        Properties.Settings.Default.Save();
                        DisplayTitle();
                    }
                    else if (LineWidthKeyUp(upKey, ref lineWidth))
                    {
                        Properties.Settings.Default.LineWidth = lineWidth;
                        Properties.Settings.Default.Save();
                        DisplayTitle();
                    }
                    else
                    {
                        handled = false;
                    }
                    break;
            }

            return handled;
        }

        bool ModifyKeyUp(Keys upKey)
        {
            // The modifier branches use exact matching, so Shift+Ctrl keys with a selection reach
            // neither branch and fall through to the plain switch.
            if (IsModifierKeyWithDownedKey(Keys.Shift))
            {
                return ModifyKeyUpWithShift(upKey);
            }

            if (IsModifierKeyWithDownedKey(Keys.Control))
            {
                return ModifyKeyUpWithCtrl(upKey);
            }

            switch (upKey)
            {
                case Keys.Space:
                    // Space fills the selection if any selected item is unfilled, and unfills it
                    // only when all are already filled.
                    ModifyFill(!IsAllFilled(ModifyItemList, true));
                    return true;
                case Keys.Return:
                    ModifyPunch();
                    return true;
                case Keys.F:
                    ModifyFont();
                    return true;
                case Keys.T:
                    ModifyText();
                    return true;
                case Keys.I:
                    ModifyImage();
                    return true;
                case Keys.O:
                    ExtractOptions();
                    return true;
                case Keys.S:
                    SelectSimilar();
                    return true;
                case Keys.N:
                    SelectReverse();
                    return true;
                case Keys.X:
                    ModifyFix();
                    return true;
                case Keys.P:
                    ModifyGroup();
                    return true;
                case Keys.E:
                    ModifyExchange();
                    return true;
                case Keys.C:
                    ModifyCopy();
                    return true;
                case Keys.V:
                    ModifyMove();
                    return true;
                case Keys.D:
                    ModifyDuplicate();
                    return true;
                case Keys.Z:
                    ModifyResize();
                    return true;
                case Keys.Delete:
                    ModifyDelete();
                    return true;
                case Keys.Left:
                    ModifyArrangeLeft();
                    return true;
                case Keys.Right:
                    ModifyArrangeRight();
                    return true;
                case Keys.Up:
                    ModifyArrangeTop();
                    return true;
                case Keys.Down:
                    ModifyArrangeBottom();
                    return true;
                default:
                    Color color;
                    if (ColorOptions.SelectByKey(upKey, out color))
                    {
                        ModifyColor(color);
                        return true;
                    }

                    // The starting density is a placeholder for the SelectByKey output. The width
                    // starts from the pen's, as in draw mode: the selection ends after each key, so
                    // a pending first width digit went to the pen.
                    int density = DensityOptions.DEFAULT_VALUE;
                    if (DensityOptions.SelectByKey(upKey, ref density))
                    {
                        ModifyDensity(density);
                        return true;
                    }

                    int lineWidth = Properties.Settings.Default.LineWidth;
                    if (LineWidthKeyUp(upKey, ref lineWidth))
                    {
                        ModifyLineWidth(lineWidth);
                        return true;
                    }

                    // An unrecognised key settles the selection instead of being ignored.
                    // DisabledModifyCancelTimer is set before SettleModify, and the key is
                    // reported as unhandled.
                    DisabledModifyCancelTimer = true;
                    SettleModify();
                    return false;
            }
        }

        bool ModifyKeyUpWithShift(Keys upKey)
        {
            switch (upKey)
            {
                case Keys.B:
                    AddBorder();
                    return true;
                case Keys.C:
                    AddCross();
                    return true;
                case Keys.Space:
                    AddFillItem();
                    return true;
                case Keys.X:
                    ModifyUnfix();
                    return true;
                case Keys.P:
                    ModifyBreak();
                    return true;
                case Keys.V:
                    AdjustVerticalInterval();
                    return true;
                case Keys.Up:
                    ModifyForwardBackward(true);
                    return true;
                case Keys.Down:
                    ModifyForwardBackward(false);
                    return true;
                case Keys.H:
                    AdjustHorizontalInterval();
                    return true;
                default:
                    DashStyle style;
                    if (LineStyleOptions.GetStyle(upKey, out style))
                    {
                        // The selected DashStyle is passed as its enum name string.
                        ModifyLineStyle(style.ToString());
                        return true;
                    }

                    // As in ModifyKeyUp, an unmatched Shift key settles the selection.
                    DisabledModifyCancelTimer = true;
                    SettleModify();
                    return false;
            }
        }

        bool ModifyKeyUpWithCtrl(Keys upKey)
        {
            switch (upKey)
            {
                case Keys.Space:
                    ModifyFillHatch();
                    return true;
                case Keys.T:
                    ModifyTweak();
                    return true;
                case Keys.S:
                    // Passing null to ModifyLineStyle is what Ctrl+S sends. Draw mode's Ctrl+S
                    // passes null to SelectLineStyle in the same way.
                    ModifyLineStyle(null);
                    return true;
                default:
                    HatchStyle hatch;
                    if (HatchStyleOptions.GetStyle(upKey, out hatch))
                    {
                        // A hatch key turns fill on for the selection with that HatchStyle's name.
                        ModifyFill(true, hatch.ToString());
                        return true;
                    }

                    // As in ModifyKeyUp, an unmatched Ctrl key settles the selection.
                    DisabledModifyCancelTimer = true;
                    SettleModify();
                    return false;
            }
        }

        bool DrawKeyUpWithCtrlShift(Keys upKey)
        {
            bool handled = true;

            switch (upKey)
            {
                case Keys.PageUp:
                    ScrollToItem(false, true);
                    break;
                case Keys.PageDown:
                    ScrollToItem(true, true);
                    break;
                case Keys.C:
                    if (CurrentBoard.IsBackText())
                    {
                        // Copies the board's background text lines to the clipboard, joined by
                        // newline characters. On other boards Ctrl+Shift+C does nothing but is
                        // still reported as handled.
                        Clipboard.SetText(string.Join("\n", CurrentBoard.BackTextList));
                    }
                    break;
                case Keys.I:
                    SelectItemImageClipboard();
                    break;
                case Keys.S:
                    if (CurrentBoard.IsBackText())
                    {
                        OpenMultiSearchDialog(null);
                    }
                    break;
                default:
                    // Keys without a Ctrl+Shift command may still select a drawing tool bound to
                    // that combination.
                    handled = ItemModeKeyUp(upKey, Keys.Shift, Keys.Control);
                    break;
            }

            return handled;
        }

        bool DrawKeyUpWithShift(Keys upKey)
        {
            bool handled = true;

            switch (upKey)
            {
                case Keys.Z:
                    ZoomStrictly();
                    break;
                case Keys.Home:
                    // Shift+Home has two meanings: it goes back from a link on a text-background
                    // board and trims the board otherwise. Ctrl+Home calls TrimBoard with false.
                    if (CurrentBoard.IsBackText())
                    {
                        BackFromLink();
                    }
                    else
                    {
                        TrimBoard(true);
                    }
                    break;
                case Keys.PageUp:
                    // Shift+PageUp and PageDown scroll half a page, where the unmodified keys
                    // scroll a whole page.
                    ScrollPage(-0.5f);
                    break;
                case Keys.PageDown:
                    ScrollPage(0.5f);
                    break;
                case Keys.Up:
                    // Auto-scroll starts at the saved stride, with the sign giving the direction.
                    // AutoScrollKeyUp later steps through the allowed strides.
                    StartAutoScroll(0, -Properties.Settings.Default.AutoScrollStride);
                    break;
                case Keys.Down:
                    StartAutoScroll(0, Properties.Settings.Default.AutoScrollStride);
                    break;
                case Keys.Right:
                    // On text-background boards, horizontal Shift+arrows move to another file
                    // instead of scrolling.
                    if (!CurrentBoard.IsBackText())
                    {
                        StartAutoScroll(Properties.Settings.Default.AutoScrollStride, 0);
                    }
                    else
                    {
                        GoOtherFile(1, 0);
                    }
                    break;
                case Keys.Left:
                    if (!CurrentBoard.IsBackText())
                    {
                        StartAutoScroll(-Properties.Settings.Default.AutoScrollStride, 0);
                    }
                    else
                    {
                        GoOtherFile(-1, -1);
                    }
                    break;
                case Keys.T:
                    if (CurrentBoard.IsBackText())
                    {
                        OpenTextSettingDialog();
                    }
                    else
                    {
                        TrimExpandByDialog();
                    }
                    break;
                case Keys.H:
                    // FoldScreen's second argument is 2 unmodified, 3 with Shift and 4 with Ctrl.
                    FoldScreen(true, 3);
                    break;
                case Keys.V:
                    if (!CurrentBoard.IsBackText())
                    {
                        FoldScreen(false, 3);
                    }
                    else
                    {
                        FoldText(false);
                    }
                    break;
                case Keys.S:
                    if (CurrentBoard.IsBackText())
                    {
                        OpenSearchTextDialog(null);
                    }
                    break;
                case Keys.I:
                    SelectItemImageFile(false);
                    break;
                case Keys.C:
                    SetDrawColor(false);
                    break;
                case Keys.A:
                    ChangeAutoColor();
                    break;
                case Keys.D:
                    // Toggles the AutoClear setting and updates the title to show it.
                    Properties.Settings.Default.AutoClear = !Properties.Settings.Default.AutoClear;
                    Properties.Settings.Default.Save();
                    DisplayTitle();
                    break;
                case Keys.U:
                    RedoUpdate();
                    break;
                case Keys.R:
                    EnterRouletteMode();
                    break;
                case Keys.F12:
                    SaveFile(true);
                    break;
                case Keys.P:
                    PrintBoard();
                    break;
                case Keys.OemQuestion:
                    ShowOperationManual();
                    break;
                case Keys.Escape:
                    CloseDialog();
                    break;
                default:
                    DashStyle style;
                    if (LineStyleOptions.GetStyle(upKey, out style))
                    {
                        // The line style is stored as its DashStyle name. Ctrl+S clears it through
                        // SelectLineStyle(null).
                        Properties.Settings.Default.LineStyle = style.ToString();
                        Properties.Settings.Default.Save();
                        DisplayTitle();
                    }
                    else
                    {
                        // Only keys that are not line-style keys are tried as Shift tool
                        // selections.
                        handled = ItemModeKeyUp(upKey, Keys.Shift);
                    }
                    break;
            }

            return handled;
        }

        bool DrawKeyUpWithCtrl(Keys upKey)
        {
            bool handled = true;

            switch (upKey)
            {
                case Keys.Home:
                    TrimBoard(false);
                    break;
                case Keys.Up:
                    // Ctrl+Up and Ctrl+Down zoom by ZOOM_STEP_120 instead of the step of 50 used
                    // without modifiers.
                    ZoomIn(ZOOM_STEP_120);
                    break;
                case Keys.Down:
                    ZoomOut(ZOOM_STEP_120);
                    break;
                case Keys.Z:
                    ResizeByDialog();
                    break;
                case Keys.PageUp:
                    ScrollToItem(false, false);
                    break;
                case Keys.PageDown:
                    ScrollToItem(true, false);
                    break;
                case Keys.H:
                    FoldScreen(true, 4);
                    break;
                case Keys.V:
                    if (!CurrentBoard.IsBackText())
                    {
                        FoldScreen(false, 4);
                    }
                    else
                    {
                        // On text-background boards, Ctrl+V folds the text by the tier count from
                        // ComputeTextTiersMax.
                        FoldText(ComputeTextTiersMax());
                    }
                    break;
                case Keys.P:
                    SetBackgroundImage();
                    break;
                case Keys.J:
                    GlueBackgroundImage();
                    break;
                case Keys.B:
                    SetBackgroundColor();
                    break;
                case Keys.G:
                    SetBackgroundGradation();
                    break;
                case Keys.T:
                    SetBackgroundTransparent();
                    break;
                case Keys.I:
                    SelectItemImageFile(true);
                    break;
                case Keys.C:
                    SetDrawColor(true);
                    break;
                case Keys.S:
                    SelectLineStyle(null);
                    break;
                case Keys.Space:
                    SelectHatch(null);
                    break;
                case Keys.F12:
                    SaveHistory();
                    break;
                case Keys.R:
                    OpenRouletteFile();
                    break;
                default:
                    HatchStyle hatch;
                    if (HatchStyleOptions.GetStyle(upKey, out hatch))
                    {
                        // Choosing a hatch also turns fill on, the reverse of Space, which clears
                        // the hatch when it toggles fill.
                        Properties.Settings.Default.Hatch = hatch.ToString();
                        Properties.Settings.Default.Fill = true;
                        Properties.Settings.Default.Save();
                        DisplayTitle();
                        ChangeCursor();
                    }
                    else
                    {
                        handled = ItemModeKeyUp(upKey, Keys.Control);
                    }
                    break;
            }

            return handled;
        }

        bool ItemModeKeyUp(Keys upKey, params Keys[] modifierKeies)
        {
            // Only Shift and Control are mapped to flags. Keys.None, or an empty list, gives the
            // unmodified tool bindings.
            bool shift = modifierKeies.Contains(Keys.Shift);
            bool ctrl = modifierKeies.Contains(Keys.Control);

            ItemType modeItem;
            if (!ItemOptions.SelectByKey(upKey, shift, ctrl, out modeItem))
            {
                return false;
            }

            // Checks the exact modifier set recorded for this press. A tool bound to plain V is
            // not picked up when Alt was also held, for example.
            if (!IsModifierKeyWithDownedKey(modifierKeies))
            {
                return false;
            }

            // The image tool is refused while there are no images to place.
            if (modeItem == ItemType.IMAGE && !Images.Any())
            {
                return false;
            }

            // Text-background boards refuse tools listed as unavailable without background text,
            // and other boards refuse the text-only tools. A refused tool returns false so the
            // caller can report the key as unhandled.
            if (CurrentBoard.IsBackText())
            {
                if (DrawItem.GetWithoutBackTextModes().Contains(modeItem))
                {
                    return false;
                }
            }
            else
            {
                if (DrawItem.GetForTextModes().Contains(modeItem))
                {
                    return false;
                }
            }

            ChangeCurrentItem(modeItem);

            return true;
        }

        bool LineWidthKeyUp(Keys upKey, ref int lineWidth)
        {
            // The selector writes into this local only when the key matches, so the caller's width
            // is untouched for other keys.
            int drawLineWidth = 0;

            if (!LineWidthOptions.SelectByKey(upKey, ref drawLineWidth))
            {
                return false;
            }

            // Expect2ndNo is still set only if the previous width key opened a window that has not
            // yet been closed.
            if (Expect2ndNo)
            {
                // The window is closed before combining, so a third digit key starts a new width.
                Expect2ndNoTimer.Stop();
                Expect2ndNo = false;

                // Second digit of a two-digit width: the first digit is shifted up by one
                // decimal place and the new key's value modulo 10 is added.
                // With a factor of 10, keys giving 2 then 5 yield 2 * 10 + 5 = 25.
                lineWidth = lineWidth * 10;
                lineWidth = lineWidth + (drawLineWidth % 10);
            }
            else
            {
                lineWidth = drawLineWidth;

                // A first digit below 10 opens a window of
                // EXPECT_2ND_NO_INTERVAL for a second digit; the width is already applied as a
                // single digit in case no second key follows.
                if (lineWidth < 10)
                {
                    Expect2ndNo = true;
                    Expect2ndNoTimer.Interval = EXPECT_2ND_NO_INTERVAL;
                    Expect2ndNoTimer.Start();
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false for keys it does not know, so DrawKeyUp goes on with its normal handling.
        /// </summary>
        bool WordKeyUp(Keys upKey)
        {
            bool handled = true;
            switch (upKey)
            {
                case Keys.Return:
                    // The modifiers are read live here through Tool.IsModifierKey, not from the
                    // state recorded at key-down.
                    if (Tool.IsModifierKey(Keys.Shift, Keys.Control))
                    {
                        OpenMultiSearchDialog(WordMarkerText);
                    }
                    else
                    {
                        OpenSearchTextDialog(WordMarkerText);
                    }
                    break;
                case Keys.W:
                    MarkWord(WordMarkerText, WordBlockMarkerRect);
                    break;
                case Keys.Delete:
                    RemoveWordMarker(WordMarkerText, WordBlockMarkerRect);
                    break;
                case Keys.Home:
                    JumpToWord(false, false, true);
                    break;
                case Keys.End:
                    JumpToWord(true, false, true);
                    break;
                case Keys.PageUp:
                    JumpToWord(false, true, false);
                    break;
                case Keys.PageDown:
                    JumpToWord(true, true, false);
                    break;
                case Keys.Up:
                    JumpToWord(false, false, false);
                    break;
                case Keys.Down:
                    JumpToWord(true, false, false);
                    break;
                case Keys.C:
                    CopyWord();
                    break;
                default:
                    {
                        handled = false;
                        break;
                    }
            }
            return handled;
        }

        /// <summary>
        /// Tracks the speed on the axis of the pressed arrow. The arrow that matches the current
        /// scroll direction on that axis moves one index forward in AUTO_SCROLL_STRIDE_VALUES, and
        /// the opposite arrow moves one index back.
        /// </summary>
        void AutoScrollKeyUp(Keys upKey)
        {
            int speed = 0;
            int direction = 0;
            bool isHorizontal = false;

            switch (upKey)
            {
                case Keys.Left:
                    speed = AutoScrollSpeedX;
                    // The step direction is relative to the current sign. With AutoScrollSpeedX
                    // negative, Left gives +1 and moves forward in the stride list, and Right
                    // gives -1.
                    direction = -Math.Sign(speed);
                    isHorizontal = true;
                    break;
                case Keys.Right:
                    speed = AutoScrollSpeedX;
                    direction = +Math.Sign(speed);
                    isHorizontal = true;
                    break;
                case Keys.Up:
                    speed = AutoScrollSpeedY;
                    direction = -Math.Sign(speed);
                    isHorizontal = false;
                    break;
                case Keys.Down:
                    speed = AutoScrollSpeedY;
                    direction = +Math.Sign(speed);
                    isHorizontal = false;
                    break;
            }

            // The current magnitude must be one of the listed strides. If it is not, IndexOf gives
            // -1 and auto-scroll ends.
            var speedList = Constants.AUTO_SCROLL_STRIDE_VALUES.ToList();

            int index = speedList.IndexOf(Math.Abs(speed));
            // Auto-scroll stops on any non-arrow key, on an arrow for an axis that is not moving
            // (Up while only X scrolls gives a sign of 0), or on an unlisted stride. It restores
            // the scroll size and position saved in BeforeFoldScrollSize and
            // BeforeFoldScrollPosition and returns to draw mode.
            if (direction == 0 || index < 0)
            {
                Status = UIStatus.Draw;

                AutoScroll = true;
                SetAutoScrollMinSize(BeforeFoldScrollSize);
                AutoScrollPosition = BeforeFoldScrollPosition;

                AutoScrollSpeedX = 0;
                AutoScrollSpeedY = 0;
                AutoScrollTimer.Stop();

                ChangeCursor();

                Zoom();
                return;
            }

            index = index + direction;
            // Stepping back from index 0 reverses the direction at the same stride. At speed -s,
            // with s at index 0, Right gives index -1 and the speed becomes +s.
            if (index < 0)
            {
                speed = speed * -1;
            }
            else if (index < Constants.AUTO_SCROLL_STRIDE_VALUES.Length)
            {
                Properties.Settings.Default.AutoScrollStride = Constants.AUTO_SCROLL_STRIDE_VALUES[index];
                Properties.Settings.Default.Save();
                speed = Properties.Settings.Default.AutoScrollStride * Math.Sign(speed);
            }

            // Only the axis of the pressed arrow changes, so scrolling on the other axis keeps its
            // speed.
            if (isHorizontal)
            {
                AutoScrollSpeedX = speed;
            }
            else
            {
                AutoScrollSpeedY = speed;
            }
        }

        #endregion
    }
}
