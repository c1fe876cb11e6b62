/*
 * Runs the viewer's roulette mode. The items of the current board at positions 1 and up can be
 * switched in or out of RouletteEnabledIndexList. A spin steps a cursor through that list on
 * RouletteTimer, slows near the end, and then blinks the stopped item on RouletteBlinkTimer.
 * EnterRouletteMode and InitRoulette load which items are enabled from the saved settings string,
 * and ExitRouletteMode writes that string back through SaveRouletteInfo. RouletteSourceBitmap
 * holds a client-sized image of the board drawn with the enabled list, and it is rebuilt whenever
 * the list changes.
 */
using Magjector.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;

namespace Magjector {
    public partial class ViewerDialog : Form {
        /// <summary>ルーレットが回り始めるときの切り替え間隔 (ms)</summary>
        private const int ROULETTE_SPIN_INTERVAL = 50;
        /// <summary>止まる前に減速する残りステップ数</summary>
        private const int ROULETTE_SLOW_STEPS = 10;

        /// <summary>
        /// A position inside RouletteEnabledIndexList, not an OrderItems index; -1 means that no
        /// item is under the cursor.
        /// </summary>
        private int RouletteIndex = -1;
        private bool RouletteRunning;
        /// <summary>
        /// Flipped by RouletteBlinkTimer after a spin stops, and reset to true at each spin start
        /// and at InitRoulette so the cursor shows while turning.
        /// </summary>
        private bool RouletteBlinkOn = true;
        /// <summary>
        /// Each replacement disposes the previous bitmap, and ExitRouletteMode disposes and clears
        /// it.
        /// </summary>
        private Bitmap RouletteSourceBitmap;
        /// <summary>
        /// Counts down once per RouletteTimer tick, and the spin ends when it reaches zero.
        /// </summary>
        private int RouletteStepsLeft;
        /// <summary>
        /// Recreated on each SetupRouletteModeMenu call, so the click handlers read the options of
        /// the menu items currently shown.
        /// </summary>
        private ColorOptions RouletteColorOptions;
        private DensityOptions RouletteDensityOptions;
        private LineWidthOptions RouletteLineWidthOptions;

        /// <summary>
        /// ルーレットの指定した DrawItem を切り替えます。
        /// </summary>
        /// <param name="index">切り替える DrawItem のインデックス</param>
        private void SwitchRouletteItem(int index) {
            // Remembers the OrderItems index under the cursor before the list changes, because
            // positions shift when an item is inserted or removed.
            var currentIndex = -1;
            if (0 <= this.RouletteIndex && this.RouletteIndex < this.RouletteEnabledIndexList.Count) {
                currentIndex = this.RouletteEnabledIndexList[this.RouletteIndex];
            }

            // Toggles the item: an enabled index is removed, and a disabled one is added and the
            // list re-sorted so spins step in item order.
            if (this.RouletteEnabledIndexList.Contains(index)) {
                this.RouletteEnabledIndexList.Remove(index);
            } else {
                this.RouletteEnabledIndexList.Add(index);
                this.RouletteEnabledIndexList.Sort();
            }
            // Keeps the cursor on the same item at its new position; if that item was just
            // removed, IndexOf gives -1.
            this.RouletteIndex = this.RouletteEnabledIndexList.IndexOf(currentIndex);
            // Picks a random position as a fallback; with an empty list Next(0) returns 0, which
            // fails every range check against a count of 0.
            if (this.RouletteIndex < 0) {
                this.RouletteIndex = this.RandomSource.Next(this.RouletteEnabledIndexList.Count);
            }

            this.DisplayTitle();
            this.UpdateRouletteSourceBitmap();
            this.Refresh();
        }

        /// <summary>
        /// ルーレットの現在の DrawItem を切り替えます。
        /// </summary>
        private void SwitchRouletteItem() {
            // Does nothing when no item is under the cursor, so disabling acts on the item the
            // roulette currently shows.
            if (0 <= this.RouletteIndex && this.RouletteIndex < this.RouletteEnabledIndexList.Count) {
                this.SwitchRouletteItem(this.RouletteEnabledIndexList[this.RouletteIndex]);
            }
        }

        private void RouletteDisableItemMenuItem_Click(object sender, EventArgs e) {
            this.SwitchRouletteItem();
        }

        private void RouletteStartMenuItem_Click(object sender, EventArgs e) {
            this.StartRoulette();
        }

