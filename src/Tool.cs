/*
 * Gathers static helpers for the drawing application. Board files are read and written with
 * BinaryFormatter, and reading passes every type name through a binder that accepts only a fixed
 * list of types. SaveFile chooses between that board format and an image export based on the
 * chosen extension. The clipboard and image-file helpers return a Bitmap or null, and the
 * presentation-file helpers list .magjector files whose names start with digits, ordered by that
 * number. Other methods place dialogs near their owner, convert between points, rectangles,
 * colours and fonts, and thin freehand lines. The final region captures screens by copying device
 * contexts with BitBlt through the nested Win32 P/Invoke declarations, and filters window handles
 * by visibility, title and whether they are frontmost at a corner.
 */
namespace Magjector {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Text;
	using System.Linq;
	using System.Runtime.InteropServices;
	using System.Runtime.Serialization;
	using System.IO;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Runtime.Serialization.Formatters;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.Windows.Forms;

	/// <summary>
	/// Toolを提供するクラス
	/// </summary>
	public class Tool {
		/// <summary>
		/// BitBlt: 転送元をそのままコピーする
		/// </summary>
		private const int BITBLT_SRCCOPY = 0xCC0020;

		/// <summary>
		/// BitBlt: 重なっているウィンドウも含めて取得する
		/// </summary>
		private const int BITBLT_CAPTUREBLT = 0x40000000;

