/*
 * These are the context-menu "Modify" commands, which change properties of the selected items in
 * ModifyItemList. Before the menu shows, the Setup methods set each entry's checked state, enabled
 * state and caption from those items. Most click handlers set DisabledModifyCancelTimer and then
 * call a Modify method. That method records an undo step with PushHistory, changes only the items
 * that support the property, and ends with SettleModify. Shared state includes the cached
 * NeighborFileList, the Images registry with its Top/Next cursor, and Settings.Default, which
 * ExtractOptions writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Magjector.Properties;

namespace Magjector
{
	//context menu
	public partial class ViewerDialog : Form
	{
		//ModifyLineStyle
		private void ModifyLineStyleCatalogueMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyLineStyle();
		}

		private void ModifyLineStyleMenuItem_Click(object sender, EventArgs e)
		{
			// The clicked entry's caption is used as the line style name, so submenu entries must
			// carry the exact style as their Text.
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null) return;

			DisabledModifyCancelTimer = true;
			ModifyLineStyle(item.Text);
		}

		/// <summary>
		/// With no style given, a dialog opens preset to the first distinct style among the
		/// targets, or empty if there is none. Cancelling leaves lineStyle empty, so no item
		/// changes, but SettleModify still runs.
		/// </summary>
		private void ModifyLineStyle(string lineStyle = null)
		{
			if (string.IsNullOrEmpty(lineStyle))
			{
				IEnumerable<string> lineStyleOfTargetItems = GetModifyTargetLineStyles();
				LineStyleDialog dialog = new LineStyleDialog() { CurrentLineStyle = lineStyleOfTargetItems.FirstOrDefault() ?? string.Empty };
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					lineStyle = dialog.CurrentLineStyle;
				}
			}

			if (!string.IsNullOrEmpty(lineStyle))
			{
				// Targets must support a line style, must not currently be filled with fill
				// enabled, and must have a different style. With a filled rectangle, a line
				// already in the chosen style and a line in another style, only the last one
				// changes. If no item qualifies, no history step is pushed.
				List<DrawItem> modifyTargetItems = ModifyItemList.Where(i => i.IsLineStyleEnabled() && !(i.IsFillEnabled() && i.Fill) && i.LineStyle != lineStyle).ToList();
				if (modifyTargetItems.Any())
				{
					PushHistory("Modify Line Style");
					// Select is lazy, so Count is what forces the assignment to run on each
					// target; without it no style would change.
					Enumerable.Count(modifyTargetItems.Select(i => i.LineStyle = lineStyle));
				}
			}

			SettleModify();
		}

		private IEnumerable<string> GetModifyTargetLineStyles()
		{
			// Null styles become empty strings before Distinct, so null and "" count as one value.
			return ModifyItemList.Where(i => i.IsLineStyleEnabled()).Select(i => i.LineStyle ?? string.Empty).Distinct();
		}

		// ModifyFill ModifyHatch

		private void SetupModifyFillMenu()
		{
			// Each flag needs at least one fill-capable item, so with none of them every flag is
			// false and no fill option is checked.
			bool fill = IsAllFilled(ModifyItemList);
			bool solid = IsAllFilledSolid(ModifyItemList);
			bool none = IsAllFilled(ModifyItemList, false);
			string hatch = GetAllHatch();
			ModifyFillMenuItem.Enabled = ModifyItemList.Any(i => i.IsFillEnabled());
			ModifyFillMenuItem.Checked = fill;
			// A hatch name is shown only when every fill-capable item is filled and all share one
			// non-empty hatch.
			ModifyFillMenuItem.Text = "Fill" + (fill && hatch.Any() ? " (" + hatch + ")" : string.Empty);

			ModifyFillNoneMenuItem.Checked = none;
			// The "Space" hint goes on the option that moves away from the current state: None
			// when everything is filled, otherwise Solid. Only the displayed hint is set here.
			ModifyFillNoneMenuItem.ShortcutKeyDisplayString = fill ? "Space" : string.Empty;

			ModifyFillSolidMenuItem.Checked = solid;
			ModifyFillSolidMenuItem.ShortcutKeyDisplayString = fill ? string.Empty : "Space";

			ModifyFillHatchMenuItem.Checked = fill && hatch.Any();
			ModifyFillHatchMenuItem.Text = "Hatch " + (hatch.Any() ? "(" + hatch + ")" : string.Empty);
			// Unless every fill-capable item is filled, an empty hatch is passed as the current
			// one.
			AddHatchMenu(ModifyFillHatchMenuItem, fill ? hatch : string.Empty, ModifyHatchMenuItem_Click);
		}

		private void ModifyFillNoneMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyFill(false, null);
		}

		private void ModifyFillSolidMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyFill(true, null);
		}

		private void ModifyHatchCatalogueMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyFillHatch();
		}

		private void ModifyHatchMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (item == null) return;

			DisabledModifyCancelTimer = true;
			// The clicked entry's caption is taken as the hatch name, and picking a hatch also
			// turns fill on.
			ModifyFill(true, item.Text);
		}

		private void ModifyFillHatch()
		{
			// The dialog is preset to the common hatch, or empty when the hatches differ.
			// Cancelling only settles and records no history.
			HatchDialog form = new HatchDialog() { CurrentHatch = GetAllHatch() };
			if (form.ShowDialog(this) != DialogResult.OK)
			{
				SettleModify();
				return;
			}
			ModifyFill(true, form.CurrentHatch);
		}

		private void ModifyFill(bool fill, string hatchN = null)
		{
			// A null hatch becomes empty, which means a solid fill, and PushHistory is labelled to
			// match. The None command passes fill false, which also clears any hatch.
			string hatch = hatchN ?? string.Empty;
			PushHistory(hatch.Any() ? "Modify Hatch" : "Modify Fill");
			ModifyItemList.ForEach(i =>
			{
				if (i.IsFillEnabled())
				{
					// Fill2Way is set here, while the checks above read Fill.
					i.Fill2Way = fill;
					i.Hatch = hatch;
				}
			});

			SettleModify();
		}

		private bool IsAllFilled(List<DrawItem> itemList, bool fill = true)
		{
			IEnumerable<DrawItem> items = itemList.Where(i => i.IsFillEnabled());
			// With fill false, this tests that every fill-capable item is unfilled. An empty set
			// gives false in both modes.
			return items.Any() && items.All(i => i.Fill == fill);
		}

		private bool IsAllFilledSolid(List<DrawItem> itemList)
		{
			IEnumerable<DrawItem> items = itemList.Where(i => i.IsFillEnabled());
			return items.Any() && items.All(i => i.Fill && string.IsNullOrEmpty(i.Hatch));
		}

		private string GetAllHatch()
		{
			// Unfilled items add "", so a mix of hatched and unfilled items yields two values and
			// the result is empty. Take(2) is enough to tell one distinct value from several. For
			// example, two items filled with hatch H return H; one filled with H plus one unfilled
			// return "".
			IEnumerable<string> hatchList = ModifyItemList.Where(i => i.IsFillEnabled()).Select(i => i.Fill ? (i.Hatch ?? string.Empty) : string.Empty).Distinct().Take(2);
			return hatchList.Count() == 1 ? hatchList.First() : string.Empty;
		}

		// ModifyPunch

		private void SetupModifyPunchMenu()
		{
			ModifyPunchMenuItem.Enabled = IsExistPunchEnable(ModifyItemList);
			ModifyPunchMenuItem.Checked = IsAllPunched(ModifyItemList);
		}

		private void ModifyPunchMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyPunch();
		}

		private void ModifyPunch()
		{
			// This toggles: if every punch-capable item is punched, punch is cleared; otherwise,
			// as in a mixed selection, every punch-capable item is punched.
			bool punch = !IsAllPunched(ModifyItemList);
			PushHistory("Modify Punch");
			ModifyItemList.ForEach(i =>
			{
				if (i.IsPunchEnabled())
				{
					i.Punch = punch;
				}
			});

			SettleModify();
		}

		private bool IsExistPunchEnable(List<DrawItem> itemList)
		{
			return itemList.Any(i => i.IsPunchEnabled());
		}

		private bool IsAllPunched(List<DrawItem> itemList)
		{
			IEnumerable<DrawItem> items = itemList.Where(i => i.IsPunchEnabled());
			return items.Any() && items.All(i => i.Punch);
		}

		//Font

		private void SetupModifyFontMenu()
		{
			List<string> fontList = GetModifyFontList();
			ModifyFontMenuItem.Text = "Font";
			ModifyFontMenuItem.Enabled = fontList.Any();
			if (!fontList.Any()) return;
			ModifyFontMenuItem.Text += " (" + (fontList.Count == 1 ? fontList.First() : "...") + ")";
		}

		private void ModifyFontMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyFont();
		}

		private void ModifyFont()
		{
			List<string> fontList = GetModifyFontList();
			// The dialog is preset to the first distinct font. A null SelectedFontFamily means
			// nothing was chosen, and then the method only settles.
			FontFamilyDialog dialog = new FontFamilyDialog(fontList.Any() ? Tool.CreateFontFamily(fontList.First()) : null, false);
			dialog.ShowDialog(this);
			if (dialog.SelectedFontFamily != null)
			{
				PushHistory("Modify Font");
				foreach (DrawItem item in ModifyItemList.Where(i => i.IsFontEnabled()))
				{
					item.TextFont = dialog.SelectedFontFamily.Name;
					// AdjustTextEnd runs after each font change, for every font-capable item.
					AdjustTextEnd(item);
				}
			}

			SettleModify();
		}

		private List<string> GetModifyFontList()
		{
			return ModifyItemList.Where(i => i.IsFontEnabled()).Select(i => i.TextFont).Distinct().ToList();
		}

		//ModifyText
		private void SetupModifyTextMenu()
		{
			List<string> textList = ModifyItemList.Where(i => i.IsTextEnabled()).Select(i => i.Text).Distinct().ToList();
			ModifyTextMenuItem.Text = "Text";
			ModifyTextMenuItem.Enabled = textList.Any();
			if (!textList.Any()) return;
			// A single shared text is shown cut to 8 characters; several different texts show
			// "...".
			ModifyTextMenuItem.Text += " (" + (textList.Count == 1 ? GetMenuText(textList.First(), 8) : "...") + ")";
		}

		private void ModifyTextMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ModifyText();
		}

		private void ModifyText()
		{
			List<DrawItem> modifyTargetItems = ModifyItemList.Where(i => i.IsTextEnabled()).ToList();
			if (modifyTargetItems.Any())
			{
				// The dialog is placed over the first target's zoomed bounds. Adding
				// AutoScrollPosition, which is zero or negative when scrolled, maps them to client
				// coordinates before converting to screen coordinates.
				Rectangle r = Tool.ItemPointsToRectangle(CurrentBoard.GetZoomedPointList(modifyTargetItems.First().Points, false, modifyTargetItems.First().Zoom, true));
				r.Offset(this.AutoScrollPosition);
				TextDialog form = new TextDialog(this.RectangleToScreen(r), modifyTargetItems.First().TextFont, modifyTargetItems.First().Text);
				DialogResult result = form.ShowDialog(this);
				string inputedText = form.InputedText;
				// An empty entry leaves the items unchanged. Otherwise every text-capable item
				// gets the same text and font, even though the dialog was seeded from the first
				// item only.
				if (result == DialogResult.OK && inputedText.Any())
				{
					PushHistory("Modify Text");
					foreach (DrawItem item in modifyTargetItems)
					{
						item.Text = inputedText;
						item.TextFont = form.SelectedFont;
						AdjustTextEnd(item);
					}
				}
			}

			SettleModify();
		}

		/// <summary>
		/// For example, "Hello world" with maxLength 8 becomes "Hello wo..."; a text no longer than
		/// maxLength is returned unchanged.
		/// </summary>
		private string GetMenuText(string sourceText, int maxLength)
		{
			string menuText = sourceText;
			if (maxLength < menuText.Length)
			{
				menuText = menuText.Substring(0, maxLength) + "...";
			}
			return menuText;
		}

		//ModifyLink
		private void SetupModifyLinkMenu()
		{
			// The list of neighbouring files is cached until another file opens or the board is
			// saved. An unsaved board, with an empty name, gets an empty list. File names are
			// lower-cased to match the comparisons below.
			if (NeighborFileList == null)
			{
				NeighborFileList = new List<string>();
				if (CurrentBoard.Name.Any())
				{
					string[] list = Directory.GetFiles(Path.GetDirectoryName(CurrentBoard.Name), "*.magjector");
					NeighborFileList = list.Select(f => Path.GetFileName(f).ToLower()).ToList();
				}
			}
			// Links are gathered from every selected item, not only capable ones, with null and
			// empty links dropped. A link counts as "the" link only when exactly one distinct
			// value remains.
			List<string> linkList = ModifyItemList.Select(i => i.LinkFile).Distinct().Where(l => !string.IsNullOrEmpty(l)).ToList();
			string modifyLink = linkList.Count == 1 ? linkList.First() : string.Empty;
			// The file submenu joins the neighbouring files with linked .magjector names and sorts
			// them by ExtractPresentationFileNo. Links without that extension stay out of this
			// submenu and are matched against the command entries instead.
			List<string> linkFileList = NeighborFileList.Union(linkList.Where(l => l.EndsWith(".magjector"))).OrderBy(l => Tool.ExtractPresentationFileNo(l)).ToList();

			ModifyLinkNoneMenuItem.Checked = !linkList.Any();

			string linkName = string.Empty;
			// The local function checks the command entry whose caption equals the single link and
			// records that caption in linkName.
			void updateCommandMenu(ToolStripMenuItem menu)
			{
				bool check = menu.Text == modifyLink;
				menu.Checked = check;
				if (check)
				{
					linkName = modifyLink;
				}
			}

			ModifyLinkFilesMenuItem.Enabled = linkFileList.Any();
			ModifyLinkFilesMenuItem.DropDownItems.Clear();
			if (linkFileList.Any())
			{
				foreach (string f in linkFileList)
				{
					ToolStripMenuItem fi = new ToolStripMenuItem(f, null, ModifyLinkMenuItem_Click) { Checked = f == modifyLink };
					if (fi.Checked)
					{
						// File links are shown in the captions without their extension.
						linkName = modifyLink.Replace(".magjector", string.Empty);
					}
					// Bold marks a file that a selected item links to; gray marks a linked file
					// that is not in the folder list.
					if (linkList.Contains(f))
					{
						fi.Font = new Font(fi.Font, FontStyle.Bold);
					}
					if (!NeighborFileList.Contains(f))
					{
						fi.ForeColor = Color.DarkGray;
					}
					ModifyLinkFilesMenuItem.DropDownItems.Add(fi);
				}
			}
			ModifyLinkFilesMenuItem.Text = linkName.Any() ? string.Format("Files ({0})", linkName) : "Files";
			updateCommandMenu(ModifyLinkFirstFileMenuItem);
			updateCommandMenu(ModifyLinkPreviousFileMenuItem);
			updateCommandMenu(ModifyLinkNextFileMenuItem);
			updateCommandMenu(ModifyLinkLastFileMenuItem);
			updateCommandMenu(ModifyLinkFirstItemMenuItem);
			updateCommandMenu(ModifyLinkPreviousItemMenuItem);
			updateCommandMenu(ModifyLinkNextItemMenuItem);
			updateCommandMenu(ModifyLinkLastItemMenuItem);
			updateCommandMenu(ModifyLinkSlideshowItemMenuItem);
			updateCommandMenu(ModifyLinkSlideshowFileMenuItem);
			updateCommandMenu(ModifyLinkStopSlideshowMenuItem);
			updateCommandMenu(ModifyLinkTimerMenuItem);
			updateCommandMenu(ModifyLinkRouletteMenuItem);
			updateCommandMenu(ModifyLinkCloseMenuItem);

			// This gives "None" with no links and the name when the single link matched an entry.
			// It gives "..." when several links differ, or when one link matches no menu entry.
			string text = !linkList.Any() ? "None" : linkName.Any() ? linkName : "...";
			ModifyLinkMenuItem.Text = string.Format("Link ({0})", text);
		}

		private void ModifyNoLinkMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			PushHistory("Modify Link");
			ModifyItemList.ForEach(i => i.LinkFile = string.Empty);

			SettleModify();
		}

		private void ModifyLinkMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
			if (menuItem == null) return;
			PushHistory("Modify Link");
			// Every selected item, capable or not, gets the clicked caption as its link.
			ModifyItemList.ForEach(i => i.LinkFile = menuItem.Text);

			SettleModify();
		}
		//ModifyImage
		private void SetupModifyImageMenu()
		{
			// The submenu is rebuilt on each opening, and only when at least one image-capable
			// item is selected.
			int imageCount = ModifyItemList.Where(i => i.IsImageEnabled()).Count();
			bool exist = 0 < imageCount;
			ModifyImageMenuItem.Enabled = exist;
			if (!exist) return;
			ModifyImageMenuItem.DropDownItems.Clear();
			// Top resets the registry cursor, so each Next step moves over the registered images
			// in turn.
			Images.Top();
			while (Images.Next())
			{
				// Each icon is redrawn into its own 16×16 ARGB bitmap.
				Bitmap icon = new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
				using (Graphics g = Graphics.FromImage(icon))
				{
					g.DrawImage(Images.GetCurrentIcon(), 0, 0, icon.Width, icon.Height);
				}
				ToolStripMenuItem item = new ToolStripMenuItem(Images.GetCurrentFileName(), icon, ModifyImageMenuItemClick) { CheckOnClick = true };
				// Bold and the "I" hint mark the selected registered image when it matches
				// ItemImagePath.
				if (Images.IsSelected() && Images.GetCurrentFilePath() == ItemImagePath)
				{
					item.Font = new Font(item.Font, FontStyle.Bold);
					item.ShortcutKeyDisplayString = "I";
				}
				ModifyImageMenuItem.DropDownItems.Add(item);
			}
			if (Images.Any())
			{
				ModifyImageMenuItem.DropDownItems.Add(new ToolStripSeparator());
			}
			Bitmap clipboardBitmap = Tool.GetCopiedImage();
			if (clipboardBitmap != null)
			{
				ToolStripMenuItem item = new ToolStripMenuItem("Clipboard Image", Tool.GetIconBitmap(clipboardBitmap), SelectModifyImageClipboardMenuItem_Click);
				ModifyImageMenuItem.DropDownItems.Add(item);
			}
			ToolStripMenuItem itemSelectFile = new ToolStripMenuItem("Select File", null, SelectModifyImageFileMenuItem_Click);
			ModifyImageMenuItem.DropDownItems.Add(itemSelectFile);
			ToolStripMenuItem itemSelectFileRegister = new ToolStripMenuItem("Select File -> Register", null, SelectModifyImageFileRegisterMenuItem_Click);
			ModifyImageMenuItem.DropDownItems.Add(itemSelectFileRegister);
			ModifyImageMenuItem.DropDownItems.Add(new ToolStripSeparator());
			ToolStripMenuItem itemExportFile = new ToolStripMenuItem("Export to File", null, ExportModifyImageFileMenuItem_Click);
			ModifyImageMenuItem.DropDownItems.Add(itemExportFile);
			ToolStripMenuItem itemExportClipboard = new ToolStripMenuItem("Export to Clipboard", null, ExportModifyImageClipboardMenuItem_Click);
			ModifyImageMenuItem.DropDownItems.Add(itemExportClipboard);

			// Both export entries need a selection of exactly one item, and that item must support
			// images.
			itemExportFile.Enabled = itemExportClipboard.Enabled = imageCount == 1 && ModifyItemList.Count == 1;
		}

		private void ModifyImageMenuItemClick(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			if (!(sender is ToolStripMenuItem)) return;
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			// If the name cannot be selected, the handler returns without calling ModifyImage, so
			// SettleModify is not reached.
			if (!Images.Select(item.Text)) return;
			ModifyImage();
		}

		private void SelectModifyImageClipboardMenuItem_Click(object sender, EventArgs e)
		{
			SelectModifyImageClipboard();
		}

		private void SelectModifyImageClipboard()
		{
			Bitmap copiedImage = Tool.GetCopiedImage();
			if (copiedImage == null)
			{
				MessageBox.Show("An error occurred while loading Image\n", "Magjector");
				return;
			}
			// A clipboard image is stored with the constant name as the item's text.
			ModifyImage(copiedImage, Constants.COPIED_FILE_NAME);
		}

		private void SelectModifyImageFileMenuItem_Click(object sender, EventArgs e)
		{
			SelectModifyImageFile(false);
		}

		private void SelectModifyImageFileRegisterMenuItem_Click(object sender, EventArgs e)
		{
			SelectModifyImageFile(true);
		}

		private bool SelectModifyImageFile(bool register)
		{
			DisabledModifyCancelTimer = true;
			OpenFileDialog openFileDialog = new OpenFileDialog()
			{
				Filter = Tool.GetFileFilterText(Constants.READ_IMAGE_EXTENSIONS, "Image File"),
				FilterIndex = 1,
				RestoreDirectory = true,
				Title = "Select Image File"
			};
			if (openFileDialog.ShowDialog() == DialogResult.Cancel)
			{
				SettleModify();
				return false;
			}
			// The path is lower-cased, so the name stored on the item, or registered, is
			// lower-case as well.
			string fileName = openFileDialog.FileName.ToLower();
			if (fileName == string.Empty) return false;

			if (register)
			{
				// A successful Add makes the new image the selected one, so the selected bitmap
				// and name below refer to it. A failure shows the registry's message and returns
				// without settling.
				if (!Images.Add(fileName))
				{
					MessageBox.Show(Images.ErrorMessage, "Magjector");
					return false;
				}
				ModifyImage(Images.GetSelectedBitmap(), Images.GetSelectedFileName());
			}
			else
			{
				Bitmap image = Tool.LoadImageFile(fileName);
				if (image == null)
				{
					MessageBox.Show("An error occurred while loading file\n" + fileName, "Magjector");
					return false;
				}
				ModifyImage(image, Path.GetFileName(fileName));
			}
			return true;
		}

		private void ModifyImage(Bitmap image = null, string fileName = null)
		{
			// Null arguments fall back to the selected registered image and its name.
			Bitmap img = image ?? Images.GetSelectedBitmap();
			string name = fileName ?? Images.GetSelectedFileName();
			// With no registered image the I key has no picture to put in.
			if (img == null)
			{
				SettleModify();
				return;
			}
			PushHistory("Modify Image");
			foreach (DrawItem item in ModifyItemList.Where(i => i.IsImageEnabled()))
			{
				item.Image = img;
				// The item's Text keeps the image name; export later uses it as the default file
				// name.
				item.Text = name;
			}

			SettleModify();
		}

		private void ExportModifyImageFileMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			string fileName = string.Empty;
			DrawItem targetItem = null;
			if (ModifyItemList.Count == 1 && ModifyItemList.First().IsImageEnabled())
			{
				targetItem = ModifyItemList.First();
				// The default name comes from the item text, and the chosen extension later picks
				// the encoder.
				SaveFileDialog dialog = new SaveFileDialog() { FileName = targetItem.Text, Filter = Tool.GetFileFilterText(Constants.EXPORT_IMAGE_EXTENSIONS, null), FilterIndex = 1, OverwritePrompt = true, RestoreDirectory = true, Title = "Export Image" };
				if (dialog.ShowDialog() != DialogResult.Cancel)
				{
					fileName = dialog.FileName;
				}
			}

			if (targetItem != null && fileName.Any())
			{
				try
				{
					// Any save failure is reported to the user rather than thrown, and settling
					// still follows. The file takes the format its extension names; an extension
					// of no known format keeps the image's own format.
					System.Drawing.Imaging.ImageCodecInfo codec = Tool.GetImageEncoder(fileName);
					if (codec == null) targetItem.Image.Save(fileName);
					else targetItem.Image.Save(fileName, codec, null);
				}
				catch (Exception)
				{
					MessageBox.Show("An error occurred while saving file\n" + fileName, "Magjector");
				}
			}
			SettleModify();
		}

		private void ExportModifyImageClipboardMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			if (ModifyItemList.Count == 1 && ModifyItemList.First().IsImageEnabled())
			{
				// Only the single selected item's image is copied; any other selection just
				// settles.
				Clipboard.SetImage(ModifyItemList.First().Image);
			}
			SettleModify();
		}

		private void SetupModifyExtractOptionsMenu()
		{
			ModifyExtractOptionsMenuItem.Enabled = IsModifyItemFamily();
		}

		private void ModifyExtractOptionsMenuItem_Click(object sender, EventArgs e)
		{
			DisabledModifyCancelTimer = true;
			ExtractOptions();
		}

		private void ExtractOptions()
		{
			// This works only with exactly one selected item; otherwise it returns without
			// settling.
			if (ModifyItemList.Count != 1) return;

			DrawItem item = ModifyItemList.First();

			if (item.IsColorEnabled())
			{
				// Each property the item supports is copied into the saved drawing settings.
				// Taking a colour also turns AutoColor off, so the copied colour is kept.
				Settings.Default.DrawColor = item.ForeColor;
				Settings.Default.AutoColor = false;
			}
			if (item.IsDensityEnabled())
			{
				Settings.Default.DrawDensity = item.Density;
			}
			if (item.IsLineWidthEnabled())
			{
				Settings.Default.LineWidth = item.LineWidth;
			}
			if (item.IsLineStyleEnabled())
			{
				Settings.Default.LineStyle = item.LineStyle ?? string.Empty;
			}
			if (item.IsFillEnabled())
			{
				Settings.Default.Fill = item.Fill2Way;
				Settings.Default.Hatch = item.Hatch ?? string.Empty;
			}
			if (item.IsPunchEnabled())
			{
				Settings.Default.Punch = item.Punch;
			}
			if (item.IsFontEnabled())
			{
				Settings.Default.TextFont = item.TextFont;
			}
			// The settings are saved to disk, and DisplayTitle refreshes the title from them.
			Settings.Default.Save();
			DisplayTitle();

			SettleModify();
		}
	}
}