        /// <summary>
        /// ルーレットを回します。何周か回り、減速して、有効なアイテムのどれかに止まります。
        /// </summary>
        private void StartRoulette() {
            // A second start during a spin is ignored, and with no enabled item there is nothing
            // to stop on.
            if (this.RouletteRunning || !this.RouletteEnabledIndexList.Any()) {
                return;
            }
            this.RouletteRunning = true;
            // Stops blinking left over from the previous spin so the cursor shows steadily while
            // turning.
            this.RouletteBlinkTimer.Stop();
            this.RouletteBlinkOn = true;
            // Two rounds at least; the random remainder picks where it stops.
            this.RouletteStepsLeft = this.RouletteEnabledIndexList.Count * 2 + ROULETTE_SLOW_STEPS
                + this.RandomSource.Next(this.RouletteEnabledIndexList.Count);
            // Each spin starts at the fast interval, and RouletteTimer_Tick lengthens it again
            // near the end.
            this.RouletteTimer.Interval = ROULETTE_SPIN_INTERVAL;
            this.RouletteTimer.Start();
        }

        private void RouletteTimer_Tick(object sender, EventArgs e) {
            // The timer is stopped inside each tick and restarted only while steps remain, so the
            // interval can change between ticks and no tick fires after the last step.
            this.RouletteTimer.Stop();
            // Wraps around the enabled list; with 4 items, position 3 steps to 0.
            this.RouletteIndex = (this.RouletteIndex + 1) % this.RouletteEnabledIndexList.Count;
            // With 4 enabled items the count starts at 4*2 + 10 + Next(4), so 18 to 21 steps.
            // Since each step moves one position, a start at position 1 with 19 steps stops at (1
            // + 19) % 4 = 0.
            this.RouletteStepsLeft--;
            this.Refresh();

            if (0 < this.RouletteStepsLeft) {
                // Slows on each of the last nine steps (StepsLeft 9 down to 1), growing the
                // interval by a quarter with integer division: 50, 62, 77, 96, 120, 150, 187, 233,
                // 291, 363 ms.
                if (this.RouletteStepsLeft < ROULETTE_SLOW_STEPS) {
                    this.RouletteTimer.Interval = this.RouletteTimer.Interval * 5 / 4;
                }
                this.RouletteTimer.Start();
                return;
            }

            // Stopped: the chosen item blinks until the next spin.
            this.RouletteRunning = false;
            this.PlaySound();
            // The blink interval is read from settings at each stop, so a change applies from the
            // next spin.
            this.RouletteBlinkTimer.Interval = Settings.Default.BlinkInterval;
            this.RouletteBlinkTimer.Start();
        }

        private void RouletteBlinkTimer_Tick(object sender, EventArgs e) {
            // Blinking ends with roulette mode.
            if (this.Status != UIStatus.Roulette) {
                this.RouletteBlinkTimer.Stop();
                return;
            }
            // Each tick flips between shown and hidden and repaints, so one on-off cycle takes two
            // intervals.
            this.RouletteBlinkOn = !this.RouletteBlinkOn;
            this.Refresh();
        }

        private void SetupRouletteModeMenu() {
            // Start needs at least one enabled item, and Disable Item needs a cursor position
            // inside the list.
            this.RouletteStartMenuItem.Enabled = this.RouletteEnabledIndexList.Any();
            this.RouletteDisableItemMenuItem.Enabled = 0 <= this.RouletteIndex && this.RouletteIndex < this.RouletteEnabledIndexList.Count;
            // The label names the action a click performs, matching the branch in
            // SwitchAllRouletteItem.
            this.RouletteDisableAllMenuItem.Text = this.IsAllRouletteItemEnabled() ? "Disable All" : "Enable All";

            // The option sets are recreated and the drop-downs refilled on every call, with check
            // marks taken from the saved cursor settings.
            this.RouletteColorOptions = new ColorOptions(this.RouletteColorMenuItem_Click);
            this.RouletteColorOptions.UpdateChecks(c => Tool.EqualsColor(Settings.Default.RouletteCursorColor, c));
            this.RouletteColorMenuItem.DropDownItems.Clear();
            this.RouletteColorMenuItem.DropDownItems.AddRange(this.RouletteColorOptions.MenuItemList.ToArray());

            // Copied to a local so the predicate compares against the value read at setup time.
            var density = Settings.Default.RouletteCursorDensity;
            this.RouletteDensityOptions = new DensityOptions(this.RouletteDensityMenuItem_Click, d => d == density);
            this.RouletteDensityMenuItem.DropDownItems.Clear();
            this.RouletteDensityMenuItem.DropDownItems.AddRange(this.RouletteDensityOptions.MenuItemList.ToArray());

            var width = Settings.Default.RouletteCursorWidth;
            this.RouletteLineWidthOptions = new LineWidthOptions(width, this.RouletteWidthMenuItem_Click, w => w == width);
            this.RouletteWidthMenuItem.DropDownItems.Clear();
            this.RouletteWidthMenuItem.DropDownItems.AddRange(this.RouletteLineWidthOptions.MenuItemList.ToArray());

            this.RouletteFillMenuItem.Checked = Settings.Default.RouletteCursorFill;

            // A roulette opened from the library is a child window that exists only to spin, so
            // it offers Close but not Exit, and no manual.
            this.RouletteExitMenuItem.Visible = !this.IsChildWindow();
            this.RouletteOperaitionManualMenuItem.Visible = !this.IsChildWindow() && !this.OperationManualDisabled;
        }

