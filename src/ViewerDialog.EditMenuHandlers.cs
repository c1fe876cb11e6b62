/*
 * Handles the viewer dialog's edit-menu commands: paste images, the drawing item mode and its
 * cursor, drawing color (including an automatic color that avoids colors already on the board),
 * density, line width, line style, fill and hatching, punch, blinking, background image, color,
 * gradation and transparency, background text layout, roulette files, effect sounds and display
 * order. Most handlers write the chosen value into Properties.Settings.Default, call Save, then
 * call DisplayTitle. Where the cursor depends on the new value, they also call ChangeCursor.
 * Handlers that change CurrentBoard call PushHistory before changing it. The Images, Sounds and
 * Roulettes caches and CustomColorList are shared with the management dialogs and read back after
 * those close.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Magjector
{
	/// <summary>
	/// 汎用表示ダイアログ
	/// </summary>
	public partial class ViewerDialog : Form
	{
		#region 画像メソッド

		/// <summary>
		/// 貼付け画像ファイルを選択
		/// </summary>
		/// <returns>選択したか</returns>
		private bool SelectItemImageFile(bool register)
		{
			// The filter is built from READ_IMAGE_EXTENSIONS, and the Cancel result is the only
			// path that backs out before the chosen name is checked.
			var dialog = new OpenFileDialog {
				Filter = Tool.GetFileFilterText(Constants.READ_IMAGE_EXTENSIONS, "Image File"),
				FilterIndex = 1,
				RestoreDirectory = true,
				Title = "Select Image File"
			};
			if (dialog.ShowDialog() == DialogResult.Cancel) {
				return false;
			}

			// The path is lowercased before use, so both the cache registration and the direct
			// load below receive the lowercased path.
			string fileName = dialog.FileName.ToLower();
			// An empty file name is treated like a cancel: nothing is loaded and the mode is not
			// changed.
			if (!fileName.Any()) {
				return false;
			}

			// When registering, the path and bitmap are read back from the cache's current
			// selection rather than taken from fileName. If Add fails, its ErrorMessage is shown
			// and the current image stays as it was.
			if (register) {
				if (!this.Images.Add(fileName)) {
					MessageBox.Show(this.Images.ErrorMessage, "Magjector");
					return false;
				}
				this.ItemImagePath = this.Images.GetSelectedFilePath();
				this.ItemImageBitmap = this.Images.GetSelectedBitmap();
			} else {
				// Without registration, the file is loaded directly; a null bitmap is treated as a
				// load failure and leaves the current image unchanged.
				var bitmap = Tool.LoadImageFile(fileName);
				if (bitmap == null) {
					MessageBox.Show("An error occurred while loading file\n" + fileName, "Magjector");
					return false;
				}
				this.ItemImagePath = fileName;
				this.ItemImageBitmap = bitmap;
			}

			// 描画モードを画像に
			this.ChangeCurrentItem(ItemType.IMAGE);
			// ChangeCurrentItem returns early when IMAGE is already the current mode and does not
			// refresh the title in that case, so the title is refreshed here to show the newly
			// chosen image.
			this.DisplayTitle();

			// Returns true only after an image was set and the mode switched; every cancel, empty
			// name or load failure returns false.
			return true;
		}

		/// <summary>
		/// 画像管理メニューのクリック
		/// </summary>
		private void ImageManagerMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenImageManager();
		}

		/// <summary>
		/// 画像管理ダイアログのオープン
		/// </summary>
		private void OpenImageManager()
		{
			// 現在利用中の画像
			string filePath = string.Empty;
			Bitmap image = null;
			// The current image is handed to the manager only when one is set and it is not the
			// cache's selected bitmap (or the cache is empty), i.e. an image that was loaded
			// without registering it.
			if (this.ItemImagePath.Any() && this.ItemImageBitmap != null) {
				if (!this.Images.Any() || !this.Images.GetSelectedBitmap().Equals(this.ItemImageBitmap)) {
					filePath = this.ItemImagePath;
					image = this.ItemImageBitmap;
				}
			}

			// 画像管理ダイアログをオープン
			var dialog = new MediaDialog(filePath, image) {
				SourceCache = this.Images
			};
			// The dialog edits the shared Images cache through SourceCache, so additions, removals
			// and selection changes are visible here once it closes.
			dialog.ShowDialog(this);

			// 選択状態により初期化
			if (this.Images.Any()) {
				// After the dialog, the item image always follows the cache's selection; an empty
				// cache clears both the path and the bitmap, so an unregistered image is dropped.
				this.ItemImagePath = this.Images.GetSelectedFilePath();
				this.ItemImageBitmap = this.Images.GetSelectedBitmap();
			} else {
				this.ItemImagePath = string.Empty;
				this.ItemImageBitmap = null;
			}

			// タイトル
			this.DisplayTitle();
		}

		#endregion

		#region 書式操作

		/// <summary>
		/// 描画モードを変更
		/// </summary>
		/// <param name="first">初回</param>
		private void ChangeCurrentItem(ItemType mode, bool first = false)
		{
			// 初回は重複を許可
			if (!first && mode == this.CurrentItem) {
				// Choosing the mode that is already current does nothing. Passing first=true
				// forces the full setup (settings save, cursor, redraw) even when the mode is
				// unchanged.
				return;
			}

			// 画像の場合
			if (mode == ItemType.IMAGE && this.Images.Any()) {
				// 画像ファイルの不正
				if (this.ItemImageBitmap == null || !this.ItemImagePath.Any()) {
					// Entering IMAGE mode with a missing bitmap or an empty path falls back to the
					// cache's selected image. With an empty cache both values stay as they are.
					this.ItemImageBitmap = this.Images.GetSelectedBitmap();
					this.ItemImagePath = this.Images.GetSelectedFilePath();
				}
			}

			// 前回の描画モードを保存
			if (new[] { ItemType.SYRINGE, ItemType.TRIMMER }.Contains(mode)) {
				// PreviousItem is recorded only when switching into SYRINGE or TRIMMER, so it
				// holds the mode that was active before those. For example, going from IMAGE to
				// TRIMMER stores IMAGE, while switching to any other mode leaves PreviousItem
				// untouched.
				this.PreviousItem = this.CurrentItem;
			}
			this.CurrentItem = mode;

			// タイトル
			this.DisplayTitle();

			// 描画モードを保存
			Properties.Settings.Default.CurrentItem = (int)this.CurrentItem;
			// The mode is persisted as its integer value; GetRemainAutoColor reads it back through
			// FromIntToItemType, so this save must happen before auto colors are computed for the
			// new mode.
			Properties.Settings.Default.Save();

			// カーソル描画
			this.ChangeCursor();

			// 再描画
			this.Refresh();
		}

		#endregion

		#region カーソル

		/// <summary>
		/// 描画モードによるカーソルを変更
		/// </summary>
		private void ChangeCursor()
		{
			// ビューモードの場合
			switch (this.Status) {
				// Only Draw status has a cursor that depends on the item mode; the other statuses
				// use fixed system cursors.
				case UIStatus.Draw:
					this.ChangeCursorDraw();
					break;
				case UIStatus.AutoScroll:
				case UIStatus.Fold:
				case UIStatus.TextFold:
					this.Cursor = Cursors.Default;
					break;
				case UIStatus.ModifyMove:
				case UIStatus.ModifyDuplicate:
					this.Cursor = Cursors.NoMove2D;
					break;
				case UIStatus.Presentation:
					this.Cursor = Cursors.Default;
					break;
				// ModifyResize leaves whatever cursor is already set.
				case UIStatus.ModifyResize:
					break;
				default:
					this.Cursor = Cursors.Default;
					break;
			}
		}

		/// <summary>
		/// 描画モードによる描画カーソルを変更
		/// </summary>
		private void ChangeCursorDraw()
		{
			// 変形の場合
			if (this.ModifyItemList.Any()) {
				// While any item is being modified, the Hand cursor overrides the mode-specific
				// cursor.
				this.Cursor = Cursors.Hand;
				return;
			}

			// The cursor name depends on mode, punch and fill, which is why the fill, hatch and
			// punch handlers call ChangeCursor after saving. "Hand" maps to the system cursor, any
			// other non-empty name is loaded from the embedded resource "<assembly
			// name>.Resources.<name>.cur", a missing resource shows the No cursor and an empty
			// name shows Default.
			var cursorName = ItemOptions.GetCursorName(this.CurrentItem, Properties.Settings.Default.Punch, Properties.Settings.Default.Fill);
			if (cursorName == "Hand") {
				this.Cursor = Cursors.Hand;
			} else if (cursorName.Any()) {
				var executingAssembly = Assembly.GetExecutingAssembly();
				var source = executingAssembly.GetManifestResourceStream(executingAssembly.GetName().Name + ".Resources." + cursorName + ".cur");
				if (source != null) {
					// The resource stream is disposed once the Cursor has been constructed from
					// it.
					using (source) {
						this.Cursor = new Cursor(source);
					}
				} else {
					this.Cursor = Cursors.No;
				}
			} else {
				this.Cursor = Cursors.Default;
			}
		}

		#endregion

		#region 色設定

		/// <summary>
		/// 色メニューのクリック
		/// </summary>
		private void ColorMenuItem_Click(object sender, EventArgs e)
		{
			Color color;
			// Select maps the clicked menu item to its color; false means the sender carries no
			// color and nothing changes. Picking an explicit color also switches automatic color
			// off.
			if (!this.ItemColorOptions.Select(sender, out color)) {
				return;
			}

			// 色設定
			Properties.Settings.Default.DrawColor = color;
			Properties.Settings.Default.AutoColor = false;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		/// <summary>
		/// 自動色
		/// </summary>
		private void AutoColorMenuItem_Click(object sender, EventArgs e)
		{
			this.ChangeAutoColor();
		}

		/// <summary>
		/// 自動色を変更
		/// </summary>
		private void ChangeAutoColor()
		{
			// 切替
			var autoColor = !Properties.Settings.Default.AutoColor;
			// Turning automatic color on is silently refused when every automatic color is already
			// in use; turning it off is always allowed.
			if (autoColor && !this.GetRemainAutoColor().Any()) {
				return;
			}

			// 設定
			Properties.Settings.Default.AutoColor = autoColor;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		/// <summary>
		/// 自動色を設定
		/// </summary>
		/// <returns>自動色を利用するか</returns>
		private bool SetAutoColor()
		{
			// 自動色利用でない場合
			if (!Properties.Settings.Default.AutoColor) {
				// With automatic color off, DrawColor is left as the user set it.
				return false;
			}

			// 未使用色一覧
			var autoColorList = this.GetRemainAutoColor();
			// When no automatic color remains, the mode switches itself off and persists that, so
			// later calls skip the computation.
			if (!autoColorList.Any()) {
				Properties.Settings.Default.AutoColor = false;
				Properties.Settings.Default.Save();
				return false;
			}

			// 最も優先度の高い色を設定
			Properties.Settings.Default.DrawColor = autoColorList.First();
			Properties.Settings.Default.Save();

			return true;
		}

		/// <summary>
		/// 自動色に利用可能な残りの色
		/// </summary>
		/// <returns>未使用色一覧</returns>
		private List<Color> GetRemainAutoColor()
		{
			// 現在要素条件との差分を抽出
			var drawDensity = Properties.Settings.Default.DrawDensity;
			// A board color counts as used only if its item matches the current density, line
			// width, line style, fill, hatch, punch and text-ness all at once. A null style or
			// hatch setting is turned into an empty string before comparison.
			var lineWidth = Properties.Settings.Default.LineWidth;
			var dash = Properties.Settings.Default.LineStyle ?? string.Empty;
			var fillMode = Properties.Settings.Default.Fill;
			var hatchName = Properties.Settings.Default.Hatch ?? string.Empty;
			var punchMode = Properties.Settings.Default.Punch;
			// Background colors are always counted as used, whatever the style. Every color is
			// masked with 0xffffff and rebuilt with alpha 255, so a half-transparent 0x80FF0000
			// becomes 0xFFFF0000 and excludes the opaque red from AUTO_COLORS. Distinct removes
			// duplicates, and the result keeps AUTO_COLORS order.
			var isText = DrawItem.IsTextEnabled(DrawItem.FromIntToItemType(Properties.Settings.Default.CurrentItem));

			// 使用色一覧
			var usedColorList = (from o in this.CurrentBoard.OrderItems.SelectMany(o => o)
								 where o.Density == drawDensity &&
									o.LineWidth == lineWidth &&
									o.LineStyle == dash &&
									o.Fill == fillMode &&
									o.Hatch == hatchName &&
									o.Punch == punchMode &&
									DrawItem.IsTextEnabled(o.Mode) == isText
								 select o.ForeColor).Concat(
									 from c in CurrentBoard.GetBackColors()
									 select c).Select(c => c.ToArgb() & 0xffffff).Distinct().Select(i => Color.FromArgb(255, Color.FromArgb(i))).ToList();

			// 自動色から削除
			return Constants.AUTO_COLORS.Where(c => !usedColorList.Contains(c)).ToList();
		}

		/// <summary>
		/// 色設定メニューのクリック
		/// </summary>
		private void CustomColorMenuItem_Click(object sender, EventArgs e)
		{
			this.SetDrawColor(false);
		}

		/// <summary>
		/// 追加した色を登録メニューのクリック
		/// </summary>
		private void CustomColorRegisterMenuItem_Click(object sender, EventArgs e)
		{
			this.SetDrawColor(true);
		}

		/// <summary>
		/// 色設定
		/// </summary>
		/// <returns>色設定したか</returns>
		private bool SetDrawColor(bool register)
		{
			// ダイアログをオープン
			var colorDialog = new PaletteDialog(Properties.Settings.Default.DrawColor);
			// Cancelling the palette leaves the drawing color, the auto setting and the custom
			// list unchanged and returns false.
			if (colorDialog.ShowDialog(this) == DialogResult.Cancel) {
				return false;
			}

			// 追加対象の場合
			if (register && !Tool.ContainsDefaultColor(colorDialog.SelectedColor) && !Tool.ContainsColor(this.CustomColorList, colorDialog.SelectedColor)) {
				this.CustomColorList.Add(colorDialog.SelectedColor);
				this.AfterUpdateCustomColorList();
			}
			Properties.Settings.Default.DrawColor = colorDialog.SelectedColor;
			Properties.Settings.Default.AutoColor = false;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();

			return true;
		}

		/// <summary>
		/// 色管理メニュー選択
		/// </summary>
		private void ColorManagerMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenColorManager();
		}

		/// <summary>
		/// 色管理ダイアログをオープン
		/// </summary>
		private void OpenColorManager()
		{
			// 色管理ダイアログをオープン
			var colorDialog = new CustomColorDialog(Properties.Settings.Default.DrawColor) {
				CustomColorList = new List<Color>(this.CustomColorList) // クローン
			};

			// 結果を反映
			if (colorDialog.ShowDialog(this) == DialogResult.OK) {
				// The dialog worked on a copy of the list, so Cancel leaves CustomColorList
				// untouched; OK replaces it with the dialog's list and persists it.
				this.CustomColorList = colorDialog.CustomColorList;
				this.AfterUpdateCustomColorList();
			}
		}

		/// <summary>
		/// カスタム色一覧の変更後処理
		/// </summary>
		private void AfterUpdateCustomColorList()
		{
			// 設定値に保存
			var list = new StringCollection();
			// Each color is stored as the decimal string of its ToArgb value. For example, opaque
			// red 0xFFFF0000 is stored as "-65536" because ToArgb returns a signed int.
			list.AddRange((from c in this.CustomColorList select c.ToArgb().ToString()).ToArray());
			Properties.Settings.Default.ColorList = list;
			Properties.Settings.Default.Save();
		}

		#endregion

		#region 太さ

		/// <summary>
		/// 太さメニューのクリック
		/// </summary>
		private void DensityMenuItem_Click(object sender, EventArgs e)
		{
			int density;
			// Select returns false when the sender carries no density value, and the setting is
			// left unchanged.
			if (!this.ItemDensityOptions.Select(sender, out density)) {
				return;
			}

			// 太さを設定
			Properties.Settings.Default.DrawDensity = density;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		/// <summary>
		/// 線幅メニューのクリック
		/// </summary>
		private void LineWidthMenuItem_Click(object sender, EventArgs e)
		{
			int lineWidth;
			// Same pattern as density: a sender without a width value changes nothing.
			if (!this.ItemLineWidthOptions.Select(sender, out lineWidth)) {
				return;
			}

			// 太さを設定
			Properties.Settings.Default.LineWidth = lineWidth;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		#endregion

		#region 線種

		/// <summary>
		/// 線種設定メニューのクリック
		/// </summary>
		private void LineStyleCatalogueMenuItem_Click(object sender, EventArgs e)
		{
			this.SelectLineStyle();
		}

		/// <summary>
		/// 線種メニューのクリック
		/// </summary>
		private void LineStyleMenuItem_Click(object sender, EventArgs e)
		{
			var menu = sender as ToolStripMenuItem;
			if (menu == null) {
				return;
			}
			// The menu text itself is used as the line style name. An empty text makes
			// SelectLineStyle open the dialog instead.
			this.SelectLineStyle(menu.Text);
		}

		/// <summary>
		/// 線種の選択
		/// </summary>
		/// <param name="lineStyle">線種（ダイアログなしの場合）</param>
		private void SelectLineStyle(string lineStyle = null)
		{
			// A non-empty style is saved directly without showing a dialog.
			if (!string.IsNullOrEmpty(lineStyle)) {
				Properties.Settings.Default.LineStyle = lineStyle;
				Properties.Settings.Default.Save();

				// タイトル
				this.DisplayTitle();
				return;
			}

			// ダイアログをオープン
			var dialog = new LineStyleDialog {
				CurrentLineStyle = Properties.Settings.Default.LineStyle ?? string.Empty
			};
			// Only OK applies the dialog's style; any other result keeps the saved style.
			if (dialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}

			// 線種の変更
			lineStyle = dialog.CurrentLineStyle;

			// 描画設定の保存
			Properties.Settings.Default.LineStyle = lineStyle;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		#endregion

		#region ハッチング

		/// <summary>
		/// 無指定メニューのクリック
		/// </summary>
		private void FillNoneMenuItem_Click(object sender, EventArgs e)
		{
			// No fill means Fill false and an empty hatch. The cursor is updated because its name
			// depends on Fill.
			Properties.Settings.Default.Fill = false;
			Properties.Settings.Default.Hatch = string.Empty;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
			// カーソル
			this.ChangeCursor();
		}

		/// <summary>
		/// べた塗りメニューのクリック
		/// </summary>
		private void FillSolidMenuItem_Click(object sender, EventArgs e)
		{
			// Solid fill is Fill true with an empty hatch; a hatched fill is Fill true with a
			// hatch name.
			Properties.Settings.Default.Fill = true;
			Properties.Settings.Default.Hatch = string.Empty;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
			// カーソル
			this.ChangeCursor();
		}

		/// <summary>
		/// ハッチング設定メニューのクリック
		/// </summary>
		private void HatchCatalogueMenuItem_Click(object sender, EventArgs e)
		{
			this.SelectHatch();
		}

		/// <summary>
		/// ハッチングメニューのクリック
		/// </summary>
		private void HatchMenuItem_Click(object sender, EventArgs e)
		{
			var menu = sender as ToolStripMenuItem;
			if (menu == null) {
				return;
			}
			this.SelectHatch(menu.Text);
		}

		/// <summary>
		/// ハッチングを選択
		/// </summary>
		/// <param name="style">スタイル名称（ダイアログなしの場合）</param>
		private void SelectHatch(string style = null)
		{
			// Choosing a hatch always turns Fill on as well, because a hatch name is only
			// meaningful with fill enabled.
			if (!string.IsNullOrEmpty(style)) {
				Properties.Settings.Default.Hatch = style;
				Properties.Settings.Default.Fill = true;
				Properties.Settings.Default.Save();

				// タイトル
				this.DisplayTitle();
				// カーソル
				this.ChangeCursor();
				return;
			}

			// ダイアログをオープン
			var dialog = new HatchDialog {
				CurrentHatch = Properties.Settings.Default.Hatch
			};
			// Any result other than OK leaves both Hatch and Fill as they were.
			if (dialog.ShowDialog(this) != DialogResult.OK) {
				return;
			}

			// ハッチングの変更
			style = dialog.CurrentHatch;

			// 描画設定の保存
			Properties.Settings.Default.Hatch = style;
			Properties.Settings.Default.Fill = true;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
			// カーソル
			this.ChangeCursor();
		}

		#endregion

		#region データ操作

		/// <summary>
		/// 取消メニューのクリック
		/// </summary>
		private void BackMenuItem_Click(object sender, EventArgs e)
		{
			this.RemoveLastItem();
		}

		/// <summary>
		/// 全削除メニューのクリック
		/// </summary>
		private void ClearMenuItem_Click(object sender, EventArgs e)
		{
			this.ClearItems();
		}

		/// <summary>
		/// アンドゥメニューのクリック
		/// </summary>
		private void UndoMenuItem_Click(object sender, EventArgs e)
		{
			this.UndoUpdate();
		}

		/// <summary>
		/// リドゥメニューのクリック
		/// </summary>
		private void RedoMenuItem_Click(object sender, EventArgs e)
		{
			this.RedoUpdate();
		}

		#endregion

		#region 抜き・鏡像

		/// <summary>
		/// 抜きメニューのクリック
		/// </summary>
		private void PunchMenuItem_Click(object sender, EventArgs e)
		{
			// 切替
			Properties.Settings.Default.Punch = !Properties.Settings.Default.Punch;
			// Punch is part of the cursor name lookup, so the cursor is refreshed after toggling.
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
			// カーソル
			this.ChangeCursor();
		}

		#endregion

		#region 点滅

		/// <summary>
		/// 自動消去メニューのクリック
		/// </summary>
		private void AutoClearMenuItem_Click(object sender, EventArgs e)
		{
			// AutoClear is a plain toggle, persisted immediately.
			Properties.Settings.Default.AutoClear = !Properties.Settings.Default.AutoClear;
			Properties.Settings.Default.Save();

			// タイトル
			this.DisplayTitle();
		}

		/// <summary>
		/// 点滅速度メニューのクリック
		/// </summary>
		private void BlinkCycleMenuItem_Click(object sender, EventArgs e)
		{
			int cycle;
			// Select maps the menu item to an interval; false leaves blinking unchanged.
			if (!this.BlinkIntervalOptions.Select(sender, out cycle)) {
				return;
			}

			// A positive cycle is saved, applied to the timer and restarts blinking from the off
			// phase. Zero or a negative value stops the timer and disables blinking, leaving the
			// saved interval as it was.
			if (0 < cycle) {
				Properties.Settings.Default.BlinkInterval = cycle;
				Properties.Settings.Default.Save();
				this.BlinkTimer.Interval = Properties.Settings.Default.BlinkInterval;
				this.BlinkTimer.Start();
				this.BlinkOn = false;
				this.BlinkEnabled = true;
			} else {
				this.BlinkTimer.Stop();
				this.BlinkEnabled = false;
			}

			// タイトル
			this.DisplayTitle();
			//再描画
			this.Refresh();
		}

		#endregion

		#region 背景

		/// <summary>
		/// 背景を画像読込メニューのクリック
		/// </summary>
		private void BackgroundImageMenuItem_Click(object sender, EventArgs e)
		{
			this.SetBackgroundImage();
		}

		/// <summary>
		/// 背景を画像読込
		/// </summary>
		private void SetBackgroundImage()
		{
			// テキスト処理中
			if (this.CurrentBoard.IsBackText()) {
				// Background changes are refused while the board shows background text.
				return;
			}

			// ファイルを選択
			var dialog = new OpenFileDialog {
				Filter = Tool.GetFileFilterText(Constants.READ_IMAGE_EXTENSIONS, "Image File"),
				FilterIndex = 1,
				RestoreDirectory = true,
				Title = "Load Image"
			};
			if (dialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}
			var fileName = dialog.FileName;

			// 画像にして画板元に変換
			Bitmap inputBitmap = null;
			try {
				// Any exception while decoding the file shows a message and returns before a
				// history entry is pushed, so a failed load leaves nothing to undo.
				inputBitmap = new Bitmap(fileName);
			} catch (Exception) {
				MessageBox.Show("An error occurred while loading file\n" + fileName, "Magjector");
				return;
			}

			// 履歴追加
			this.PushHistory("Background Image");

			// 最終的な画板画像
			var resultBitmap = new Bitmap(CurrentBoard.Width, CurrentBoard.Height);
			// The image is stretched to the board size without keeping its aspect ratio. For
			// example, an 800x800 image on a 1024x768 board is scaled by 1.28 horizontally and
			// 0.96 vertically.
			var g = Graphics.FromImage(resultBitmap);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			// 画板に自動調整
			g.DrawImage(inputBitmap, 0, 0, CurrentBoard.Width, CurrentBoard.Height);
			g.Dispose();
			// Only resultBitmap is kept, so the decoded input bitmap is disposed once it has been
			// drawn.
			inputBitmap.Dispose();

			// 画像を背景に
			CurrentBoard.SourceBitmap = resultBitmap;
			// An image background clears any gradation and transparency so that only one
			// background kind is active.
			CurrentBoard.BackGradation = null;
			CurrentBoard.BackTransparent = false;

			// 背景設定を保存
			this.SaveBackgroundSetting();

			// 再描画
			this.Refresh();
		}

		/// <summary>
		/// 背景を画像合成メニューのクリック
		/// </summary>
		private void BackgroundGlueImageMenuItem_Click(object sender, EventArgs e)
		{
			this.GlueBackgroundImage();
		}

		/// <summary>
		/// 背景を画像合成
		/// </summary>
		private void GlueBackgroundImage()
		{
			// Gluing needs a picture background and, as the menu, a board without items.
			if (!this.CurrentBoard.IsBackImage() || this.CurrentBoard.OrderItems.Any()) {
				// Gluing needs an image background and a board with no items.
				return;
			}

			// 履歴から背景画像を抽出
			List<Board> images = null;
			// Candidate images come from the owner's history: boards with an image background and
			// no items. When the owner is not a MainForm, null is passed to the dialog.
			var owner = this.Owner as MainForm;
			if (owner != null) {
				images = (from h in owner.BoardHistoryList
						  where h.Content.IsBackImage() && !h.Content.OrderItems.Any()
						  select h.Content).ToList();
			}

			// ダイアログを起動
			var dialog = new GlueDialog(CurrentBoard, images);
			dialog.ShowDialog(this);
			// キャンセル時は無処理
			if (dialog.GluedBitmap == null) {
				// A null GluedBitmap means the dialog produced nothing, and no history entry is
				// pushed.
				return;
			}

			// 履歴追加
			this.PushHistory("Background Image : Glue");

			// 背景に貼付け
			CurrentBoard.SourceBitmap = dialog.GluedBitmap;
			// The board takes the glued bitmap's size, so the scroll area is recomputed from the
			// zoomed size and scrolled back to the origin.
			CurrentBoard.Width = dialog.GluedBitmap.Width;
			CurrentBoard.Height = dialog.GluedBitmap.Height;

			// オートスクロールを調整
			this.SetAutoScrollMinSize(CurrentBoard.GetZoomedSize());
			this.AutoScrollPosition = Point.Empty;

			// 再描画
			this.Refresh();
		}

		/// <summary>
		/// 背景を単色色設定メニューのクリック
		/// </summary>
		private void BackgroundColorMenuItem_Click(object sender, EventArgs e)
		{
			this.SetBackgroundColor();
		}

		/// <summary>
		/// 背景の単色色設定
		/// </summary>
		private void SetBackgroundColor()
		{
			// テキスト処理中
			if (CurrentBoard.IsBackText()) {
				// Same guard as the image background: no change while background text is shown.
				return;
			}

			// パレット色設定
			var colorDialog = new PaletteDialog(CurrentBoard.BackColor);
			if (colorDialog.ShowDialog(this) == DialogResult.Cancel) {
				return;
			}

			// 履歴追加
			this.PushHistory("Background Color");

			// 背景色を単色に
			CurrentBoard.SourceBitmap = null;
			// A solid color clears both the source bitmap and any gradation.
			CurrentBoard.BackGradation = null;
			CurrentBoard.BackTransparent = false;
			CurrentBoard.BackColor = colorDialog.SelectedColor;

			// 背景設定を保存
			this.SaveBackgroundSetting();

			// 再描画
			this.Refresh();
		}

		/// <summary>
		/// 背景を傾斜色設定メニューのクリック
		/// </summary>
		private void BackgroundGradationMenuItem_Click(object sender, EventArgs e)
		{
			this.SetBackgroundGradation();
		}

		/// <summary>
		/// 背景を傾斜色設定
		/// </summary>
		private void SetBackgroundGradation()
		{
			// テキスト処理中
			if (CurrentBoard.IsBackText()) {
				return;
			}

			// ダイアログをオープン
			var dialog = new GradationDialog {
				TargetGradation = (CurrentBoard.BackGradation == null) ? new Gradation() : new Gradation(CurrentBoard.BackGradation)
			};
			// The dialog edits a copy of the board's gradation (or a new one), so Cancel leaves
			// the board untouched.
			if (dialog.ShowDialog(this) == DialogResult.Cancel) {
				return;
			}

			// 履歴追加
			this.PushHistory("Background Gradation");

			// 傾斜色背景に
			CurrentBoard.SourceBitmap = null;
			CurrentBoard.BackGradation = dialog.TargetGradation;
			CurrentBoard.BackTransparent = false;
			// The chosen gradation is also stored as the default through SaveDefault.
			dialog.TargetGradation.SaveDefault();

			// 背景設定を保存
			this.SaveBackgroundSetting();

			// 再描画
			this.Refresh();
		}

		/// <summary>
		/// 背景を透明色設定メニューのクリック
		/// </summary>
		private void BackgroundTransparentMenuItem_Click(object sender, EventArgs e)
		{
			this.SetBackgroundTransparent();
		}

		/// <summary>
		/// 背景の透明色設定
		/// </summary>
		private void SetBackgroundTransparent()
		{
			// テキスト処理中
			if (CurrentBoard.IsBackText()) {
				// No dialog is shown, so every call pushes a history entry. SaveBackgroundSetting
				// performs the redraw.
				return;
			}

			// 履歴追加
			this.PushHistory("Background Transparent");

			// 背景色を透明色に
			CurrentBoard.SourceBitmap = null;
			CurrentBoard.BackGradation = null;
			CurrentBoard.BackTransparent = true;

			// 背景設定を保存
			this.SaveBackgroundSetting();
		}

		/// <summary>
		/// 背景設定を保存
		/// </summary>
		private void SaveBackgroundSetting()
		{
			// レジストリ背景設定を変更
			Properties.Settings.Default.BackColor = CurrentBoard.BackColor;
			// Persists the color, the transparency flag and whether a gradation is active; the
			// image itself is not stored in settings.
			Properties.Settings.Default.BackTransparent = CurrentBoard.BackTransparent;
			Properties.Settings.Default.GradationEnable = (CurrentBoard.BackGradation != null);
			Properties.Settings.Default.Save();

			// 再描画
			this.Refresh();
		}
		#endregion

		#region テキスト処理

		/// <summary>
		/// このウィンドウを検索メニューのクリック
		/// </summary>
		private void SearchThisWindowMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenSearchTextDialog();
		}

		/// <summary>
		/// 裏面のタブを検索メニューのクリック
		/// </summary>
		private void SearchOthersMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenMultiSearchDialog();
		}

		/// <summary>
		/// テキスト引上・分割ダイアログのオープン
		/// </summary>
		/// <param name="targetText">検索対象の文字列</param>
		private void OpenSearchTextDialog(string targetText = null)
		{
			// 自動色設定
			this.SetAutoColor();

			// 引上・分割ダイアログのオープン
			var taker = new SearchTextDialog(CurrentBoard, targetText) {
				DefaultColor = Properties.Settings.Default.DrawColor,
				DefaultDensity = Properties.Settings.Default.DrawDensity,
				DefaultLineWidth = Properties.Settings.Default.LineWidth,
				DefaultLineStyle = Properties.Settings.Default.LineStyle,
				DefaultFill = Properties.Settings.Default.Fill,
				DefaultHatch = Properties.Settings.Default.Hatch
			};
			// SetAutoColor runs first so that DrawColor, passed as DefaultColor, already holds the
			// automatic choice when that mode is on.
			taker.ShowDialog(this);
		}

		/// <summary>
		/// 複数タブ検索ダイアログのオープン
		/// </summary>
		/// <param name="targetText">検索対象の文字列</param>
		private void OpenMultiSearchDialog(string targetText = null)
		{
			// 自動色設定
			this.SetAutoColor();

			// 複数タブ検索ダイアログのオープン
			var finder = new MultiSearchDialog(targetText);
			// As with the single-board search, the automatic color is chosen before the dialog
			// opens.
			finder.ShowDialog(this);
		}

		/// <summary>
		/// テキストの設定メニューのクリック
		/// </summary>
		private void TextSettingMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenTextSettingDialog();
		}

		/// <summary>
		/// テキスト設定ダイアログのオープン
		/// </summary>
		private void OpenTextSettingDialog()
		{
			// テキスト設定ダイアログのオープン
			var dialog = new BackTextDialog {
				TextBold = CurrentBoard.BackTextBold,
				TextFont = CurrentBoard.BackTextFont,
				RowMargin = CurrentBoard.BackTextRowMargin,
				TextColor = CurrentBoard.BackTextColor,
				TextBackColor = CurrentBoard.BackColor,
				ShowLineNo = CurrentBoard.BackTextLineNoEnabled,
				CommentOut = CurrentBoard.BackTextCommentOut,
				TabWidth = CurrentBoard.BackTextTabWidth,
				LayoutEnabled = !CurrentBoard.OrderItems.SelectMany(o => o).Any() && CurrentBoard.BackTextListWithTab != null
			};
			// Layout changes are offered only when the board has no items and BackTextListWithTab
			// is set; Cancel changes neither the settings nor the board.
			if (dialog.ShowDialog(this) == DialogResult.Cancel) {
				return;
			}

			// テキスト設定の保存
			Properties.Settings.Default.BackTextColor = dialog.TextColor;
			Properties.Settings.Default.BackColor = dialog.TextBackColor;
			Properties.Settings.Default.TextLineNoEnabled = dialog.ShowLineNo;
			Properties.Settings.Default.BackTextCommentOut = dialog.CommentOut;
			// A relayout is needed only when bold, font, row margin or tab width differ from the
			// saved settings, and only then are those four values saved.
			var resetNeeded = Properties.Settings.Default.BackTextBold != dialog.TextBold ||
				Properties.Settings.Default.BackTextFont != dialog.TextFont ||
				Properties.Settings.Default.BackTextRowMargin != dialog.RowMargin ||
				Properties.Settings.Default.BackTextTabWidth != dialog.TabWidth;
			if (resetNeeded) {
				Properties.Settings.Default.BackTextBold = dialog.TextBold;
				Properties.Settings.Default.BackTextFont = dialog.TextFont;
				Properties.Settings.Default.BackTextRowMargin = dialog.RowMargin;
				Properties.Settings.Default.BackTextTabWidth = dialog.TabWidth;
			}
			Properties.Settings.Default.Save();

			// 履歴追加
			this.PushHistory("Background Text");

			// 画板設定を更新
			CurrentBoard.BackTextColor = dialog.TextColor;
			// The board is changed after the history push so that undo restores the previous text
			// settings.
			CurrentBoard.BackColor = dialog.TextBackColor;
			CurrentBoard.BackTextLineNoEnabled = dialog.ShowLineNo;
			CurrentBoard.BackTextCommentOut = dialog.CommentOut;

			// フォント変更など書式リセット必要
			if (resetNeeded) {
				// テキストの再レイアウト
				CurrentBoard.LayoutText(this, dialog.TextFont, dialog.TextBold, dialog.RowMargin, dialog.TabWidth);
				// オートスクロールを調整
				this.SetAutoScrollMinSize(CurrentBoard.GetZoomedSize());
				// Relayout with new font metrics can change the board size, so the scroll area is
				// recomputed and reset to the origin.
				this.AutoScrollPosition = Point.Empty;
			}

			// 再描画
			this.Refresh();
		}

		#endregion

		#region ルーレット

		/// <summary>
		/// ルーレットモードのクリック
		/// </summary>
		private void RouletteModeMenuItem_Click(object sender, EventArgs e)
		{
			this.EnterRouletteMode();
		}

		/// <summary>
		/// 登録済みルーレットファイルメニューのクリック
		/// </summary>
		private void RouletteFileMenuItem_Click(object sender, EventArgs e)
		{
			var menu = sender as ToolStripMenuItem;
			if (menu == null) {
				return;
			}
			// The menu text selects the roulette file in the cache; if it is not found, nothing is
			// opened.
			if (!this.Roulettes.Select(menu.Text)) {
				return;
			}
			this.OpenRouletteFile();
		}

		/// <summary>
		/// ルーレットファイルの選択とオープン
		/// </summary>
		/// <returns>オープン成功か</returns>
		private bool OpenRouletteFile()
		{
			// 再生可能なファイルが無い
			if (!this.Roulettes.Any() || this.IsChildWindow()) {
				// Opening is refused when no roulette is registered or when this window is a child
				// window.
				return false;
			}

			// 選択中のファイルを開く
			var board = Tool.ReadBoardFile(this.Roulettes.GetSelectedFilePath());
			// A file that cannot be read as a board returns false without showing a message.
			if (board == null) {
				return false;
			}
			// The roulette is shown in a new modal ViewerDialog in Roulette status that shares
			// this window's image, sound and roulette caches.
			var dialog = new ViewerDialog(new BoardHistory(board)) {
				Images = this.Images,
				Sounds = this.Sounds,
				Roulettes = this.Roulettes,
				UpdateDisabled = false,
				OpenFullScreen = false,
				Status = UIStatus.Roulette
			};
			dialog.ShowDialog(this);

			return true;
		}

		/// <summary>
		/// ルーレットファイル選択メニューのクリック
		/// </summary>
		private void SelectRouletteFileMenuItem_Click(object sender, EventArgs e)
		{
			// ファイルを選択
			var dialog = new OpenFileDialog {
				Filter = Tool.GetFileFilterText(Constants.DEFAULT_FILE_EXTENSIONS, "Roulette File"),
				FilterIndex = 1,
				RestoreDirectory = true,
				Title = "Select Roulette File"
			};
			if (dialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}
			var fileName = dialog.FileName;
			// An empty name ends the handler without touching the roulette cache.
			if (fileName == string.Empty) {
				return;
			}

			// ルーレットファイルを追加
			if (!this.Roulettes.Add(fileName)) {
				MessageBox.Show(this.Roulettes.ErrorMessage, "Magjector");
				return;
			}
			// After a successful Add, the cache's selected file is opened at once.
			this.OpenRouletteFile();
		}

		/// <summary>
		/// 今のファイルをルーレットに追加メニューのクリック
		/// </summary>
		private void RegisterThisRouletteFileMenuItem_Click(object sender, EventArgs e)
		{
			// The registered name is the file-name part of the board's name, or
			// "Roulette.magjector" when the board has no name. The board is passed as a copy. A
			// failure is reported only when ErrorMessage is non-empty.
			var name = CurrentBoard.Name.Any() ? Path.GetFileName(CurrentBoard.Name) : "Roulette.magjector";
			if (!this.Roulettes.AddRoulette(name, new Board(CurrentBoard)) && this.Roulettes.ErrorMessage.Any()) {
				MessageBox.Show(this.Roulettes.ErrorMessage, "Magjector");
			}
		}

		/// <summary>
		/// ルーレット管理メニューのクリック
		/// </summary>
		private void RouletteManagerMenuItem_Click(object sender, EventArgs e)
		{
			// ダイアログをオープン
			var dialog = new MediaDialog(null, null) {
				SourceCache = this.Roulettes
			};
			// The manager edits the shared roulette cache, and the title is refreshed afterwards.
			dialog.ShowDialog(this);

			// タイトルを再描画
			this.DisplayTitle();
		}

		#endregion

		#region 効果音

		/// <summary>
		/// 選択しない効果音メニューのクリック
		/// </summary>
		private void OffSoundMenuItem_Click(object sender, EventArgs e)
		{
			// An empty EffectSound clears the effect sound selection.
			Properties.Settings.Default.EffectSound = string.Empty;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// 用意されている効果音メニューのクリック
		/// </summary>
		private void SystemSoundMenuItem_Click(object sender, EventArgs e)
		{
			string soundName;
			// SelectName returns false when the sender has no sound name, and the setting is left
			// unchanged.
			if (!this.SoundOptions.SelectName(sender, out soundName)) {
				return;
			}
			Properties.Settings.Default.EffectSound = soundName;
			Properties.Settings.Default.Save();
		}

		/// <summary>
		/// 登録済み効果音メニューのクリック
		/// </summary>
		private void RegisteredSoundMenuItem_Click(object sender, EventArgs e)
		{
			var menu = sender as ToolStripMenuItem;
			if (menu == null) {
				return;
			}
			var flag = this.Sounds.Select(menu.Text);
			// The sound name is set only when the cache finds it, and cleared otherwise. This
			// handler does not call Save, unlike the other sound handlers.
			Properties.Settings.Default.EffectSound = flag ? menu.Text : string.Empty;
		}

		/// <summary>
		/// 効果音ファイル選択メニューのクリック
		/// </summary>
		private void SelectSoundFileMenuItem_Click(object sender, EventArgs e)
		{
			// ファイルを選択
			var dialog = new OpenFileDialog {
				Filter = Tool.GetFileFilterText(Constants.SOUND_EXTENSIONS, "Sound File"),
				FilterIndex = 1,
				RestoreDirectory = true,
				Title = "Select Sound File"
			};
			if (dialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}
			var fileName = dialog.FileName;
			if (fileName == string.Empty) {
				return;
			}

			// 効果音ファイルを追加
			if (!this.Sounds.Add(fileName)) {
				MessageBox.Show(this.Sounds.ErrorMessage, "Magjector");
				// An added sound is stored in the cache only; EffectSound is not changed here.
				return;
			}
		}

		/// <summary>
		/// 効果音管理メニューのクリック
		/// </summary>
		private void SoundManagerMenuItem_Click(object sender, EventArgs e)
		{
			// ダイアログをオープン
			var dialog = new MediaDialog(null, null) {
				SourceCache = this.Sounds
			};
			// After the manager closes, EffectSound follows the cache's selection, or is cleared
			// when the cache is empty.
			dialog.ShowDialog(this);

			// 選択状態により初期化
			Properties.Settings.Default.EffectSound = (this.Sounds.Any()) ? this.Sounds.GetSelectedFileName() : string.Empty;
		}

		#endregion

		#region オブジェクト順入替えメニューのクリック

		/// <summary>
		/// オブジェクト順入替えメニューのクリック
		/// </summary>
		private void DisplayOrderMenuItem_Click(object sender, EventArgs e)
		{
			this.OpenDisplayOrder();
		}

		/// <summary>
		/// オブジェクト順入替えのオープン
		/// </summary>
		private void OpenDisplayOrder()
		{
			// 点滅の一時停止
			this.PauseBlink();
			// 動作状態を順序変更に
			this.Status = UIStatus.ChangeOrder;

			// ダイアログをオープン
			var dialog = new OrderDialog(this.CurrentBoard);

			// 結果を反映
			if (dialog.ShowDialog(this) == DialogResult.OK) {
				// 履歴追加
				this.PushHistory("Display Order");
				// History is pushed only when the dialog returns OK, and before OrderItems is
				// replaced, so undo restores the old order.
				CurrentBoard.OrderItems = dialog.ResultOrders;
			}
			// The selection and OpenedOrderItems are reset whatever the dialog result.
			this.SelectedItemList = new List<DrawItem>();
			this.OpenedOrderItems = null;

			// 動作状態を戻す
			this.Status = UIStatus.Draw;
			// 点滅の再開
			this.ResumeBlink();
			// The redraw runs after the status has been set back to Draw and blinking has resumed,
			// so the board is shown in its normal state.
			this.Refresh();
		}

		#endregion
	}
}
