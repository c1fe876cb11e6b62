/*
 * Shows a Board built from a bitmap, a text file, a plain background or a saved history entry, and
 * lets the user draw shapes on it, scroll it and run presentation or roulette modes. Each
 * constructor builds CurrentBoard and records its zoom. Load places the window, and Shown builds
 * the item menu, restores the item mode and sets the scrolling for the current Status. Mouse
 * handlers turn client positions into scrolled board positions with GetScrolledPoint, snap them
 * with AdjustGridPoint, and pass them to the handler chosen by Status. While a shape is being
 * drawn its points collect in DrawPointList, and its outline is drawn reversibly: drawing it a
 * second time erases it, with LineDrawn recording whether one is on screen.
 */
using System.Windows.Forms;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;

namespace Magjector
{
	public partial class ViewerDialog : Form
	{
		#region -------- かたち --------

		private readonly Keys[] MODIFIER_KEYS = new Keys[] { Keys.Shift, Keys.Control, Keys.Alt };

		/// <summary>
		/// ControlPaint works out the colour of a reversible line or frame from this background
		/// colour, so drawing the same outline twice with it restores the pixels beneath.
		/// </summary>
		private readonly Color FRAME_BACK_COLOR = Color.White;
		/// <summary>
		/// Background of the Board made by the bitmap constructor.
		/// </summary>
		private readonly Color VIEWER_BACK_COLOR = Color.Gray;

		/// <summary>
		/// Last client size handled by AdjustWinSizeTimer_Tick, so a tick whose size has not
		/// changed does nothing; starting Empty lets the first real size through.
		/// </summary>
		private Size PrevWindowSize = Size.Empty;
		/// <summary>
		/// True from construction until the end of ViewerDialog_Shown, which sets it false just
		/// before the Status-specific setup.
		/// </summary>
		private bool PaintDisable = true;
		/// <summary>
		/// Read back from the Board after it is built, so it holds the zoom the Board actually uses
		/// rather than the constructor's zoom argument.
		/// </summary>
		private int DefaultZoom = 100;

		private Size BeforeFoldScrollSize = Size.Empty;
		/// <summary>
		/// Written back to CurrentBoard.Position on closing in Fold or AutoScroll status, so the
		/// stored board keeps its earlier scroll position.
		/// </summary>
		private Point BeforeFoldScrollPosition = Point.Empty;

		/// <summary>
		/// Number of tiers passed to FoldText when the window is resized in TextFold status.
		/// </summary>
		private int TextTiers = 1;
		/// <summary>
		/// File path of the image inserted in IMAGE mode; while it is empty, Shown will not restore
		/// IMAGE mode and falls back to HAND.
		/// </summary>
		private string ItemImagePath = string.Empty;

		/// <summary>
		/// Items being moved, duplicated or resized. While it holds any item, DrawMouseDown starts
		/// no new shape, and AdjustGridPoint snaps the bounding box of these items instead of the
		/// cursor.
		/// </summary>
		private List<DrawItem> ModifyItemList = new List<DrawItem>();
		/// <summary>
		/// Rectangle of the modify outline, kept alongside ModifyItemList.
		/// </summary>
		private Rectangle ModifyCursorRectangle = new Rectangle(0, 0, 0, 0);

		// 既定の位置が無いときの画面端からの余白
		private const int WINDOW_MARGIN = 20;
		// 時間計測タイマーの間隔(ms)
		private const int TIMER_TIMER_INTERVAL = 100;
		// 多角形の終点を始点に吸着させる距離
		private const int POLYGON_TERMINAL_ADJUST = 10;
		// 120% ズームの増分
		private const int ZOOM_STEP_120 = 20;
		// 線幅の2桁目を待つ時間(ms)
		private const int EXPECT_2ND_NO_INTERVAL = 1000;
		// 続けてのスクロールを一つの履歴にまとめる時間(ms)
		private const int SCROLL_SKIP_INTERVAL = 1000;
		// アイテムへスクロールするときの余白(画面サイズに対する比)
		private const double ITEM_SCROLL_MARGIN_RATE_X = 0.1;
		private const double ITEM_SCROLL_MARGIN_RATE_Y = 0.1;
		// 折り畳みの継ぎ目の重なり幅
		private const int FOLD_MARGIN = 30;
		// マーキングする検索結果の上限
		private const int FOUND_TEXT_MAX = 1000;
		#endregion

		#region -------- Properties --------

		/// <summary>
		/// The board shown and edited; set only by the constructors and replaced by nothing else
		/// here.
		/// </summary>
		public Board CurrentBoard { get; private set; }
		// Shown が済んだ
		public bool Ready { get; private set; }
		// 保存できない(操作説明)
		public bool UpdateDisabled { get; set; }
		public bool OperationManualDisabled { get; set; }
		public bool ForOperationManual { get; set; }
		public bool OpenFullScreen { get; set; }
		/// <summary>
		/// When Empty, Load sizes the window to the owner's screen less WINDOW_MARGIN on each side;
		/// otherwise Load uses these bounds as given.
		/// </summary>
		public Rectangle DefaultRectangle { get; set; }
		/// <summary>
		/// Scroll position applied in Shown when the window opens in draw mode.
		/// </summary>
		public Point DefaultPosition { get; set; }
		public bool UnDeletable { get; set; }
		// 開いた時点で履歴が無効だった
		public bool HistoryDisabled { get; private set; } = Properties.Settings.Default.DisableHistory;
		/// <summary>
		/// Shown reads the selected bitmap and path from here when the saved item mode is IMAGE.
		/// </summary>
		public ImageCache Images { get; set; }
		public SoundCache Sounds { get; set; }
		public RouletteCache Roulettes { get; set; }
		#endregion

		#region -------- Variables --------

		/// <summary>
		/// The int.MinValue pair means no resize direction is known yet, so the first direction
		/// computed in MouseMove always differs and sets the cursor.
		/// </summary>
		private Point ModifyResizeSign = new Point(int.MinValue, int.MinValue);

		/// <summary>
		/// Board position where the right button went down in draw mode; it is one corner of the
		/// dashed selection rectangle.
		/// </summary>
		private Point RightClickStart = new Point(-1, -1);
		/// <summary>
		/// The int.MinValue X means no dashed rectangle is on screen yet, so the first right drag
		/// move skips HideDashedRect.
		/// </summary>
		private Point RightClickPrev = new Point(int.MinValue, int.MinValue);
		/// <summary>
		/// Points of the shape being drawn, in scrolled board coordinates; the first point is the
		/// start. An empty list means no shape is in progress, and DrawMouseMove then only tracks
		/// word or block markers.
		/// </summary>
		private List<Point> DrawPointList = new List<Point>();
		private Rectangle WordBlockMarkerRect = Rectangle.Empty;
		/// <summary>
		/// Copy of the marker rectangle currently shown, compared after each lookup so the dashed
		/// frame is redrawn only when the rectangle changes.
		/// </summary>
		private Rectangle WordBlockMarkerRectForDisp = Rectangle.Empty;
		private Point TargetItemPosition = Point.Empty;
		private Rectangle DashedCursorRect = Rectangle.Empty;
		/// <summary>
		/// A negative X means the button has not been pressed in a modify status; MouseMove uses
		/// this to choose between following the drag and only updating the resize cursor.
		/// </summary>
		private Point ModifyStartPoint = new Point(-1, -1);
		private Point ModifyPrevPoint = new Point(-1, -1);
		private List<Keys> ModifierKeysWithDownedKey = new List<Keys>();