		/// <summary>
		/// ファイルから用紙を読み込む
		/// </summary>
		/// <param name="filePath">読み込むファイルのパス</param>
		/// <returns>読み込んだ用紙</returns>
		public static Board ReadBoardFile(string filePath) {
			// Stays null if opening, deserializing or casting fails, so callers receive null after
			// the error box has already been shown.
			Board newBoard = null;
			try {
				using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read)) {
					// The binder limits deserialization to the types listed in BoardFileBinder;
					// any other type name in the stream throws, which lands in the catch below.
					BinaryFormatter bf = new BinaryFormatter() { Binder = new BoardFileBinder() };
					newBoard = (Board)bf.Deserialize(fs);
				}
				// Name holds the board's full file path; SaveFile later reads it to decide whether
				// a dialog is needed and which folder and file name the dialog starts with.
				newBoard.Name = filePath;
				// A board deserialized without a ZoomPower gets one built from its ZoomN and ZoomD
				// fields, so later code can rely on ZoomPower being set.
				newBoard.ZoomPower = newBoard.ZoomPower ?? new Power(newBoard.ZoomN, newBoard.ZoomD);
			} catch (Exception) {
				// Every failure ends here with one message and a null return, including a missing
				// file, an unlisted type or a stream whose root is not a Board.
				MessageBox.Show("An error occurred while loading file\n" + filePath, "Magjector");
			}
			return newBoard;
		}

		/// <summary>
		/// 用紙ファイルが持つ型 (Magjector の型と、用紙が使う .NET Framework の型) だけを読み込ませ、
		/// それ以外の型があれば例外にする。型はアセンブリのバージョン等を除いた完全名で照合するので、
		/// 別のバージョンで保存したファイルも読める
		/// </summary>
		private class BoardFileBinder : SerializationBinder {
			/// <summary>
			/// Built once for the process: every type in the assembly that defines Board, plus the
			/// framework collection, geometry and image types a board graph holds.
			/// </summary>
			private static readonly Type[] BoardTypes = typeof(Board).Assembly.GetTypes().Concat(new[] {
				typeof(DrawItem[]), typeof(List<List<DrawItem>>), typeof(List<DrawItem>), typeof(List<DrawItem>[]),
				typeof(List<Point>), typeof(Point[]), typeof(Point), typeof(List<string>), typeof(string[]),
				typeof(Color), typeof(Bitmap) }).ToArray();

			/// <summary>
			/// BinaryFormatter calls this for each type name it meets in the stream; the returned
			/// Type is what gets instantiated.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName) {
				// Removes the Version, Culture and PublicKeyToken parts wherever they appear,
				// including inside generic argument lists. The character class stops at a comma or
				// a closing bracket so that the surrounding brackets survive.
				Func<string, string> fullName = n => Regex.Replace(n, @", (Version|Culture|PublicKeyToken)=[^,\]]*", string.Empty);
				// Both names are normalised the same way, so the match ignores assembly version;
				// assemblyName is never consulted, and the first listed type with an equal
				// normalised full name wins.
				Type type = BoardTypes.FirstOrDefault(t => fullName(t.FullName) == fullName(typeName));
				// Throwing here aborts Deserialize, and the exception reaches ReadBoardFile's
				// catch.
				if (type == null)
					throw new SerializationException("Unexpected type in a board file: " + typeName);
				return type;
			}
		}

		/// <summary>
		/// 図面をファイルに保存する
		/// </summary>
		/// <param name="saveBoard">保存する図面</param>
		/// <param name="filePath">ファイルのパス</param>
		/// <returns>成否</returns>
		public static bool SaveBoardFile(Board saveBoard, string filePath) {
			// Appends the extension when it is absent, compared case-insensitively: "a.txt"
			// becomes "a.txt.magjector", while "a.MAGJECTOR" is kept as is.
			string childFilePath = filePath;
			if (Path.GetExtension(childFilePath).ToLower() != ".magjector")
				childFilePath = childFilePath + ".magjector";
			try {
				FileStream fs = new FileStream(childFilePath, FileMode.Create, FileAccess.Write);
				// This formatter has no binder; only ReadBoardFile restricts types.
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(fs, saveBoard);
				fs.Close();
				// Name is updated only after a successful write, so a failed save leaves the board
				// pointing at its previous path.
				saveBoard.Name = childFilePath;
			} catch (Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.Message);
				MessageBox.Show("An error occurred while saving file\n" + childFilePath, "Magjector");
				return false;
			}
			return true;
		}

		/// <summary>
		/// 図面をファイルに保存する
		/// </summary>
		/// <param name="board">保存する図面</param>
		/// <param name="nameFile">ファイルにつける名前を指定するか否か</param>
		/// <param name="defExt">既定にする拡張子</param>
		/// <returns>成否</returns>
		public static bool SaveFile(Board board, bool nameFile, ref string defExt) {
			// An empty Name means the board has never been saved; Count() here counts the
			// characters of the string.
			string filePath = board.Name;
			if (nameFile || filePath.Count() == 0) { //新規 or 名前を付けて保存の場合
				// defExt carries the extension used last; it falls back to .magjector when empty
				// and decides both the suggested file name and the initial filter.
				string defaultExt = defExt.Count() != 0 ? defExt : ".magjector";
				//ファイル保存ダイアログ
				SaveFileDialog sfd = new SaveFileDialog();
				//対象となるファイルが指定されていない場合
				if (filePath.Count() == 0) {
					// Unsaved boards are offered a timestamp name in yyyyMMdd_HHmmss form plus the
					// default extension.
					sfd.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + defaultExt;
				//ファイルが指定されている場合
				} else {
					//初期設定ファイル指定
					sfd.InitialDirectory = Path.GetDirectoryName(board.Name);
					sfd.FileName = Path.GetFileName(board.Name);
				}
				//ファイルの種類
				sfd.Filter = GetFileFilterText(Constants.WRITE_FILE_EXTENSIONS);
				// FilterIndex is one-based. IndexOf gives the zero-based position of defaultExt
				// among the dotted write extensions, or -1 when absent, and Math.Max turns -1 into
				// 0, so an unknown extension selects the first filter. If ".png" were the third
				// entry, IndexOf gives 2 and FilterIndex becomes 3; this lines up because the
				// filter has one segment per extension.
				sfd.FilterIndex = Math.Max(0, Constants.WRITE_FILE_EXTENSIONS
					.Select(e => string.Format(".{0}", e)).ToList().IndexOf(defaultExt)) + 1;
				sfd.OverwritePrompt = true;
				sfd.RestoreDirectory = true;
				sfd.Title = "Save File";
				// Cancelling returns false and leaves both the board and defExt untouched.
				if (sfd.ShowDialog() == DialogResult.Cancel)
					return false;

				filePath = sfd.FileName;

				//ファイル名が指定されていない場合
				if (filePath == string.Empty)
					return false;
			}

			//.magjectorにおいて保存するか
			defExt = Path.GetExtension(filePath).ToLower();
			// defExt has just been written back, so the caller keeps the chosen extension even if
			// the save fails. Anything that is .magjector or is not an image type Constants
			// recognises is saved as a board, and SaveBoardFile then appends .magjector to such an
			// unknown extension.
			if (defExt == ".magjector" || !Constants.IsAvairableImageFile(filePath)) {
				// The thumbnail is refreshed before serializing so the file stores the current
				// picture.
				board.UpdateThumbnail();
				return Tool.SaveBoardFile(board, filePath);
			}

			//画像ファイル形式で保存する場合
			Bitmap bitmap = board.GetBitmapAndItems(false);
			// A null bitmap is reported to the user as an image too big to build.
			if (bitmap == null) {
				MessageBox.Show("Image is too big", "Magjector");
				return false;
			}

			// Image export never touches board.Name, so the board keeps its previous .magjector
			// path, or stays unnamed.
			try {
				//拡張子が示す形式で保存する
				bitmap.Save(filePath, GetImageEncoder(filePath), null);
			} catch (Exception ex) {
				System.Diagnostics.Trace.WriteLine(ex.Message);
				MessageBox.Show("An error occurred while saving file\n" + filePath, "Magjector");
				return false;
			}
			return true;
		}

		/// <summary>
		/// ファイルの拡張子が示す画像形式のエンコーダを取得する
		/// </summary>
		/// <param name="filePath">ファイルのパス</param>
		/// <returns>エンコーダ (画像形式を示さない拡張子では null)</returns>
		public static ImageCodecInfo GetImageEncoder(string filePath) {
			// Each encoder lists upper-case patterns separated by semicolons, such as
			// "*.JPG;*.JPEG". The path's extension is upper-cased, given a "*" prefix and matched
			// exactly, so "photo.jpeg" matches "*.JPEG". The result is null when no encoder lists
			// it, including for a path with no extension.
			return ImageCodecInfo.GetImageEncoders()
				.FirstOrDefault(c => c.FilenameExtension.Split(';').Contains("*" + Path.GetExtension(filePath).ToUpperInvariant()));
		}

		/// <summary>
		/// 画像ファイルから作成した Bitmap を取得する
		/// </summary>
		/// <param name="path">画像ファイルのパス</param>
		/// <returns>作成した Bitmap, 作成できない場合はnull</returns>
		public static Bitmap LoadImageFile(string path) {
			Bitmap loadedBitmap = null;
			try {
				using (System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read)) {
					// The cast throws for images that are not bitmaps; that is caught below and
					// yields null.
					loadedBitmap = (Bitmap)Image.FromStream(fs);

					//古いGDI+のバグの回避 (画像はストリームから遅れて読まれるので、閉じる前に複製する)
					loadedBitmap = new Bitmap(loadedBitmap);
				}
			} catch (Exception) {
				// Any failure, whether an unreadable file or an unsupported format, gives null.
				return null;
			}

			return loadedBitmap;
		}

		/// <summary>
		/// クリップボードから画像の Bitmap を取得する
		/// </summary>
		/// <returns>クリップボードの画像、取得できない場合は null</returns>
		public static Bitmap GetCopiedImage() {
			// An image on the clipboard takes priority; otherwise a single copied image file is
			// loaded from disk.
			if (Clipboard.ContainsImage()) {
				//コピー元がイメージの場合
				Image copiedImage = Clipboard.GetImage();
				return (Bitmap)copiedImage;
			} else {
				//コピー元がファイルの場合
				string imagePath = Tool.GetCopiedImagePath();
				if (imagePath == null)
					return null;
				// LoadImageFile already returns null on failure, so this path never throws for a
				// bad file.
				return Tool.LoadImageFile(imagePath);
			}
		}

		/// <summary>
		/// クリップボードのファイルリストのパスのうち画像ファイルのパスを取得する
		/// </summary>
		/// <returns>画像ファイルのパス、取得に失敗した場合 null</returns>
		private static string GetCopiedImagePath() {
			if (Clipboard.ContainsFileDropList()) {
				//コピー元がファイルの場合
				StringCollection fileList = Clipboard.GetFileDropList();
				// Only a list of exactly one file is accepted; zero or several files give null.
				if (fileList.Count != 1)
					return null;
				string extension = Path.GetExtension(fileList[0]);
				if (string.IsNullOrEmpty(extension))
					return null;
				// Substring(1) drops the leading dot and ToLower normalises case, so ".PNG" is
				// looked up as "png" in READ_IMAGE_EXTENSIONS.
				if (!Constants.READ_IMAGE_EXTENSIONS.Contains(extension.ToLower().Substring(1)))
					return null;
				return fileList[0];
			}
			return null;
		}

		/// <summary>
		/// 16x16 のアイコン用画像を作成する
		/// </summary>
		/// <param name="sourceBitmap">もととなる画像</param>
		/// <returns>作成した画像</returns>
		public static Bitmap GetIconBitmap(Bitmap sourceBitmap) {
			// Always 16x16 with alpha; the source is stretched to fill it, so its aspect ratio is
			// not kept.
			Bitmap iconBitmap = new Bitmap(16, 16, PixelFormat.Format32bppArgb);
			Graphics g = Graphics.FromImage(iconBitmap);
			g.DrawImage(sourceBitmap, 0, 0, iconBitmap.Width, iconBitmap.Height);
			return iconBitmap;
		}

		/// <summary>
		/// テキストファイルを読み込む
		/// </summary>
		/// <param name="filePath">読み込むファイルのパス</param>
		/// <returns>読み込んだテキストファイルの中身</returns>
		public static string ReadTextFile(string filePath) {
			byte[] bufs;
			try {
				// A read failure of any kind returns null before any encoding guess is made.
				bufs = System.IO.File.ReadAllBytes(filePath);
			} catch (Exception) {
				return null;
			}

			//エンコードを推測する
			Encoding encoding = EncodingTool.GuessEncoding(bufs);

			//読み込む
			return encoding != null ? encoding.GetString(bufs) : null;
		}

		/// <summary>
		/// <see cref="Magjector"/>ファイルから元ファイル情報を取得する
		/// </summary>
		/// <param name="magjectorFilePath"><see cref="Magjector"/>ファイルのパス</param>
		/// <returns>元ファイル情報</returns>
		public static FileInfo GetTextSourceFileInfo(string magjectorFilePath) {
			//Magjectorファイルの場合
			if (!magjectorFilePath.EndsWith(".magjector"))
				return null;

			// 拡張子 ".magjector" を除く
			string textSourcePath = magjectorFilePath.Substring(0,
				magjectorFilePath.Length - ".magjector".Length);
			try {
				// Strips only the final ".magjector", so "notes.txt.magjector" maps to
				// "notes.txt", which is the name SaveBoardFile would have extended. The EndsWith
				// check is case-sensitive, existence is not checked, and an invalid path makes
				// FileInfo throw, which gives null.
				return new FileInfo(textSourcePath);
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// ファイル選択ダイアログ用のファイルフィルタ文字列を作る
		/// </summary>
		/// <param name="extensions">
		/// 拡張子のリスト 要素が1つだけの場合 totalName は無視される
		/// </param>
		/// <param name="totalName">
		/// extensions の全体を顕わした名前
		/// </param>
		/// <returns>ファイルフィルタ文字列</returns>
		public static string GetFileFilterText(string[] extensions, string totalName = null) {
			// Segments alternate description and pattern, and are finally joined with "|" as the
			// dialog Filter property expects.
			var filterSegs = new List<string>();

			// 拡張子の一覧区間を先頭に追加する
			if (totalName != null && 1 < extensions.Length) {
				// Every extension is combined into a single pattern for the leading "all" entry,
				// which is added only when a name is given and there are at least two extensions.
				var extensionList = string.Join(";", extensions.Select(s => "*." + s));
				filterSegs.Add(string.Format("{0}|{1}", totalName, extensionList));
			}

			// For ["png","bmp"] with totalName "Images" the result is "Images|*.png;*.bmp|png
			// file|*.png|bmp file|*.bmp".
			filterSegs.AddRange(extensions.Select(s => string.Format("{0} file|*.{0}", s)));
			return string.Join("|", filterSegs);
		}

		/// <summary>
		/// 指定したキーがすべて押されているか(他のキーが押されてもOK)を判定する
		/// </summary>
		/// <param name="keys">調べたいキーの集合</param>
		/// <returns>結果</returns>
		public static bool IsModifierKey(params Keys[] keys) {
			// An empty key list counts as satisfied.
			if (!keys.Any())
				return true;
			// Each requested flag must be fully set in ModifierKeys; extra held modifiers do not
			// matter.
			return keys.All(k => (Control.ModifierKeys & k) == k);
		}

		/// <summary>
		/// 指定したフォルダ内の .magjector ファイルのうち
		/// 前半の数字が最も小さいファイルのパスを返す
		/// </summary>
		/// <param name="folderPath">フォルダのパス</param>
		/// <returns>あれば見つけたファイルのパス、なければ空文字列</returns>
		public static string GetFirstPresentationFile(string folderPath) {
			// 先頭を返す
			return GetPresentationFiles(folderPath).FirstOrDefault() ?? string.Empty;
		}

		/// <summary>
		/// 指定したフォルダ内の「プレゼンテーションファイル」(名前が数字で始まる .magjector ファイル)の
		/// パスを、プレゼンテーションファイルのソート順に並べて返す
		/// </summary>
		/// <param name="folderPath">フォルダのパス</param>
		/// <returns>ファイルのパスのリスト、フォルダを読めなければ空</returns>
		public static List<string> GetPresentationFiles(string folderPath) {
			string[] paths;
			try {
				// An unreadable or missing folder yields an empty list rather than an exception.
				paths = Directory.GetFiles(folderPath, "*.magjector");
			} catch (Exception) {
				return new List<string>();
			}

			// 「プレゼンテーションファイル」を選ぶ
			List<string> pathList = paths
				.Where(f => ExtractPresentationFileNo(Path.GetFileNameWithoutExtension(f)) != int.MinValue).ToList();

			// プレゼンテーションファイルのソート順に基づいて並び替える
			pathList.Sort((f1, f2) => ComparePresentationFiles(Path.GetFileNameWithoutExtension(f1), Path.GetFileNameWithoutExtension(f2)));
			// Files are ordered by their leading number, then by full name.
			return pathList;
		}

		/// <summary>
		/// ファイル名先頭の数字により大小を比較する
		/// 数字が同じ場合は文字列の比較を行う
		/// </summary>
		/// <param name="fileName1">ファイル名1</param>
		/// <param name="fileName2">ファイル名2</param>
		/// <returns>比較結果</returns>
		public static int ComparePresentationFiles(string fileName1, string fileName2) {
			// Names without leading digits get int.MinValue and would sort first;
			// GetPresentationFiles filters them out beforehand.
			int no1 = Tool.ExtractPresentationFileNo(fileName1);
			int no2 = Tool.ExtractPresentationFileNo(fileName2);

			// Equal numbers fall back to a string comparison: "02b" and "2a" both give 2, and
			// "02b" orders first.
			if (no1 == no2)
				return fileName1.CompareTo(fileName2);
			// Returning -1 or 1, rather than subtracting, keeps int.MinValue from overflowing the
			// result.
			return no1 < no2 ? -1 : 1;
		}

		/// <summary>
		/// プレゼンテーションファイル名から数を抽出する
		/// </summary>
		/// <param name="fileName">プレゼンテーションファイル名</param>
		/// <returns>数</returns>
		public static int ExtractPresentationFileNo(string fileName) {
			int no;
			// Takes the run of ASCII digits at the start: "12_intro" gives 12 and "007" gives 7. A
			// name like "intro" yields an empty string, and a digit run too long for int fails
			// TryParse; both return int.MinValue.
			if (!int.TryParse(string.Concat(fileName.TakeWhile(
				c => '0' <= c && c <= '9')), out no))
				return int.MinValue;
			return no;
		}


		/// <summary>
		/// ダイアログを自然な位置に配置する
		/// </summary>
		/// <param name="childForm">ダイアログ</param>
		public static void NestleDialog(Form childForm) {
			// A dialog without an owner is left where it is.
			Form parentForm = childForm.Owner;
			if (parentForm == null)
				return;
			NestleDialog(childForm, parentForm.Bounds);
		}

		/// <summary>
		/// ダイアログを自然な位置に配置する
		///   親が十分大きければ親の左上付近に重ねる
		///   それ以外は親の上下どちらかに並べる
		/// </summary>
		/// <param name="childForm">ダイアログ</param>
		/// <param name="parentRect">親の矩形</param>
		public static void NestleDialog(Form childForm, Rectangle parentRect) {
			// Overlapping at offset (30,60) is chosen only when the dialog plus that offset fits
			// strictly inside the parent's size. A 300x200 dialog over an 800x600 parent lands at
			// parent Left+30, Top+60.
			if (childForm.Width + 30 < parentRect.Width
				&& childForm.Height + 60 < parentRect.Height) {
				// 親が十分大きい場合 親の左上付近に重ねる
				childForm.Location = new Point(
					parentRect.Left + 30,
					parentRect.Top + 60);
				return;
			}

			// 親を含むスクリーンを得る
			Screen pointedScreen = GetPointedScreen(parentRect);
			// The screen is chosen from the parent's top-left corner only.
			if (pointedScreen == null)
				return;

			// Uses the full screen bounds, not the working area.
			Rectangle workRect = pointedScreen.Bounds;

			// X: 親の左端に揃え スクリーンからはみ出さないようにする
			int childLeft = Math.Min(parentRect.Left, workRect.Right - childForm.Width);
			// The first clamp keeps the dialog's right side on screen; the second keeps it at
			// least 10 px inside the left edge and wins when the dialog is wider than the screen.
			childLeft = Math.Max(childLeft, workRect.Left + 10);

			// Y: 親下に収まる場合 下寄せ 以外は上寄せにする
			int childTop = parentRect.Bottom + 10;
			// The dialog goes 10 px below the parent unless its bottom would reach the screen
			// bottom; then it flips above the parent. With the parent's bottom at 900, a 250-high
			// dialog and a screen bottom of 1080, 910+250=1160 is at least 1080, so the top
			// becomes parent Top-260.
			if (workRect.Bottom <= childTop + childForm.Height)
				childTop = parentRect.Top - childForm.Height - 10;
			// Keeps the top at least 10 px below the screen top, which can overlap the parent when
			// neither side fits.
			childTop = Math.Max(childTop, workRect.Top + 10);

			// 移動する
			childForm.Left = childLeft;
			childForm.Top = childTop;
		}

		/// <summary>
		/// 座標を大きさは変えず正負逆ににする
		/// </summary>
		/// <param name="location">座標</param>
		/// <returns>正負逆にした座標</returns>
		public static Point InvertPoint(Point location) {
			return new Point(-location.X, -location.Y);
		}

		/// <summary>
		/// 選択された矩形の2点の座標から矩形を作る
		/// </summary>
		/// <param name="point1">2点のうちの1つの座標</param>
		/// <param name="point2">もう1つの座標</param>
		/// <returns>矩形</returns>
		public static Rectangle DraggedPointsToRectangle(Point point1, Point point2) {
			// Normalises any drag direction: (10,50) and (30,20) give X=10, Y=20, width 20, height
			// 30; equal coordinates give a zero size.
			int dx1 = Math.Min(point1.X, point2.X);
			int dy1 = Math.Min(point1.Y, point2.Y);
			int dx2 = Math.Abs(point1.X - point2.X);
			int dy2 = Math.Abs(point1.Y - point2.Y);
			return new Rectangle(dx1, dy1, dx2, dy2);
		}

		/// <summary>
		/// ItemTypeコードに従って2点を並べた配列から矩形を作る
		/// </summary>
		/// <param name="points">2点の配列</param>
		/// <returns>矩形</returns>
		public static Rectangle ItemPointsToRectangle(List<Point> points) {
			Rectangle rect = Rectangle.Empty;
			if (points.Count == 2) {
				// Unlike DraggedPointsToRectangle, nothing is normalised: points[0] is taken as
				// the corner and the difference as the size, so a reversed pair gives a negative
				// width or height. Any count other than two gives Rectangle.Empty.
				rect = new Rectangle(points[0].X, points[0].Y, points[1].X - points[0].X, points[1].Y - points[0].Y);
			}
			return rect;
		}
		
		/// <summary>
		/// 作図物の2隅(左上・右下)を同じだけ動かす移動量のリストを作る
		/// </summary>
		/// <param name="x">X方向の移動量</param>
		/// <param name="y">Y方向の移動量</param>
		/// <returns>移動量のリスト</returns>
		public static List<Point> Get2PointList(int x, int y) {
			// Two identical offsets, one for each stored corner, so moving an item shifts both
			// corners equally.
			return new List<Point>() { new Point(x, y), new Point(x, y) };
		}

		/// <summary>
		/// 貼り付ける作図物を作る
		/// コピーしたときと同じ画面上の大きさになるよう座標を換算する
		/// </summary>
		/// <param name="source">コピーした作図物</param>
		/// <param name="beforePowerX">コピーしたときの横倍率</param>
		/// <param name="beforePowerY">コピーしたときの縦倍率</param>
		/// <param name="afterPowerX">貼り付けるときの横倍率</param>
		/// <param name="afterPowerY">貼り付けるときの縦倍率</param>
		/// <returns>貼り付ける作図物</returns>
		public static DrawItem PasteDrawItem(DrawItem source, double beforePowerX, double beforePowerY, double afterPowerX, double afterPowerY) {
			// Copies the item and gives it a new point list, so the source's list is not changed.
			// Each coordinate is multiplied by before/after per axis and truncated toward zero:
			// X=100 copied at 2.0 and pasted at 4.0 becomes 50, which keeps the same size on
			// screen.
			return new DrawItem(source) {
				Points = source.Points.Select(p => new Point((int)(p.X * beforePowerX / afterPowerX), (int)(p.Y * beforePowerY / afterPowerY))).ToList()
			};
		}

		/// <summary>
		/// 複数の点を包む矩形を返す
		/// </summary>
		/// <param name="pointList">複数の点</param>
		/// <returns>矩形</returns>
		public static Rectangle GetPointsOutlineRect(List<Point> pointList) {
			//点が1つもない場合 empty
			if (!pointList.Any())
				return Rectangle.Empty;

			// Width and height are max minus min, so a single point gives a zero-size rectangle at
			// that point.
			int minX = pointList.Min(p => p.X);
			int maxX = pointList.Max(p => p.X);
			int minY = pointList.Min(p => p.Y);
			int maxY = pointList.Max(p => p.Y);
			return new Rectangle(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// 初期値から名前を得る
		/// なければ KnownColor から名前を探す
		/// それもなければ #000000-#FFFFFF
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>色名</returns>
		public static string GetColorName(Color color) {
			//既定値の場合
			string defaultColorName = ColorOptions.GetDefaultColorName(color);
			// Names from ColorOptions take priority over any known colour name.
			if (defaultColorName != null)
				return defaultColorName;

			//KnownColorに存在する場合
			IEnumerable<string> knownColorNames = Enum.GetNames(typeof(KnownColor))
				.Where(c => color.ToArgb() == Color.FromName(c).ToArgb());
			// Matching is on the full ARGB value, so alpha must match too; when several names
			// share a value, the first in Enum.GetNames order is returned.
			if (knownColorNames.Any())
				return knownColorNames.First();

			//どちらでもない場合
			Func<byte, string> toVal = c => c.ToString("X2");
			// Alpha is dropped from the hex form: R=255, G=128, B=0 gives "#FF8000".
			return "#" + toVal(color.R) + toVal(color.G) + toVal(color.B);
		}

		/// <summary>
		/// 指定した色の補色を取得する
		/// </summary>
		/// <param name="sourceColor">変換元の色</param>
		/// <returns>補色</returns>
		public static Color GetDiffColor(Color sourceColor) {
			// Each channel is rotated by half its range rather than inverted: 0x10 becomes 0x90,
			// 0xC0 becomes 0x40 and 0x80 becomes 0x00. FromArgb with three values makes the result
			// opaque.
			Func<int, int> toVal = c => (c + 0x80) % 0x100;
			return Color.FromArgb(toVal(sourceColor.R),
				toVal(sourceColor.G), toVal(sourceColor.B));
		}

		/// <summary>
		/// 背景色に対して適用する前景色を得る
		/// </summary>
		/// <param name="backColor">背景色</param>
		/// <returns>前景色</returns>
		public static Color GetForeColor(Color backColor) {
			//背景色が明るい場合
			if (backColor.R * backColor.R + backColor.G * backColor.G
				+ backColor.B * backColor.B >= 0x6400)
				return Color.Black;
			//背景色が暗い場合
			return Color.White;
		}

		/// <summary>
		/// 濃度から24カラー/不透明度を作成する
		/// </summary>
		/// <param name="color">もととなる色</param>
		/// <param name="density">濃度</param>
		/// <returns>24カラー/不透明度</returns>
		public static Color GetDensityColor(Color color, int density) {
			// At 100 or above, the colour is returned unchanged, including its alpha; below that,
			// alpha becomes 255*density/100 in integer math, so 50 gives 127. A negative density
			// makes FromArgb throw.
			if (density < 100)
				return Color.FromArgb(255 * density / 100, color);
			else
				return color;
		}

		/// <summary>
		/// 深さに基づいて重ねた色を求める
		/// </summary>
		/// <param name="sourceColor">変化前の色</param>
		/// <param name="mixColor">重ねたい色</param>
		/// <param name="density">重ねる度合, 0-100</param>
		/// <returns>変化後の色</returns>
		public static Color MixDensityColor(Color sourceColor, Color mixColor, int density) {
			//[0,density]
			Func<int, int, int> mix = (s, m) => s + (m - s) * density / 100;
			// Linear blend per channel, with integer division truncating toward zero: source 200,
			// mix 0 and density 25 give 200 + (-200*25)/100 = 150. The alpha of both inputs is
			// ignored and the result is opaque.
			return Color.FromArgb(
				mix(sourceColor.R, mixColor.R),
				mix(sourceColor.G, mixColor.G),
				mix(sourceColor.B, mixColor.B));
		}

		/// <summary>
		/// 指定した色が標準色の中に含まれるかを調べる
		/// </summary>
		/// <param name="color">色</param>
		/// <returns>調べた結果</returns>
		public static bool ContainsDefaultColor(Color color) {
			// Applies the same RGB-only equality as ContainsColor.
			return ContainsColor(ColorOptions.GetDefaultValueList(), color);
		}

		/// <summary>
		/// 指定した色が含まれているかを調べる
		/// </summary>
		/// <param name="colors">色のリスト</param>
		/// <param name="color">色</param>
		/// <returns>調べた結果</returns>
		public static bool ContainsColor(IEnumerable<Color> colors, Color color) {
			return colors.Any(c => EqualsColor(c, color));
		}

		/// <summary>
		/// 色が等しいかどうか調べる
		/// </summary>
		/// <param name="color1">色1</param>
		/// <param name="color2">色2</param>
		/// <returns>調べた結果</returns>
		public static bool EqualsColor(Color color1, Color color2) {
			// Alpha is ignored, so a half-transparent red equals an opaque red.
			return color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
		}

		/// <summary>
		/// 文字列から色のリストを作る
		/// </summary>
		/// <param name="colorTexts">色の文字列</param>
		/// <returns>色のリスト</returns>
		public static List<Color> ConvertColorList(StringCollection colorTexts) {
			// A null setting yields an empty list.
			if (colorTexts == null)
				return new List<Color>();
			// Entries are signed ARGB integers in text form, so "-16777216" gives opaque black;
			// non-numeric entries are dropped silently instead of throwing.
			return colorTexts.OfType<string>().Where(c => {
				int argb;
				return int.TryParse(c, out argb);
			}).Select(c => Color.FromArgb(int.Parse(c))).ToList();
		}

		/// <summary>
		/// フォントを作成する (GraphicsUnit.Pixelサイズ)
		/// </summary>
		/// <param name="fontFamilyName">フォントファミリの名前</param>
		/// <param name="size">文字の高さ</param>
		/// <param name="bold">太字にするか</param>
		/// <returns>フォント</returns>
		public static Font CreateFont(string fontFamilyName, float size, bool bold = false) {
			// An unknown family name falls back to the generic monospace family inside
			// CreateFontFamily.
			return CreateFont(CreateFontFamily(fontFamilyName), size, bold);
		}

		/// <summary>
		/// フォントを作成する (GraphicsUnit.Pixelサイズ)
		/// </summary>
		/// <param name="familyOrNull">フォントファミリ null の場合はデフォルト値</param>
		/// <param name="size">文字の高さ</param>
		/// <param name="bold">太字にするか</param>
		/// <returns>フォント</returns>
		public static Font CreateFont(FontFamily familyOrNull, float size, bool bold = false) {
			// A null family falls back to the generic monospace family.
			FontFamily fontFamily = familyOrNull ??
				new FontFamily(GenericFontFamilies.Monospace);

			// 行高と全角文字[口]の高さに基づいて指定したサイズを調整する
			float emHeight = fontFamily.GetEmHeight(FontStyle.Regular);
			float lineSpacing = fontFamily.GetLineSpacing(FontStyle.Regular);
			float size2 = size;
			// When line spacing exceeds the em height, the size is scaled by em over line spacing
			// so that a whole line, rather than the em, is size pixels high. With em 2048, line
			// spacing 2400 and size 24, this gives 20.48 px. The one family name compared here is
			// never scaled.
			if (emHeight < lineSpacing && fontFamily.Name != "メイリオ")
				size2 = emHeight * size / lineSpacing;
			FontStyle fontStyle = bold ? FontStyle.Bold : FontStyle.Regular;
			// Pixel units make size a pixel height regardless of screen DPI.
			return new Font(fontFamily, size2, fontStyle, GraphicsUnit.Pixel);
		}

		/// <summary>
		/// フォントファミリを作成する
		/// </summary>
		/// <param name="fontFamilyName">フォントファミリの名前</param>
		/// <returns>フォントファミリ名</returns>
		public static FontFamily CreateFontFamily(string fontFamilyName) {
			FontFamily fontFamily = null;
			try {
				// The FontFamily constructor throws for names it cannot find, which sends control
				// to the monospace fallback.
				fontFamily = new FontFamily(fontFamilyName);
			} catch (Exception) {
				// ファミリ名が不正な場合は標準フォントにする
				fontFamily = new FontFamily(GenericFontFamilies.Monospace);
			}
			return fontFamily;
		}

		/// <summary>
		/// フォントごとの[正しい表現方法]に基づいて座標を調整する
		/// ゴシック等で文字が下に寄るのを防ぐ意味がある
		/// メイリオ以外は調整しない
		/// </summary>
		/// <param name="textFont">フォント</param>
		/// <param name="top">元の座標</param>
		/// <returns>調整後の座標</returns>
		public static int AdjustTextTop(Font textFont, int top) {
			int adjustedTop = top;
			string fontName = textFont.FontFamily.Name;
			// Only the one family name compared here is shifted; every other family returns top
			// unchanged.
			if (fontName == "メイリオ") {
				// Raises the top by an eighth of the font's line height, truncated: a Height of 24
				// gives top-3.
				adjustedTop = top - (int)(textFont.Height * 0.125);
			}

			return adjustedTop;
		}

		/// <summary>
		/// 和文フォントと推測される場合 true
		/// </summary>
		/// <param name="fontName">フォント名</param>
		/// <returns>判定結果</returns>
		public static bool IsJapaneseFont(string fontName) {
			// Rebuilt on each call; each pair is an inclusive range from From to To.
			Pair<char, char>[] JAPANESE_CHAR_RANGES = new Pair<char, char>[] {
				new Pair<char, char>('ぁ', 'ヿ'),          // ja
				new Pair<char, char>('ㇰ', 'ㇿ'),          // ja
				new Pair<char, char>('一', '鿏'),          // ja, zh
				new Pair<char, char>('豈', '\uFAFF'),      // ja, zh
				new Pair<char, char>('㐀', '䶿')           // zh
			};
			// True as soon as any single character of the name falls in any range, so a mostly
			// ASCII name with one such character counts; an empty name gives false.
			return fontName.Any(c => JAPANESE_CHAR_RANGES.Any(
				r => r.From <= c && c <= r.To));
		}

		/// <summary>
		/// フリー線を間引く
		/// </summary>
		/// <param name="pointList">フリー線</param>
		/// <returns>間引いたフリー線</returns>
		public static List<Point> ThinFreeLine(List<Point> pointList) {
			// prevPoint starts far from any realistic point, so the first point is kept.
			Point prevPoint = new Point(int.MinValue, int.MinValue);
			return pointList.Where(p => {
				// Each point is measured against the last kept point, not its neighbour. With a
				// threshold of 5, points at x=0, 3, 6 and 9 keep 0 and 6. The filter depends on
				// ToList running the lambda once, in order.
				long dx = prevPoint.X - p.X;
				long dy = prevPoint.Y - p.Y;
				// The squares are taken in long, so large coordinate differences do not overflow
				// the distance test.
				if (dx * dx + dy * dy < Constants.FREE_LINE_THINNING * Constants.FREE_LINE_THINNING)
					return false;
				// prevPoint changes only when a point is kept.
				prevPoint = p;
				return true;
			}).ToList();
		}

		/// <summary>
		/// StringCollectionをListに変換する
		/// </summary>
		/// <param name="collection">StringCollection</param>
		/// <returns>List</returns>
		public static List<string> StringCollectionToList(StringCollection collection) {
			// Null yields an empty list, so callers can enumerate the result without a null check.
			if (collection != null)
				return collection.OfType<string>().ToList();
			else
				return new List<string>();
		}

		/// <summary>
		/// ListをStringCollectionに変換する
		/// </summary>
		/// <param name="list">List</param>
		/// <returns>StringCollection</returns>
		public static StringCollection StringListToCollection(List<string> list) {
			StringCollection collection = new StringCollection();
			// A null list yields an empty collection.
			if (list != null)
				foreach (string item in list)
					collection.Add(item);

			return collection;
		}

		/// <summary>
		/// 文を指定した長さで切る
		/// </summary>
		/// <param name="text">文</param>
		/// <param name="length">何文字分切るか</param>
		/// <returns>切った文</returns>
		public static string ShortenText(string text, int length) {
			// Text at or under the limit is returned as is.
			if (text.Length <= length)
				return text;

			// The result is length plus three characters: ("abcdef", 3) gives "abc...".
			return text.Substring(0, length) + "...";
		}

		/// <summary>
		/// 指定した数を表示するのに必要な最小の桁数を計算する
		/// </summary>
		/// <param name="maxNum">指定する最大値</param>
		/// <returns>桁数</returns>
		public static int GetNumFigure(int maxNum) {
			// Zero is answered as 0 digits by this early return.
			if (maxNum == 0) {
				return 0;
			}

			// Counts decimal digits: 9 gives log10(10)=1, 10 gives log10(11), about 1.04, which
			// rounds up to 2, and 99 gives exactly 2.
			return (int)Math.Ceiling(Math.Log10(maxNum + 1));
		}

		#region Spy++ like method

		/// <summary>
		/// トップレベル ウィンドウのハンドル一覧を取得する
		/// </summary>
		/// <returns>トップレベル ウィンドウのハンドル一覧</returns>
		public static IEnumerable<IntPtr> GetTopWindowHandles() {
			// Top-level windows are kept only when visible, titled and frontmost at one or more
			// corners.
			return new TopLevelWindowHandles().Where(h => h != IntPtr.Zero
				&& IsWindowVisible(h) && !IsWindowTitleEmpty(h) && IsMostFrontWindow(h));
		}

		/// <summary>
		/// トップレベル ウィンドウの子孫ウィンドウのハンドル一覧を取得する
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>子 ウィンドウのハンドル一覧</returns>
		public static IEnumerable<IntPtr> GetChildWindowHandles(IntPtr hWnd) {
			// Unlike top-level windows, child windows are not required to have a title.
			return new ChildWindowHandles(hWnd).Where(h => h != IntPtr.Zero
				&& IsWindowVisible(h) && IsMostFrontWindow(h));
		}

		/// <summary>
		/// ビューアを表示するスクリーンを取得する
		/// 既定のスクリーンがなければターゲット以外のスクリーンを選ぶ
		/// </summary>
		/// <param name="targetScreen">ターゲットであるスクリーン</param>
		/// <returns>ビューアのスクリーン</returns>
		public static Screen GetViewerScreen(Screen targetScreen) {
			Screen viewerScreen = Program.DefaultViewerScreen;
			// The configured viewer screen is kept only while it is still among the connected
			// screens.
			if (viewerScreen == null || !Screen.AllScreens.Any(s => s == viewerScreen)) {
				// Otherwise the first screen other than the target is chosen, or the target itself
				// when only one screen exists.
				viewerScreen = Screen.AllScreens.FirstOrDefault(s => s != targetScreen)
					?? targetScreen;
			}
			return viewerScreen;
		}

		/// <summary>
		/// 矩形の左上座標を含むスクリーンを取得する
		/// </summary>
		/// <param name="bounds">矩形</param>
		/// <returns>含むスクリーンがあれば返す、なければプライマリスクリーン</returns>
		public static Screen GetPointedScreen(Rectangle bounds) {
			// Only the top-left corner is tested; a rectangle starting off every screen falls back
			// to the primary screen.
			return Screen.AllScreens.Where(s => s.Bounds.Contains(bounds.Location)).FirstOrDefault()
				?? Screen.PrimaryScreen;
		}

		/// <summary>
		/// 全スクリーンの和集合(デスクトップ画像の範囲を表す)を求める
		/// </summary>
		/// <returns>和集合の矩形</returns>
		public static Rectangle GetWholeScreenRect() {
			// Starting from Rectangle.Empty keeps the origin inside the union; the primary
			// screen's bounds already contain it.
			Rectangle totalRect = Rectangle.Empty;
			foreach (Screen screen in Screen.AllScreens) {
				totalRect = Rectangle.Union(totalRect, screen.Bounds);
			}
			return totalRect;
		}

		/// <summary>
		/// 指定したスクリーンの一部を取得する
		/// </summary>
		/// <param name="targetScreen">ターゲットであるスクリーン</param>
		/// <param name="rect">矩形</param>
		/// <param name="destBitmap">取得してセットするビットマップ</param>
		public static void GetScreenImagePartially(Screen targetScreen, Rectangle rect, Bitmap destBitmap) {
			using (Graphics destGraphics = Graphics.FromImage(destBitmap)) {
				IntPtr hDest = destGraphics.GetHdc();
				IntPtr hSrc = Win32.CreateDC(null, targetScreen.DeviceName, null, null);
				// rect is in the target screen's own device coordinates: the copy reads from
				// (rect.Left, rect.Top) and writes at (0,0) of destBitmap, and is clipped to
				// destBitmap's size.
				Win32.BitBlt(hDest, 0, 0, rect.Width, rect.Height, hSrc, rect.Left, rect.Top, BITBLT_SRCCOPY | BITBLT_CAPTUREBLT);
				Win32.DeleteDC(hSrc);
				// The screen DC is deleted first, then the HDC goes back to the Graphics before
				// using disposes it.
				destGraphics.ReleaseHdc(hDest);
			}
		}

		/// <summary>
		/// 指定したスクリーンのイメージを取得する
		/// </summary>
		/// <param name="targetScreen">スクリーン</param>
		/// <returns>指定したスクリーンのイメージ</returns>
		public static Bitmap GetScreenImage(Screen targetScreen) {
			Size size = targetScreen.Bounds.Size;
			// The caller owns and must dispose the returned bitmap.
			Bitmap totalBitmap = new Bitmap(size.Width, size.Height);
			Graphics totalGraphics = Graphics.FromImage(totalBitmap);

			IntPtr hDest = totalGraphics.GetHdc();
			IntPtr hSrc = Win32.CreateDC(null, targetScreen.DeviceName, null, null);
			Win32.BitBlt(hDest, 0, 0, size.Width, size.Height, hSrc, 0, 0, BITBLT_SRCCOPY | BITBLT_CAPTUREBLT);
			Win32.DeleteDC(hSrc);
			// The HDC is released before Dispose; a Graphics cannot be used or disposed properly
			// while its HDC is held.
			totalGraphics.ReleaseHdc(hDest);
			totalGraphics.Dispose();

			return totalBitmap;
		}

		/// <summary>
		/// 全スクリーンを包含するデスクトップ画像を取得する
		/// </summary>
		/// <param name="offset">取得した画像の左上座標(デスクトップ上の論理座標)</param>
		/// <returns>デスクトップ画像</returns>
		public static Bitmap GetWholeScreenImage(out Point offset) {
			// デスクトップ領域を取得
			Rectangle totalRect = GetWholeScreenRect();

			// 描画用のデスクトップ ビットマップを作成
			Bitmap deskBitmap = new Bitmap(totalRect.Width, totalRect.Height);
			// One Graphics and one HDC serve the whole loop, so the HDC is taken once and released
			// after all screens are copied.
			Graphics deskGraph = Graphics.FromImage(deskBitmap);

			// 背景を塗りつぶしておかないと、gdi で透明扱いになった部分が gdi+ では
			// black 扱いになる
			deskGraph.CompositingQuality = CompositingQuality.HighSpeed;
			// Clear must run before GetHdc, while the Graphics still owns the surface.
			deskGraph.Clear(SystemColors.Desktop);
			IntPtr hDest = deskGraph.GetHdc();

			// スクリーン全体の範囲に含まれる各スクリーンについて
			foreach (Screen screen in Screen.AllScreens) {
				// スクリーンの表示を Bitmap に転送
				IntPtr hSrc = Win32.CreateDC(null, screen.DeviceName, null, null);
				// Each screen lands at its offset from the union's top-left: with a secondary
				// screen at X=-1920, the union starts at -1920 and the primary screen at X=0 is
				// drawn at 1920.
				Win32.BitBlt(hDest, screen.Bounds.X - totalRect.X, screen.Bounds.Y - totalRect.Y, screen.Bounds.Width, screen.Bounds.Height, hSrc, 0, 0, BITBLT_SRCCOPY | BITBLT_CAPTUREBLT);
				Win32.DeleteDC(hSrc);
			}
			deskGraph.ReleaseHdc(hDest);
			deskGraph.Dispose();
			// Adding offset to a bitmap pixel position gives the desktop position it came from.
			offset = totalRect.Location;

			return deskBitmap;
		}

		/// <summary>
		/// ウィンドウの矩形を取得する
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>ウィンドウの矩形</returns>
		public static Rectangle GetWindowRect(IntPtr hWnd) {
			Win32.RECT winRect = new Win32.RECT();
			// The returned code is not read; the RECT stays zero-filled unless the call fills it.
			Win32.GetWindowRect(hWnd, ref winRect);
			return RECTtoRectangle(winRect);
		}

		/// <summary>
		/// ウィンドウの矩形を取得する
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>ウィンドウの矩形</returns>
		public static Rectangle GetExWindowRect(IntPtr hWnd) {
			const uint DWMWA_EXTENDED_FRAME_BOUNDS = 9;
			Win32.RECT winRect = new Win32.RECT();
			// Marshal.SizeOf gives the byte size of RECT, which the call uses to know how much it
			// may write.
			Win32.DwmGetWindowAttribute(hWnd, DWMWA_EXTENDED_FRAME_BOUNDS, out winRect, Marshal.SizeOf(winRect));
			return RECTtoRectangle(winRect);
		}

		/// <summary>
		/// DWM(Aero)が有効かどうかを判定する
		/// </summary>
		/// <returns>結果</returns>
		public static bool IsAeroEnabled() {
			const int WINDOWS_VISTA_VERSION = 6;
			// Older major versions return false before any dwmapi.dll function is called.
			if (Environment.OSVersion.Version.Major < WINDOWS_VISTA_VERSION)
				return false;
			bool enabled = false;
			Win32.DwmIsCompositionEnabled(out enabled);
			return enabled;
		}

		/// <summary>
		/// RECTをRectangleに変換する
		/// </summary>
		/// <param name="winRect">RECT</param>
		/// <returns>Rectangle</returns>
		private static Rectangle RECTtoRectangle(Win32.RECT winRect) {
			// RECT stores edges while Rectangle stores a size, so width is right minus left.
			return new Rectangle(winRect.left, winRect.top,
				winRect.right - winRect.left,
				winRect.bottom - winRect.top);
		}

		/// <summary>
		/// ウィンドウ上に表示するウィンドウかどうか調べる
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>結果</returns>
		public static bool IsWindowVisible(IntPtr hWnd) {
			return Win32.IsWindowVisible(hWnd);
		}

		/// <summary>
		/// タイトルバーの文字が0文字かどうか調べる
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>結果</returns>
		public static bool IsWindowTitleEmpty(IntPtr hWnd) {
			// GetWindowTextLength also returns 0 when it fails, so such windows count as untitled
			// too.
			return Win32.GetWindowTextLength(hWnd) == 0;
		}

		/// <summary>
		/// ウィンドウがキャプチャ可能なウィンドウか調べる
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>結果</returns>
		public static bool IsCaptureableWindow(IntPtr hWnd) {
			// GetWindowInfo needs cbSize filled in before the call, which this constructor does.
			Win32.WINDOWINFO windowInfo = new Win32.WINDOWINFO(null);
			Win32.GetWindowInfo(hWnd, ref windowInfo);

			// Tests the style bits by the names given: only a window that has the tool-window bit
			// and lacks the edge bit is rejected.
			bool hasWindowEdge = (windowInfo.dwStyle & 0x80000u) != 0;
			bool isToolWindow = (windowInfo.dwExStyle & 0x200000u) != 0;
			return hasWindowEdge || !isToolWindow;
		}

		/// <summary>
		/// ウィンドウの四隅において最も前面にあるかどうかを調べる
		/// 四隅のいずれかで最も前面にあれば true を返す
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>結果</returns>
		public static bool IsMostFrontWindow(IntPtr hWnd) {
			Win32.RECT winRect = new Win32.RECT();
			Win32.GetWindowRect(hWnd, ref winRect);
			var left = winRect.left;
			var top = winRect.top;
			// RECT's right and bottom lie just outside the window, so one is subtracted to test
			// the last pixel inside.
			var right = winRect.right - 1;
			var bottom = winRect.bottom - 1;
			Func<int, int, bool> isTargetWindow = (x, y)
				=> Win32.WindowFromPoint(new Point(x, y)) == hWnd;
			// A window hidden at all four corners by other windows returns false, even if its
			// middle is visible.
			return isTargetWindow(left, top) || isTargetWindow(left, bottom)
				|| isTargetWindow(right, top) || isTargetWindow(right, bottom);
		}

		/// <summary>
		/// Win32 API にpinvokeでアクセスするクラス
		/// </summary>
		internal static class Win32 {

			/// <summary>
			/// ウィンドウを作成したスレッドのIDを取得する
			/// </summary>
			/// <param name="hWnd">ウィンドウのハンドル</param>
			/// <param name="ProcessId">プロセスIDの取得先</param>
			/// <returns>スレッドのID</returns> 
			[DllImport("user32.dll")]
			internal static extern int GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

			/// <summary>
			/// 最前面のウィンドウのハンドルを返す
			/// </summary>
			/// <returns>最前面にあるウィンドウのハンドル</returns>
			[DllImport("user32.dll")]
			internal static extern IntPtr GetForegroundWindow();

			/// <summary>
			/// 指定した二つのスレッドの入力処理の結合、または分離を行う
			/// </summary>
			/// <param name="idAttach">結合するスレッドの識別子</param>
			/// <param name="idAttachTo">結合先のスレッドの識別子</param>
			/// <param name="fAttach">結合する場合 true、分離する場合 false</param>
			/// <returns>成否</returns>
			[DllImport("user32.dll")]
			internal static extern bool AttachThreadInput(int idAttach, int idAttachTo, bool fAttach);

			/// <summary>
			/// デバイスコンテキストのハンドルを取得する
			/// </summary>
			/// <param name="driver">ドライバ名</param>
			/// <param name="device">デバイス名</param>
			/// <param name="output">出力ファイル名</param>
			/// <param name="printer">初期化データ</param>
			/// <returns>取得されたデバイスコンテキストのハンドル</returns>
			[DllImport("gdi32.dll")]
			internal static extern IntPtr CreateDC(string driver, string device, string output, string printer);

			/// <summary>
			/// デバイスコンテキストを削除する
			/// </summary>
			/// <param name="dc">削除したいデバイスコンテキスト</param>
			/// <returns>削除の成否</returns>
			[DllImport("gdi32.dll")]
			internal static extern bool DeleteDC(IntPtr dc);

			/// <summary>
			/// ウィンドウの矩形を得る
			/// </summary>
			/// <param name="hWnd">ウィンドウ</param>
			/// <param name="lpRect">ウィンドウの矩形の取得先</param>
			/// <returns>異常時0を返す</returns>
			[DllImport("user32.dll")]
			internal static extern int GetWindowRect(IntPtr hWnd, ref RECT lpRect);

			/// <summary>
			/// Desktop Window Managerから情報を取得する
			/// </summary>
			/// <param name="hwnd">ウィンドウのハンドル</param>
			/// <param name="dwAttribute">設定を知りたい内容</param>
			/// <param name="pvAttribute">情報取得先</param>
			/// <param name="cbAttribute">pvAttributeの大きさ</param>
			/// <returns>成否</returns>
			[DllImport("dwmapi.dll")]
			internal static extern int DwmGetWindowAttribute(IntPtr hwnd, uint dwAttribute, out RECT pvAttribute, int cbAttribute);

			/// <summary>
			/// Compositionが有効かどうか調べる
			/// </summary>
			/// <param name="enabled">結果の取得先</param>
			/// <returns>成否</returns>
			[DllImport("dwmapi.dll")]
			internal static extern int DwmIsCompositionEnabled(out bool enabled);

			/// <summary>
			/// ウィンドウが可視状態であるかどうか調べる
			/// </summary>
			/// <param name="hWnd">ウィンドウのハンドル</param>
			/// <returns>結果</returns>
			[DllImport("user32.dll")]
			internal static extern bool IsWindowVisible(IntPtr hWnd);

			/// <summary>
			/// ウィンドウタイトルの文字数を調べる
			/// </summary>
			/// <param name="hWnd">ウィンドウのハンドル</param>
			/// <returns>文字数</returns>
			[DllImport("user32.dll")]
			internal static extern int GetWindowTextLength(IntPtr hWnd);

			/// <summary>
			/// ウィンドウの情報を取得する
			/// </summary>
			/// <param name="hWnd">ウィンドウのハンドル</param>
			/// <param name="wInfo">WINDOWINFO構造体(情報取得先)</param>
			/// <returns>成否</returns>
			[DllImport("user32.dll")]
			internal static extern bool GetWindowInfo(IntPtr hWnd, ref WINDOWINFO wInfo);

			/// <summary>
			/// 指定した座標に存在する最前面のウィンドウを得る
			/// </summary>
			/// <param name="point">座標</param>
			/// <returns>ハンドル</returns>
			[DllImport("user32.dll")]
			internal static extern IntPtr WindowFromPoint(Point point);

			/// <summary>
			/// デバイスコンテキスト間でビットブロックを転送する
			/// </summary>
			/// <param name="destDC">出力先デバイスコンテキストのハンドル</param>
			/// <param name="destX">出力先X軸開始位置</param>
			/// <param name="destY">出力先Y軸開始位置</param>
			/// <param name="destW">出力サイズ横幅</param>
			/// <param name="destH">出力サイズ高さ</param>
			/// <param name="srcDC">入力元デバイスコンテキストのハンドル</param>
			/// <param name="srcX">入力元X軸開始位置</param>
			/// <param name="srcY">入力元Y軸開始位置</param>
			/// <param name="operation">BitBltの処理コード</param>
			/// <returns>成否</returns>
			[DllImport("gdi32.dll")]
			internal static extern ulong BitBlt(IntPtr destDC, int destX, int destY, int destW, int destH, IntPtr srcDC, int srcX, int srcY, int operation);

			/// <summary>
			/// ウィンドウの大きさや位置といった情報を保持する構造体
			/// </summary>
			internal struct WINDOWINFO {
				/// <summary>
				/// Structs default to sequential layout, so these fields must stay in this order
				/// and with these types for GetWindowInfo to fill them correctly.
				/// </summary>
				public uint cbSize;                     // 構造体のサイズ
				public Win32.RECT rcWindow;             // ウィンドウの矩形
				public Win32.RECT rcClient;             // クライアント領域の矩形
				public uint dwStyle;                    // wndstyle 値
				public uint dwExStyle;                  // ExStyle 値
				public uint dwWindowStatus;             // 0=Non 1=WS_ACTIVECAPTION
				public uint cxWindowBorders;            // ウィンドウ縦枠の横幅
				public uint cyWindowBorders;            // ウィンドウ横枠の高さ
				public ushort atomWindowType;           // ウィンドウクラスのアトム
				public ushort wCreatorVersion;          // ウィンドウを作成したアプリケーションのバージョン

				/// <summary>
				/// 初期化する
				/// </summary>
				/// <param name="filler">引数なしコンストラクタと区別するための引数</param>
				public WINDOWINFO(bool? filler)
					: this() {
					// Marshal.SizeOf gives the unmanaged size that GetWindowInfo checks against
					// cbSize.
					this.cbSize = (uint)Marshal.SizeOf(typeof(WINDOWINFO));
				}
			}

			/// <summary>
			/// X座標Y座標を入れる矩形
			/// </summary>
			internal struct RECT {
				/// <summary>
				/// Sequential layout means left, top, right, bottom must keep this order to match
				/// what the native calls write.
				/// </summary>
				public int left;        // 左上のX座標
				public int top;         // 左上のY座標
				public int right;       // 右下のX座標
				public int bottom;      // 右下のY座標
			}
		}

		#endregion
	}
}
