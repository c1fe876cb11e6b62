/*
 * Gathers application-wide values in one class: names, the native extension with and without its
 * dot, IPC and mutex names, command-line options, extension lists for reading, writing, export and
 * sound, and choice lists for scroll, grid, blink, timer and slideshow settings. It also holds
 * limits, a colour cycle and the auto-save mode strings. Members marked const are fixed at compile
 * time. The static String and array fields are ordinary fields, so any code can reassign them or
 * change array elements, and every reader sees the change. The one method checks a path against
 * WRITE_FILE_EXTENSIONS.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Magjector {
  /// <summary>定数を定義するクラス</summary>
  public class Constants {
    // 以下の定数は日本語・英語のリソースには書かない
    /// <summary>アプリケーションの名前</summary>
    public const String APP_NAME = "Magjector";
    /// <summary>アプリケーションのバージョン付きの名前</summary>
    public const String APP_VER_NAME = "Magjector Ver 2.11";
    /// <summary>アプリケーションの著作権表示</summary>
    public const String COPYRIGHT = "(C) 2012 Sample Author.";
    /// <summary>アプリ実行のチェックを行うミューテックスの名前</summary>
    public const String MUTEX_NAME = "Sample Author - Magjector";
    /// <summary>ファイルの拡張子 (拡張子+ピリオドより頻繁に使うので)</summary>
    public const String DEFAULT_EXTENSION_WITHOUT_DOT = "magjector";
    /// <summary>ファイルの拡張子</summary>
    public const String DEFAULT_EXTENSION = ".magjector";
    /// <summary>名称未設定のファイルの名前</summary>
    public const String NONAME_IMAGE = "(no name)";

    /// <summary>現在使えそうなほとんど唯一の日本語フォント(保留・未使用・不完全)</summary>
    public const String MEIRYO_FONT_NAME = "メイリオ";

    /// <summary>IPC通信のポートの名前</summary>
    public const String IPC_PORT_NAME = "magjector_ipc";
    /// <summary>IPC通信のメッセージの名前</summary>
    public const String IPC_MESSAGE_NAME = "open_files";

    /// <summary>コマンドラインオプション: プレゼン</summary>
    public static String OPTION_PRESENTATION = "-P";
    /// <summary>コマンドラインオプション: マニュアル表示</summary>
    public static String OPTION_MANUAL = "-M";
    /// <summary>マニュアルフォルダの名前</summary>
    public static String MANUAL_FOLDER = "Manual";

    /// <summary>書き出しに使える画像ファイルの拡張子</summary>
    public static String[] WRITE_FILE_EXTENSIONS = 
        new String[] { "magjector", "jpg", "png", "gif", "bmp" };
    /// <summary>読み込みに使える画像ファイルの拡張子</summary>
    public static String[] READ_IMAGE_EXTENSIONS = 
        new String[] { "jpg", "jpeg", "png", "gif", "bmp" };
    /// <summary>書き出しに使える画像ファイルの拡張子</summary>
    public static String[] EXPORT_IMAGE_EXTENSIONS = 
        new String[] { "png", "jpg", "gif", "bmp" };
    /// <summary>透明色が存在する画像ファイルの拡張子</summary>
    public static String[] TRANSPARENT_IMAGE_EXTENSIONS = 
        new String[] { "png", "gif" };
    /// <summary>Magjector作図物の拡張子</summary>
    public static String[] DEFAULT_FILE_EXTENSIONS = 
        new String[] { "magjector" };
    /// <summary>カーソル音の拡張子</summary>
    public static String[] SOUND_EXTENSIONS = 
        new String[] { "wav" };

    /// <summary>コピー物を表すファイルぽい名前 拡張子なし</summary>
    public static String COPIED_FILE_NAME = "copied";
    /// <summary>クリップ物を表すファイルぽい名前 拡張子なし</summary>
    public static String CLIPPED_FILE_NAME = "clipped";

    /// <summary>ズームの上限</summary>
    public const int ZOOM_MAX = 3000;
    /// <summary>ズームの下限</summary>
    public const int ZOOM_MIN = 10;
    /// <summary>面積の上限</summary>
    public const int TOTAL_PIXEL_MAX = 4000000;

    /// <summary>自動スクロールの間隔</summary>
    public static int[] AUTO_SCROLL_INTERVAL_VALUES =
             new int[] { 30, 40, 50, 60, 80, 100, 200, 500, 1000};
    /// <summary>自動スクロールの歩幅</summary>
    public static int[] AUTO_SCROLL_STRIDE_VALUES =
             new int[] { 1, 2, 3, 5, 7, 10, 15, 20, 30, 50, 70, 100, 150, 200, 300, 500 };
    /// <summary>グリッドのサイズ</summary>
    public static int[] GRID_SIZE_VALUES =
             new int[] { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    /// <summary>グリッドの微調整</summary>
    public static int[] GRID_SIZE_ADJUST =
             new int[] { -5, -4, -3, -2, -1, 0, 1, 2, 3, 4, 5 };
    /// <summary>点滅機能の間隔</summary>
    public static int[] BLINK_INTERVAL_VALUES =
             new int[] { 0, 1000, 700, 500, 300, 200, 100 };
    /// <summary>タイマー機能の大きさ</summary>
    public static int[] TIMER_SIZE =
             new int[] { 20, 30, 40, 50, 60, 70, 80, 90, 100 };
    /// <summary>スライドショーの間隔</summary>
    public static int[] SLIDESHOW_INTERVAL_VALUES =
             new int[] { 500, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7000, 8000, 9000, 10000, 11000, 12000, 13000, 14000, 15000, 20000, 25000, 30000, 40000, 50000, 60000 };
    /// <summary>文字列検索の区切り文字</summary>
    public static char[] TEXT_SEARCH_SEPARATOR = 
        new char[] { '　',' ','!','"','#','$','%','&','\'','(',')','*','+',',','-','.','/',':',';','<','=','>','?','@','\\','[',']','^','{','|','}','~' };

    /// <summary>結合する画像のサイズの上限</summary>
    public const int JOIN_SIZE_MAX = 16000;
    /// <summary>自由線の寿命</summary>
    public const int FREE_LINE_THINNING = 5;

    /// <summary>色々な色</summary>
    public static Color[] AUTO_COLORS = new Color[] {
        Color.FromArgb(255, 0, 0),
        Color.FromArgb(255, 128, 0),
        Color.FromArgb(255, 255, 0),
        Color.FromArgb(128, 255, 0),
        Color.FromArgb(0, 160, 0),
        Color.FromArgb(0, 255, 128),
        Color.FromArgb(0, 255, 255),
        Color.FromArgb(0, 128, 255),
        Color.FromArgb(0, 0, 255),
        Color.FromArgb(128, 0, 255),
        Color.FromArgb(255, 0, 255),
        Color.FromArgb(255, 0, 128),
    };
    /// <summary>テキスト欄の一行の文字の上限</summary>
    public const int TEXT_LINE_LENGTH_MAX = 1000;

    /// <summary>履歴機能のサムネイルの横幅</summary>
    public const int HISTORY_THUMBNAIL_WIDTH = 160;
    /// <summary>履歴機能のサムネイルの縦幅</summary>
    public const int HISTORY_THUMBNAIL_HEIGHT = 120;
    /// <summary>履歴機能のサムネイルのテキストの縮小率</summary>
    public const int HISTORY_THUMBNAIL_TEXT_ZOOM = 50;

    #region 自動保存機能

    /// <summary>自動保存モード なしという設定値</summary>
    public static String AUTO_SAVE_MODE_NONE = String.Empty;
    /// <summary>自動保存モード クリップボードという設定値</summary>
    public static String AUTO_SAVE_MODE_CLIPBOARD = "CLIPBOARD";
    /// <summary>自動保存モード 履歴という設定値</summary>
    public static String AUTO_SAVE_MODE_HISTORY = "HISTORY";
    /// <summary>自動保存モード PNGという設定値</summary>
    public static String AUTO_SAVE_MODE_PNG = "png";
    /// <summary>自動保存モード GIFという設定値</summary>
    public static String AUTO_SAVE_MODE_GIF = "gif";
    /// <summary>自動保存モード JPGという設定値</summary>
    public static String AUTO_SAVE_MODE_JPG = "jpg";
    /// <summary>自動保存モード BMPという設定値</summary>
    public static String AUTO_SAVE_MODE_BITMAP = "bmp";
    /// <summary>自動保存モード マジェクタという設定値</summary>
    public static String AUTO_SAVE_MODE_MAGJECTOR = "magjector";
    #endregion

    /// <summary>指定されたファイルが扱える形式なら真を返す</summary>
    /// <param name="filePath">ファイルのパス</param>
    /// <returns>指定されたファイルが扱える形式なら真</returns>
    public static Boolean IsAvairableImageFile(String filePath) {
      // Path.GetExtension keeps the leading dot, so "Slide.PNG" gives ".PNG", and ToLower turns it
      // into ".png" so that the test ignores case. Only the last part counts: "archive.tar.png" is
      // judged by ".png" alone. A path with no extension gives an empty string, which matches no
      // entry, so the result is false. WRITE_FILE_EXTENSIONS is a static field that other code can
      // change, so the answer follows the list's contents at the moment of the call.
      String extension = Path.GetExtension(filePath).ToLower();
      // List entries are stored without a dot, so the dot is added before comparing: ".png" equals
      // "." + "png", and the result is true. Only the write list is checked. "photo.jpeg" gives
      // false even though READ_IMAGE_EXTENSIONS lists jpeg, while "photo.jpg" and a native
      // ".magjector" file give true. Any stops at the first match and returns false for an empty
      // list. The native extension also appears as a separate literal in DEFAULT_EXTENSION,
      // DEFAULT_EXTENSION_WITHOUT_DOT, DEFAULT_FILE_EXTENSIONS and AUTO_SAVE_MODE_MAGJECTOR, so
      // renaming it means changing each one.
      return WRITE_FILE_EXTENSIONS.Any((s) => extension.Equals("." + s));
    }
  }
}