		/// <summary>
		/// Screen position of the pointer when a HAND drag began, compared with the current pointer
		/// to get the drag distance.
		/// </summary>
		private Point HandDownPosition = Point.Empty;
		/// <summary>
		/// Scroll offset, as a positive point, at the start of a HAND drag.
		/// </summary>
		private Point HandDownScrollPosition = Point.Empty;
		private List<DrawItem> SelectedItemList = new List<DrawItem>();
		private Stack<UndoHistory> UndoHistoryStack = new Stack<UndoHistory>();
		private Stack<UndoHistory> RedoHistoryStack = new Stack<UndoHistory>();
		private bool BlinkOn = true;
		private List<ScribbleItem> ScribbleItemList = new List<ScribbleItem>();
		private Stack<string> LinkStack = new Stack<string>();
		private DateTime TimerStartTime = DateTime.MinValue;
		private Point PresentationRightClickPosition = Point.Empty;
		private List<int> RouletteEnabledIndexList = new List<int>();

		private Random RandomSource = new Random();

		/// <summary>
		/// Selects the mouse, drag, resize and close behaviour; every event handler below branches
		/// on it.
		/// </summary>
		private UIStatus Status = UIStatus.Draw;
		// Activated が来ない環境(ウィンドウマネージャの無い X など)でも操作できるよう、初めは有効とする
		private bool IsActive = true;

		// 操作中のマウスボタン・キー
		private MouseButtons ClickedButton = MouseButtons.None;
		private Keys DownedKey = Keys.None;
		private bool DisableKeyUp = false;
		private bool Expect2ndNo = false;

		// 図形の描画中
		private bool DragMode = false;
		/// <summary>
		/// True while a reversible outline is on screen, so the next move must draw it again to
		/// erase it before drawing the new one.
		/// </summary>
		private bool LineDrawn = false;
		/// <summary>
		/// Set from Shift at the start of a shape or resize, making the start point the centre of
		/// the shape instead of a corner.
		/// </summary>
		private bool CenterZoom = false;
		/// <summary>
		/// Set from Ctrl only when a resize starts.
		/// </summary>
		private bool KeepAspect = false;
		private DrawItem DeleteItem = null;

		private ItemType CurrentItem;
		private ItemType PreviousItem;
		private Bitmap ItemImageBitmap = null;
		private List<Color> CustomColorList = new List<Color>();

		// メニューの選択肢
		private ItemOptions ItemModeOptions;
		private ColorOptions ItemColorOptions;
		private DensityOptions ItemDensityOptions;
		private LineWidthOptions ItemLineWidthOptions;
		private IntOptions GridSizeOptions;
		private ColorOptions ModifyColorOptions;
		private DensityOptions ModifyDensityOptions;
		private LineWidthOptions ModifyLineWidthOptions;
		private IntOptions AutoScrollIntervalOptions;
		private IntOptions AutoScrollStrideOptions;
		private IntOptions BlinkIntervalOptions;
		private SysSoundOptions SoundOptions;

		private bool DisabledModifyCancelTimer = false;
		/// <summary>
		/// Set together with SelectedItemList by SelectItems.
		/// </summary>
		private List<List<DrawItem>> OpenedOrderItems = null;
		private Bitmap StretchBitmap = null;

		private bool ScrollPushSkip = false;
		// 自動スクロール
		private int AutoScrollX = 0;
		private int AutoScrollY = 0;
		private int AutoScrollSpeedX = 0;
		private int AutoScrollSpeedY = 0;
		private Bitmap AutoScrollBitmap = null;
		private Bitmap AutoScrollBitmapBlink = null;

		// 折り畳み(正:横、負:縦)
		private int FoldTiers = 0;
		/// <summary>
		/// Used by the text fold together with BeforeFoldTextPower.
		/// </summary>
		private int LinePosInTextFold = 0;
		private Power BeforeFoldTextPower;

		private string WordMarkerText = string.Empty;
		private bool BlinkEnabled = false;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// Opens a bitmap on the gray viewer background with no name.
		/// </summary>
		public ViewerDialog(Bitmap source, int zoom)
		{
			this.InitializeComponent();

			this.UpdateDisabled = this.OperationManualDisabled = false;
			this.OpenFullScreen = true;
			this.DefaultRectangle = Rectangle.Empty;
			this.DefaultPosition = Point.Empty;
			this.Status = UIStatus.Draw;

			this.CurrentBoard = new Board(string.Empty, source, this.VIEWER_BACK_COLOR, zoom);

			// デフォルトのズーム率を取得しておく
			this.DefaultZoom = this.CurrentBoard.GetZoom();
		}
		/// <summary>
		/// Opens a text source: the layout settings are read from the saved settings, the Board
		/// lays out the text with this form, and a named source also stores the file's last write
		/// time so that a later reopen can spot outside edits.
		/// </summary>
		public ViewerDialog(string name, List<string> textList, string lineFeedCode, int zoom)
		{
			this.InitializeComponent();

			this.UpdateDisabled = this.OperationManualDisabled = false;
			this.OpenFullScreen = true;
			this.DefaultRectangle = Rectangle.Empty;
			this.DefaultPosition = Point.Empty;
			this.Status = UIStatus.Draw;

			string textFont = Properties.Settings.Default.BackTextFont;
			bool textBold = Properties.Settings.Default.BackTextBold;
			int textTabWidth = Properties.Settings.Default.BackTextTabWidth;
			int textRowMargin = Properties.Settings.Default.BackTextRowMargin;
			bool textLineNoEnabled = Properties.Settings.Default.TextLineNoEnabled;
			string textCommentOut = Properties.Settings.Default.BackTextCommentOut;
			var backTextColor = Properties.Settings.Default.BackTextColor;
			var backColor = Properties.Settings.Default.BackColor;

			this.CurrentBoard = new Board(name, textList, lineFeedCode
				, backTextColor, backColor, textLineNoEnabled, textCommentOut, zoom);
			this.CurrentBoard.LayoutText(this, textFont, textBold, textRowMargin, textTabWidth);

			// デフォルトのズーム率を取得しておく
			this.DefaultZoom = this.CurrentBoard.GetZoom();

			// Only a source with a name has a file whose write time can be read.
			if (name.Any())
			{
				var info = Tool.GetTextSourceFileInfo(name);
				this.CurrentBoard.TextSourceUpdateDate = info.LastWriteTime;
			}
		}
		/// <summary>
		/// Opens a blank board with a colour, gradation or transparent background.
		/// </summary>
		public ViewerDialog(Color backColor, Gradation backGradation, bool backTransparent, int zoom)
		{
			this.InitializeComponent();

			this.UpdateDisabled = this.OperationManualDisabled = false;
			this.OpenFullScreen = true;
			this.DefaultRectangle = Rectangle.Empty;
			this.DefaultPosition = Point.Empty;
			this.Status = UIStatus.Draw;

			this.CurrentBoard = new Board(string.Empty, backColor, backGradation, backTransparent, zoom);

			// デフォルトのズーム率を取得しておく
			this.DefaultZoom = this.CurrentBoard.GetZoom();
		}

