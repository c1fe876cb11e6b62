/*
 * Runs the small always-on-top toolbar that captures a screen, the clipboard or a file and opens
 * the result in ViewerDialog windows at a chosen zoom power. It also decides between a first
 * instance, which serves an IPC object, and a later instance, which hands its files over and
 * exits. Most captures go Zoom → Address (area chosen over a PasteForm with an AreaForm) →
 * ZoomBitmap → OpenViewerDialog; a closed viewer comes back through CloseViewerDialog →
 * InsertBoard → InsertHistory. Handlers share ZoomPower/AutoPower, the remembered area (AreaRect,
 * AreaEnable, AreaScreen) and the BmpJoiner scroll-capture state. The constructor only collects
 * start arguments; Load must settle the single-instance question before opening any of them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting;

namespace Magjector
{
	/// <summary>
	/// メインフォームクラス
	/// </summary>
	public partial class MainForm : Form
	{
		/// <summary>ズーム値の候補</summary>
		int[] ZOOM_POWERS = { AUTO_ZOOM, 900, 800, 700, 600, 500, 450, 400, 350, 300, 250, 200, 150, 100 };

		/// <summary>表示中ブラックボード一覧</summary>
		public List<ViewerDialog> ViewerList { get; private set; } = new List<ViewerDialog>();
		/// <summary>過去のブラックボード一覧</summary>
		public List<BoardHistory> BoardHistoryList { get; private set; } = new List<BoardHistory>();

		/// <summary>メイン画面位置のデフォルト値（暫定）</summary>
		const int DEFAULT_POSITION_X = 100;
		/// <summary>メイン画面位置のデフォルト値（暫定）</summary>
		const int DEFAULT_POSITION_Y = 100;

		/// <summary>拡大率プルダウンに記憶している拡大率（0＝AUTO）</summary>
		const int AUTO_ZOOM = 0;

		/// <summary>拡大設定</summary>
		int ZoomPower;

		/// <summary>自動計算された設定倍率</summary>
		int AutoPower;

		/// <summary>ブラックボード背景のデフォルト値</summary>
		Color BLACKBOARD_DEFAULT_COLOR = Color.FromArgb(0, 64, 0);

		/// <summary>指定拡大率プルダウン</summary>
		ContextMenuStrip ZoomPowerMenu = new ContextMenuStrip();
		/// <summary>指定拡大率プルダウンの倍率・メニュー対応表</summary>
		Dictionary<ToolStripMenuItem, int> ZoomPowerDictionary = new Dictionary<ToolStripMenuItem, int>();
		/// <summary>常駐モード時の指定拡大率プルダウンの倍率・メニュー対応表</summary>
		Dictionary<ToolStripMenuItem, int> ZoomPowerDictionaryForNotify = new Dictionary<ToolStripMenuItem, int>();

		/// <summary>常駐モード時の表示対象スクリーン番号</summary>
		int TargetScreenIndexForNotify = 0;

		/// <summary>部分拡大対象領域</summary>
		Rectangle AreaRect = new Rectangle();

		/// <summary>部分拡大対象領域の有効／無効</summary>
		bool AreaEnable = false;

		/// <summary>部分拡大対象領域のスクリーン</summary>
		Screen AreaScreen = null;

		/// <summary>プレゼンテーションモードが起動モードに指定されているか否か</summary>
		bool PresentationMode = false;

		/// <summary>プレゼンテーション対象の.magjectorファイル一覧</summary>
		List<string> PresentationFiles = null;

		#region -- スクロールキャプチャ --

		/// <summary>ビットマップの結合担当者</summary>
		BitmapJoiner BmpJoiner = new BitmapJoiner();

		/// <summary>結合処理に使ったスクリーンイメージ</summary>
		Screen JointedScreen = null;

		/// <summary>結合処理に使ったスクリーンイメージが全画面拡大表示で採取したものか否か</summary>
		bool JointedFullScreen = false; 

		#endregion

		#region -- 画像キャッシュ --

		/// <summary>
		/// 画像キャッシュ
		/// </summary>
		ImageCache Images = new ImageCache();

		#endregion

		#region -- サウンドキャッシュ --

		/// <summary>
		/// サウンドキャッシュ
		/// </summary>
		SoundCache Sounds = new SoundCache();

		#endregion

		#region -- ルーレットキャッシュ --

		/// <summary>
		/// ルーレットキャッシュ
		/// </summary>
		RouletteCache Roulettes = new RouletteCache();

		#endregion

		/// <summary>オープン対象ファイルリスト</summary>
		List<string> CommandFileList = null;

		/// <summary>後続プロセスから受け取ったファイルオープン要求</summary>
		IpcMessage.IpcMessageEventArgs OpenFileMessageArg = null;

		/// <summary>
		/// 操作マニュアルを開いた状態であるか否か
		/// </summary>
		bool OperationManual = false;

		#region -- プレゼンテーション起動モード用 --

		/// <summary>
		/// Named mutex held by the first instance. A later instance sets it to null, so FormClosed
		/// releases it only in the process that owns it.
		/// </summary>
		System.Threading.Mutex AntiMultiMutex;

		/// <summary>
		/// In the first instance this is the object published with RemotingServices.Marshal, whose
		/// OnReceive event fires; in a later instance it is a proxy to that object.
		/// </summary>
		private IpcMessage OpenFileMessage;

		#endregion

		#region -- メイン --

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainForm()
		{
			InitializeComponent();

			// Element 0 is the executable path, which is why the presentation and file filters
			// below use Skip(1).
			string[] args = Environment.GetCommandLineArgs();

			// The list is non-null after construction, so Load can call Any on it without a check.
			CommandFileList = new List<string>();

			// プレゼンテーションモードは、Shiftキー押下または起動パラメタ指定で有効になる。

			PresentationMode = (Tool.IsModifierKey(Keys.Shift) || args.Skip(1).Any(f => f.Equals(Constants.OPTION_PRESENTATION, StringComparison.CurrentCultureIgnoreCase)));

			OperationManual = false;

			// 操作説明の起動パラメタから起動モードを設定する。

			string operationManualFolder = string.Empty;
			// This check scans the whole array, element 0 included, unlike the other filters.
			if (args.Any(f => f.Equals(Constants.OPTION_MANUAL, StringComparison.CurrentCultureIgnoreCase)))
			{
				operationManualFolder = Constants.MANUAL_FOLDER;
			}
			
			// The folder stays empty unless the manual option was given, so only then is the
			// manual branch taken; in that branch no other argument is added to the file list.
			if (operationManualFolder.Any())
			{
				// 操作説明フォルダの場合

				string manualFilePath = Tool.GetFirstPresentationFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), operationManualFolder));

				// If the returned path is empty, the list stays empty and Load treats this start
				// like one with no files, showing the manual only on a version change.
				if (manualFilePath.Any())
				{
					// 操作説明

					// 対象フォルダがプレゼンテーションフォルダである場合

					PresentationMode = true;
					// Both flags travel with the path to OpenFiles, which opens it as a
					// presentation in manual form.
					OperationManual = true;
					CommandFileList.Add(@manualFilePath);
				}
			}
			else
			{
				// 開く対象のファイルリスト（プレゼンモード起動以外の起動パラメタすべて）

				CommandFileList.AddRange(
					args.Skip(1)
					.Where(f => !f.Equals(Constants.OPTION_PRESENTATION, StringComparison.CurrentCultureIgnoreCase))
					);
			}
		}

		/// <summary>
		/// メイン画面初期化時のイベントハンドラ
		/// </summary>
		/// <param name="sender">メイン画面</param>
		/// <param name="e">パラメタ</param>
		private void MainForm_Load(object sender, EventArgs e)
		{
			// よくつかうボタンの垂直位置を揃える

			JointButton.Top = JointCompleteButton.Top = JointCancelButton.Top = ZoomScreenButton.Top;

			// Shows the normal buttons and hides the Join row, as BmpJoiner is idle at this point.
			UpdateButtonsStates();

			// 多重起動を調べる

			// 後続起動の場合、ファイルを先行プロセスに渡して終了する

			AntiMultiMutex = new System.Threading.Mutex(false, "Example Maker - Magjector");
			// Mono does not share a named mutex between processes, so the IPC channel, which only
			// one process can serve, also tells whether another instance runs.
			IpcServerChannel serverChannel = null;
			// Creating the server channel throws when another process already serves this port
			// name; the exception is swallowed and the null channel marks this process as a later
			// instance.
			try
			{
				serverChannel = new IpcServerChannel(Constants.IPC_PORT_NAME);
			}
			catch (Exception)
			{
			}

			// Both must hold: the mutex taken without waiting and the channel created. Otherwise
			// this process goes down the later-instance path.
			if (AntiMultiMutex.WaitOne(0, false) && serverChannel != null)
			{
				// 最初に起動された場合

				// エラーハンドリングはかかない。

				ChannelServices.RegisterChannel(serverChannel, false);
				// The receiver is wired before publishing, so any message that arrives reaches
				// OnReceiveIpcMessage.
				OpenFileMessage = new IpcMessage();
				OpenFileMessage.OnReceive += OnReceiveIpcMessage;

				RemotingServices.Marshal(OpenFileMessage, Constants.IPC_MESSAGE_NAME,
					typeof(IpcMessage));
			}
			else
			{
				// 後続起動の場合

				// 先行オープンプロセスがあるなら
					
				AntiMultiMutex = null;

				// A later instance with files forwards them; without files it only reports that
				// one is running. Both paths end the process.
				if (CommandFileList.Any())
				{
					// ファイルを開く場合はファイル通知する

					try
					{
						// 親プロセスにファイルを渡す

						ChannelServices.RegisterChannel(new IpcClientChannel(), false);

						// リモートの表示プロセス上に存在するIpcMessage型のインスタンスをActivatorのGetObjectメソッドを使って取得する

						OpenFileMessage = (IpcMessage)Activator.GetObject(typeof(IpcMessage), string.Format("ipc://{0}/{1}", Constants.IPC_PORT_NAME, Constants.IPC_MESSAGE_NAME));
						// This call crosses to the first instance. Any remoting failure lands in
						// the catch below, and this process exits without opening anything.
						// Paths go as full paths, since the first instance has its own current folder.
						OpenFileMessage.Send(CommandFileList.Select(f => Path.GetFullPath(f)).ToArray(), PresentationMode, OperationManual);
					}
					catch (Exception)
					{
						// On a failed handover the user is told, and the process exits before the
						// common exit below.
						MessageBox.Show("cannot open file.", "Magjector");
						System.Windows.Forms.Application.Exit();
						return;
					}
				}
				else
				{
					MessageBox.Show("Magjector is already started.", "Magjector");
				}

				// 終了する

				System.Windows.Forms.Application.Exit();
				// Returning here keeps a later instance from touching settings, window position or
				// files below.
				return;
			}

			// 自動保存設定を初期化する

			Properties.Settings.Default.AutoSave = false;
			// Every start turns auto-save off and the show-viewer flag on, so an auto-save choice
			// made with Alt in ZoomBitmap lasts for one run only.
			Properties.Settings.Default.ShowViewerWindowAfterAutoSave = true;
			// Saved now so the reset holds even if this run ends abnormally.
			Properties.Settings.Default.Save();

			// メイン画面の位置を決める

			Point prevLocation = Properties.Settings.Default.MainFormLocation;
			// The saved position is reused only when its top-left point lies inside some screen; a
			// position on a detached monitor falls back to (100, 100).
			Location = Screen.AllScreens.Any(s => s.Bounds.Contains(prevLocation)) ? prevLocation : new Point(DEFAULT_POSITION_X, DEFAULT_POSITION_Y);

			// 拡大率プルダウンの初期化

			ZoomPower = Properties.Settings.Default.Zoom;

			// A saved power that is not one of the presets can only be a computed Auto value, so
			// it is kept as AutoPower.
			var zps = new List<int>(ZOOM_POWERS);
			if (!zps.Contains(ZoomPower))
			{
				// Example: a saved 327 gives AutoPower 327, and SetZoomMenu lists Auto, 327%, a
				// separator, then 900% down to 100%.
				AutoPower = ZoomPower;
			}

			ZoomPowerMenu.RenderMode = ToolStripRenderMode.System;

			UpdateZoomPowerButton();

			// 起動コマンドでファイル指定されているならオープンする
			// プレゼンテーションモード="true"指定時には、1ファイル指定でもプレゼンテーション表示として起動する

			if (CommandFileList.Any())
			{
				// The flags come from the constructor: Shift at start, the presentation option, or
				// the manual folder.
				OpenFiles(CommandFileList.ToArray(), PresentationMode, OperationManual);
			}
			else
			{
				// With no files to open, the manual is shown once on the first run and after each
				// change of assembly version.
				string currentVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				string lastVer = Properties.Settings.Default.LastVersion;

				// A null LastVersion, as on a first run, counts as a change.
				if (lastVer == null || ! lastVer.Equals(currentVer))
				{
					Properties.Settings.Default.LastVersion = currentVer;
					Properties.Settings.Default.Save();

					ShowOperationManual(Constants.MANUAL_FOLDER);
				}
			}
		}

		/// <summary>
		/// Remoting calls arrive off the UI thread, so the call is re-posted with Invoke before any
		/// form state is touched.
		/// </summary>
		void OnReceiveIpcMessage(IpcMessage.IpcMessageEventArgs arg)
		{
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(delegate() { OnReceiveIpcMessage(arg); }));
				return;
			}

			// Only the argument stored last is opened when the timer fires, so two requests inside
			// 500 ms open only the second.
			OpenFileMessageArg = arg;
			// The timer moves the actual opening out of the remoting call, so the sender's Send
			// returns before any dialog is shown.
			OpenFileTimer.Interval = 500;
			OpenFileTimer.Start();
		}

		/// <summary>
		/// メイン画面表示時のイベントハンドラ
		/// </summary>
		/// <param name="sender">メイン画面</param>
		/// <param name="e">パラメタ</param>
		private void MainForm_Shown(object sender, EventArgs e)
		{
			// Tray mode shows only the notify icon and hides the toolbar; normal mode does the
			// opposite.
			bool stayNotify = Properties.Settings.Default.StayNotify;
			MainNotifyIcon.Visible = stayNotify;
			Visible = !stayNotify;
		}

		/// <summary>
		/// 指定拡大率プルダウンの更新
		/// </summary>
		/// <param name="menuItems">プルダウン項目</param>
		/// <param name="menuDict">プルダウンの倍率・ボタン対応表</param>
		void SetZoomMenu(ToolStripItemCollection menuItems, Dictionary<ToolStripMenuItem, int> menuDict)
		{
			// Each item's Checked mirrors the current ZoomPower, and its power is recorded in the
			// given dictionary for ZoomPowerMenuItem_Click to read.
			Action<int> addStripMenu = (z) =>
			{
				ToolStripMenuItem item0 = new ToolStripMenuItem(FormatZoom(z), null, ZoomPowerMenuItem_Click)
				{
					Checked = (ZoomPower == z),
				};
				menuItems.Add(item0);
				menuDict[item0] = z;
			};

			// Both the items and the dictionary are rebuilt from nothing, so the dictionary never
			// keeps items from an earlier build.
			menuDict.Clear();

			menuItems.Clear();
			// Order produced: Auto, then the computed power when one exists, a separator, then the
			// presets 900% down to 100%.
			foreach (int z in ZOOM_POWERS)
			{
				addStripMenu(z);
				if (z == AUTO_ZOOM)
				{
					// AutoPower stays 0 until Address computes an Auto zoom or Load restores a
					// non-preset value.
					if (AUTO_ZOOM < AutoPower)
					{
						addStripMenu(AutoPower);
					}
					menuItems.Add(new ToolStripSeparator());
				}
			}
		}

		/// <summary>
		/// メニュー画面を開く時のイベントハンドラ
		/// </summary>
		/// <param name="sender">メイン画面</param>
		/// <param name="e">パラメタ</param>
		void NotifyMenuStrip_Opening(object sender, CancelEventArgs e)
		{
			Action<IEnumerable<ToolStripItem>, bool> setVisibility = (menus, visible) =>
			{
				foreach (var menu in menus)
				{
					menu.Visible = visible;
				}
			};

			// The parent item's label shows the current power, e.g. "% - Zoom (Auto)" or "% - Zoom
			// (400%)".
			SelectZoomPowerMenuItem.Text = string.Format("% - Zoom ({0})", FormatZoom(ZoomPower));

			// While a scroll capture is running only the join items show; otherwise only the
			// normal ones.
			setVisibility(new ToolStripItem[] { MagnifyScreenMenuItem, LiveModeMenuItem, MagnifyClipboardMenuItem, ShowBlackboardMenuItem, ShowHistoryMenuItem, ShowMultiSearchMenuItem, OpenFileMenuItem }, !BmpJoiner.IsWorking);
			setVisibility(new ToolStripItem[] { JointMenuItem, CompleteJointMenuItem, CancelJointMenuItem, JointMenuSeparator }, BmpJoiner.IsWorking);

			// The tray submenu fills ZoomPowerDictionaryForNotify, not the toolbar's dictionary,
			// which sets how the click handler treats it.
			SetZoomMenu(SelectZoomPowerMenuItem.DropDownItems, ZoomPowerDictionaryForNotify);

			int screenCount = Screen.AllScreens.Length;

			// The screen choice is offered only with two or more screens and no scroll capture
			// running.
			TargetScreenMenuItem.Visible = (!BmpJoiner.IsWorking && 1 < screenCount);
			if (0 < screenCount)
			{
				// Rebuilt on every opening, so added or removed monitors are picked up.
				TargetScreenMenuItem.DropDownItems.Clear();

				// Indexes past the table get "{n}th", e.g. index 3 shows "4th".
				string[] screenNames = { "Primary", "Secondary", "3rd" };

				foreach (int index in Enumerable.Range(0, screenCount))
				{
					var targetScreenMenuItem = new ToolStripMenuItem
					{
						Text = (index < screenNames.Length ? screenNames[index] : string.Format("{0}th", index + 1)),
						Checked = (index == TargetScreenIndexForNotify),
					};

					targetScreenMenuItem.Click += ScreenMenuItem_Click;

					TargetScreenMenuItem.DropDownItems.Add(targetScreenMenuItem);

					// The label updates only for a checked item; if the stored index is out of
					// range nothing is checked and the label keeps its last text.
					if (targetScreenMenuItem.Checked)
					{
						TargetScreenMenuItem.Text = string.Format("Target Screen({0})", targetScreenMenuItem.Text);
					}
				}
			}
		}

		private void ScreenMenuItem_Click(object sender, EventArgs e)
		{
			var screenMenuItem = sender as ToolStripMenuItem;

			if (screenMenuItem == null)
			{
				return;
			}

			// Items were added in Screen.AllScreens order, so the item position is the screen
			// index; a -1 from IndexOf is clamped to 0.
			int selectedIndex = TargetScreenMenuItem.DropDownItems.IndexOf(screenMenuItem);
			TargetScreenIndexForNotify = Math.Max(0, selectedIndex);
		}

		#endregion

		#region -- イベントハンドラ --

		/// <summary>
		/// スクリーン拡大クリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomScreenButton_Click(object sender, EventArgs e)
		{
			// A null screen ends the click with nothing shown.
			Screen targetScreen = GetTargetScreen();
			if (targetScreen == null)
			{
				return;
			}

			// Alt+Ctrl+Shiftならライブモード

			if (Tool.IsModifierKey(Keys.Alt, Keys.Control, Keys.Shift))
			{
				// All three modifiers held switch to live mode instead of a still capture.
				ShowLiveDialog(targetScreen);
				return;
			}

			// The toolbar, or the tray icon in tray mode, is hidden while windows are listed and
			// the screen is captured.
			ShowMainWindow(false);

			Rectangle targetBounds = targetScreen.Bounds;
			// Top-level rectangles come from Tool.GetExWindowRect when Tool.IsAeroEnabled is true,
			// else Tool.GetWindowRect; child windows below always use Tool.GetWindowRect.
			bool isAeroEnabled = Tool.IsAeroEnabled();

			// 画面内のウィンドウ矩形だけを残す

			IEnumerable<Rectangle> filterRects(IEnumerable<Rectangle> rects)
			{
				// Keeps distinct, non-empty rectangles strictly smaller than the screen in both
				// sides. On a 1920x1080 screen a 1920x1040 window is dropped and an 800x600 one
				// kept; position is not checked.
				return rects.Distinct().Where(r => !r.IsEmpty && r != targetBounds && 0 < r.Width && 0 < r.Height && r.Width < targetBounds.Width && r.Height < targetBounds.Height);
			}

			// オートファインディング用のウィンドウ一覧を作る

			List<IntPtr> topHandles = Tool.GetTopWindowHandles().ToList();
			List<Rectangle> winRectList = filterRects(topHandles.Select(h => isAeroEnabled ? Tool.GetExWindowRect(h) : Tool.GetWindowRect(h))).ToList();

			foreach (IntPtr topHandle in topHandles)
			{
				// Child windows of each top-level window are added after the filtered top-level
				// rectangles.
				winRectList.AddRange(filterRects(Tool.GetChildWindowHandles(topHandle).Select(h => Tool.GetWindowRect(h))));
			}

			// The capture is taken before the toolbar reappears, so the toolbar is not in the
			// image.
			Bitmap screenImage = Tool.GetScreenImage(targetScreen);
			ShowMainWindow(true);

			// The rectangle list is handed on for AreaForm's automatic region finding.
			Zoom(ZoomSource.Screen, screenImage, targetScreen, winRectList);
		}

		/// <summary>
		/// ライブモードクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LiveModeMenuItem_Click(object sender, EventArgs e)
		{
			Screen targetScreen = GetTargetScreen();
			if (targetScreen == null)
			{
				return;
			}

			ShowLiveDialog(targetScreen);
		}

		/// <summary>
		/// クリップボード拡大クリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomClipboardButton_Click(object sender, EventArgs e)
		{
			// Mono on X11 also reports an image when another program holds text, which then goes
			// to the text branch.
			if (Clipboard.ContainsImage() && !(Clipboard.ContainsText() && Clipboard.GetImage() == null))
			{
				// 画像の場合

				Bitmap clipBitmap = Clipboard.GetImage() as Bitmap;
				// The clipboard image may not be a Bitmap, in which case the cast yields null and
				// an error is shown.
				if (clipBitmap == null)
				{
					MessageBox.Show("An error occurred while loading Image\n", "Magjector");
					return;
				}

				// The target screen is looked up only after the image is confirmed.
				Screen targetScreen = GetTargetScreen();
				if (targetScreen == null)
				{
					return;
				}

				Zoom(ZoomSource.Clipboard, clipBitmap, targetScreen, null);
				return;
			}

			if (Clipboard.ContainsText())
			{
				// テキストの場合（1行で既存ファイルのパスならファイルとして開く）

				string clipText = Clipboard.GetText();
				// The bold-line prefix is not used here; the split only decides whether the text
				// is a single line.
				List<string> lineList = TextTool.SplitTextLine(clipText, out string boldLinePrefix);

				// A single line naming an existing file opens that file, without presentation or
				// manual form.
				if (lineList != null && lineList.Count == 1 && File.Exists(lineList.First()))
				{
					OpenFiles(lineList, false, false);
					return;
				}

				// Other text is shown as back text with an empty file name.
				ShowText(clipText, string.Empty);
				return;
			}

			if (Clipboard.ContainsFileDropList())
			{
				// ファイルリストの場合

				string[] clipFiles = Clipboard.GetFileDropList().OfType<string>().ToArray();
				// Shift held at click time opens the dropped-file list as a presentation.
				bool presentation = Tool.IsModifierKey(Keys.Shift);
				OpenFiles(clipFiles, presentation, false);
			}
		}

		/// <summary>
		/// ブラックボードクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void BlackboardButton_Click(object sender, EventArgs e)
		{
			// The modifier chooses and saves the background: Shift picks a colour, Control a
			// gradation, Alt transparency. A plain click reuses what was saved, so the last choice
			// sticks.
			Color backColor = Properties.Settings.Default.BackColor;
			Gradation gradation = null;
			bool transparent = false;

			if (Tool.IsModifierKey(Keys.Shift))
			{
				// 背景色を選ぶ

				PaletteDialog palette = new PaletteDialog(backColor);
				// Cancelling the palette opens no board and saves nothing.
				if (palette.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}

				backColor = palette.SelectedColor;
				Properties.Settings.Default.BackColor = backColor;
				// Picking a colour clears both the transparent and gradation flags, so the plain
				// colour wins on later plain clicks.
				Properties.Settings.Default.BackTransparent = false;
				Properties.Settings.Default.GradationEnable = false;
				Properties.Settings.Default.Save();
			}
			else if (Tool.IsModifierKey(Keys.Control))
			{
				// グラデーションを選ぶ

				GradationDialog gradationDialog = new GradationDialog
				{
					TargetGradation = new Gradation()
				};
				// Cancelling the gradation dialog opens no board and saves nothing.
				if (gradationDialog.ShowDialog(this) == DialogResult.Cancel)
				{
					return;
				}

				gradation = gradationDialog.TargetGradation;
				gradation.SaveDefault();
				Properties.Settings.Default.BackTransparent = false;
				Properties.Settings.Default.GradationEnable = true;
				Properties.Settings.Default.Save();
			}
			else if (Tool.IsModifierKey(Keys.Alt))
			{
				// 透明

				transparent = true;
				Properties.Settings.Default.BackTransparent = true;
				Properties.Settings.Default.GradationEnable = false;
				Properties.Settings.Default.Save();
			}
			else if (Properties.Settings.Default.BackTransparent)
			{
				// Plain click with transparency saved: the saved colour is still passed alongside.
				transparent = true;
			}
			else if (Properties.Settings.Default.GradationEnable)
			{
				gradation = new Gradation();
			}

			// Auto zoom has no meaning for an empty board, so it opens at 100.
			ViewerDialog viewer = new ViewerDialog(backColor, gradation, transparent, ZoomPower == AUTO_ZOOM ? 100 : ZoomPower);
			OpenViewerDialog(viewer);
		}

		/// <summary>
		/// 履歴クリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HistoryButton_Click(object sender, EventArgs e)
		{
			SelectHistory();
		}

		/// <summary>
		/// 履歴を選択して開く
		/// </summary>
		void SelectHistory()
		{
			// The toolbar is hidden while the modal history list is open and shown again
			// afterwards.
			ShowMainWindow(false);

			HistoryDialog historyDialog = new HistoryDialog(BoardHistoryList);
			historyDialog.ShowDialog();
			BoardHistory selectedBoard = historyDialog.SelectedBoard;

			ShowMainWindow(true);

			if (selectedBoard != null)
			{
				// Closing the history dialog without a choice leaves SelectedBoard null and opens
				// nothing.
				OpenHistory(selectedBoard);
			}
		}

		/// <summary>
		/// 履歴からブラックボードを開く
		/// </summary>
		/// <param name="history">履歴</param>
		/// <returns>ビュアーダイアログ</returns>
		public ViewerDialog OpenHistory(BoardHistory history)
		{
			// An entry not in the list returns null, so the same entry cannot be opened twice.
			if (!BoardHistoryList.Contains(history))
			{
				return null;
			}

			// The entry leaves the history while its board is open; closing the viewer inserts it
			// again through InsertBoard.
			BoardHistoryList.Remove(history);

			ViewerDialog viewer = new ViewerDialog(history)
			{
				OpenFullScreen = history.FullScreen,
				DefaultRectangle = history.WindowRect,
				DefaultPosition = history.ScrollPosition,
				UnDeletable = history.Undeletable,
			};

			OpenViewerDialog(viewer);

			return viewer;
		}

		/// <summary>
		/// メイン画面移動時のイベントハンドラ（作業領域外ならしばらくして常駐モードにする）
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_Move(object sender, EventArgs e)
		{
			// While the manual is open, moving the window never switches to tray mode.
			if (OperationManual)
			{
				return;
			}

			// Only the top-left point is tested: if it lies in any working area, a pending tray
			// switch is cancelled.
			if (Screen.AllScreens.Any(s => s.WorkingArea.Contains(Location)))
			{
				TaskBarTimer.Stop();
				return;
			}

			// Checking Enabled keeps repeated Move events during a drag from restarting the
			// one-second wait.
			if (!TaskBarTimer.Enabled)
			{
				TaskBarTimer.Start();
			}
		}

		/// <summary>
		/// Ipcから先行プロセスに届いた
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OpenFileTimer_Tick(object sender, EventArgs e)
		{
			// One-shot: each IPC message arms the timer once.
			OpenFileTimer.Stop();

			if (OpenFileMessageArg != null)
			{
				OpenFiles(OpenFileMessageArg.FilePaths, OpenFileMessageArg.PresentationMode, OpenFileMessageArg.OperationManual);
			}
		}

		/// <summary>
		/// タスクバーから隠れたのでしばらくして常駐モードにする
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TaskBarTimer_Tick(object sender, EventArgs e)
		{
			TaskBarTimer.Stop();

			// StayNotify is saved, so the next start goes straight to the tray through
			// MainForm_Shown.
			Properties.Settings.Default.StayNotify = true;
			Properties.Settings.Default.Save();

			this.Hide();

			MainNotifyIcon.Visible = true;

			MainNotifyIcon.BalloonTipText = "Magjector resident in notification area.";
			MainNotifyIcon.ShowBalloonTip(3);
		}

		/// <summary>
		/// 常駐モードからボタンエリアを表示する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowMainWindowMenuItem_Click(object sender, EventArgs e)
		{
			// Leaving tray mode is saved first, so GetTargetScreen below uses the toolbar's bounds
			// instead of the tray index.
			Properties.Settings.Default.StayNotify = false;
			Properties.Settings.Default.Save();

			// メイン画面を表示する

			Rectangle target = GetTargetScreen().Bounds;

			// Centres on that screen, e.g. a 1920x1080 screen at (0,0) and a 170x60 window give
			// (875, 510).
			Location = new Point(target.X + (target.Width - Width) / 2, target.Y + (target.Height - Height) / 2);
			Show();
			MainNotifyIcon.Visible = false;
		}

		/// <summary>
		/// メイン画面右上の［？］クリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender">メイン画面</param>
		/// <param name="e">パラメタ</param>
		private void MainForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			// Cancelling stops the form from entering the help cursor mode, so the title-bar
			// button opens the help dialog instead.
			e.Cancel = true;
			ShowHelpDialog();
		}

		/// <summary>
		/// ヘルプクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HelpMenuItem_Click(object sender, EventArgs e)
		{
			ShowHelpDialog();
		}

		/// <summary>
		/// ヘルプダイアログ表示
		/// </summary>
		void ShowHelpDialog()
		{
			var hd = new HelpDialog();
			hd.ShowDialog(this);

			// A non-empty ManualFolder means a manual was picked in the dialog.
			if (hd.ManualFolder.Any())
			{
				ShowOperationManual(hd.ManualFolder);
			}
		}

		/// <summary>
		/// スライドファイルを開くクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OpenFileMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog o = new OpenFileDialog()
			{
				InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
				Multiselect = true
			};

			if (o.ShowDialog() != DialogResult.OK)
			{
				return;
			}

			// Shift is read after the dialog closes, so it must be held when confirming.
			bool presentation = Tool.IsModifierKey(Keys.Shift);

			OpenFiles(o.FileNames, presentation, false);
		}

		/// <summary>
		/// 終了メニュークリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender">メイン画面</param>
		/// <param name="e">パラメタ</param>
		private void ExitMenuItem_Click(object sender, EventArgs e)
		{
			// Close goes through FormClosing, which may cancel it while undeletable boards remain.
			Close();
		}

		#endregion

		/// <summary>
		/// 指定拡大率プルダウンメニュー表示
		/// </summary>
		private void PowerButton_Click(object sender, EventArgs e)
		{
			// The menu is rebuilt on each click so the checked item and the Auto entry match the
			// current values.
			SetZoomMenu(ZoomPowerMenu.Items, ZoomPowerDictionary);

			UpdateZoomPowerButton();

			// Shown at the toolbar's top-left corner in screen coordinates.
			ZoomPowerMenu.Show(Location);
		}

		/// <summary>
		/// 指定拡大率選択時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ZoomPowerMenuItem_Click(object sender, EventArgs e)
		{
			var zoomMenuItem = sender as ToolStripMenuItem;

			if (zoomMenuItem == null)
			{
				return;
			}

			// A toolbar menu pick also drops the remembered area, so the next Shift zoom needs a
			// new area.
			if (ZoomPowerDictionary.ContainsKey(zoomMenuItem))
			{
				ZoomPower = ZoomPowerDictionary[zoomMenuItem];
				AreaEnable = false;
				UpdateZoomPowerButton();
				return;
			}

			// A tray menu pick changes only the power and keeps the remembered area.
			if (ZoomPowerDictionaryForNotify.ContainsKey(zoomMenuItem))
			{
				ZoomPower = ZoomPowerDictionaryForNotify[zoomMenuItem];
			}
		}

		/// <summary>
		/// メインフォームクローズ時の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Re-evaluated after the dialog, since opening an entry removes it from the list.
			bool isExistUndeletable()
			{
				return BoardHistoryList.Any(h => h.Undeletable);
			};

			// 削除不能履歴が残っているならキャンセル

			if (isExistUndeletable())
			{
				// Lets the user reopen remaining undeletable boards; the close is cancelled only
				// if some are still listed afterwards.
				SelectHistory();
				e.Cancel = isExistUndeletable();
			}
		}

		/// <summary>
		/// メインフォームクローズ後の処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// 最後に指定されていた拡大率を保持

			Properties.Settings.Default.Zoom = ZoomPower;
			// Settings are saved before the caches write their file order.
			Properties.Settings.Default.MainFormLocation = this.Location;
			Properties.Settings.Default.Save();

			// 画像フォルダの順番指定ファイルの指定を保存する

			Images.SaveFileOrder();
			Sounds.SaveFileOrder();
			Roulettes.SaveFileOrder();

			// The tray icon goes with the program, not with the finalizer, which fails at exit under Mono.
			MainNotifyIcon.Dispose();

			// Only the first instance keeps a non-null mutex, so a later instance never releases
			// one it does not own.
			if (AntiMultiMutex != null)
			{
				AntiMultiMutex.ReleaseMutex();
			}
		}

		/// <summary>
		/// ライブモードに切り替えます
		/// </summary>
		/// <param name="targetScreen"></param>
		void ShowLiveDialog(Screen targetScreen)
		{
			// ライブモードで起動

			ShowMainWindow(false);

			// Live mode never goes below 150; an Auto (0) setting also gives 150.
			int zoomPower = Math.Max(150, ZoomPower);

			var liveViewer = new LiveViewerDialog(targetScreen, zoomPower);
			liveViewer.ShowDialog();

			ShowMainWindow(true);
		}

		#region -- ビューア表示処理 --

		/// <summary>
		/// Zoom and Address compare against Screen to allow scroll capture only from screen images.
		/// </summary>
		enum ZoomSource
		{
			Screen,
			Clipboard,
			File,
		};

		/// <summary>
		/// 拡大表示
		/// </summary>
		/// <param name="zSource">入力元（0=スクリーンイメージ、1=クリップボード、2=ファイル）</param>
		/// <param name="sourceBitmap">スクリーンイメージ、もしくはビットマップ</param>
		/// <param name="targetScreen">対象モニタ</param>
		/// <param name="winRectList">画面内ウィンドウ一覧（オートファインディング用）</param>
		private ViewerDialog Zoom(ZoomSource zSource, Bitmap sourceBitmap, Screen targetScreen, List<Rectangle> winRectList = null)
		{
			// Modifiers select the path: Shift alone reuses the remembered area, Control alone
			// shows the whole image at 100, Shift+Control on a screen image starts scroll capture,
			// and anything else goes to the interactive area selection in Address.
			bool shiftDown = Tool.IsModifierKey(Keys.Shift);
			bool ctrlDown = Tool.IsModifierKey(Keys.Control);

			if (shiftDown && !ctrlDown)
			{
				// 部分拡大

				if (!AreaEnable || AreaScreen != targetScreen)
				{
					// 対象領域がない（モニタが違う場合も）

					return null;
				}

				// With Auto and a computed value, that value is reused; with Auto and none yet, 0
				// is passed on to the viewer.
				int zoomPower = ZoomPower;
				if (zoomPower == AUTO_ZOOM && 0 < AutoPower)
				{
					zoomPower = AutoPower;
				}

				// An area chosen on a reduced preview is mapped back to source pixels, as Address
				// does.
				Rectangle adjustedArea = AreaRect;
				// Example: a 3840x2160 bitmap on a 1920x1080 screen gives ratio 0.5, so a stored
				// area (100, 50, 400, 300) becomes (200, 100, 800, 600).
				double ratio = Math.Min((double)targetScreen.Bounds.Width / sourceBitmap.Width, (double)targetScreen.Bounds.Height / sourceBitmap.Height);

				if (ratio < 1)
				{
					adjustedArea = new Rectangle((int)(AreaRect.Left / ratio), (int)(AreaRect.Top / ratio), (int)(AreaRect.Width / ratio), (int)(AreaRect.Height / ratio));
				}

				// An empty area yields a null bitmap, and ZoomBitmap then returns null.
				Bitmap areaBitmap = GetAreaBitmap(sourceBitmap, adjustedArea);
				return ZoomBitmap(areaBitmap, zoomPower);
			}
			else if (!shiftDown && ctrlDown)
			{
				// 全画面拡大

				Rectangle areaBitmapRect = new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height);
				Bitmap areaBitmap = GetAreaBitmap(sourceBitmap, areaBitmapRect);

				// The whole image is shown at 100 regardless of the zoom setting.
				return ZoomBitmap(areaBitmap, 100);
			}
			else if (shiftDown && ctrlDown && zSource == ZoomSource.Screen)
			{
				// スクロール型スクリーンキャプチャー開始（全画面矩形を結合対象にセットする）

				AreaRect = new Rectangle();

				{
					// AreaRect is reset to empty before the start guide is shown with it.
					new JoinGuideDialog
					{
						DefaultBounds = targetScreen.Bounds,
						AreaRectangle = AreaRect,
						JoinType = JoinGuideDialog.GuideType.Start
					}.ShowDialog();
				}

				// 結合対象画像とスクリーンモニタを記憶する

				Rectangle areaBitmapRect = new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height);
				// JointScreenImage later accepts only captures from this screen, whole, because of
				// the full-screen flag.
				JointedScreen = targetScreen;
				JointedFullScreen = true;

				var areaBitmap = GetAreaBitmap(sourceBitmap, areaBitmapRect);
				// After Set, UpdateButtonsStates reads BmpJoiner.IsWorking to swap in the Join
				// buttons.
				BmpJoiner.Set(areaBitmap);
				BmpJoiner.WithoutScrollBar = true;

				UpdateButtonsStates();

				// Starting a capture opens no viewer.
				return null;
			}

			// With no modifiers, or Shift+Control on a clipboard or file image, the user chooses
			// the area.
			return Address(zSource, ZoomPower, sourceBitmap, targetScreen, winRectList);
		}
		
		/// <summary>
		/// サイズ調節とズームのビュアー表示
		/// </summary>
		/// <param name="zSource">入力元（0=スクリーンイメージ、1=クリップボード、2=ファイル）</param>
		/// <param name="zoom">拡大率</param>
		/// <param name="sourceBitmap">スクリーンイメージ、もしくはビットマップ</param>
		/// <param name="targetScreen">対象スクリーン</param>
		/// <param name="winRectList">ウィンドウ一覧</param>
		private ViewerDialog Address(ZoomSource zSource, int zoom, Bitmap sourceBitmap, Screen targetScreen, List<Rectangle> winRectList)
		{
			// スクリーンイメージ全体を拡大するとメモリが足りなくなるので、 描画に必要な分だけを転送する

			// スクリーンが今のオリジナルスクリーンイメージが画面に占める割合を求める

			double ratioW = (double)targetScreen.Bounds.Width / sourceBitmap.Width;
			double ratioH = (double)targetScreen.Bounds.Height / sourceBitmap.Height;
			// The smaller ratio fits the whole image on the screen while keeping its aspect ratio;
			// a screen-sized capture gives 1 and is not reduced.
			double ratio = Math.Min(ratioW, ratioH);

			// アスペクト比を保持したうえで、あるだけ開く

			Bitmap tmpBitmap = sourceBitmap;

			// Only an oversized image gets a reduced preview copy, rounded up, e.g. 3840x2160 at
			// 0.5 gives 1920x1080.
			if (ratio < 1)
			{
				int tmpW = (int)Math.Ceiling(sourceBitmap.Width * ratio);
				int tmpH = (int)Math.Ceiling(sourceBitmap.Height * ratio);

				tmpBitmap = new Bitmap(tmpW, tmpH);
				Graphics tmpGraphics = Graphics.FromImage(tmpBitmap);
				tmpGraphics.DrawImage(sourceBitmap, 0, 0, tmpW, tmpH);
			}

			// 画面全体に画像を貼り付けて表示する

			PasteForm pasteForm = new PasteForm
			{
				DefaultBounds = targetScreen.Bounds
			};

			// The preview covers the screen as a backdrop while AreaForm runs, and is closed once
			// the area is chosen.
			pasteForm.SetImage(tmpBitmap);
			pasteForm.Show();

			// Starts from the working area minus one caption, the space a viewer can fill.
			int width = targetScreen.WorkingArea.Width;
			int height = targetScreen.WorkingArea.Height - SystemInformation.CaptionHeight;

			// Dividing by the zoom gives the source area that fills that space, e.g. 1920x1017 at
			// 400 gives 480x254 by integer division; Auto keeps the full size.
			if (0 < zoom)
			{
				width = width * 100 / zoom;
				height = height * 100 / zoom;
			}

			// 伸長対象画面を調整する

			if (ratio < 1)
			{
				// スクリーンイメージの拡縮率が１以下の場合、幅も変更する必要がある

				width = (int)(width * ratio);
				// Converted to preview coordinates, e.g. 480x254 at ratio 0.5 gives 240x127.
				height = (int)(height * ratio);
			}

			// AreaForm receives the Auto flag and this size, in preview coordinates.
			AreaForm areaForm = new AreaForm(zoom == AUTO_ZOOM, new Size(width, height))
			{
				DefaultBounds = targetScreen.Bounds,
				WinRectList = winRectList
			};

			// 部分拡大が前回のスクリーンと同じモニタならば、前回の部分拡大領域を再利用してみる

			if (AreaEnable && AreaScreen == targetScreen)
			{
				// An area from an earlier selection on the same monitor is offered again.
				areaForm.AreaRect = AreaRect;
			}

			areaForm.ShowDialog();

			// A cancelled selection clears AreaEnable, so a later Shift zoom finds no area.
			AreaEnable = areaForm.AreaExist;

			if (AreaEnable)
			{
				AreaRect = areaForm.AreaRect;
				AreaScreen = targetScreen;
			}

			// The preview closes only after the area has been read.
			pasteForm.Close();

			if (!AreaEnable)
			{
				// 明示的にエリアが消えている

				return null;
			}
			else
			{
				// 範囲指定がとられた

				// 縮小表示していた場合は、元画像の座標に換算する

				Rectangle adjustedArea = AreaRect;

				if (ratio < 1)
				{
					// Preview coordinates are scaled back by dividing by the ratio, the same
					// mapping as in Zoom.
					int adjustedX = (int)(adjustedArea.Left / ratio);
					int adjustedY = (int)(adjustedArea.Top / ratio);
					int adjustedW = (int)(adjustedArea.Width / ratio);
					int adjustedH = (int)(adjustedArea.Height / ratio);

					adjustedArea = new Rectangle(adjustedX, adjustedY, adjustedW, adjustedH);
				}

				// テンポラリデータから画像（Bitmapインスタンス）を切り出す

				Rectangle sourceRectangle = new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height);
				// Clipping to the source keeps the cut inside the bitmap; an empty result makes
				// GetAreaBitmap return null.
				adjustedArea.Intersect(sourceRectangle);

				// Joining starts only for a screen source, an AreaForm joint request, and an area
				// of at least 50x50 in preview coordinates; otherwise the cut is zoomed.
				Bitmap originalImage = GetAreaBitmap(sourceBitmap, adjustedArea);

				// 切り出したビットマップで結合モードを開始する

				if (areaForm.ForJoint && zSource == ZoomSource.Screen &&
					AreaRect.Width >= 50 && AreaRect.Height >= 50)
				{
					// キャプチャーする場合は50ピクセル以上で

					new JoinGuideDialog()
					{
						DefaultBounds = targetScreen.Bounds,
						AreaRectangle = adjustedArea,
						JoinType = JoinGuideDialog.GuideType.Start,
					}.ShowDialog(this);

					// 結合対象画像とスクリーンモニタを記憶する

					JointedScreen = targetScreen;
					// A partial capture makes later joins crop each new screen capture with
					// AreaRect.
					JointedFullScreen = false;

					BmpJoiner.Set(originalImage);
					BmpJoiner.WithoutScrollBar = true;

					UpdateButtonsStates();

					return null;
				}

				// Auto derives the power from the chosen width, e.g. a target width of 1920 and an
				// area 480 wide give 400.
				int actualZoom = zoom;
				if (zoom == AUTO_ZOOM)
				{
					// AUTO指定の場合は計算しなおす

					actualZoom = (width * 100) / AreaRect.Width;
					// The result is kept so the menu lists it and a Shift zoom can reuse it.
					AutoPower = actualZoom;
				}

				return ZoomBitmap(originalImage, actualZoom);
			}
		}

		/// <summary>
		/// 画像から矩形範囲だけ切り出してビットマップを作る
		/// </summary>
		/// <param name="sourceBitmap">元画像</param>
		/// <param name="areaRect">矩形範囲</param>
		/// <returns>切り出しビットマップ</returns>
		Bitmap GetAreaBitmap(Bitmap sourceBitmap, Rectangle areaRect)
		{
			// Returns null for a zero or negative size so callers can stop early.
			if (areaRect.Width <= 0 || areaRect.Height <= 0)
			{
				return null;
			}

			Bitmap outBitmap = new Bitmap(areaRect.Width, areaRect.Height);
			Graphics graphics = Graphics.FromImage(outBitmap);
			// Copies the source pixels under areaRect to the new bitmap's origin; any part of
			// areaRect outside the source keeps the new bitmap's initial pixels.
			graphics.DrawImage(sourceBitmap, 0, 0, areaRect, GraphicsUnit.Pixel);
			return outBitmap;
		}

		/// <summary>
		/// 画像の表示
		/// </summary>
		/// <param name="sourceBitmap"></param>
		/// <param name="zoom"></param>
		private ViewerDialog ZoomBitmap(Bitmap sourceBitmap, int zoom)
		{
			// Catches the null from GetAreaBitmap for empty areas.
			if (sourceBitmap == null)
			{
				return null;
			}

			// Altキー押下時は自動保存の設定ダイアログを開く

			if (Tool.IsModifierKey(Keys.Alt))
			{
				// Alt opens the auto-save settings; cancelling them ends the zoom with no viewer.
				var ash = new AutoSaveDialog();

				if (ash.ShowDialog(this) == DialogResult.Cancel)
				{
					return null;
				}
			}

			// 自動保存

			if (Properties.Settings.Default.AutoSave)
			{
				// 自動保存モード

				string mode = Properties.Settings.Default.AutoSaveMode;
				// The clipboard and history modes ignore the file name; the file modes need a
				// non-empty one.
				string fileName = Properties.Settings.Default.AutoSaveFileName;

				if (mode == Constants.AUTO_SAVE_MODE_CLIPBOARD)
				{
					Clipboard.SetImage(sourceBitmap);
				}
				else if (mode == Constants.AUTO_SAVE_MODE_HISTORY)
				{
					// History mode stores a gray-backed board with no name straight into the
					// history, without opening a viewer.
					var b = new Board(string.Empty, sourceBitmap, Color.Gray, zoom);
					b.UpdateThumbnail();
					InsertHistory(new BoardHistory(b));
				}
				else if (fileName.Any())
				{
					// ファイル名通番反映

					if (Properties.Settings.Default.AutoSaveNumbering)
					{
						// 現在の値を拾って、設定値を増やしてから保存する

						int n = Properties.Settings.Default.AutoSaveNumber;
						// Example: "shot" with counter 7 becomes "shot7" and the counter is saved
						// as 8 before the write, so a failed save still uses up 7.
						fileName = fileName + n.ToString();
						Properties.Settings.Default.AutoSaveNumber = n + 1;
						Properties.Settings.Default.Save();
					}

					if (mode == Constants.AUTO_SAVE_MODE_MAGJECTOR)
					{
						// magjector形式で保存する

						var b = new Board(Path.GetFileName(fileName), sourceBitmap, Color.Gray, zoom);
						b.UpdateThumbnail();
						// The board file gets the .magjector extension added to the base name.
						Tool.SaveBoardFile(b, fileName + ".magjector");
					}
					else if (mode != Constants.AUTO_SAVE_MODE_NONE)
					{
						// 指定形式のビットマップを保存する

						string filePath = fileName + "." + mode;

						try
						{
							// The mode string is the extension, e.g. mode "png" writes
							// "shot7.png", and the encoder is chosen from that path.
							sourceBitmap.Save(filePath, Tool.GetImageEncoder(filePath), null);
						}
						catch (Exception)
						{
							MessageBox.Show("An error occurred while saving file\n" + filePath, "Magjector");
							return null;
						}
					}
				}

				// After an auto-save the viewer opens only if this flag is on; Load turns it on at
				// every start.
				if (!Properties.Settings.Default.ShowViewerWindowAfterAutoSave)
				{
					return null;
				}
			}

			// ビュアーを表示する

			ViewerDialog viewer = new ViewerDialog(sourceBitmap, zoom);
			OpenViewerDialog(viewer);

			return viewer;
		}

		/// <summary>
		/// 単一ファイルを表示します
		/// </summary>
		/// <param name="fileName">ファイル名</param>
		ViewerDialog ZoomImageFile(string fileName)
		{
			// A null result shows the file name in the error and opens nothing.
			Bitmap zBitmap = Tool.LoadImageFile(fileName);

			if (zBitmap == null)
			{
				MessageBox.Show("An error occurred while loading file\n" + fileName, "Magjector");
				return null;
			}

			Screen target = GetTargetScreen();
			if (target == null)
			{
				return null;
			}

			Graphics g = this.CreateGraphics();
			// The bitmap's DPI is set to the form's, so GDI+ draws it at its pixel size in later
			// DrawImage calls.
			zBitmap.SetResolution(g.DpiX, g.DpiY);

			// File images carry no window list, so Address gets no rectangles for region finding.
			return Zoom(ZoomSource.File, zBitmap, target);
		}


		#endregion

		/// <summary>
		/// ドラッグ判定イベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_DragEnter(object sender, DragEventArgs e)
		{
			var fileNames = GetDraggedFileNames(e);
			string errorReason = CheckOpenFiles(fileNames);

			// Any error text refuses the drop, using the same rules OpenFiles applies.
			e.Effect = (errorReason.Any()) ? DragDropEffects.None : DragDropEffects.Copy;
		}

		/// <summary>
		/// ドラッグ＆ドロップイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_DragDrop(object sender, DragEventArgs e)
		{
			bool presentation = Tool.IsModifierKey(Keys.Shift);

			// The drop is checked again inside OpenFiles, which shows the error text.
			OpenFiles(GetDraggedFileNames(e), presentation, false);
		}

		#region -- ファイルオープン --

		/// <summary>
		/// ドラッグされたファイル名を取得する
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		string[] GetDraggedFileNames(DragEventArgs e)
		{
			// A drag without file-drop data yields an empty array, which CheckOpenFiles reports as
			// no file.
			if (!e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				return new string[0];
			}
			return (string[])e.Data.GetData(DataFormats.FileDrop);
		}
		
		/// <summary>
		/// ドラッグ＆ドロップされたファイルを開けるか調べる
		/// </summary>
		/// <param name="openFiles">ドラッグされたファイルのリスト</param>
		/// <returns>エラーに応じたメッセージ</returns>
		string CheckOpenFiles(IEnumerable<string> openFiles)
		{
			// スクロールキャプチャ中は開けない

			if (BmpJoiner.IsWorking)
			{
				// Returns the first rule that fails, or an empty string when all pass.
				return "Can not drop file while scrolling capture.";
			}

			// NULLまたは0ファイルならエラーとする

			if (openFiles == null || !openFiles.Any() || openFiles.Any(f => string.IsNullOrEmpty(f)))
			{
				// An empty entry anywhere fails the whole list.
				return "File is not specified.";
			}

			// ドラッグされたファイルリストからフォルダと文書を別に登録する

			List<string> directoryList = new List<string>();
			List<string> documentPathList = new List<string>();

			foreach (string filePath in openFiles)
			{
				// A path that is neither an existing folder nor an existing file fails at once,
				// naming that path.
				if (Directory.Exists(@filePath))
				{
					// フォルダ指定の場合、フォルダリストに保存する

					directoryList.Add(filePath);
				}
				else if (File.Exists(@filePath))
				{
					// ファイル指定の場合、ファイルリストに保存する

					documentPathList.Add(filePath);
				}
				else
				{
					// 存在しない場合はエラー

					return string.Format("File({0}) is not exist.", filePath);
				}
			}

			// フォルダとファイルの双方が含まれるならエラーとする。

			if (directoryList.Any() && documentPathList.Any())
			{
				// Together with the single-folder rule below, a folder can only be opened alone.
				return "Folder and file are specified together.";
			}

			// フォルダが複数ある場合はエラー

			if ( 1 < directoryList.Count)
			{
				return "Multiple folders are specified.";
			}

			// *.magjectorファイルは順序を制御するために拡張子を除いたファイル名が同じものはエラー

			var sameNames = documentPathList
				.Select(p => Path.GetFileNameWithoutExtension(p))
				.GroupBy(f => f)
				.Where(g => 2 <= g.Count())
				.Select(g => g.Key)
				.ToList();

			// Names are compared without extension, so "slide1.magjector" with "slide1.png" fails
			// here before the extension rule.
			if (sameNames.Any())
			{
				return string.Format("There are two or more files of a same name({0}).", sameNames.First());
			}

			// ファイルが複数ある場合、そのすべてが*.magjectorでなければならない。

			if (2 <= documentPathList.Count )
			{
				// Extensions are lowered, so ".MAGJECTOR" passes.
				if ( documentPathList.Any(p => (Path.GetExtension(p).ToLower() != ".magjector")) )
				{
					return "It is only a *.magjector file that can read more than one.";
				}
			}

			// An empty string means the list can be opened.
			return string.Empty;
		}

		/// <summary>
		/// ドラッグ＆ドロップまたは引数として渡されたファイル、フォルダを解析して開く
		/// </summary>
		/// <param name="files">ドラッグされたファイルやディレクトリのリスト</param>
		/// <param name="presentation">プレゼンテーション形式か否か</param>
		/// <param name="operationManual">操作説明形式か否か</param>
		public void OpenFiles(IEnumerable<string> files, bool presentation, bool operationManual)
		{
			// Any error is shown and nothing else happens.
			string errorReason = CheckOpenFiles(files);

			if (0 < errorReason.Length)
			{
				MessageBox.Show(errorReason, "Magjector");
				return;
			}

			// Cleared so an earlier presentation's file list does not carry over to a different
			// kind of file.
			PresentationFiles = null;

			// 受け取ったファイルを解析して読み込む最初のファイルパスを決める

			string entryPath = files.First();

			// フォルダ指定の場合

			if (Directory.Exists(@entryPath))
			{
				// マルチ検索を開く

				new MultiSearchDialog(null)
				{
					// After CheckOpenFiles, a folder can only be the single entry, so it opens the
					// multi search on that folder.
					DefaultFolderPath = entryPath
				}.ShowDialog(this);
				return;
			}

			// ここまで来たらファイルの起動の処理になる

			if (Path.GetExtension(@entryPath).ToLower() == ".magjector")
			{
				// magjector形式ファイルの場合

				// 複数ファイルならプレゼンテーションモードで開く
				
				ShowMagjectorFile(files, presentation || (1 < files.Count(f => (Path.GetExtension(@f).ToLower() == ".magjector"))), operationManual);
			}
			else if (Constants.IsAvairableImageFile(@entryPath))
			{
				// Only the first file is used; more than one file is only allowed when all are
				// .magjector, handled above.
				ZoomImageFile(@entryPath);
			}
			else
			{
				// Anything neither .magjector nor an image is read as text.
				OpenTextFile(@entryPath);
			}
		}
		
		/// <summary>
		/// テキスト情報としてファイルを開く
		/// </summary>
		/// <param name="filePath">ファイルパス</param>
		/// <returns>ビュアーダイアログ</returns>
		public ViewerDialog OpenFileForText(string filePath)
		{
			// テキストファイルでは、magjector形式チェックは見出しからでなく拡張子から行う

			if (Path.GetExtension(filePath) == ".magjector")
			{
				// magjectorファイルの場合

				return ShowMagjectorFile(new[] { filePath }, false, false);
			}
			
			// 通常のテキスト文書

			return OpenTextFile(filePath);
		}

		/// <summary>
		/// バックテキスト対応で文書ファイルを開く
		/// </summary>
		/// <param name="filePath">文書ファイルのパス</param>
		/// <returns>ビュアーダイアログ</returns>
		private ViewerDialog OpenTextFile(string filePath)
		{
			// A null read returns null here with no message.
			string fileTexts = Tool.ReadTextFile(filePath);

			if (fileTexts == null)
			{
				return null;
			}

			// バックテキスト表示する

			return ShowText(fileTexts, filePath + ".magjector");
		}

		/// <summary>
		/// filePath becomes the viewer's file name: a text file gets its path plus ".magjector",
		/// clipboard text an empty string.
		/// </summary>
		private ViewerDialog ShowText(string fileTexts, string filePath)
		{
			// テキストとして表示

			List<string> lineList = TextTool.SplitTextLine(fileTexts, out string boldLinePrefix);
			// Null, empty or all-blank text shows a message and opens nothing.
			if (lineList == null || !lineList.Any() || lineList.All(l => l.Length == 0))
			{
				MessageBox.Show("Text is Empty", "Magjector");
				return null;
			}

			// Any single line over Constants.TEXT_LINE_LENGTH_MAX refuses the whole text.
			if (lineList.Any(l => Constants.TEXT_LINE_LENGTH_MAX < l.Length))
			{
				MessageBox.Show(string.Format("There are too long lines (Max:{0})", Constants.TEXT_LINE_LENGTH_MAX), "Magjector");

				return null;
			}

			// Shift opens the layout dialog, filled from settings; a negative saved tab width
			// shows as 4.
			if (Tool.IsModifierKey(Keys.Shift))
			{
				// 選択モードで開く

				BackTextDialog btd = new BackTextDialog
				{
					ShowLineNo = Properties.Settings.Default.TextLineNoEnabled,
					CommentOut = Properties.Settings.Default.BackTextCommentOut,
					TextBold = Properties.Settings.Default.BackTextBold,
					TextFont = Properties.Settings.Default.BackTextFont,
					TextColor = Properties.Settings.Default.BackTextColor,
					TextBackColor = Properties.Settings.Default.BackColor,
					TabWidth = Properties.Settings.Default.BackTextTabWidth < 0 ? 4 : Properties.Settings.Default.BackTextTabWidth,
					RowMargin = Properties.Settings.Default.BackTextRowMargin,
					LayoutEnabled = true,
				};

				// Cancelling the layout dialog opens no viewer and keeps the old settings.
				if (btd.ShowDialog() == DialogResult.Cancel)
				{
					return null;
				}

				Properties.Settings.Default.TextLineNoEnabled = btd.ShowLineNo;
				Properties.Settings.Default.BackTextCommentOut = btd.CommentOut;
				Properties.Settings.Default.BackTextBold = btd.TextBold;
				Properties.Settings.Default.BackTextFont = btd.TextFont;
				Properties.Settings.Default.BackTextColor = btd.TextColor;
				// The text background shares the BackColor setting used for blank blackboards.
				Properties.Settings.Default.BackColor = btd.TextBackColor;
				Properties.Settings.Default.BackTextTabWidth = btd.TabWidth;
				Properties.Settings.Default.BackTextRowMargin = btd.RowMargin;
				Properties.Settings.Default.Save();
			}

			// バックテキスト表示する

			ViewerDialog viewer = new ViewerDialog(filePath, lineList, boldLinePrefix, ZoomPower == AUTO_ZOOM ? 100 : ZoomPower);
			// Auto zoom opens text at 100, as for blank boards.
			OpenViewerDialog(viewer);

			return viewer;
		}

		
			/// <summary>
			/// Board形式ファイルを開く
			/// </summary>
			/// <param name="draggedFiles">ドラッグされたファイル名</param>
			/// <param name="presentationMode">プレゼンテーションモードで開くか否か</param>
			/// <param name="operationManual">操作説明として開くか否か</param>
			/// <returns>開けない場合はnullが返る</returns>
		private ViewerDialog ShowMagjectorFile(IEnumerable<string> draggedFiles, bool presentationMode, bool operationManual)
		{
			// An empty list returns null with no message.
			if (!draggedFiles.Any())
			{
				return null;
			}

			PresentationFiles = null;

			// ドラッグされたファイル（１枚目のファイル）を解析して読み込む

			// 1枚目のファイルを決める

			string firstFilePath = draggedFiles.First();

			// Several files are put in the order of the key Tool.ExtractPresentationFileNo returns
			// for each name, not the order given.
			if (1 < draggedFiles.Count())
			{
				// ２枚以上のファイルが指定された場合、ファイル名の番号順に並べる

				// ファイル名とパスの組を作る

				var FilePathList = draggedFiles
					.Select(p => new { Name = Path.GetFileNameWithoutExtension(p), Path = p }).ToList();

				// ファイルパスリストをIDで並び替える

				FilePathList.Sort((a, b) => (Tool.ExtractPresentationFileNo(a.Name).CompareTo(Tool.ExtractPresentationFileNo(b.Name))));

				// プレゼンテーションファイルリストを保存する
				// 最初に表示する最初のファイルを決める

				PresentationFiles = FilePathList.Select(fp => fp.Path).ToList();
				// The first file in that order opens first, and the full list goes to the viewer
				// for paging.
				firstFilePath = PresentationFiles.First();
			}

			// 最初に開くファイルだけ先に開く（一応チェックしておく）

			Board firstBoard = Tool.ReadBoardFile(firstFilePath);

			// Reads as a failed load, or a presentation whose first board has back text; both
			// return null silently.
			if (firstBoard == null || presentationMode && firstBoard.IsBackText())
			{
				// 読み込みに失敗した、もしくは、バックテキスト付きのプレゼンテーション

				return null;
			}

			// PresentationFiles stays null for a single file. Manual mode turns off updates and
			// opens windowed instead of full screen.
			ViewerDialog viewer = new ViewerDialog(new BoardHistory(firstBoard, presentationMode, 0, PresentationFiles))
			{
				UpdateDisabled = operationManual,
				OperationManualDisabled = operationManual,
				OpenFullScreen = !operationManual,
				ForOperationManual = operationManual,
			};

			OpenViewerDialog(viewer);

			return viewer;
		}

		/// <summary>
		/// 操作説明ファイルを開く
		/// </summary>
		/// <param name="helpFolder">操作説明フォルダ名</param>
		private void ShowOperationManual(string helpFolder)
		{
			// The folder is resolved next to the executable, not against the current folder.
			string manualFilePath = Tool.GetFirstPresentationFile(Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), helpFolder));

			// An empty path means no manual file was found, and only a message is shown.
			if (manualFilePath.Length == 0)
			{
				MessageBox.Show("An error occurred while open help file", "Magjector");
				return;
			}

			// プレゼンテーション形式・操作説明形式で開く

			OpenFiles(new[] { manualFilePath }, true, true);
		}

		#endregion

		/// <summary>
		/// ボードを履歴に追加する
		/// </summary>
		/// <param name="dialog">ブラックボードのダイアログ</param>
		public void InsertBoard(ViewerDialog dialog)
		{
			// 履歴無しモードならなにもしない

			if (dialog.HistoryDisabled || dialog.ForOperationManual)
			{
				// 開く時点で無効だったか操作説明ならなにもしない

				return;
			}

			// Boards from history-disabled viewers, manuals, or with the global setting on are
			// never stored.
			if (Properties.Settings.Default.DisableHistory)
			{
				// 全体設定による無効

				return;
			}

			BoardHistory history = dialog.GetBoardHistory(false);

			// A board with no bitmap, no back text and no drawn items is not worth keeping and is
			// dropped.
			if (history.Content.SourceBitmap == null && history.Content.BackTextList == null && history.Content.GetItemCount() <= 0)
			{
				// バックテキストなし&絵追加なしなら抜ける

				return;
			}

			// 同名ファイルを履歴一覧から除く

			if (history.Content.Name.Any())
			{
				var fileName = Path.GetFileNameWithoutExtension(history.Content.Name);

				// An older entry with the same name, ignoring extension, is replaced by this one.
				BoardHistoryList.RemoveAll(h => h.Content.Name.Any() && Path.GetFileNameWithoutExtension(h.Content.Name) == fileName);
			}

			// The viewer's undeletable flag is copied so FormClosing can keep the program open for
			// it.
			history.Undeletable = dialog.UnDeletable;
			InsertHistory(history);
		}

		/// <summary>
		/// 履歴に追加
		/// </summary>
		/// <param name="history">ボード格納情報</param>
		public void InsertHistory(BoardHistory history)
		{
			// Newest entries go to index 0.
			BoardHistoryList.Insert(0, history);

			int maxHistory = Properties.Settings.Default.HistoryCapacity;

			// A capacity of 0 or below means no limit.
			if (maxHistory <= 0)
			{
				// 上限なし

				return;
			}

			if (maxHistory < BoardHistoryList.Count)
			{
				// Trimming goes by position, e.g. capacity 10 with 11 entries removes the one at
				// index 10, the oldest.
				BoardHistoryList.RemoveRange(maxHistory, (BoardHistoryList.Count - maxHistory));
			}
		}

		#region -- ボタン状態管理 --

		/// <summary>
		/// キャプチャー中のボタンコントロールを更新
		/// </summary>
		void UpdateButtonsStates()
		{
			bool isWorking = BmpJoiner.IsWorking;

			ZoomScreenButton.Visible = ZoomClipboardButton.Visible = BlackboardButton.Visible = PowerButton.Visible = HistoryButton.Visible = (isWorking == false);

			// The five normal buttons and the three join buttons are never visible at the same
			// time.
			JointButton.Visible = JointCompleteButton.Visible = JointCancelButton.Visible = isWorking;
		}

		#endregion

		#region -- ブラックボード開閉処理 --

		/// <summary>
		/// ブラックボードを開く
		/// </summary>
		/// <param name="viewer">開くビュアー</param>
		void OpenViewerDialog(ViewerDialog viewer)
		{
			// The main window cannot be closed while any viewer is open.
			SetCloseButtonStates(false);

			// キャッシュを共有する

			viewer.Images = Images;
			viewer.Sounds = Sounds;
			// Every viewer gets the same cache instances, so files loaded by one viewer are
			// available to the others.
			viewer.Roulettes = Roulettes;
			viewer.Show(this);
			// Shown as owned by this form, then tracked so CloseViewerDialog can tell when the
			// last one closes.
			ViewerList.Add(viewer);
		}

		/// <summary>
		/// ブラックボードを閉じる
		/// </summary>
		/// <param name="viewer">閉じるビュアー</param>
		public void CloseViewerDialog(ViewerDialog viewer)
		{
			ViewerList.Remove(viewer);
			// The closed board goes to the history before the close controls are re-enabled.
			InsertBoard(viewer);
			// Closing is allowed again only once no viewer remains.
			SetCloseButtonStates(!ViewerList.Any());
		}

		/// <summary>
		/// 閉じるボタン状態更新
		/// </summary>
		/// <param name="closeable">閉じる可能な状態か否か</param>
		void SetCloseButtonStates(bool closeable)
		{
			// Turning off ControlBox removes the title-bar close button, and the tray Exit item is
			// hidden with it.
			ControlBox = closeable;
			ExitMenuItem.Visible = closeable;
		}

		/// <summary>
		/// メイン画面（常駐モードでは通知アイコン）の表示を切り替える
		/// </summary>
		/// <param name="visibility">true=表示 false=非表示</param>
		void ShowMainWindow(bool visibility)
		{
			if (Properties.Settings.Default.StayNotify)
			{
				// In tray mode only the icon is toggled; the toolbar stays hidden.
				MainNotifyIcon.Visible = visibility;
			}
			else
			{
				this.Visible = visibility;
			}
		}

			#endregion

		#region -- マルチ検索 --

		/// <summary>
		/// マルチサーチメニュークリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowMultiSearchMenuItem_Click(object sender, EventArgs e)
		{
			// Opened with no folder preset, unlike a folder drop in OpenFiles.
			ShowMultiSearchDialog();
		}

		/// <summary>
		/// マルチ検索ダイアログを開く
		/// </summary>
		/// <param name="defaultFolderPath">既定値としてセットするパス</param>
		private void ShowMultiSearchDialog(string defaultFolderPath = null)
		{
			new MultiSearchDialog(null)
			{
				DefaultFolderPath = defaultFolderPath
			}.ShowDialog(this);
		}

		#endregion

		#region -- 表示対象スクリーン --

		/// <summary>
		/// 表示対象スクリーンを取得する
		/// </summary>
		/// <returns>表示対象スクリーン</returns>
		Screen GetTargetScreen()
		{
			// Outside tray mode the screen comes from the toolbar's own bounds.
			if (!Properties.Settings.Default.StayNotify)
			{
				// 常駐モードでないとき

				// スクリーンを取る

				return Tool.GetPointedScreen(Bounds);
			}

			// 常駐モードで、メインウィンドウが消えているとき

			// 常駐モードの表示モニタ

			if (TargetScreenIndexForNotify < Screen.AllScreens.Length)
			{
				// The tray index can point past the screen list after a monitor is removed, in
				// which case the primary screen is used.
				return Screen.AllScreens[TargetScreenIndexForNotify];
			}
			
			// 指定がおかしい場合は、プライマリーを強制する

			return Screen.PrimaryScreen;
		}

		#endregion

		#region -- プリミティブ --

		/// <summary>
		/// 拡大率テキストを取得
		/// </summary>
		/// <param name="zoom">拡大率</param>
		/// <returns>拡大率テキスト</returns>
		string FormatZoom(int zoom)
		{
			// 0 shows as "Auto", any other value as a percentage, e.g. 350 gives "350%".
			return ((zoom == AUTO_ZOOM) ? "Auto" : string.Format("{0}%", zoom));
		}
		
		#endregion

		#region -- UIボタン制御 --

		/// <summary>
		/// 指定拡大率プルダウンボタンを更新（倍率表示）
		/// </summary>
		void UpdateZoomPowerButton()
		{
			PowerButton.Text = FormatZoom(ZoomPower);
		}

		/// <summary>
		/// スクリーンジョイント（全体スクリーン結合モードを起動）
		/// </summary>
		/// <param name="sender">Button</param>
		/// <param name="e">パラメタ</param>
		private void JointButton_Click(object sender, EventArgs e)
		{
			// Adds one more capture to the running join without finishing it.
			JointScreenImage(false);
		}

		/// <summary>
		/// 結合完了クリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JointCompleteButton_Click(object sender, EventArgs e)
		{
			if (JointScreenImage(true))
			{
				// On success the joined image opens at 100, then the joiner is cleared and the
				// normal buttons return; on failure the join keeps running.
				ZoomBitmap(BmpJoiner.OwnBitmap, 100);
				BmpJoiner.Clear();
				UpdateButtonsStates();
			}
		}

		/// <summary>
		/// 現在のスクリーンイメージを結合する
		/// </summary>
		/// <param name="complete">結合完了か否か</param>
		/// <returns>結合に成功したか否か</returns>
		bool JointScreenImage(bool complete)
		{
			// 表示対象スクリーンを取得する

			Screen targetScreen = GetTargetScreen();

			// フラグから取得モードを分けて結合する
			bool overlap = false;

			// The capture logic sits in a lambda so the guide below is shown for every outcome,
			// including failure.
			Func<bool> joint = () =>
			{
				if (targetScreen == null)
				{
					return false;
				}

				// The toolbar is hidden during the capture so it does not appear in the new image.
				ShowMainWindow(false);
				Bitmap screenImage = Tool.GetScreenImage(targetScreen);
				ShowMainWindow(true);

				Bitmap currentBitmap = null;

				// 全画面スクリーンショットの場合

				if (JointedFullScreen && JointedScreen == targetScreen)
				{
					// A full-screen join accepts only a capture of the screen it started on.
					currentBitmap = screenImage;
				}

				// 部分スクリーンショットの場合

				else if (AreaEnable && AreaScreen == targetScreen)
				{
					// A partial join crops each new capture with the remembered area.
					currentBitmap = GetAreaBitmap(screenImage, AreaRect);
				}

				// Neither case matching, e.g. a different screen, counts as a failed join.
				if (currentBitmap == null)
				{
					return false;
				}

				// Control forces a join without overlap detection: alone it appends below when
				// widths match, with Shift it appends to the right when heights match.
				if (Tool.IsModifierKey(Keys.Control))
				{
					bool shift = Tool.IsModifierKey(Keys.Shift);

					// 上下結合／左右結合

					if (BmpJoiner.OwnBitmap.Width == currentBitmap.Width && !shift)
					{
						BmpJoiner.JointBottom(currentBitmap);
						// After a vertical join horizontal joining is turned off, so later guides
						// show only the vertical axis.
						BmpJoiner.HJoinEnable = false;

						return true;
					}
					else if (BmpJoiner.OwnBitmap.Height == currentBitmap.Height && shift)
					{
						BmpJoiner.JointRight(currentBitmap);
						// After a horizontal join vertical joining is turned off.
						BmpJoiner.VJoinEnable = false;

						return true;
					}
					else
					{
						return false;
					}
				}
				
				// 通常結合

				if (BmpJoiner.JoinWithOverlap(currentBitmap, complete))
				{
					// Recorded so the guide can show that the overlap path was used.
					overlap = true;

					return true;
				}

				return false;
			};

			// 結合に成功した場合

			bool isJointSuccessfully = joint();

			// A null screen returns false without showing a guide.
			if (targetScreen == null)
			{
				return false;
			}

			// ガイド表示

			new JoinGuideDialog()
			{
				// The guide reports error, joined, or complete, and shows each axis only on
				// success and while that direction is still enabled.
				DefaultBounds = targetScreen.Bounds,
				AreaRectangle = AreaRect,
				JoinType = (isJointSuccessfully ? (complete ? JoinGuideDialog.GuideType.Complete : JoinGuideDialog.GuideType.Joined) : JoinGuideDialog.GuideType.Error),
				AxisX = (isJointSuccessfully && BmpJoiner.HJoinEnable),
				AxisY = (isJointSuccessfully && BmpJoiner.VJoinEnable),
				Overlap = overlap,
			}.ShowDialog(this);

			return isJointSuccessfully;
		}

		/// <summary>
		/// 結合キャンセルクリック時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void JointCancelButton_Click(object sender, EventArgs e)
		{
			// Discards the joined image and returns to the normal buttons without opening a
			// viewer.
			BmpJoiner.Clear();
			UpdateButtonsStates();
		}

		#endregion
	}
}
