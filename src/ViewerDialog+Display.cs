/*
 * Builds the window title and the edit menu's text, checks, enabled and visible states from the
 * current board and the saved settings, and handles deleting items and undo/redo. Actions that
 * change CurrentBoard call DisplayTitle and Refresh afterwards, and deletions push a history entry
 * before they change anything. Undo and redo move boards between two stacks, and the board they
 * take out becomes CurrentBoard. SetupEditMenu calls every Setup*Menu in turn. The interval,
 * stride and density drop-downs are built once by the Init* methods, which must run before their
 * Setup* methods use those option objects; the other drop-downs are rebuilt on each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Magjector.Properties;

namespace Magjector {
	public partial class ViewerDialog : Form {
		private void DisplayTitle() {
			// Shows a position out of OrderItems.Count - 1; with index 3 and six order groups the
			// text is " ( 3 / 5 )".
			string prModeText(int k) => $" ( {k} / {CurrentBoard.OrderItems.Count - 1} )";

			// An empty name shows "(no name)"; otherwise the extension is dropped, so "plan.png"
			// shows as "plan".
			string bname = (CurrentBoard.Name.Any()) ? Path.GetFileNameWithoutExtension(CurrentBoard.Name) : "(no name)";
			string stext = string.Empty;
			if(Status == UIStatus.Presentation) {
				stext = prModeText(PresentationIndex);
			} else if(Status == UIStatus.Roulette) {
				// In roulette mode the first number is the count of enabled indexes, not a
				// position.
				stext = prModeText(RouletteEnabledIndexList.Count);
			} else {
				// The leading empty entry makes Join start with ", ", which separates the settings
				// from the board name, e.g. "plan, 100%, Line, Red, 2px - Magjector".
				List<string> list = new List<string>() { string.Empty };

				string zoomText = CurrentBoard.GetZoom().ToString() + "%";
				if(CurrentBoard.WideNarrow != 0) {
					// Subtracting 100 turns the percentage ComputeXZoom into an offset. Only a
					// positive offset gets an explicit "+", because a negative number already
					// prints its own "-" and zero prints as "(0%)".
					int xzoom = CurrentBoard.ComputeXZoom() - 100;
					// With zoom 100 and ComputeXZoom 120 this gives "100%(+20%)"; with 80 it gives
					// "100%(-20%)".
					zoomText += "(" + (0 < xzoom ? "+" : string.Empty) + xzoom + "%)";
				}
				list.Add(zoomText);

				string typeText = DrawItem.GetTypeCaption(CurrentItem);
				// The file name is added only in image mode, and only when images exist and an
				// image path is set.
				if(CurrentItem == ItemType.IMAGE && Images.Any() && ItemImagePath.Any()) {
					typeText += "(" + Path.GetFileName(ItemImagePath) + ")";
				}
				list.Add(typeText);

				// Runs before the color is read, so the title names the color as it stands after
				// this call.
				SetAutoColor();
				string colorText = Tool.GetColorName(Settings.Default.DrawColor);
				if(Settings.Default.AutoColor) {
					colorText += ("(Auto)");
				}
				list.Add(colorText);

				// Density appears in the title only when it is below 100.
				if(Settings.Default.DrawDensity < 100) {
					list.Add("Density(" + GetDrawDensityText() + ")");
				}

				list.Add(Settings.Default.LineWidth.ToString() + "px");

				if(!string.IsNullOrEmpty(Settings.Default.LineStyle)) {
					list.Add(Settings.Default.LineStyle);
				}

				if(Settings.Default.Fill) {
					// A null hatch is treated as empty, so plain "Fill" means a solid fill and
					// "Fill(name)" means a hatch.
					string hatch = Settings.Default.Hatch ?? string.Empty;
					list.Add("Fill" + ((hatch.Any()) ? "(" + hatch + ")" : string.Empty));
				}

				if(Settings.Default.Punch) {
					list.Add("Punch");
				}

				if(Settings.Default.AutoClear) {
					list.Add("Auto Delete");
				}

				if(BlinkEnabled) {
					list.Add("Blink");
				}

				stext = string.Join(", ", list);

			}
			Text = bname + stext + " - Magjector";
		}
		private string GetDrawDensityText() {
			return Settings.Default.DrawDensity.ToString() + "%";
		}
		/// <summary>
		/// Removes only the last item of the last order group; the count check returns early on an
		/// empty board.
		/// </summary>
		private void RemoveLastItem() {
			if(CurrentBoard.GetItemCount() < 1) { return; }
			List<DrawItem> items = CurrentBoard.OrderItems.Last();
			// If the last group is empty nothing is removed and no history is pushed, even when
			// earlier groups still hold items.
			if(0 < items.Count) {
				PushHistory("Delete");
				DrawItem last = items.Last();
				CurrentBoard.RemoveItem(last);
				// Called after each removal, before the title and the screen are refreshed.
				CurrentBoard.CondenseOrderItems();
				DisplayTitle();
				Refresh();
			}
		}
		private void ClearItems() {
			// History is pushed before the item list is replaced, so the delete-all can be undone.
			PushHistory("DeleteAll");
			CurrentBoard.OrderItems = new List<List<DrawItem>>();
			DisplayTitle();
			Refresh();
		}
		private void UndoUpdate() {
			if(!UndoHistoryStack.Any()) { return; }
			// The current board goes onto the redo stack with the same label, so a redo brings it
			// back; redo does the mirror step.
			UndoHistory uh = UndoHistoryStack.Pop();
			RedoHistoryStack.Push(new UndoHistory(CurrentBoard, uh.Text));
			CurrentBoard = uh.HistoryBoard;
			DisplayTitle();
			// Each board carries its own zoom and position, so the scroll area and offset are
			// reset from the restored board.
			SetAutoScrollMinSize(CurrentBoard.GetZoomedSize());
			AutoScrollPosition = CurrentBoard.Position;
			Refresh();
		}
		private void RedoUpdate() {
			if(!RedoHistoryStack.Any()) { return; }
			UndoHistory rh = RedoHistoryStack.Pop();
			UndoHistoryStack.Push(new UndoHistory(CurrentBoard, rh.Text));
			CurrentBoard = rh.HistoryBoard;
			DisplayTitle();
			SetAutoScrollMinSize(CurrentBoard.GetZoomedSize());
			AutoScrollPosition = CurrentBoard.Position;
			Refresh();
		}
		private Point GetCursorPoint(Point point) {
			Point p = PointToScreen(point);
			// AutoScrollPosition is zero or negative once scrolled, so scrolling 50px down gives
			// (0,-50) and moves the screen point up by that amount.
			p.Offset(AutoScrollPosition);
			return p;
		}
		private Rectangle GetCursorRectangle(Point start, Point end) {
			Point s = PointToScreen(start);
			Point e = PointToScreen(end);
			s.Offset(AutoScrollPosition);
			e.Offset(AutoScrollPosition);
			return Tool.DraggedPointsToRectangle(s, e);
		}
		private Rectangle GetCursorRectangle(bool centerZoom) {
			Rectangle r = GetPointedRectangle(centerZoom);
			// An empty rectangle from GetPointedRectangle is passed through without conversion.
			if(r.IsEmpty) { return r; }
			Point p = PointToScreen(r.Location);
			p.Offset(AutoScrollPosition);
			// The returned rectangle is one pixel wider and taller than the pointed one.
			Size s = new Size(r.Size.Width + 1, r.Size.Height + 1);
			return new Rectangle(p, s);
		}
		private Rectangle GetPointedRectangle(bool centerZoom) {
			// Fewer than two drag points yields Rectangle.Empty, which callers treat as nothing
			// pointed.
			if(DrawPointList.Count < 2) { return Rectangle.Empty; }
			Rectangle r = Tool.DraggedPointsToRectangle(DrawPointList[0], DrawPointList[1]);
			if(!centerZoom) { return r; }
			// Doubles the rectangle around its top-left corner: (10,20,30,40) becomes
			// (-20,-20,60,80), centered on (10,20).
			int x = r.Left - r.Width;
			int y = r.Top - r.Height;
			int width = r.Width * 2;
			int height = r.Height * 2;
			return new Rectangle(x, y, width, height);
		}
		private void SetupEditMenu() {
			SetupZoomMenu();
			SetupTrimMenu();
			SetupAutoScrollMenu();
			SetupFoldMenu();
			SetupGridMenu();
			SetupSearchTextMenu();
			SetupTextSettingMenu();
			SetupBackgroundMenu();
			SetupItemModeMenu();
			SetupImageMenu();
			SetupColorMenu();
			SetupDrawDensityMenu();
			SetupLineWidthMenu();
			SetupLineStyleMenu();
			SetupFillMenu();
			SetupPunchMenu();
			SetupDisplayOrderMenu();
			SetupBlinkMenu();
			SetupSoundMenu();
			SetupDeleteMenu();
			SetupAutoDeleteMenu();
			SetupUndoMenu();
			SetupPasteItemMenu();
			SetupSaveMenu();
			SetupPresentationMenu();
			SetupRouletteMenu();
			SetupOperationManualMenu();
		}
		private void SetupZoomMenu() {
			int zoom = CurrentBoard.GetZoom();

			ZoomDefaultMenuItem.Text = "Default (" + DefaultZoom.ToString() + "%)";
			// Default is offered when the zoom differs from DefaultZoom or the board is panned
			// away from the origin.
			ZoomDefaultMenuItem.Enabled = zoom != DefaultZoom ||
							 CurrentBoard.Position.X != 0 || CurrentBoard.Position.Y != 0;

			// Zooming in stops being offered at Constants.ZOOM_MAX and above, and zooming out below
			// Constants.ZOOM_MIN.
			bool boardSizeZoomEnabled = zoom < Constants.ZOOM_MAX;
			ZoomInMenuItem.Enabled = boardSizeZoomEnabled;
			Zoom120MenuItem.Enabled = boardSizeZoomEnabled;

			bool boardSizeZoomOutEnabled = Constants.ZOOM_MIN <= zoom;
			ZoomOutMenuItem.Enabled = boardSizeZoomOutEnabled;
			Zoom83MenuItem.Enabled = boardSizeZoomOutEnabled;

			// Wide and Narrow are offered only when the next step keeps the x zoom strictly
			// between 50 and 200, and never on a text background.
			WideMenuItem.Enabled = CurrentBoard.ComputeXZoom(CurrentBoard.WideNarrow + 1) < 200
										 && !CurrentBoard.IsBackText();
			NarrowMenuItem.Enabled = 50 < CurrentBoard.ComputeXZoom(CurrentBoard.WideNarrow - 1)
										 && !CurrentBoard.IsBackText();
		}
		private void SetupTrimMenu() {
			ResizeTrimMenuItem.Visible = !CurrentBoard.IsBackText();
			// Only positive offsets count as panned.
			bool panned = 0 < CurrentBoard.Position.X || 0 < CurrentBoard.Position.Y;
			TrimLeftTopMenuItem.Enabled = panned;
			// ow is the board width less GetPannedX of the view's right edge (client width plus
			// scroll X); Trim Screen is offered when the board is panned or this value or oh is
			// positive.
			int ow = CurrentBoard.Width - CurrentBoard.GetPannedX(ClientSize.Width + CurrentBoard.Position.X);
			int oh = CurrentBoard.Height - CurrentBoard.GetPannedY(ClientSize.Height + CurrentBoard.Position.Y);
			TrimScreenMenuItem.Enabled = panned || 0 < ow || 0 < oh;
		}
		private void SetupItemModeMenu() {
			DrawItemMenuItem.Text = "Item (" + ItemOptions.GetName(CurrentItem) + ")";
			ItemModeOptions.UpdateChecks(CurrentItem);
		}
		private void InitAutoScrollDropDown() {
			AutoScrollIntervalOptions = new IntOptions(Constants.AUTO_SCROLL_INTERVAL_VALUES,
				i => string.Format("{0}ms", i), AutoScrollIntervalMenuItem_Click);
			AutoScrollIntervalMenuItem.DropDownItems.Clear();
			AutoScrollIntervalMenuItem.DropDownItems.AddRange(AutoScrollIntervalOptions.MenuItemList.ToArray());

			AutoScrollStrideOptions = new IntOptions(Constants.AUTO_SCROLL_STRIDE_VALUES,
				i => string.Format("{0}px", i), AutoScrollStrideMenuItem_Click);
			AutoScrollStrideMenuItem.DropDownItems.Clear();
			AutoScrollStrideMenuItem.DropDownItems.AddRange(AutoScrollStrideOptions.MenuItemList.ToArray());

		}
		private void SetupAutoScrollMenu() {
			AutoScrollMenuItem.Visible = !CurrentBoard.IsBackText();

			// Horizontal auto scroll needs more zoomed width beyond the position than the client
			// shows: zoomed 2000, position 1200 and client 900 leave 800, so it is disabled.
			bool enable = ClientSize.Width < CurrentBoard.GetZoomedX(CurrentBoard.Width) - CurrentBoard.Position.X;
			AutoScrollLeftMenuItem.Enabled = enable;
			AutoScrollRightMenuItem.Enabled = enable;

			enable = ClientSize.Height < CurrentBoard.GetZoomedY(CurrentBoard.Height) - CurrentBoard.Position.Y;
			AutoScrollUpMenuItem.Enabled = enable;
			AutoScrollDownMenuItem.Enabled = enable;

			int interval = Settings.Default.AutoScrollInterval;
			AutoScrollIntervalMenuItem.Text = "Interval (" + interval.ToString() + "ms)";
			AutoScrollIntervalOptions.UpdateChecks(interval);

			int stride = Settings.Default.AutoScrollStride;
			AutoScrollStrideMenuItem.Text = "Stride (" + stride.ToString() + "px)";
			AutoScrollStrideOptions.UpdateChecks(stride);
		}
		private void SetupFoldMenu() {
			bool backText = CurrentBoard.IsBackText();
			FoldMenuItem.Visible = backText || CurrentBoard.IsBackImage();
			int foldWidth = ClientSize.Width - FOLD_MARGIN;
			// A fold into n parts is offered when n - 1 fold widths fit inside the scroll width:
			// with foldWidth 900 and width 2000, x2 (900) and x3 (1800) are enabled but x4 (2700)
			// is not.
			void setMenuH(ToolStripMenuItem menu, int folds) {
				// On a text background the pixel folds are hidden and the tier plus and minus
				// items are shown instead.
				menu.Visible = !backText;
				menu.Enabled = foldWidth * folds < AutoScrollMinSize.Width;
			}
			setMenuH(FoldHorizontal2MenuItem, 1);
			setMenuH(FoldHorizontal3MenuItem, 2);
			setMenuH(FoldHorizontal4MenuItem, 3);
			int foldHeight = ClientSize.Height - FOLD_MARGIN;
			void setMenuV(ToolStripMenuItem menu, int folds) {
				menu.Visible = !backText;
				menu.Enabled = foldHeight * folds < AutoScrollMinSize.Height;
			}
			setMenuV(FoldVertical2MenuItem, 1);
			setMenuV(FoldVertical3MenuItem, 2);
			setMenuV(FoldVertical4MenuItem, 3);
			int maxTextTiers = ComputeTextTiersMax();
			FoldVTextPlusMenuItem.Visible = backText;
			// Plus is offered below the computed maximum tiers and minus above one tier.
			FoldVTextPlusMenuItem.Enabled = TextTiers < maxTextTiers;
			FoldVTextMinusMenuItem.Visible = backText;
			FoldVTextMinusMenuItem.Enabled = 1 < TextTiers;
			// Tier items only exist when the maximum exceeds one, so the separator is hidden
			// otherwise.
			FoldVTextMenuSeparator.Visible = 1 < maxTextTiers;
			SetupFoldTextMenuN(FoldMenuItem.DropDownItems, FoldVTextMenuSeparator, maxTextTiers, false);
		}
		private void SetupFoldTextMenu() {
			int maxTextTiers = ComputeTextTiersMax();
			SetupFoldTextMenuN(FoldTextMenuStrip.Items, FoldTextMenuSeparator, maxTextTiers, true);
		}
		private void SetupFoldTextMenuN(ToolStripItemCollection items, ToolStripSeparator separator,
				int maxTextTiers, bool keyN) {
			// Items after the separator are removed before rebuilding so repeated calls don't
			// stack copies; nothing is removed when the separator is not found past the first
			// position.
			int index = items.IndexOf(separator);
			if(0 < index) {
				// j stays fixed because RemoveAt shifts the next item into that index.
				for(int j = index + 1; j < items.Count; ) {
					items.RemoveAt(j);
				}
			}
			// Produces tiers 2 through maxTextTiers. With a maximum of 4 in the key menu the hints
			// are "2", "3" and "Ctrl + V".
			foreach(int t in Enumerable.Range(2, maxTextTiers - 1)) {
				ToolStripMenuItem item = new ToolStripMenuItem();
				item.Text = $"Vertical x{t}";
				item.Click += FoldVTextNMenuItem_Click;
				// The largest tier always shows Ctrl + V. Digit shortcuts appear only in the
				// key-driven menu and only for tiers below 10.
				if(t == maxTextTiers) {
					item.ShortcutKeyDisplayString = "Ctrl + V";
				} else if(keyN && t < 10) {
					item.ShortcutKeyDisplayString = t.ToString();
				}
				items.Add(item);
			}
		}
		private void SetupGridMenu() {
			string text = string.Empty;
			if(CurrentBoard.GridEnabled) {
				text = " (" + CurrentBoard.GridSize.ToString() + "px)";
			}
			GridMenuItem.Text = "Grid" + text;
			GridMenuItem.Checked = CurrentBoard.GridEnabled;

			// Takes the current size plus each adjustment, merges it with the fixed sizes (Union
			// drops duplicates) and keeps values from 0 up to the last fixed size, excluding 1,
			// sorted ascending.
			int[] valueAry = (from v in Constants.GRID_SIZE_ADJUST.Select(v => v + CurrentBoard.GridSize)
												.Union(Constants.GRID_SIZE_VALUES)
									where 0 <= v && v != 1 && v <= Constants.GRID_SIZE_VALUES.Last()
									orderby v ascending
									select v
									).ToArray();
			GridSizeOptions = new IntOptions(valueAry, i => string.Format("{0}px", i), GridSizeMenuItem_Click);
			// Size 0 is checked when the grid is off; otherwise only the current size is checked.
			GridSizeOptions.UpdateChecks(s => (s == 0) ? !CurrentBoard.GridEnabled
																								 : CurrentBoard.GridEnabled && CurrentBoard.GridSize == s);
			foreach(ToolStripMenuItem menuItem in GridSizeOptions.MenuItemList) {
				// The 0 entry is relabeled "Off" with the J hint, and the current size is shown
				// bold even while the grid is off.
				if(GridSizeOptions.Select(menuItem, out int size)) {
					if(size == 0) {
						menuItem.Text = "Off";
						menuItem.ShortcutKeyDisplayString = "J";
					} else if(size == CurrentBoard.GridSize) {
						menuItem.Font = new Font(menuItem.Font, FontStyle.Bold);
					}
				}
			}
			// The drop-down is rebuilt from the new options on every call.
			GridMenuItem.DropDown.Items.Clear();
			GridMenuItem.DropDown.Items.AddRange(GridSizeOptions.MenuItemList.ToArray());
		}
		private void SetupSearchTextMenu() {
			SearchTextMenuItem.Visible = CurrentBoard.IsBackText();
		}
		private void SetupTextSettingMenu() {
			TextSettingMenuItem.Visible = CurrentBoard.IsBackText();
		}
		private void SetupImageMenu() {
			ToolStripMenuItem imageMenu = ItemModeOptions.GetImageMenuItem();
			// Without an image menu item there is nothing to update.
			if(null == imageMenu) { return; }
			if(ItemImagePath.Any()) {
				imageMenu.Text = "Image (" + Path.GetFileName(ItemImagePath) + ")";
			} else {
				imageMenu.Text = "Image";
			}
			imageMenu.DropDownItems.Clear();
			// Top resets the image list so the Next loop walks every registered image from the
			// start.
			Images.Top();
			while(Images.Next()) {
				var item = new ToolStripMenuItem(Images.GetCurrentFileName(),
						Tool.GetIconBitmap(Images.GetCurrentIcon()), ImageMenuItemClick) { CheckOnClick = true };
				if(Images.IsSelected() && Images.GetCurrentFilePath().Equals(ItemImagePath)) {
					item.Font = new Font(item.Font, FontStyle.Bold);
					item.ShortcutKeyDisplayString = "I";
				}
				imageMenu.DropDownItems.Add(item);
			}
			// The separator is added only when registered images were listed above it.
			if(Images.Any()) {
				imageMenu.DropDownItems.Add(new ToolStripSeparator());
			}
			Bitmap image = Tool.GetCopiedImage();
			// The clipboard entry appears only when a copied image is available.
			if(null != image) {
				var item = new ToolStripMenuItem("Clipboard Image", Tool.GetIconBitmap(image), SelectClipboardImageMenuItem_Click)
				{ ShortcutKeyDisplayString = "Ctrl + Shift + I" };
				imageMenu.DropDownItems.Add(item);
			}
			var subMenuFile = new ToolStripMenuItem("Select File", null, SelectImageFileMenuItem_Click)
			{ ShortcutKeyDisplayString = "Shift + I" };
			imageMenu.DropDownItems.Add(subMenuFile);
			var subMenuFileR = new ToolStripMenuItem("Select File -> Register", null, SelectImageFileRegisterMenuItem_Click)
			{ ShortcutKeyDisplayString = "Ctrl + I" };
			imageMenu.DropDownItems.Add(subMenuFileR);
			var subMenuManager = new ToolStripMenuItem("Image Manager", null, ImageManagerMenuItem_Click);
			imageMenu.DropDownItems.Add(subMenuManager);
		}
		private void SetupColorMenu() {
			// Refreshing the title first also runs SetAutoColor, so the color name read below
			// matches the title.
			DisplayTitle();

			ColorMenuItem.Text = "Color (" + Tool.GetColorName(Settings.Default.DrawColor) + ")";
			ColorMenuItem.DropDownItems.Clear();
			var autoItem = new ToolStripMenuItem("Auto Color", null, AutoColorMenuItem_Click)
			{
				ShortcutKeyDisplayString = "Shift + A",
				Checked = Settings.Default.AutoColor,
			};
			ColorMenuItem.DropDownItems.Add(autoItem);
			ColorMenuItem.DropDownItems.Add(new ToolStripSeparator());

			ItemColorOptions = new ColorOptions(ColorMenuItem_Click);
			ItemColorOptions.AddColors(CustomColorList);
			// When the draw color is not among the custom colors, it is added as an extra entry
			// and checked, so the current color always appears checked.
			if(!ItemColorOptions.UpdateChecks(c => Tool.EqualsColor(Settings.Default.DrawColor, c))) {
				ItemColorOptions.AddColors(new List<Color>() { Settings.Default.DrawColor });
				ItemColorOptions.UpdateChecks(Settings.Default.DrawColor);
			}
			// Colors already used on the board are added after the custom colors.
			ItemColorOptions.AddUsedColors(CurrentBoard);
			ColorMenuItem.DropDownItems.AddRange(ItemColorOptions.MenuItemList.ToArray());

			ColorMenuItem.DropDownItems.Add(new ToolStripSeparator());
			var customItem = new ToolStripMenuItem("Custom Color", null, CustomColorMenuItem_Click)
			{ ShortcutKeyDisplayString = "Shift + C" };
			ColorMenuItem.DropDownItems.Add(customItem);
			var regiCustomItem = new ToolStripMenuItem("Custom Color -> Register", null, CustomColorRegisterMenuItem_Click)
			{ ShortcutKeyDisplayString = "Ctrl + C" };
			ColorMenuItem.DropDownItems.Add(regiCustomItem);
			var managerItem = new ToolStripMenuItem("Custom Color Manager", null, ColorManagerMenuItem_Click);
			ColorMenuItem.DropDownItems.Add(managerItem);
		}
		private void InitDrawDensityDropDown() {
			ItemDensityOptions = new DensityOptions(DensityMenuItem_Click);
			DensityMenuItem.DropDownItems.Clear();
			DensityMenuItem.DropDownItems.AddRange(ItemDensityOptions.MenuItemList.ToArray());
		}
		private void SetupDrawDensityMenu() {
			DensityMenuItem.Text = "Density (" + GetDrawDensityText() + ")";
			ItemDensityOptions.UpdateChecks(Settings.Default.DrawDensity);
		}
		private void SetupLineWidthMenu() {
			int lineWidth = Settings.Default.LineWidth;
			// The options are created with the current width on each call, then the drop-down is
			// refilled from them.
			ItemLineWidthOptions = new LineWidthOptions(lineWidth, LineWidthMenuItem_Click);
			ItemLineWidthOptions.UpdateChecks(lineWidth);
			LineWidthMenuItem.DropDownItems.Clear();
			LineWidthMenuItem.DropDownItems.AddRange(ItemLineWidthOptions.MenuItemList.ToArray());
			LineWidthMenuItem.Text = "Line Width (" + lineWidth.ToString() + "px)";
		}
		private void SetupLineStyleMenu() {
			LineStyleMenuItem.Text = "Line Style (" + GetLineStyleSetting() + ")";
			AddLineStyleMenu(LineStyleMenuItem, new[] { Settings.Default.LineStyle }, LineStyleMenuItem_Click);
		}
		private void AddLineStyleMenu(ToolStripMenuItem parentMenu, IEnumerable<string> defaultStyles,
				EventHandler handler) {
			// Styles whose key is Keys.None get no menu entry; the rest are listed in key order.
			foreach(var styleKey in from s in LineStyleOptions.GetStyles()
															select new { Key = LineStyleOptions.GetKey(s), Style = s } into ks
															where ks.Key != Keys.None
															orderby ks.Key
															select ks
			) {
				string sk = string.Format("Shift + {0}", styleKey.Key);
				bool check = defaultStyles.Contains(styleKey.Style.ToString());
				// An existing entry is found by its "Shift + key" hint and only its check is
				// updated, so repeated calls don't add duplicates.
				var q = (from item in parentMenu.DropDownItems.OfType<ToolStripMenuItem>()
								 where sk.Equals(item.ShortcutKeyDisplayString)
								 select item).FirstOrDefault();
				if(q == null) {
					var menu = new ToolStripMenuItem(styleKey.Style.ToString(), null, handler)
					{ ShortcutKeyDisplayString = sk, Checked = check };
					parentMenu.DropDownItems.Add(menu);
				} else {
					q.Checked = check;
				}
			}
		}
		private string GetLineStyleSetting() {
			return GetLineStyleName(Settings.Default.LineStyle);
		}
		private string GetLineStyleName(string style) {
			// A null or empty style setting is reported as "Solid".
			if(!string.IsNullOrEmpty(style)) { return style; }
			return "Solid";
		}
		private void SetupFillMenu() {
			bool fill = Settings.Default.Fill;
			string hatch = Settings.Default.Hatch ?? string.Empty;
			FillMenuItem.Checked = fill;
			FillMenuItem.Text = "Fill" + ((fill && hatch.Any()) ? " (" + hatch + ")" : string.Empty);
			FillNoneMenuItem.Checked = !fill;
			// The Space hint is shown on None while filling and on Solid while not filling.
			FillNoneMenuItem.ShortcutKeyDisplayString = (fill) ? "Space" : string.Empty;
			FillSolidMenuItem.Checked = fill && !hatch.Any();
			FillSolidMenuItem.ShortcutKeyDisplayString = (!fill) ? "Space" : string.Empty;
			// Hatch is checked only when filling with a non-empty hatch name; a fill with no hatch
			// checks Solid instead.
			FillHatchMenuItem.Checked = fill && hatch.Any();
			FillHatchMenuItem.Text = "Hatch" + ((fill && hatch.Any()) ? " (" + hatch + ")" : string.Empty);
			AddHatchMenu(FillHatchMenuItem, hatch, HatchMenuItem_Click);
		}
	}
}