		/// <summary>
		/// Reopens a saved board with its presentation state. For a text board that came from a
		/// named file, a changed last write time asks whether to apply the file's changes, and an
		/// undo step is pushed before they are applied so the reload can be undone.
		/// </summary>
		public ViewerDialog(BoardHistory board)
		{
			this.InitializeComponent();

			this.Status = UIStatus.Draw;
			this.UpdateDisabled = this.OperationManualDisabled = false;
			this.OpenFullScreen = true;
			this.DefaultRectangle = Rectangle.Empty;
			this.DefaultPosition = Point.Empty;

			// Presentation mode comes from the saved entry, and any other entry opens in draw
			// mode.
			this.Status = (board.PresentationMode ? UIStatus.Presentation : UIStatus.Draw);
			this.PresentationIndex = board.PresentationIndex;
			this.PresentationFiles = board.PresentationFileList;
			this.CurrentBoard = board.Content;

			// デフォルトのズーム率を取得しておく
			this.DefaultZoom = this.CurrentBoard.GetZoom();

			if (this.CurrentBoard.IsBackText()
				&& this.CurrentBoard.BackTextListWithTab != null
				&& this.CurrentBoard.TextSourceUpdateDate != default(DateTime)
				&& !string.IsNullOrEmpty(this.CurrentBoard.Name))
			{
				// Updated で再ロードする場合、エディタで加えた変更が元に戻ってしまうので、反映するか確認する
				var info = Tool.GetTextSourceFileInfo(this.CurrentBoard.Name);
				// All three conditions must hold; a missing file or an unchanged write time leaves
				// the board as stored.
				if (info != null
					&& info.Exists
					&& info.LastWriteTime != this.CurrentBoard.TextSourceUpdateDate)
				{
					var reflect = new ReflectTextChangesDialog();
					reflect.ShowDialog();
					if (reflect.ReflectChanges)
					{
						this.PushHistory(new UndoHistory(this.CurrentBoard, "Reflect Text Changes"));
						this.CurrentBoard.ReflectSourceText(info, this, reflect.MarkChangedLines, reflect.RemarkWords);
					}
					reflect.Dispose();
				}
			}
		}

		/// <summary>
		/// Replaces both selection lists with the caller's lists and repaints at once.
		/// </summary>
		public void SelectItems(
			List<List<DrawItem>> openedOrderItems,
			List<DrawItem> selectedItems)
		{
			this.SelectedItemList = selectedItems;
			this.OpenedOrderItems = openedOrderItems;
			this.Refresh();
		}

		/// <summary>
		/// With branch true the entry gets a copy of the board, so later edits in this window do
		/// not reach it; with false the entry and the window share one Board object. The thumbnail
		/// is refreshed on whichever board goes into the entry.
		/// </summary>
		public BoardHistory GetBoardHistory(bool branch)
		{
			Board board = (branch ? new Board(this.CurrentBoard) : this.CurrentBoard);
			// Bounds are taken before the maximized flag and stored with it.
			var bounds = new Rectangle(this.Left, this.Top, this.Width, this.Height);
			var maximized = (this.WindowState == FormWindowState.Maximized);
			board.UpdateThumbnail();
			return new BoardHistory(board, (this.Status == UIStatus.Presentation)
				, this.PresentationIndex, this.PresentationFiles, maximized, bounds, board.Position);
		}
		#endregion

		private void ViewerDialog_Load(object sender, EventArgs e)
		{
			// 見やすさのため Load と Shown の間は塗りつぶす
			this.PaintDisable = true;

			if (this.DefaultRectangle.IsEmpty)
			{
				// Uses the owner's bounds to pick a screen, so the owner must be set when
				// DefaultRectangle is Empty. On a 1920x1080 screen at the origin the window
				// becomes 1880x1040 at (20, 20).
				var screenBounds = Tool.GetViewerScreen(Tool.GetPointedScreen(this.Owner.Bounds)).Bounds;
				this.Left = screenBounds.Left + ViewerDialog.WINDOW_MARGIN;
				this.Top = screenBounds.Top + ViewerDialog.WINDOW_MARGIN;
				this.Width = screenBounds.Width - (ViewerDialog.WINDOW_MARGIN * 2);
				this.Height = screenBounds.Height - (ViewerDialog.WINDOW_MARGIN * 2);
			}
			else
			{
				this.Left = this.DefaultRectangle.Left;
				this.Top = this.DefaultRectangle.Top;
				this.Width = this.DefaultRectangle.Width;
				this.Height = this.DefaultRectangle.Height;
			}

			// Maximizing after setting the bounds leaves those bounds as the restored size.
			if (this.OpenFullScreen)
			{
				this.WindowState = FormWindowState.Maximized;
			}
			this.TopMost = true;

			// Double-buffered user painting, with all painting in WM_PAINT, reduces flicker.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// The scroll skip timer uses SCROLL_SKIP_INTERVAL as its interval.
			this.ScrollSkipTimer.Interval = ViewerDialog.SCROLL_SKIP_INTERVAL;
		}

		private void ViewerDialog_Shown(object Sender, EventArgs e)
		{
			// Shown runs once the window is visible, so the menus are built here rather than in
			// the constructor.
			this.InitAutoScrollDropDown();

			if (this.CurrentBoard.IsNew())
			{
				// A new board takes its grid from the saved settings, while an existing board
				// keeps its own.
				this.CurrentBoard.GridEnabled = Properties.Settings.Default.GridEnabled;
				this.CurrentBoard.GridSize = Properties.Settings.Default.GridSize;
			}

			// For a text board one set of modes is hidden and for other boards the other set, so
			// the menu offers only modes that fit the board type; the same list is used below to
			// refuse a restored mode.
			var toRemove = (this.CurrentBoard.IsBackText() ? DrawItem.GetWithoutBackTextModes() : DrawItem.GetForTextModes()).ToList();
			this.ItemModeOptions = new ItemOptions(this.ModeMenuItem_Click);
			toRemove.ForEach(i => this.ItemModeOptions.SetItemVisible(i, false));
			this.DrawItemMenuItem.DropDownItems.Clear();
			this.DrawItemMenuItem.DropDownItems.AddRange(this.ItemModeOptions.MenuItemList.ToArray());

			// 現在のアイテムモードを復元
			var cur = DrawItem.FromIntToItemType(Properties.Settings.Default.CurrentItem);
			if (cur == ItemType.IMAGE)
			{
				if (this.Images.Any())
				{
					this.ItemImageBitmap = this.Images.GetSelectedBitmap();
					this.ItemImagePath = this.Images.GetSelectedFilePath();
				}

				// IMAGE needs both a bitmap and a non-empty path; if Images has none selected,
				// either stays unset and the mode becomes HAND.
				if (this.ItemImageBitmap == null
					|| this.ItemImagePath.Any() == false)
				{
					// 画像が無い場合はハンドにする
					cur = ItemType.HAND;
				}
			}
			else if (toRemove.Contains(cur))
			{
				// 挿入モードは使用できない
				cur = ItemType.HAND;
			}
			// All fallbacks to HAND happen before this call, so the menu and cursor match the
			// final mode.
			this.ChangeCurrentItem(cur, true);

			this.CustomColorList = Tool.ConvertColorList(Properties.Settings.Default.ColorList);

			this.InitDrawDensityDropDown();
			this.InitSystemSoundDropDown();

			this.BlinkEnabled = false;
			this.PaintDisable = false;
			// Presentation and roulette switch off the scroll bars. Draw mode gives a 0x0 board
			// the size of the client area converted by GetPannedX and GetPannedY, applies the
			// zoom, and scrolls to DefaultPosition.
			switch (this.Status)
			{
				case UIStatus.Presentation:
					this.DisplayTitle();
					this.AutoScroll = false;
					this.Refresh();
					break;
				case UIStatus.Roulette:
					this.InitRoulette(false, false);
					this.DisplayTitle();
					this.AutoScroll = false;
					this.Refresh();
					break;
				default:
					// 描画モードのときのみ
					if (this.CurrentBoard.Width == 0 && this.CurrentBoard.Height == 0)
					{
						this.CurrentBoard.Width = this.CurrentBoard.GetPannedX(this.ClientSize.Width);
						this.CurrentBoard.Height = this.CurrentBoard.GetPannedY(this.ClientSize.Height);
					}
					this.Zoom();
					this.AutoScroll = true;
					this.AutoScrollPosition = this.DefaultPosition;
					break;
			}

			// Ready becomes true only after every step above has run.
			this.Activate();
			this.Ready = true;
		}

