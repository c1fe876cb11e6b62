/*
 * Implements the modify-mode commands that act on the selection in ModifyItemList and on
 * CurrentBoard.OrderItems, a list of item groups whose first group is the one Fix fills and Unfix
 * empties. Each Setup method enables its menu items through the same Is and Get helpers the
 * commands use as guards, so a command's check matches its menu state. Order commands build a new
 * group list and, only when they will change something, call PushHistory before replacing
 * OrderItems. Order and decorate commands finish with SettleModify, while the selection commands
 * finish with Refresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Media;
using System.Windows.Forms;

namespace Magjector {
 public partial class ViewerDialog : Form {

  /// <summary>
  /// True for a single selected item, or when every later selected item is attribute-equal to the
  /// first; false on an empty selection.
  /// </summary>
  private bool IsModifyItemFamily() {
   if (!ModifyItemList.Any()) {
    return false;
   }
   if (ModifyItemList.Count == 1) {
    return true;
   }
   return ModifyItemList.Skip(1).All(i => i.IsAttributeEqual(ModifyItemList.First()));
  }

  private void SetupModifySelectSimilarMenu() {
   // Enabled only when the selection is one family and the board still holds an unselected item
   // that matches the first selected item, which is exactly what SelectSimilar would add.
   ModifySelectSimilarMenuItem.Enabled = IsModifyItemFamily() && CurrentBoard.OrderItems.SelectMany(o => o).Any(i => !ModifyItemList.Contains(i) && i.IsAttributeEqual(ModifyItemList.First()));
  }

  private void ModifySelectSimilarMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   SelectSimilar();
  }

  private void SelectSimilar() {
   if (!ModifyItemList.Any()) {
    return;
   }
   // ToList finishes the query against the selection as it stood before any match is appended.
   ModifyItemList.AddRange(CurrentBoard.OrderItems.SelectMany(o => o).Where(i => !ModifyItemList.Contains(i) && i.IsAttributeEqual(ModifyItemList.First())).ToList());
   ShowItemSelectMessage(ModifyItemList.Count);
   Refresh();
  }

  private void SetupModifySelectReverseMenu() {
   // Enabled when something is selected and at least one board item is not.
   ModifySelectReverseMenuItem.Enabled = ModifyItemList.Any() && CurrentBoard.OrderItems.SelectMany(o => o).Any(i => !ModifyItemList.Contains(i));
  }

  private void ModifySelectReverseMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   SelectReverse();
  }

  private void SelectReverse() {
   // The selection becomes every board item not currently selected, in board order; with nothing
   // selected, all items are selected.
   ModifyItemList = CurrentBoard.OrderItems.SelectMany(o => o).Where(i => !ModifyItemList.Contains(i)).ToList();
   ShowItemSelectMessage(ModifyItemList.Count);
   Refresh();
  }

  private void SetupModifyDisplayOrderMenu() {
   ModifyFixMenuItem.Enabled = IsFixEnabled();
   ModifyUnfixMenuItem.Enabled = IsUnfixEnabled();
   ModifyGroupMenuItem.Enabled = IsGroupEnabled();
   ModifyBreakMenuItem.Enabled = IsBreakEnabled();
   ModifyForwardMenuItem.Enabled = IsForwardBackwardEnabled(true);
   ModifyBackwardMenuItem.Enabled = IsForwardBackwardEnabled(false);
   ModifyExchangeMenuItem.Enabled = IsExchangeEnable();
  }

  private bool IsFixEnabled() {
   // True when a selected item sits in any group after the first, so Fix would move something.
   return CurrentBoard.OrderItems.Skip(1).SelectMany(o => o).Intersect(ModifyItemList).Any();
  }

  private void ModifyFixMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyFix();
  }

  private void ModifyFix() {
   if (IsFixEnabled()) {
    PushHistory("Fix");
    // Union keeps the first group's order and appends selected items not already in it, in
    // selection order; they are then removed from the later groups, and any group left empty is
    // dropped. Example: [[a],[b,x],[y]] with x and y selected gives [[a,x,y],[b]].
    var firstIs = CurrentBoard.OrderItems.First().Union(ModifyItemList).ToList();
    var otherIss = CurrentBoard.OrderItems.Skip(1).Select(ii => ii.Except(ModifyItemList).ToList()).Where(ii => ii.Any()).ToList();
    otherIss.Insert(0, firstIs);
    CurrentBoard.OrderItems = otherIss;
   }
   SettleModify();
  }

  private bool IsUnfixEnabled() {
   // True when the first group holds any selected item.
   return CurrentBoard.OrderItems.First().Intersect(ModifyItemList).Any();
  }

  private void ModifyUnfixMenuItem_Click(object sender, EventArgs e) {
   ModifyUnfix();
  }

  private void ModifyUnfix() {
   if (IsUnfixEnabled()) {
    PushHistory("Unfix");
    // Selected items leave the first group and each becomes its own one-item group after all
    // existing groups, so they end up last in the order.
    var firstIs = CurrentBoard.OrderItems.First().Except(ModifyItemList).ToList();
    var firstFixedIs = CurrentBoard.OrderItems.First().Intersect(ModifyItemList).ToList();
    var otherIss = CurrentBoard.OrderItems.Skip(1).Concat(firstFixedIs.Select(i => new List<DrawItem> { i })).ToList();
    otherIss.Insert(0, firstIs);
    CurrentBoard.OrderItems = otherIss;
   }
   SettleModify();
  }

  private bool IsGroupEnabled() {
   // Refused on an empty board or when the first group holds a selected item; otherwise at least
   // two later groups must touch the selection.
   if (!CurrentBoard.OrderItems.Any() || CurrentBoard.OrderItems.First().Any(i => ModifyItemList.Contains(i))) {
    return false;
   }
   return 2 <= CurrentBoard.OrderItems.Skip(1).Count(o => o.Any(i => ModifyItemList.Contains(i)));
  }

  private void ModifyGroupMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyGroup();
  }

  private void ModifyGroup() {
   if (1 < ModifyItemList.Count && IsGroupEnabled()) {
    // Every later group touching the selection is merged whole, unselected members included, at
    // the index of the earliest such group. Example: [F,A,B{x},C,D{y}] gives ix 2; removal leaves
    // [F,A,C], and inserting B+D at 2 gives [F,A,B+D,C]. Removing first is safe because every
    // removed group lies at or after ix.
    var selectedIss = CurrentBoard.OrderItems.Skip(1).Where(il => il.Any(i => ModifyItemList.Contains(i))).ToList();
    var ix = selectedIss.Any() ? CurrentBoard.OrderItems.IndexOf(selectedIss.First()) : 0;
    if (0 < ix) {
     PushHistory("Group");
     var newIss = CurrentBoard.OrderItems.Except(selectedIss).ToList();
     newIss.Insert(ix, selectedIss.SelectMany(li => li).ToList());
     CurrentBoard.OrderItems = newIss;
    }
   }
   SettleModify();
  }

  private bool IsBreakEnabled() {
   // One-item groups have nothing to break, so only later groups with two or more members and a
   // selected item count.
   return CurrentBoard.OrderItems.Skip(1).Any(o => 1 < o.Count && o.Intersect(ModifyItemList).Any());
  }

  private void ModifyBreakMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyBreak();
  }

  private void ModifyBreak() {
   if (IsBreakEnabled()) {
    PushHistory("Break");
    // Only selected items from multi-member later groups are split off. Each is removed from its
    // group, emptied groups are dropped, and each split item is appended as its own group at the
    // end, while the first group is copied unchanged.
    var breakItems = CurrentBoard.OrderItems.Skip(1).Where(o => 1 < o.Count).SelectMany(o => o).Intersect(ModifyItemList).ToList();
    var firstIs = CurrentBoard.OrderItems.First().ToList();
    var otherIss = CurrentBoard.OrderItems.Skip(1).Select(o => o.Except(breakItems).ToList()).Where(o => o.Any()).Concat(breakItems.Select(i => new List<DrawItem> { i })).ToList();
    otherIss.Insert(0, firstIs);
    CurrentBoard.OrderItems = otherIss;
   }
   SettleModify();
  }

  private bool IsForwardBackwardEnabled(bool forward) {
   // Runs the move as a dry run and enables the item only if the flattened item order would
   // differ.
   return !CurrentBoard.OrderItems.SelectMany(o => o).SequenceEqual(MoveForwardBackward(forward).SelectMany(o => o));
  }

  private void ModifyForwardMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyForwardBackward(true);
  }

  private void ModifyBackwardMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyForwardBackward(false);
  }

  private void ModifyForwardBackward(bool forward) {
   var newIss = MoveForwardBackward(forward);
   if (!CurrentBoard.OrderItems.SelectMany(o => o).SequenceEqual(newIss.SelectMany(o => o))) {
    PushHistory(forward ? "Forward" : "Backward");
    CurrentBoard.OrderItems = newIss;
   }
   SettleModify();
  }

  private List<List<DrawItem>> MoveForwardBackward(bool forward) {
   var moveIss = new List<List<DrawItem>>();
   bool isFirst = true;
   int ix = 1;
   foreach (var ii in CurrentBoard.OrderItems) {
    // XOR with !forward makes the test "selected" when moving forward and "unselected" when moving
    // backward, so backward works by moving the other items forward. The first group never passes
    // this branch because isFirst is true on its pass.
    if (!isFirst && ii.All(i => ModifyItemList.Contains(i) ^ !forward)) {
     // Fully passing later groups go at ix, just after the first group and any groups moved before
     // them, keeping their relative order. Example, forward with S1 and S2 fully selected:
     // [F,A,S1,B,S2] becomes [F,S1,S2,A,B].
     moveIss.Insert(ix++, new List<DrawItem>(ii));
     continue;
    }
    var sub01Ii = new List<DrawItem>();
    int i1In = 0;
    foreach (var i0 in ii) {
     // Inside every other group, passing members move to the group's front in their existing
     // order, and the rest follow.
     if (ModifyItemList.Contains(i0) ^ !forward) {
      sub01Ii.Insert(i1In++, i0);
      continue;
     }
     sub01Ii.Add(i0);
    }
    moveIss.Add(sub01Ii);
    isFirst = false;
   }
   return moveIss;
  }

  private bool IsExchangeEnable() {
   var newIss = ModifyExchangeItems();
   // A null result or an unchanged flattened order leaves Exchange disabled.
   return null != newIss && !CurrentBoard.OrderItems.SelectMany(o => o).SequenceEqual(newIss.SelectMany(o => o));
  }

  private void ModifyExchangeMenuItem_Click(object sender, EventArgs e) {
   DisabledModifyCancelTimer = true;
   ModifyExchange();
  }

  private void ModifyExchange() {
   var newIss = ModifyExchangeItems();
   // The key reaches here with any selection, not only with the two marks a swap needs.
   if (newIss != null && !CurrentBoard.OrderItems.SelectMany(o => o).SequenceEqual(newIss.SelectMany(o => o))) {
    PushHistory("Exchange");
    CurrentBoard.OrderItems = newIss;
   }
   SettleModify();
  }

  private List<List<DrawItem>> ModifyExchangeItems() {
   // Requires exactly two selected items, either each alone in its own group or both together in
   // one group; any other shape returns null.
   if (ModifyItemList.Count != 2 || (2 != CurrentBoard.OrderItems.Where(o => 1 == o.Count && ModifyItemList.Contains(o.First())).Count() && 1 != CurrentBoard.OrderItems.Where(o => 2 == o.Intersect(ModifyItemList).Count()).Count())) {
    return null;
   }
   // Each selected item is replaced by the other one (index 0 maps to 1 and 1 to 0), which swaps
   // their positions. Example: [F,[x],[a],[y]] becomes [F,[y],[a],[x]].
   return CurrentBoard.OrderItems.Select(o => o.Select(j => {
    var ix = ModifyItemList.IndexOf(j);
    return 0 <= ix ? ModifyItemList[1 - ix] : j;
   }).ToList()).ToList();
  }

  private void SetupModifyDecorateMenu() {
   ModifyBorderMenuItem.Enabled = GetBorderTargetItems().Any();
   ModifyCrossMenuItem.Enabled = GetCrossTargetItems().Any();
   ModifyFillWithItemMenuItem.Enabled = GetFillerTargetItems().Any();
  }

  private void ModifyBorderMenuItem_Click(object sender, EventArgs e) {
   AddBorder();
  }

  private void AddBorder() {
   SetAutoColor();
   Color clr = Properties.Settings.Default.DrawColor;
   int density = Properties.Settings.Default.DrawDensity;
   int lineWidth = Properties.Settings.Default.LineWidth;
   string lineStyle = Properties.Settings.Default.LineStyle ?? string.Empty;
   bool punch = Properties.Settings.Default.Punch;
   bool pushHist = false;
   foreach (var i in GetBorderTargetItems()) {
    ItemType sType;
    if (i.GetBorderItemType(out sType)) {
     // History is pushed once, at the first item that yields a border type, so one entry covers
     // all added borders and none is recorded if no item yields one.
     if (!pushHist) {
      pushHist = true;
      PushHistory("Decorate Border");
     }
     // The border takes the target's Zoom and Points so it follows the same shape, and takes its
     // color, density, width, style and punch from the current draw settings.
     var newItem = new DrawItem(sType, clr, density, lineWidth, lineStyle, false, string.Empty, punch, i.Zoom, i.Points, null, null);
     CurrentBoard.InsertItem(i, newItem, true);
    }
   }
   SettleModify();
  }

  private IEnumerable<DrawItem> GetBorderTargetItems() {
   // Targets are selected items that allow a border and that either cannot be filled or have Fill
   // set.
   return ModifyItemList.Where(i => i.IsDecorateBorderEnabled() && (!i.IsFillEnabled() || i.Fill));
  }

  private void ModifyCrossMenuItem_Click(object sender, EventArgs e) {
   AddCross();
  }

  private void AddCross() {
   SetAutoColor();
   Color clr = Properties.Settings.Default.DrawColor;
   int density = Properties.Settings.Default.DrawDensity;
   int lineWidth = Properties.Settings.Default.LineWidth;
   string lineStyle = Properties.Settings.Default.LineStyle ?? string.Empty;
   bool punch = Properties.Settings.Default.Punch;
   bool pushHist = false;
   foreach (var i in GetCrossTargetItems()) {
    if (i.CanCross()) {
     // As in AddBorder, one history entry is pushed, before the first cross is inserted.
     if (!pushHist) {
      pushHist = true;
      PushHistory("Decorate Cross");
     }
     // Each cross is a CROSS item laid on the target's own points and zoom.
     var newItem = new DrawItem(ItemType.CROSS, clr, density, lineWidth, lineStyle, false, string.Empty, punch, i.Zoom, i.Points, null, null);
     CurrentBoard.InsertItem(i, newItem, true);
    }
   }
   SettleModify();
  }

  private IEnumerable<DrawItem> GetCrossTargetItems() {
   return ModifyItemList.Where(i => i.CanCross());
  }

  /// <summary>
  /// Enabled only when GetFillerTargetItems yields an item, as set in SetupModifyDecorateMenu; the
  /// work is done in AddFillItem.
  /// </summary>
  private void ModifyFillWithItemMenuItem_Click(object sender, EventArgs e) {
   AddFillItem();
  }
 }
}