        private void RouletteDisableAllMenuItem_Click(object sender, EventArgs e) {
            SwitchAllRouletteItem();
        }

        /// <summary>
        /// ルーレットアイテムをすべて選択/非選択にします。
        /// </summary>
        private void SwitchAllRouletteItem() {
            // When every item is enabled, InitRoulette(false, true) clears the list; otherwise
            // InitRoulette(true, false) enables all items.
            var isAllEnabled = this.IsAllRouletteItemEnabled();

            this.InitRoulette(!isAllEnabled, isAllEnabled);

            this.DisplayTitle();
            this.Refresh();
        }

        private bool IsAllRouletteItemEnabled() {
            // InitRoulette lists positions 1 to Count - 1, so the full set is Count - 1 items;
            // with 6 OrderItems, 5 enabled items count as all.
            return this.RouletteEnabledIndexList.Count == this.CurrentBoard.OrderItems.Count - 1;
        }

        private void RouletteColorMenuItem_Click(object sender, EventArgs e) {
            Color newColor;
            // The setting changes only when Select returns true and gives the chosen colour.
            if (this.RouletteColorOptions.Select(sender, out newColor)) {
                this.SetRouletteColor(newColor);
            }
        }

        private void SetRouletteColor(Color newColor) {
            // Saved at once, so the choice persists and the repaint uses it.
            Settings.Default.RouletteCursorColor = newColor;
            Settings.Default.Save();
            this.Refresh();
        }

        private void RouletteDensityMenuItem_Click(object sender, EventArgs e) {
            var density = 0;
            if (this.RouletteDensityOptions.Select(sender, out density)) {
                this.SetRouletteDensity(density);
            }
        }

        private void SetRouletteDensity(int density) {
            Settings.Default.RouletteCursorDensity = density;
            Settings.Default.Save();
            this.Refresh();
        }

        private void RouletteWidthMenuItem_Click(object sender, EventArgs e) {
            int lineWidth;
            if (this.RouletteLineWidthOptions.Select(sender, out lineWidth)) {
                this.SetRouletteWidth(lineWidth);
            }
        }

        private void SetRouletteWidth(int width) {
            Settings.Default.RouletteCursorWidth = width;
            Settings.Default.Save();
            this.Refresh();
        }

        private void RouletteFillMenuItem_Click(object sender, EventArgs e) {
            this.InvertRouletteFill();
        }

        private void InvertRouletteFill() {
            var fill = Settings.Default.RouletteCursorFill;
            Settings.Default.RouletteCursorFill = !fill;
            Settings.Default.Save();
            this.Refresh();
        }

        private void RouletteExitMenuItem_Click(object sender, EventArgs e) {
            this.ExitRouletteMode();
        }

        /// <summary>
        /// ルーレットモードを終了します。
        /// </summary>
        private void ExitRouletteMode() {
            // Saved before leaving, so this board's on/off pattern is ready for the next
            // EnterRouletteMode.
            this.SaveRouletteInfo();

            this.Status = UIStatus.Draw;
            // Needed only in roulette mode; InitRoulette rebuilds it on entry.
            this.RouletteSourceBitmap?.Dispose();
            this.RouletteSourceBitmap = null;
            this.ChangeCursor();
            // Turned back on after EnterRouletteMode turned it off.
            this.AutoScroll = true;

            // 表示倍率を復元
            this.Zoom();
        }

        private void RouletteCloseMenuItem_Click(object sender, EventArgs e) {
            this.CloseDialog();
        }

        /// <summary>
        /// ルーレットモードを開始します。
        /// </summary>
        private void EnterRouletteMode() {
            // Entry is refused with no state change when the board shows back text, has no item
            // beyond position 0, or SaveBeforeEndEdit returns false.
            if (this.CurrentBoard.IsBackText()) {
                return;
            }
            if (this.CurrentBoard.OrderItems.Count <= 1) {
                return;
            }

            if (this.SaveBeforeEndEdit() == false) {
                return;
            }
            this.Status = UIStatus.Roulette;
            // Draw-mode blinking is switched off, because roulette blinking runs on its own timer.
            this.BlinkEnabled = false;
            this.BlinkTimer.Stop();
            this.ChangeCursor();

            // Loads this board's saved selection, or enables all items when the saved data does
            // not match the board.
            this.InitRoulette(false, false);
            this.DisplayTitle();
            this.AutoScroll = false;
            // Scrolling is off and the minimum scroll size equals the client area, so the roulette
            // image fits the window.
            this.SetAutoScrollMinSize(this.ClientSize);
            this.Refresh();
        }