		private void ViewerDialog_Activated(object sender, EventArgs e)
		{
			this.IsActive = true;
		}

		private void ViewerDialog_Deactivate(object sender, EventArgs e)
		{
			this.IsActive = false;
		}

		/// <summary>
		/// Returning after e.Cancel keeps the timers running and leaves the board unchanged when
		/// the user cancels the save.
		/// </summary>
		private void ViewerDialog_FormClosing(object sender, FormClosingEventArgs e)
		{
			// プレゼンテーション・ルーレットは開始時に確認済み
			if (this.Status != UIStatus.Presentation
				&& this.Status != UIStatus.Roulette
				&& !this.SaveBeforeEndEdit())
			{
				e.Cancel = true;
				return;
			}

			// Stops every Timer held in the components container, so no tick runs while the form
			// closes.
			foreach (var timer in this.components.Components.OfType<Timer>())
			{
				timer.Stop();
			}

			// 履歴には折り畳み・自動スクロール前の表示を残す
			if (this.Status == UIStatus.Fold || this.Status == UIStatus.AutoScroll)
			{
				this.CurrentBoard.Position = this.BeforeFoldScrollPosition;
			}
			// Called in every status that reaches this point.
			this.RejectTextFold();
			if (this.Status == UIStatus.Roulette)
			{
				this.SaveRouletteInfo();
			}
		}

		private void ViewerDialog_FormClosed(object sender, FormClosedEventArgs e)
		{
			// ボードを履歴へ戻す(ビューワから開いた子ウィンドウは除く)
			(this.Owner as MainForm)?.CloseViewerDialog(this);
		}

		private void ViewerDialog_Move(object sender, EventArgs e)
		{
			// 別の画面へ移ると大きさが変わることがある
			this.ViewerDialog_Resize(sender, e);
		}

		/// <summary>
		/// Each Move or Resize restarts the timer, so the layout is adjusted once, one timer
		/// interval after the last event of a burst.
		/// </summary>
		private void ViewerDialog_Resize(object sender, EventArgs e)
		{
			// 大きさの変更が落ち着いてから合わせる
			this.AdjustWinSizeTimer.Stop();
			this.AdjustWinSizeTimer.Start();
		}

		private void AdjustWinSizeTimer_Tick(object sender, EventArgs e)
		{
			// Stopping first makes each start a single tick.
			this.AdjustWinSizeTimer.Stop();
			// 最小化中は合わせない
			if (this.ClientSize == this.PrevWindowSize || this.ClientRectangle.IsEmpty)
			{
				return;
			}
			this.PrevWindowSize = this.ClientSize;

			// Presentation and roulette keep the scroll area equal to the client area, roulette
			// also rebuilds its source bitmap, and TextFold folds the text again for the new size.
			switch (this.Status)
			{
				case UIStatus.Presentation:
					this.SetAutoScrollMinSize(this.ClientSize);
					break;
				case UIStatus.Roulette:
					this.SetAutoScrollMinSize(this.ClientSize);
					this.UpdateRouletteSourceBitmap();
					break;
				case UIStatus.TextFold:
					this.FoldText(this.TextTiers);
					break;
			}
			this.Refresh();
		}

		#region アイテムの挿入
		// ドラッグ・ドロップによるアイテムの挿入
		private void ViewerDialog_DragEnter(object sender, DragEventArgs e)
		{
			// Copy is allowed only in draw mode and only for a single file with a readable image
			// extension.
			e.Effect = (this.Status != UIStatus.Draw || this.GetDraggedImagePath(e) == null
				? DragDropEffects.None : DragDropEffects.Copy);
		}
		private void ViewerDialog_DragDrop(object sender, DragEventArgs e)
		{
			if (this.Status != UIStatus.Draw)
			{
				return;
			}

			var path = this.GetDraggedImagePath(e);
			if (path == null)
			{
				return;
			}

			// e.X and e.Y are screen coordinates; the scroll offset is subtracted before
			// PointToClient, which gives the same board point as converting first, since both are
			// plain offsets.
			var point = this.PointToClient(this.GetScrolledPoint(e.X, e.Y));
			// Dropping onto an existing image item replaces its picture; dropping elsewhere starts
			// a new image shape at the drop point.
			var imageItem = this.CurrentBoard.GetClickedImageItem(point);
			var image = Tool.LoadImageFile(path);
			if (image == null)
			{
				MessageBox.Show("An error occurred while loading file\n" + path, "Magjector");
				return;
			}
			// This path sets up a shape start as DrawMouseDown does. ClickedButton stays None, so
			// later moves with no button held pass the button check in ViewerDialog_MouseMove and
			// stretch the image frame from this point.
			if (imageItem == null)
			{
				ItemImagePath = path;
				ItemImageBitmap = image;

				this.ChangeCurrentItem(ItemType.IMAGE, false);

				// 通常の図形挿入
				this.DrawPointList.Clear();
				this.DrawPointList.Add(this.AdjustGridPoint(point));

				// 中央を基準にして広げる
				this.CenterZoom = Tool.IsModifierKey(Keys.Shift);
				this.DragMode = true;

				this.LineDrawn = false;
				this.PauseBlink();	// 再開時に再描画
			}
			else
			{
				// 画像差し替え
				this.PushHistory("Replace Image");

				imageItem.Image = image;
				imageItem.Text = Path.GetFileName(path);
			}

			this.Refresh();
		}
		/// <summary>
		/// Returns the path only for exactly one dropped file whose lower-cased extension, with a
		/// leading dot, matches an entry in READ_IMAGE_EXTENSIONS; for example "photo.PNG" gives
		/// ".png" and matches a "png" entry. It returns null in every other case.
		/// </summary>
		private string GetDraggedImagePath(DragEventArgs e)
		{
			// 有効形式か調べる
			if (!e.Data.GetDataPresent(DataFormats.FileDrop)
				|| !(e.Data.GetData(DataFormats.FileDrop) is string[] files)
				|| files.Length != 1)
			{
				return null;
			}

			var path = files.First();
			var ext = Path.GetExtension(path).ToLower();
			if (Constants.READ_IMAGE_EXTENSIONS.Any(s => ext.Equals("." + s)) == false)
			{
				return null;
			}

			return path;
		}
		#endregion

