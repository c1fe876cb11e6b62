/*
 * Keeps the viewer's menus in step with the current board, the settings and the undo and redo
 * stacks, and holds the paste, copy, save, print and manual commands plus the timer, scroll and
 * paint handlers. Each Setup method recomputes its items' Checked, Enabled, Visible or Text, and
 * the blink, roulette and sound menus clear and rebuild their drop-downs, so any of them can run
 * again without duplicating entries. Paint dispatches on Status to a per-mode painter, and
 * PaintForDraw copies the scroll offset into CurrentBoard.Position for the image painter. The
 * timer handlers stop their timer first and start it again last, so the next tick comes one full
 * interval after the work is done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows.Forms;
using Magjector.Properties;

namespace Magjector
{
  public partial class ViewerDialog : Form
  {
    /// <summary>
    /// Adds one item per hatch style that has a shortcut key, ordered by key, and checks the item
    /// whose style name equals defaltStyle. An existing item is found by its shortcut display
    /// string and only has its check updated, so a second call adds no duplicates.
    /// </summary>
    private void AddHatchMenu(ToolStripMenuItem parentMenu, string defaltStyle, EventHandler handler) {
      foreach (var styleKey in HatchStyleOptions.GetStyles()
        .Select(s => new {key = HatchStyleOptions.GetKey(s), Style = s}).Where(ks => ks.key != Keys.None)
        .OrderBy(ks => ks.key)) {
        string shortcutString = string.Format("Ctrl + {0}", styleKey.key);
        bool chcked = defaltStyle == styleKey.Style.ToString();
        var hatchMenu = parentMenu.DropDownItems.OfType<ToolStripMenuItem>()
          .Where(menu => menu.ShortcutKeyDisplayString == shortcutString).FirstOrDefault();
        if (hatchMenu == null) {
          var menu = new ToolStripMenuItem(styleKey.Style.ToString(), null, handler) {
            ShortcutKeyDisplayString = shortcutString, Checked = chcked
          };
          parentMenu.DropDownItems.Add(menu);
        } else {
          hatchMenu.Checked = chcked;
        }
      }
    }

    private void SetupPunchMenu() {
      PunchlMenuItem.Checked = Settings.Default.Punch;
    }

    private void SetupDisplayOrderMenu() {
      // The display order menu needs at least one item on the board.
      DisplayOrderMenuItem.Enabled = 0 < CurrentBoard.GetItemCount();
    }

    private void SetupDeleteMenu() {
      // On an empty board both Back and Clear are disabled.
      var hasItems = 0 < CurrentBoard.GetItemCount();
      BackMenuItem.Enabled = hasItems;
      ClearMenuItem.Enabled = hasItems;
    }

    private void SetupAutoDeleteMenu() {
      AutoClearMenuItem.Checked = Settings.Default.AutoClear;
    }

    /// <summary>
    /// Each label names the top entry of its stack, for example "Undo (Paste)" after a paste. With
    /// an empty stack the label is just "Undo" or "Redo" and the item is disabled.
    /// </summary>
    private void SetupUndoMenu() {
      var buf = string.Empty;
      if (UndoHistoryStack.Any()) {
        var top = UndoHistoryStack.Peek();
        buf = string.Format(" ({0})", top.Text);
      }
      UndoMenuItem.Text = string.Format("Undo{0}", buf);
      UndoMenuItem.Enabled = UndoHistoryStack.Any();
      buf = string.Empty;
      if (RedoHistoryStack.Any()) {
        var top = RedoHistoryStack.Peek();
        buf = string.Format(" ({0})", top.Text);
      }
      RedoMenuItem.Text = string.Format("Redo{0}", buf);
      RedoMenuItem.Enabled = RedoHistoryStack.Any();
    }

    private void SetupBlinkMenu() {
      var defInterval = Settings.Default.BlinkInterval;
      // With blink on and a setting of 500 the title reads "Blink(500ms)". With blink off it is
      // just "Blink".
      BlinkMenuItem.Text = "Blink" + (BlinkEnabled ? string.Format("({0}ms)", defInterval) : string.Empty);
      BlinkMenuItem.Checked = BlinkEnabled;
      BlinkIntervalOptions = new IntOptions(Constants.BLINK_INTERVAL_VALUES, i => string.Format("{0}ms", i),
        BlinkCycleMenuItem_Click);
      // Value 0 stands for off and is checked only while blinking is disabled. Any other value is
      // checked only while blinking is enabled and it equals the saved interval.
      BlinkIntervalOptions.UpdateChecks(i => i == 0 ? !BlinkEnabled : BlinkEnabled && i == defInterval);
      foreach (ToolStripMenuItem item in BlinkIntervalOptions.MenuItemList) {
        int value;
        if (BlinkIntervalOptions.Select(item, out value)) {
          if (value == 0) {
            item.Text = "Off";
            item.ShortcutKeyDisplayString = "N";
          } else if (value == defInterval) {
            // The saved interval is shown in bold even while blinking is off, so the default stays
            // visible.
            item.Font = new Font(item.Font, FontStyle.Bold);
          }
        }
      }
      // BlinkIntervalOptions is created anew on every call, so the old items must be removed
      // before the new list is added.
      BlinkMenuItem.DropDownItems.Clear();
      BlinkMenuItem.DropDownItems.AddRange(BlinkIntervalOptions.MenuItemList.ToArray());
    }

    private void SetupBackgroundMenu() {
      // The background menu is hidden for text boards. The four choices behave as radio items:
      // transparent wins over image, image wins over gradation, and color is checked only when
      // none of the others apply.
      BackgroundMenuItem.Visible = !CurrentBoard.IsBackText();
      var isImage = CurrentBoard.SourceBitmap != null;
      var isGradation = CurrentBoard.BackGradation != null;
      BackgroundImageMenuItem.Checked = !CurrentBoard.BackTransparent && isImage;
      BackgroundColorMenuItem.Checked = !CurrentBoard.BackTransparent && !isImage && !isGradation;
      BackgroundGradationMenuItem.Checked = !CurrentBoard.BackTransparent && !isImage && isGradation;
      BackgroundTransparentMenuItem.Checked = CurrentBoard.BackTransparent;
      // Gluing the image into the background is allowed only when a source bitmap exists and the
      // board has no items.
      BackgroundGlueImageMenuItem.Enabled = isImage && !CurrentBoard.OrderItems.Any();
    }

    private void SetupRouletteMenu() {
      // Child windows get no roulette menu at all. Otherwise the drop-down is rebuilt on every
      // call.
      if (IsChildWindow()) {
        RouletteMenuItem.Visible = false;
        return;
      }
      RouletteMenuItem.Visible = true;
      // Roulette mode and registering the file need at least three item groups, because Count must
      // exceed 2, and a board that is not text.
      var enabled = 2 < CurrentBoard.OrderItems.Count && !CurrentBoard.IsBackText();
      RouletteMenuItem.DropDownItems.Clear();
      var menuStartStop = new ToolStripMenuItem("Roulette Mode", null, RouletteModeMenuItem_Click) {
        ShortcutKeyDisplayString = "Shift +  R", Enabled = enabled
      };
      RouletteMenuItem.DropDownItems.Add(menuStartStop);
      RouletteMenuItem.DropDownItems.Add(new ToolStripSeparator());
      AddRouletteFileMenus(RouletteMenuItem);
      // The separator after the file list is added only when at least one roulette file is
      // registered.
      if (Roulettes.Any()) {
        RouletteMenuItem.DropDownItems.Add(new ToolStripSeparator());
      }
      var menuSelectFile = new ToolStripMenuItem("Select File", null, SelectRouletteFileMenuItem_Click);
      RouletteMenuItem.DropDownItems.Add(menuSelectFile);
      if (enabled) {
        var menuRegisterFile = new ToolStripMenuItem("Register This File", null,
          RegisterThisRouletteFileMenuItem_Click);
        RouletteMenuItem.DropDownItems.Add(menuRegisterFile);
      }
      var menuManager = new ToolStripMenuItem("Roulette Manager", null, RouletteManagerMenuItem_Click);
      RouletteMenuItem.DropDownItems.Add(menuManager);
    }

    /// <summary>
    /// Adds an item for each registered roulette file; the selected one, which Ctrl + R opens, is
    /// bold.
    /// </summary>
    private void AddRouletteFileMenus(ToolStripMenuItem parentMenu) {
      // Top comes before the Next loop, so every call walks the registered files afresh.
      Roulettes.Top();
      while (Roulettes.Next()) {
        var menu = new ToolStripMenuItem(Roulettes.GetCurrentFileName(), null, RouletteFileMenuItem_Click);
        if (Roulettes.IsSelected()) {
          menu.Font = new Font(menu.Font, FontStyle.Bold);
          menu.ShortcutKeyDisplayString = "Ctrl + R";
        }
        parentMenu.DropDownItems.Add(menu);
      }
    }

    private void SetupOperationManualMenu() {
      OperationManualMenuItem.Visible = !IsChildWindow() && !OperationManualDisabled;
    }

    /// <summary>
    /// SetupSoundMenu calls SoundOptions.UpdateChecks, so this must run first.
    /// </summary>
    private void InitSystemSoundDropDown() {
      SoundOptions = new SysSoundOptions(SystemSoundMenuItem_Click);
      SystemSoundMenuItem.DropDownItems.Clear();
      SystemSoundMenuItem.DropDownItems.AddRange(SoundOptions.MenuItemList.ToArray());
    }

    private void SetupSoundMenu()
    {
      // The EffectSound setting may name a system sound or a registered sound file. UpdateChecks
      // reports whether it matched a system sound, and the loop below checks any file whose name
      // equals it.
      string EffectSound = Settings.Default.EffectSound;
      bool sysSoundEnabled = SoundOptions.UpdateChecks(EffectSound);
      bool sndFileEnabled = false;
      SoundFileMenuItem.DropDownItems.Clear();
      Sounds.Top();
      while (Sounds.Next())
      {
        string fileName = Sounds.GetCurrentFileName();
        ToolStripMenuItem menu = new ToolStripMenuItem(fileName, null, RegisteredSoundMenuItem_Click);
        menu.CheckOnClick = true;
        if (Sounds.IsSelected())
          menu.Font = new Font(menu.Font, FontStyle.Bold);
        if (fileName == EffectSound)
        {
          menu.Checked = true;
          sndFileEnabled = true;
        }
        else
          menu.Checked = false;
        SoundFileMenuItem.DropDownItems.Add(menu);
      }
      if (Sounds.Any())
        SoundFileMenuItem.DropDownItems.Add(new ToolStripSeparator());
      ToolStripMenuItem menuSelectFile = new ToolStripMenuItem("Select File", null, SelectSoundFileMenuItem_Click);
      SoundFileMenuItem.DropDownItems.Add(menuSelectFile);
      ToolStripMenuItem menuManager = new ToolStripMenuItem("Sound Manager", null, SoundManagerMenuItem_Click);
      SoundFileMenuItem.DropDownItems.Add(menuManager);
      SystemSoundMenuItem.Checked = sysSoundEnabled;
      SoundFileMenuItem.Checked = sndFileEnabled;
      // Off is checked only when the setting matched neither a system sound nor a file. Otherwise
      // the Sound title shows the name, for example "Sound(name)".
      bool enabled = sysSoundEnabled | sndFileEnabled;
      OffSoundMenuItem.Checked = !enabled;
      SoundMenuItem.Checked = enabled;
      SoundMenuItem.Text = "Sound" + (enabled ? "(" + EffectSound + ")" : string.Empty);
    }

    private void SetupPasteItemMenu()
    {
      // Paste stays enabled even if every copied group is empty. In that case PasteItems returns
      // without doing anything.
      PasteItemMenuItem.Enabled = Program.CopiedItems != null && Program.CopiedItems.OrderItemList != null;
    }

    private void SetupSaveMenu()
    {
      SaveToMenuItem.Enabled = !UpdateDisabled;
      // Save To only needs editing to be allowed. Save also needs the board to already have a
      // non-empty name.
      SaveMenuItem.Enabled = !UpdateDisabled && CurrentBoard.Name.Any();
      AutoSaveMenuItem.Checked = Settings.Default.AutoSave;
    }

    private void SetupPresentationMenu()
    {
      // Text boards hide normal presentation mode. They show the as-text mode only when
      // GetDestFileName finds a previous (-1) or next (1) neighbour file, and each direction is
      // enabled separately.
      var isText = CurrentBoard.IsBackText();
      PresentationModeMenuItem.Visible = !isText;
      var prevTxt = isText && GetDestFileName(-1).Any();
      var nextTxt = isText && GetDestFileName(1).Any();
      PresentationAsTextModeMenuItem.Visible = prevTxt || nextTxt;
      PreviousFileAsTextModeMenuItem.Enabled = prevTxt;
      NextFileAsTextModeMenuItem.Enabled = nextTxt;
    }

    private void SetupWordMenu(bool itemSelectable)
    {
      // Every word command stays disabled unless the board is text, the word marker tool is
      // current and the marker text is non-empty.
      var seachDlgMenu = false;
      var markerMenu = false;
      var toFirstMenu = false;
      var skipToPrevMenu = false;
      var toNextMenu = false;
      var skipToNextMenu = false;
      if (CurrentBoard.IsBackText() && CurrentItem == ItemType.WORD_MARKER && !String.IsNullOrEmpty(WordMarkerText)) {
        seachDlgMenu = true;
        // A null search result is treated as no matches.
        var textRects = SearchText(WordMarkerText, false, false, WordBlockMarkerRect) ?? new List<TextRect>();
        markerMenu = CurrentBoard.OrderItems.SelectMany(o => o).Where(i => IsMatchTextRect(i, WordBlockMarkerRect)).Any();
        var markPos = WordBlockMarkerRect.Location;
        // Matches are ordered by top, then by left on the same row. To-first and to-previous share
        // the "some match is before the marker" test, and to-next and to-last share the "some
        // match is after" test.
        toFirstMenu = textRects.Where(rt => rt.Rect.Top < markPos.Y || rt.Rect.Top == markPos.Y && rt.Rect.Left < markPos.X).Any();
        toNextMenu = textRects.Where(rt => markPos.Y < rt.Rect.Top || rt.Rect.Top == markPos.Y && markPos.X < rt.Rect.Left).Any();
        Size marginSize = GetItemScrollMargin();
        var currentRect = GetVisibleRect(marginSize);
        // Skip-to-previous accepts any match above the visible rectangle, and a match on the
        // visible rows only if it lies left of the visible left edge. For example, with visible
        // rows 100 to 400, a match at top 50 qualifies.
        skipToPrevMenu = textRects.Where(rt =>
          currentRect.Top <= rt.Rect.Top ? rt.Rect.Top < currentRect.Bottom && rt.Rect.Left < currentRect.Left : true).Any();
        // Skip-to-next mirrors that check: any match at or below the visible bottom qualifies, and
        // a match on the visible rows only if it lies right of the visible right edge.
        skipToNextMenu = textRects.Where(
          rt => currentRect.Bottom > rt.Rect.Top
            ? currentRect.Top <= rt.Rect.Top && rt.Rect.Top < currentRect.Bottom && currentRect.Right < rt.Rect.Left
            : true)
          .Any();
      }
      Word_OpenSearchDialogMenuItem.Enabled = seachDlgMenu;
      Word_MarkThisWordMenuItem.Enabled = seachDlgMenu;
      Word_RemoveMarkerMenuItem.Enabled = markerMenu;
      Word_ToFirstWordMenuItem.Enabled = toFirstMenu;
      Word_ToPreviousSkipWordMenuItem.Enabled = skipToPrevMenu;
      Word_ToPreviousWordMenuItem.Enabled = toFirstMenu;
      Word_ToNextWordMenuItem.Enabled = toNextMenu;
      Word_ToNextSkipWordMenuItem.Enabled = skipToNextMenu;
      Word_ToLastWordMenuItem.Enabled = toNextMenu;
      // The select-item entries appear only when the caller passes itemSelectable.
      Word_SelectItemSeparator.Visible = itemSelectable;
      Word_SelectItemMenuItem.Visible = itemSelectable;
    }

    private void PasteItems()
    {
      var itemInfo = Program.CopiedItems;
      // Nothing happens unless at least one copied group contains an item.
      if (itemInfo == null || itemInfo.OrderItemList == null || 
          !itemInfo.OrderItemList.Any(o => o.Any()))
        return;
      // Blinking is paused and history is pushed before the board changes, so undo restores the
      // board as it was before the paste.
      PauseBlink();
      PushHistory("Paste");
      // An empty board first gets one empty group, and the pasted groups are appended after it.
      if (!CurrentBoard.OrderItems.Any())
        CurrentBoard.OrderItems.Add(new List<DrawItem>());
      // The Y scale is the zoom percentage, and the X scale also multiplies in the XZoom
      // percentage. For example, items copied at Zoom 200 and XZoom 50 give 2.0 for Y and 1.0 for
      // X. Pasting onto a board at 100 and 100 gives 1.0 for both, so PasteDrawItem converts
      // between the two scales.
      var beforePowerY = itemInfo.Zoom / 100.0;
      var beforePowerX = beforePowerY * itemInfo.XZoom / 100.0;
      var afterPowerY = CurrentBoard.GetZoom() / 100.0;
      var afterPowerX = afterPowerY * CurrentBoard.ComputeXZoom() / 100.0;
      var pastedItems =
        itemInfo.OrderItemList.Select(
          o => new List<DrawItem>(o.Select(i => Tool.PasteDrawItem(i, beforePowerX, beforePowerY, afterPowerX, afterPowerY)))).ToList();
      CurrentBoard.OrderItems.AddRange(pastedItems);
      Refresh();
      // The pasted items become the items being modified, and ModifyMove then works on them.
      ModifyItemList = pastedItems.SelectMany(o => o).ToList();
      ModifyMove();
      ResumeBlink();
    }

    private void CopyImage()
    {
      Bitmap bitmap = CurrentBoard.GetBitmapAndItems(false);
      // A null bitmap is reported as too big, and nothing is placed on the clipboard.
      if (bitmap == null)
      {
        MessageBox.Show("Image is too big", "Magjector");
        return;
      }
      Clipboard.SetImage(bitmap);
    }

    /// <summary>
    /// Returns true to let ending the edit go ahead and false to cancel it. An unnamed board, or
    /// one with no undo history, is let through without asking.
    /// </summary>
    private bool SaveBeforeEndEdit()
    {
      if (!CurrentBoard.Name.Any() || !UndoHistoryStack.Any())
        return true;
      // A board that cannot be saved still asks first: OK continues and Cancel aborts.
      if (UpdateDisabled)
        return MessageBox.Show("This file can not be saved.", "Magjector", MessageBoxButtons.OKCancel) == DialogResult.OK;
      switch (MessageBox.Show("Do you want to save this slide ?", "Magjector", MessageBoxButtons.YesNoCancel))
      {
        case DialogResult.Yes:
          CurrentBoard.UpdateThumbnail();
          // Undo and redo are cleared only when the save succeeds. The method returns true even if
          // the save fails.
          if (Tool.SaveBoardFile(CurrentBoard, CurrentBoard.Name))
          {
            UndoHistoryStack.Clear();
            RedoHistoryStack.Clear();
          }
          return true;
        case DialogResult.No:
          return true;
        case DialogResult.Cancel:
          return false;
        default:
          return true;
      }
    }

    /// <summary>
    /// The chosen extension is remembered even if it is not the native one. Only a save with the
    /// ".magjector" extension clears undo and redo and refreshes the title, because other formats do
    /// not store the board itself.
    /// </summary>
    private bool SaveFile(bool nameFile) {
      var prevExt = Settings.Default.PrevFileExtention;
      if (!Tool.SaveFile(CurrentBoard, nameFile, ref prevExt))
        return false;
      // The neighbour file list is reset after a successful save, and the chosen extension is
      // stored and saved only on success.
      NeighborFileList = null;
      Settings.Default.PrevFileExtention = prevExt;
      Settings.Default.Save();
      if (prevExt != Constants.DEFAULT_EXTENSION)
        return true;
      UndoHistoryStack.Clear();
      RedoHistoryStack.Clear();
      DisplayTitle();
      return true;
    }

    private void SaveHistory()
    {
      // History is recorded only when the owner is a MainForm. Otherwise nothing happens.
      MainForm o = Owner as MainForm;
      if (o == null)
        return;
      o.InsertHistory(GetBoardHistory(true));
    }

    private void PrintBoard()
    {
      using (PrintDialog printDialog = new PrintDialog(CurrentBoard))
        printDialog.ShowDialog(this);
    }

    private void ShowOperationManual() {
      if (IsChildWindow())
        return;
      // The manual is the first presentation file in the manual folder next to the executable. An
      // empty name shows an error, while a board that cannot be read is dropped silently.
      string memberName = Tool.GetFirstPresentationFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), Constants.MANUAL_FOLDER));
      if (!memberName.Any())
        MessageBox.Show("An error occurred while open help file", "Magjector");
      else {
        var board = Tool.ReadBoardFile(memberName);
        if (board == null) {
          return;
        }
        // The manual opens as a modal, read-only viewer that shares this window's image, sound and
        // roulette lists.
        using (var manual = new ViewerDialog(new BoardHistory(board, true)) {
          UpdateDisabled = true, 
          OpenFullScreen = false, 
          Images = Images, 
          Sounds = Sounds, 
          Roulettes = Roulettes })
          manual.ShowDialog(this);
      }
    }

    private void CloseDialog()
    {
      Close();
    }
    
    private void AutoScrollTimer_Tick(object sender, EventArgs e)
    {
      AutoScrollTimer.Stop();
      // Scrolling wraps with a 50-pixel gap past the bitmap's edge. For example, with a width of
      // 800 and a speed of 10, X goes from 845 to 855, which reaches 850 and wraps to 0. A
      // negative X wraps to 850.
      AutoScrollX = AutoScrollX + AutoScrollSpeedX;
      AutoScrollY = AutoScrollY + AutoScrollSpeedY;
      if (AutoScrollBitmap.Width + 50 <= AutoScrollX)
        AutoScrollX = 0;
      else if (AutoScrollX < 0)
        AutoScrollX = AutoScrollBitmap.Width + 50;
      if (AutoScrollBitmap.Height + 50 <= AutoScrollY)
        AutoScrollY = 0;
      else if (AutoScrollY < 0)
        AutoScrollY = AutoScrollBitmap.Height + 50;
      Refresh();
      AutoScrollTimer.Start();
    }

    private void BlinkTimer_Tick(object sender, EventArgs e)
    {
      BlinkTimer.Stop();
      // While auto-scrolling, the blink tick skips its own repaint. When blinking has been
      // disabled, this tick is the last, because the timer is not restarted.
      BlinkOn = !BlinkOn;
      if (Status != UIStatus.AutoScroll)
        Refresh();
      if (!BlinkEnabled)
        return;
      BlinkTimer.Start();
    }

    /// <summary>
    /// Forces the blinking items visible and repaints, so nothing is hidden while the board is
    /// being edited. The return value says whether blinking was active.
    /// </summary>
    private bool PauseBlink()
    {
      if (!BlinkEnabled)
        return false;
      BlinkTimer.Stop();
      BlinkOn = true;
      Refresh();
      return true;
    }

    private bool ResumeBlink()
    {
      if (!BlinkEnabled)
        return false;
      BlinkTimer.Start();
      // BlinkOn is left false, so the next tick flips it back to visible.
      BlinkOn = false;
      return true;
    }

    private void ViewerDialog_Scroll(object sender, ScrollEventArgs e)
    {
      // Only the first scroll event in a burst pushes history. Each event restarts
      // ScrollSkipTimer, and its tick clears ScrollPushSkip, so one continuous drag makes a single
      // undo entry.
      switch (e.ScrollOrientation)
      {
        case ScrollOrientation.HorizontalScroll:
          if (!ScrollPushSkip)
            PushHistory("Scroll Horizontal");
          ScrollPushSkip = true;
          ScrollSkipTimer.Stop();
          ScrollSkipTimer.Start();
          break;
        case ScrollOrientation.VerticalScroll:
          if (!ScrollPushSkip)
            PushHistory("Scroll Vertical");
          ScrollPushSkip = true;
          ScrollSkipTimer.Stop();
          ScrollSkipTimer.Start();
          break;
      }
      Refresh();
    }

    private void ScrollTimer_Tick(object sender, EventArgs e)
    {
      ScrollSkipTimer.Stop();
      ScrollPushSkip = false;
    }
    private void ViewerDialog_Paint(object sender, PaintEventArgs e)
    {
      // While PaintDisable is set, nothing at all is painted.
      if (PaintDisable)
        return;
      switch (Status)
      {
        case UIStatus.Roulette:
          PaintForRoulette(e.Graphics);
          break;
        case UIStatus.Presentation:
          PaintForPresentation(e.Graphics);
          break;
        case UIStatus.AutoScroll:
          PaintForScroll(e.Graphics);
          break;
        case UIStatus.Fold:
          PaintForFold(e.Graphics);
          break;
        default:
          PaintForDraw(e.Graphics);
          break;
      }
    }

    private void PaintForDraw(Graphics grph)
    {
      // AutoScrollPosition is negative when scrolled, so the visible size is the zoomed board size
      // minus the scroll, clipped to the client area. For example, a zoomed width of 1000 scrolled
      // by 300 gives 700. If the board lies entirely outside the view, nothing is drawn.
      int width = Math.Min(CurrentBoard.GetZoomedX(CurrentBoard.Width) + AutoScrollPosition.X, ClientSize.Width);
      int height = Math.Min(CurrentBoard.GetZoomedY(CurrentBoard.Height) + AutoScrollPosition.Y, ClientSize.Height);
      if (width <= 0 || height <= 0)
        return;
      CurrentBoard.Position = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
      Size size = new Size(width, height);
      // In text fold mode the view is split into TextTiers columns, and column g shows the strip
      // that starts height × g below the scroll position. For example, with 2 tiers, a height of
      // 600 and a client width of 1000, column 1 shows source y + 600 at x = 500.
      if (Status == UIStatus.TextFold) {
        foreach (int g in Enumerable.Range(0, TextTiers)) {
          Point srcPos = new Point(CurrentBoard.Position.X, CurrentBoard.Position.Y + height * g);
          Point dstPos = new Point(ClientSize.Width / TextTiers * g, 0);
          PaintImageItem(grph, srcPos, size, dstPos);
        }
      } else {
        PaintImageItem(grph, CurrentBoard.Position, size, Point.Empty);
        // The dashed cursor rectangle is drawn only outside text fold mode.
        if (!DashedCursorRect.IsEmpty)
          DrawDashRect(grph, GetWideNarrowRect(DashedCursorRect), CurrentBoard.Position);
      }
    }
  }
}