        /// <summary>
        /// ルーレットを初期化します。
        /// </summary>
        private void InitRoulette(bool allItemEnable, bool allItemDisabled) {
            // Both flags false restores the saved pattern; allItemDisabled takes precedence and
            // leaves the list empty.
            this.RouletteEnabledIndexList.Clear();
            if (!allItemDisabled) {
                var enables = Settings.Default.RouletteDefaultEnables;
                var isNamed = this.CurrentBoard.Name.Any();
                // The saved pattern is used only when the board is named, its name equals
                // RouletteDefaultPath, and the string has one character per OrderItems entry; that
                // length check keeps enables[i] in range. For example, "0101" on a four-item board
                // enables positions 1 and 3.
                var allEnable = allItemEnable || isNamed == false || this.CurrentBoard.Name != Settings.Default.RouletteDefaultPath || this.CurrentBoard.OrderItems.Count != enables.Length;
                this.RouletteEnabledIndexList.AddRange(
                    Enumerable.Range(1, this.CurrentBoard.OrderItems.Count - 1)
                    .Where(i => allEnable || (enables[i] == '1')));
            }
            // A random start position puts the cursor on an enabled item, or leaves -1 when there
            // is none.
            this.RouletteIndex = -1;
            if (this.RouletteEnabledIndexList.Any()) {
                this.RouletteIndex = this.RandomSource.Next(this.RouletteEnabledIndexList.Count);
            }

            this.RouletteRunning = false;
            this.RouletteBlinkOn = true;
            this.UpdateRouletteSourceBitmap();
        }

        private void UpdateRouletteSourceBitmap() {
            // The old bitmap is disposed only after the new one is assigned.
            var replaced = this.RouletteSourceBitmap;
            this.RouletteSourceBitmap = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            replaced?.Dispose();
            var g = Graphics.FromImage(this.RouletteSourceBitmap);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The board image is drawn with the enabled list and stretched to the client size, and
            // the temporary bitmap and Graphics are disposed afterwards.
            var fullScreen = this.CurrentBoard.GetFullScreenBitmap(
                    int.MaxValue, this.RouletteEnabledIndexList);
            g.DrawImage(fullScreen,
                0, 0, this.RouletteSourceBitmap.Width, this.RouletteSourceBitmap.Height);
            fullScreen.Dispose();
            g.Dispose();
        }

        /// <summary>
        /// ルーレットアイテムの ON/OFF 情報を保存します。
        /// </summary>
        private void SaveRouletteInfo() {
            // Unnamed boards store nothing, and InitRoulette enables all items on them anyway.
            if (!this.CurrentBoard.Name.Any()) {
                return;
            }
            // Writes one '1' or '0' per OrderItems position, including position 0, so the length
            // passes InitRoulette's count check; positions 1 and 3 enabled out of four give
            // "0101".
            Settings.Default.RouletteDefaultEnables = string.Join("",
                Enumerable
                .Range(0, this.CurrentBoard.OrderItems.Count)
                .Select(i => (this.RouletteEnabledIndexList.Contains(i)) ? "1" : "0"));
            Settings.Default.RouletteDefaultPath = this.CurrentBoard.Name;
            Settings.Default.Save();
        }

        private bool IsChildWindow() {
            // Only an owner that is a ViewerDialog makes this a child window; any other owner, or
            // none, does not.
            return this.Owner != null && this.Owner is ViewerDialog;
        }

        /// <summary>
        /// 選択済み DrawItem が変化したことを画面に表示します。
        /// </summary>
        private void ShowItemSelectMessage(int count) {
            // Counts every item across all OrderItems groups, not the groups; a count of 1 of 12
            // reads "1 / 12 item was selected", and N0 adds group separators above 999.
            var itemCount = this.CurrentBoard.OrderItems.SelectMany(o => o).Count();
            this.ShowTitleBarMessage(count.ToString("N0") + " / " + itemCount.ToString("N0") + ((count <= 1) ? " item was" : " items were") + " selected");
        }

        /// <summary>
        /// タイトルバーにメッセージを表示します。
        /// </summary>
        private void ShowTitleBarMessage(string message) {
            // Restarting the timer makes each new message stay for a full interval.
            if (this.TitleBarMessageTimer.Enabled) {
                this.TitleBarMessageTimer.Stop();
            }
            this.Text = " " + message + " - Magjector";
            this.TitleBarMessageTimer.Start();
        }

        private void TitleBarMessageTimer_Tick(object sender, EventArgs e) {
            // Fires only once, then DisplayTitle restores the normal title.
            this.TitleBarMessageTimer.Stop();
            this.DisplayTitle();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing) {
            // Designer components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