		//----------------

		#region マウス操作

		/// <summary>
		/// マウスクリックによる図形書き込み開始処理。左クリックのみ。
		/// 左クリック・右クリック・Altドラッグについては、それぞれの処理に切り替えるだけ。
		/// </summary>
		private void ViewerDialog_MouseDown(object sender, MouseEventArgs e)
		{
			// 処理対象のボタンは左右のみ
			if ((e.Button != MouseButtons.Left && e.Button != MouseButtons.Right)
				// 二重処理防止
				|| this.ClickedButton != MouseButtons.None
				// 画面ずらし中は無視
				|| this.CheckPosition(e.X, e.Y))
			{
				return;
			}
			// Set before the Status switch, so every status blocks a second press until the button
			// is released.
			this.ClickedButton = e.Button;

			var point = this.GetScrolledPoint(e.X, e.Y);

			switch (this.Status)
			{
				case UIStatus.Draw:
					this.DrawMouseDown(e.Button, point);
					break;
				case UIStatus.ModifyMove:
				case UIStatus.ModifyDuplicate:
				case UIStatus.ModifyResize:
					// 現在位置を取得
					this.ModifyStartPoint = this.AdjustGridPoint(point);
					this.ModifyPrevPoint = this.ModifyStartPoint;
					// Shift and Ctrl count only for resizing; a move or duplicate clears both
					// flags.
					this.CenterZoom = (this.Status == UIStatus.ModifyResize
						&& Tool.IsModifierKey(Keys.Shift));
					this.KeepAspect = (this.Status == UIStatus.ModifyResize
						&& Tool.IsModifierKey(Keys.Control));
					break;
				case UIStatus.Presentation:
					if (e.Button == MouseButtons.Left)
					{
						// Each left press in presentation starts a fresh point list.
						this.DrawPointList = new List<Point>() { point };
					}
					break;
			}
		}

		/// <summary>
		/// AutoScrollPosition is negative when scrolled, so subtracting it adds the scroll
		/// distance: with the view scrolled 200 down it is (0, -200), and a click at client y 50
		/// maps to board y 250.
		/// </summary>
		private Point GetScrolledPoint(int x, int y)
		{
			return new Point(
				x - this.AutoScrollPosition.X,
				y - this.AutoScrollPosition.Y);
		}

		private void DrawMouseDown(MouseButtons button, Point point)
		{
			// A right press only starts a selection rectangle; the prev point is reset so the
			// first move draws without hiding.
			if (button == MouseButtons.Right)
			{
				// 右クリックは中間点目当て
				this.RightClickStart = point;
				this.RightClickPrev = new Point(int.MinValue, int.MinValue);
			}
			else if (this.CurrentItem == ItemType.HAND)
			{
				// 持ち上げて押し始めた位置を記録しておく
				this.HandDownPosition = this.PointToScreen(point);
				this.HandDownPosition.Offset(this.AutoScrollPosition);

				// ドラッグ開始時の余白によるスクロール位置
				this.HandDownScrollPosition = new Point(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y);
			}
			else
			{
				// Only the first press of a shape adds a start point. Multi-point lines keep
				// adding points through DrawLineMouseMove instead, and eraser and syringe take no
				// start point.
				if (this.CurrentItem != ItemType.ERASER
					&& this.CurrentItem != ItemType.SYRINGE
					// 最初の一回のみ行う
					&& this.DrawPointList.Any() == false
					// 図形変形中は認めない
					&& this.ModifyItemList.Any() == false)
				{
					// 開始点追加
					var adjustPoint = (this.CurrentBoard.IsBackText()
						&& (this.CurrentItem == ItemType.TRIMMER || this.CurrentItem == ItemType.CUTTER_V)
							? this.AdjustTextLinePoint(point) : this.AdjustGridPoint(point));
					this.DrawPointList.Add(adjustPoint);

					// 中央を基準にして広げる
					this.CenterZoom = Tool.IsModifierKey(Keys.Shift);
					this.DragMode = true;

					this.LineDrawn = false;
				}
			}

			this.PauseBlink();
		}
		#endregion

		#region マウスドラッグ(押したまま移動)

		/// <summary>
		/// マウスのドラッグ処理
		/// </summary>
		private void ViewerDialog_MouseMove(object sender, MouseEventArgs e)
		{
			// 他のアプリなどを重ねて表示させている最中に元のウインドウへ移動することあり
			if (this.IsActive == false)
			{
				return;
			}

			// ウィンドウの外側からドラッグしてきた場合も想定する
			if (e.Button != this.ClickedButton)
			{
				return;
			}

			var point = this.GetScrolledPoint(e.X, e.Y);
			var gridPoint = this.AdjustGridPoint(point);

			switch (this.Status)
			{
				case UIStatus.Draw:
					this.DrawMouseMove(e.Button, point, gridPoint);
					break;
				case UIStatus.ModifyMove:
				case UIStatus.ModifyDuplicate:
					// A non-negative X means the button is down in the modify status.
					if (this.ModifyStartPoint.X >= 0)
					{
						// Drawing the cursor again at the previous point erases it, because the
						// drawing is reversible.
						this.DrawMoveDuplicateCursor(this.ModifyPrevPoint);

						// Altで縦横どちらかに固定
						if (Tool.IsModifierKey(Keys.Alt))
						{
							// The axis with the smaller movement is fixed: from (100, 100) to
							// (130, 180) X moves 30 and Y 80, so X is held at 100.
							if (Math.Abs(this.ModifyStartPoint.X - gridPoint.X)
								< Math.Abs(this.ModifyStartPoint.Y - gridPoint.Y))
							{
								// 縦方向のみ移動
								gridPoint.X = this.ModifyStartPoint.X;
							}
							else
							{
								gridPoint.Y = this.ModifyStartPoint.Y;
							}
						}

						this.DrawMoveDuplicateCursor(gridPoint);
						this.ModifyPrevPoint = gridPoint;
					}
					break;
				case UIStatus.ModifyResize:
					{
						// Before the press only the resize direction under the pointer is tracked,
						// and the cursor changes only when that direction changes.
						if (this.ModifyStartPoint.X < 0)
						{
							// 最初の方向を指し示す
							var newSign = this.GetModifyResizeSign(gridPoint);
							if (newSign != this.ModifyResizeSign)
							{
								this.ModifyResizeSign = newSign;
								this.Cursor = this.GetResizeCursor(newSign);
							}
							break;
						}

						this.DrawResizeCursor(this.ModifyPrevPoint);

						this.DrawResizeCursor(gridPoint);
						this.ModifyPrevPoint = gridPoint;
					}
					break;
				case UIStatus.Presentation:
					// With no button held, link outlines follow the pointer; with the left button
					// held, the pointer scribbles.
					if (e.Button == MouseButtons.None)
					{
						// リンク
						this.DrawLinkReverse(point);
					}
					if (e.Button == MouseButtons.Left)
					{
						// お絵かき
						this.DrawScribbleReverse(point);
					}
					break;
			}
		}

		/// <summary>
		/// Handles a move in draw mode: a right drag resizes the dashed selection frame, a left
		/// drag in HAND scrolls, a move with no shape started tracks the text markers, and
		/// otherwise the outline of the current item follows the pointer.
		/// </summary>
		private void DrawMouseMove(MouseButtons button, Point point, Point adjustedPoint)
		{
			if (button == MouseButtons.Right)
			{
				// ダッシュ線表示
				if (this.RightClickPrev.X != int.MinValue)
				{
					this.HideDashedRect();
				}
				this.RightClickPrev = point;
				this.ShowDashedRect(Tool.DraggedPointsToRectangle(
					this.RightClickStart, this.RightClickPrev));
				// 範囲選択の枠だけで、描画中の図形には点を足さない
				return;
			}
			else if (this.CurrentItem == ItemType.HAND && button == MouseButtons.Left)
			{
				// マウスカーソルの移動量だけスクロールする
				var downPosition = this.PointToScreen(point);
				downPosition.Offset(this.AutoScrollPosition);

				// Dragging moves the content with the pointer. A drag that began at scroll (0,
				// 300) with the pointer at screen y 500 and is now at y 450 gives y = 300 - (450 -
				// 500) = 350, so dragging up scrolls down.
				var x = HandDownScrollPosition.X - (downPosition.X - HandDownPosition.X);
				var y = HandDownScrollPosition.Y - (downPosition.Y - HandDownPosition.Y);

				// マイナスになると勝手に補正がかかる
				this.AutoScrollPosition = new Point(x, y);
				this.Refresh();
			}
			else if (!this.DrawPointList.Any())
			{
				// 文字選択モードの処理
				if (this.CurrentBoard.IsBackText())
				{
					// Only X goes through GetPannedXWithoutStretch; Y is used as it stands.
					var pannedPoint = new Point(this.CurrentBoard.GetPannedXWithoutStretch(point.X), point.Y);

					Action wordAction = null;
					if (this.CurrentItem == ItemType.WORD_MARKER)
					{
						wordAction = () => this.WordBlockMarkerRect = this.SearchWordRectangle(pannedPoint);
					}
					else if (this.CurrentItem == ItemType.CODE_BLOCK_MARKER)
					{
						wordAction = () => this.WordBlockMarkerRect = this.SearchCodeBlockRectangle(pannedPoint);
					}
					if (wordAction != null)
					{
						// The previous shown rectangle is kept so the dashed frame is hidden only
						// when one was drawn and redrawn only on a change.
						var prev = this.WordBlockMarkerRectForDisp;
						wordAction();

						this.WordBlockMarkerRectForDisp = this.WordBlockMarkerRect;
						if (prev != this.WordBlockMarkerRectForDisp)
						{
							// 選択されている単語ブロックの矩形が変わっていたら再描画
							if (prev.IsEmpty == false)
							{
								this.HideDashedRect();
							}
							if (this.WordBlockMarkerRectForDisp.IsEmpty == false)
							{
								this.ShowDashedRectWithZoom(this.WordBlockMarkerRectForDisp);
							}
						}
					}
				}
				return;
			}

			switch (this.CurrentItem)
			{
				case ItemType.FREE:
					{
						// フリーハンド
						this.DrawPointList.Add(adjustedPoint);
						int c = this.DrawPointList.Count;
						if (1 < c)
						{
							ControlPaint.DrawReversibleLine(
								this.GetCursorPoint(DrawPointList[c - 2]), this.GetCursorPoint(DrawPointList[c - 1]), FRAME_BACK_COLOR);
						}
					}
					break;
				case ItemType.ERASER:
				case ItemType.SYRINGE:
				case ItemType.HAND:
					break;
				case ItemType.SQUARE:    // 四角
				case ItemType.OVAL:    // 円
				case ItemType.IMAGE:      // 画像
				case ItemType.SCISSORS:   // 鋏
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseFour(),
						p => p);
					break;
				case ItemType.TRIMMER:   // トリマー
					if (this.CurrentBoard.IsBackText())
					{
						this.DrawItemMouseMove(adjustedPoint,
							() => this.DrawReverseVert(),
							p => this.AdjustTextLinePoint(p));
					}
					else
					{
						this.DrawItemMouseMove(adjustedPoint,
							() => this.DrawReverseFour(),
							p => this.AdjustNearTrimmerEnd(p));
					}
					break;
				case ItemType.CROSS:     // 十字線
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseCross(),
						p => this.AdjustCrossPoint(p));
					break;
				case ItemType.TEXT:       // 文字
				case ItemType.WORD_MARKER:	// 単語マーカー
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseFour(),
						p => p);
					break;
				case ItemType.LOUPE:     // 虫眼鏡
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseFour(),
						p => this.AdjustLoupePoint(p));
					break;
				case ItemType.CUTTER_H:   // はさみ（水平）
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseFourFree(),
						p => this.AdjustCutterPoint(p));
					break;
				case ItemType.CUTTER_V:   // はさみ（垂直）
					this.DrawItemMouseMove(adjustedPoint,
						() => this.DrawReverseVert(),
						p => this.AdjustTextLinePoint(p));
					break;
				case ItemType.LINE:      // 線
				case ItemType.ARROW:	// 矢印
				case ItemType.RULER:	// 定規
					// Lines, arrows and rulers use the pointer position read inside
					// DrawLineMouseMove rather than the adjusted point.
					this.DrawLineMouseMove(false);
					break;
				case ItemType.POLYGON:    // 多角形
					this.DrawLineMouseMove(true);
					break;
				case ItemType.CODE_BLOCK_MARKER:	// コードブロック
				default:
					break;
			}
		}

		/// <summary>
		/// Outside the modify statuses, a new shape's point is rounded to the nearest grid
		/// crossing, except in HAND, FREE and ERASER: with a grid of 20, x 29 gives floor(39 / 20)
		/// = 1, so 20, and x 31 gives floor(41 / 20) = 2, so 40. Without a grid the point is
		/// returned as it stands.
		/// </summary>
		private Point AdjustGridPoint(Point position)
		{
			int x = position.X;
			int y = position.Y;

			if (this.CurrentBoard.GridEnabled)
			{
				// グリッド線に吸着
				var gridSize_f = this.CurrentBoard.GetZoomedXDouble(this.CurrentBoard.GridSize);
				var gridSize_s = this.CurrentBoard.GetZoomedYDouble(this.CurrentBoard.GridSize);

				if (this.Status == UIStatus.ModifyDuplicate
					|| this.Status == UIStatus.ModifyMove
					|| this.Status == UIStatus.ModifyResize)
				{
					// 配列内のX、Yの最小値と最大値を取得
					// 線状アイテムはアンスナップであるため除く
					var allPoints = this.ModifyItemList
						.Where(i => i.Mode != ItemType.FREE).SelectMany(i => i.Points);

					if (allPoints.Any())
					{
						// 移動中の図形をグリッドに吸着させる
						var first = true;
						// The loop runs twice: first is true for the X pass, the toggle makes it
						// false and the loop repeats for Y, and the next toggle makes it true
						// again and ends the loop.
						do
						{
							var pMin = (first
								? allPoints.Min(p => p.X)
								: allPoints.Min(p => p.Y));
							var pMax = (first
								? allPoints.Max(p => p.X)
								: allPoints.Max(p => p.Y));
							// mag is the drag distance so far on this axis, and 0 before the
							// button is pressed.
							var mag = (first
								? this.ModifyStartPoint.X < 0 ? 0 : position.X - this.ModifyStartPoint.X
								: this.ModifyStartPoint.Y < 0 ? 0 : position.Y - this.ModifyStartPoint.Y);
							var gridSize = (first ? gridSize_f : gridSize_s);
							double zoom = (first ? this.CurrentBoard.ComputeXZoom() / 100d : 1);

							var ps = new List<int>() { pMin };
							// When both edges are equal only one is tested.
							if (pMin < pMax)
							{
								ps.Add(pMax);
							}

							// 両端
							var dist = double.MaxValue;
							var dest = 0;
							foreach (var p in ps)
							{
								// current is the edge's offset past the grid line below it, and
								// _dist is its distance to the nearer grid line. With a grid of
								// 20, a left edge at 105 gives 5, and a right edge at 190 gives
								// 10, so the left edge wins and dest is -5, moving it onto 100.
								var current = ((p * zoom) + mag) % gridSize;
								var _dist = gridSize / 2 - Math.Abs(current - gridSize / 2);
								if (_dist < dist)
								{
									dist = _dist;
									// In the lower half the edge moves back by current; otherwise
									// it moves forward to the next line, rounded up.
									dest = (current < gridSize / 2 ? (int)-current : (int)Math.Ceiling(gridSize - current));
								}
							}

							if (first)
							{
								x += dest;
							}
							else
							{
								y += dest;
							}

							// X、Yの順に処理
						} while ((first = !first) == false);
					}
				}
				else
				{
					// 新規挿入時の図形挿入開始位置に使用される
					if ((this.CurrentItem != ItemType.HAND)
						&& this.CurrentItem != ItemType.FREE
						&& this.CurrentItem != ItemType.ERASER)
					{
						var numX = Math.Floor((position.X + gridSize_f / 2) / gridSize_f);
						var numY = Math.Floor((position.Y + gridSize_s / 2) / gridSize_s);

						// 座標はintで保持することが多い
						x = (int)(numX * gridSize_f);
						y = (int)(numY * gridSize_s);
					}
				}
			}

			return new Point(x, y);
		}

		/// <summary>
		/// Needs exactly two points. It measures the text in a font sized from the frame height and
		/// adds 2 pixels, then narrows or widens the frame as the settings allow and rounds the
		/// right edge up to the grid. For example, a frame from x 100 to 300 with text 150.4 wide
		/// gives width 152 and newX 252 when shortening is on, and with a grid of 20 that rounds up
		/// to 260. It returns true only when the end point changed.
		/// </summary>
		private bool AdjustTextEnd(DrawItem textItem)
		{
			if (textItem.Points.Count != 2)
			{
				return false;
			}

			var frameWidth = textItem.Points.Last().X - textItem.Points.First().X;
			var frameHeight = textItem.Points.Last().Y - textItem.Points.First().Y;
			using (var g = this.CreateGraphics())
			using (var font = Tool.CreateFont(textItem.TextFont, frameHeight))
			{
				var strSize = g.MeasureString(textItem.Text, font);
				var newX = textItem.Points[1].X;
				var width = (int)(strSize.Width + 2);
				if ((Properties.Settings.Default.TextAutoShorten && width < frameWidth)
					|| (Properties.Settings.Default.TextAutoExpand && frameWidth < width))
				{
					newX = textItem.Points[0].X + width;
				}
				if (this.CurrentBoard.GridEnabled)
				{
					var gridSize_f = this.CurrentBoard.GetZoomedXDouble(this.CurrentBoard.GridSize);
					var numX = Math.Ceiling(newX / gridSize_f);
					newX = (int)(gridSize_f * numX);
				}
				if (newX == textItem.Points.Last().X)
				{
					return false;
				}
				textItem.Points[1] = new Point(newX, textItem.Points.Last().Y);
				return true;
			}
		}

		/// <summary>
		/// Expects DrawPointList to hold only the start point, as DrawItemMouseMove leaves it, and
		/// a client area with non-zero width and height.
		/// </summary>
		private Point AdjustLoupePoint(Point point)
		{
			int x = point.X;
			int y = point.Y;

			// ビューワの縦横比に合わせる
			var start = this.DrawPointList.Last();
			// The shorter side is stretched to the window's aspect: on a 1600x900 client, from (0,
			// 0) to (100, 200), yAdjusted is 200 * 1600 / 900 = 355 and xAdjusted is 56, so x
			// becomes 355 and the frame is 355 by 200.
			int preX = point.X - start.X;
			int preY = point.Y - start.Y;
			int yAdjusted = Math.Abs(preY * this.ClientSize.Width / this.ClientSize.Height);
			int xAdjusted = Math.Abs(preX * this.ClientSize.Height / this.ClientSize.Width);
			if (Math.Abs(preX) < yAdjusted)
			{
				x = start.X + (yAdjusted * Math.Sign(preX));
			}
			else if (Math.Abs(preY) < xAdjusted)
			{
				y = start.Y + (xAdjusted * Math.Sign(preY));
			}

			double zoom = this.CurrentBoard.ZoomPower.GetPowerDouble();
			double MAX_ZOOM_POWER = 30d;
			double commonDenominator = (this.CenterZoom ? 2d : 1d);
			// 最小サイズ
			int width = (int)((double)this.ClientSize.Width * zoom / MAX_ZOOM_POWER / commonDenominator);
			preX = x - start.X;
			if (Math.Abs(preX) < width)
			{
				x = start.X + (Math.Sign(preX) * width);
				int height = (int)((double)this.ClientSize.Height * zoom / MAX_ZOOM_POWER / commonDenominator);
				// If y equals start.Y the sign is zero and y stays on the start row.
				y = start.Y + (Math.Sign(y - start.Y) * height);
			}

			return new Point(x, y);
		}

		/// <summary>
		/// 2点で決まる図形の描画中の枠を、マウスに合わせて描き直す
		/// </summary>
		/// <param name="adjustedPoint">グリッドに合わせた位置</param>
		/// <param name="drawReverse">枠の反転描画(2回で消える)</param>
		/// <param name="adjust">図形ごとの位置の補正</param>
		private void DrawItemMouseMove(Point adjustedPoint, Action drawReverse, Func<Point, Point> adjust)
		{
			// 前の枠を消す
			if (this.LineDrawn && 1 < this.DrawPointList.Count)
			{
				drawReverse();
			}

			// 補正は始点を最後の点として測るので、終点を外してから求める
			if (1 < this.DrawPointList.Count)
			{
				this.DrawPointList.RemoveRange(1, this.DrawPointList.Count - 1);
			}
			// The Alt and Ctrl adjustment is applied before the item's own adjustment, and the
			// result replaces the previous end point.
			this.DrawPointList.Add(adjust(this.AdjustDrawPointWithAltCtrl(adjustedPoint)));

			drawReverse();
			this.LineDrawn = true;
		}

		/// <summary>
		/// 線の描画中、最後の点をマウスに合わせて描き直す
		/// 右クリックで中間点を確定すると(LineDrawn = false)、次の点を追加する
		/// </summary>
		/// <param name="polygon">多角形なら閉じる辺も描き、始点の近くでは始点に合わせる</param>
		private void DrawLineMouseMove(bool polygon)
		{
			// The pointer is read at call time rather than taken from the event, then scrolled and
			// snapped like the other points.
			var clientPoint = this.PointToClient(Control.MousePosition);
			var point = this.AdjustGridPoint(this.GetScrolledPoint(clientPoint.X, clientPoint.Y));

			// Draws the newest segment and, for a polygon with three or more points, the closing
			// edge too, so one call shows the outline and a second call erases it.
			void drawReverse()
			{
				int c = this.DrawPointList.Count;
				ControlPaint.DrawReversibleLine(
					this.GetCursorPoint(this.DrawPointList[c - 2]), this.GetCursorPoint(this.DrawPointList[c - 1]), FRAME_BACK_COLOR);
				if (polygon && 3 <= c)
				{
					// 右クリックで閉じる辺を描くときと同じ向きで描く
					ControlPaint.DrawReversibleLine(
						this.GetCursorPoint(this.DrawPointList.First()), this.GetCursorPoint(this.DrawPointList.Last()), FRAME_BACK_COLOR);
				}
			}

			// 前の線を消して終点を外す
			if (this.LineDrawn && 1 < this.DrawPointList.Count)
			{
				// The last point is the moving end, so it is removed here and added again below at
				// the new position.
				drawReverse();
				this.DrawPointList.RemoveAt(this.DrawPointList.Count - 1);
			}

			var first = this.DrawPointList.First();
			// A polygon with at least one fixed edge closes onto its start when the pointer is
			// within POLYGON_TERMINAL_ADJUST on both axes: with a start at (50, 50), (58, 43)
			// snaps to (50, 50).
			if (polygon && 2 <= this.DrawPointList.Count
				&& Math.Abs(point.X - first.X) <= POLYGON_TERMINAL_ADJUST
				&& Math.Abs(point.Y - first.Y) <= POLYGON_TERMINAL_ADJUST)
			{
				point = first;
			}
			this.DrawPointList.Add(point);

			drawReverse();
			this.LineDrawn = true;
		}

		private void DrawReverseFour()
		{
			// 文字の枠は中央基準にしない(DrawMouseUp と同じ)
			ControlPaint.DrawReversibleFrame(
				this.GetCursorRectangle(this.CurrentItem != ItemType.TEXT && this.CenterZoom), FRAME_BACK_COLOR, FrameStyle.Dashed);
		}

		/// <summary>
		/// 横方向の範囲を、画面の上端から下端までの帯で表す
		/// </summary>
		private void DrawReverseFourFree()
		{
			// -AutoScrollPosition.Y is the board y at the top of the view, so the band covers the
			// visible height between the left and right of the chosen range.
			var rect = this.GetPointedRectangle(this.CenterZoom);
			ControlPaint.DrawReversibleFrame(this.GetCursorRectangle(
				new Point(rect.Left, -this.AutoScrollPosition.Y),
				new Point(rect.Right, this.ClientSize.Height - this.AutoScrollPosition.Y)), FRAME_BACK_COLOR, FrameStyle.Dashed);
		}

		/// <summary>
		/// 縦方向の範囲を、画面の左端から右端までの帯で表す
		/// </summary>
		private void DrawReverseVert()
		{
			// -AutoScrollPosition.X is the board x at the left of the view, so the band covers the
			// visible width between the top and bottom of the chosen range.
			var rect = this.GetPointedRectangle(this.CenterZoom);
			ControlPaint.DrawReversibleFrame(this.GetCursorRectangle(
				new Point(-this.AutoScrollPosition.X, rect.Top),
				new Point(this.ClientSize.Width - this.AutoScrollPosition.X, rect.Bottom)), FRAME_BACK_COLOR, FrameStyle.Dashed);
		}

		/// <summary>
		/// 十字線(枠の対角線)
		/// </summary>
		private void DrawReverseCross()
		{
			// The two lines are the diagonals of the frame.
			var rect = this.GetCursorRectangle(this.CenterZoom);
			ControlPaint.DrawReversibleLine(new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Bottom), FRAME_BACK_COLOR);
			ControlPaint.DrawReversibleLine(new Point(rect.Left, rect.Bottom), new Point(rect.Right, rect.Top), FRAME_BACK_COLOR);
		}

		/// <summary>
		/// トリマー: ボードの端の近く(または外)ならボードの端に合わせる
		/// </summary>
		private Point AdjustNearTrimmerEnd(Point point)
		{
			// Values below POLYGON_TERMINAL_ADJUST, including negative ones, go to 0, and values
			// within that distance of the end or past it go to the end. For an end of 800, 7 gives
			// 0, 795 gives 800 and 400 stays.
			int adjust(int p, int end)
			{
				if (p < POLYGON_TERMINAL_ADJUST)
				{
					return 0;
				}
				return (end - POLYGON_TERMINAL_ADJUST < p) ? end : p;
			}
			return new Point(
				adjust(point.X, this.CurrentBoard.GetZoomedX(this.CurrentBoard.Width)),
				adjust(point.Y, this.CurrentBoard.GetZoomedY(this.CurrentBoard.Height)));
		}

		/// <summary>
		/// 十字線: 長い辺に合わせて正方形にする
		/// </summary>
		private Point AdjustCrossPoint(Point point)
		{
			var start = this.DrawPointList.Last();
			// Both sides take the larger movement, keeping each direction: from a start of (10,
			// 10) to (40, 0) the size is 30, so the point becomes (40, -20).
			int size = Math.Max(Math.Abs(point.X - start.X), Math.Abs(point.Y - start.Y));
			return new Point(
				start.X + (point.X < start.X ? -size : size),
				start.Y + (point.Y < start.Y ? -size : size));
		}

		/// <summary>
		/// 横方向のカッター: ボードの幅の中に収める
		/// </summary>
		private Point AdjustCutterPoint(Point point)
		{
			// X is clamped between 0 and the zoomed board width, and Y is left as it is.
			int right = this.CurrentBoard.GetZoomedX(this.CurrentBoard.Width);
			return new Point(Math.Max(0, Math.Min(right, point.X)), point.Y);
		}
		#endregion
	}
}
