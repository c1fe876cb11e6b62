/*
 * Holds one history entry: a board together with its presentation mode, its index in the
 * presentation file list, that list, the full-screen flag, the window rectangle and the scroll
 * position. Each constructor sets all eight properties. Only Undeletable has a public setter.
 * Constructors with fewer arguments fall back to no file list, full screen, an empty rectangle and
 * an empty scroll position.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Magjector {
  /// <summary>ある時点の作図物の状態とその他の状態を表すクラス</summary>
  public class BoardHistory {
    /// <summary>作図物を返す</summary>
    public Board Content { get; private set; }
    /// <summary>プレゼンモードを返す</summary>
    public bool PresentationMode { get; private set; }
    /// <summary>プレゼン時のファイルリストでのインデックスを返す</summary>
    public int PresentationIndex { get; private set; }
    /// <summary>プレゼン時のファイルリストを返す</summary>
    public List<string> PresentationFileList { get; private set; }
    /// <summary>全画面表示か否かを返す</summary>
    public bool FullScreen { get; private set; }
    /// <summary>ウィンドウサイズを返す</summary>
    public Rectangle WindowRect { get; private set; }
    /// <summary>スクロール位置を返す</summary>
    public Point ScrollPosition { get; private set; }
    /// <summary>編集不能か否か(編集不能の場合は履歴から削除されない)を返す、設定する</summary>
    public bool Undeletable { get; set; }

    /// <summary>シンプル作図物の状態を表すクラスのインスタンスを作る</summary>
    /// <param name="content">作図物</param>
    public BoardHistory(Board content) {
      // This is the simplest snapshot: not a presentation, index 0 and no file list, so code that
      // reads PresentationFileList must allow for null.
      this.Content = content;
      this.PresentationMode = false;
      this.PresentationIndex = 0;
      this.PresentationFileList = null;
      // Full screen is the default in every constructor except the last one, which takes it as an
      // argument.
      this.FullScreen = true;
      this.WindowRect = Rectangle.Empty;
      this.ScrollPosition = Point.Empty;
      this.Undeletable = false;
    }

    /// <summary>プレゼンの先頭の状態を表すクラスのインスタンスを作る</summary>
    /// <param name="content">作図物</param>
    /// <param name="presentationMode">プレゼンモードかどうか</param>
    public BoardHistory(Board content, bool presentationMode)
        : this(content, presentationMode, 0) {
    }

    /// <summary>プレゼンの状態を表すクラスのインスタンスを作る</summary>
    /// <param name="content">作図物</param>
    /// <param name="presentationMode">プレゼンモードかどうか</param>
    /// <param name="presentationIndex">プレゼンのリストでのインデックス</param>
    public BoardHistory(Board content, bool presentationMode,
        int presentationIndex) {
      // The two-argument constructor reaches this code with index 0, which is the head of the
      // presentation.
      this.Content = content;
      this.PresentationMode = presentationMode;
      this.PresentationIndex = presentationIndex;
      this.PresentationFileList = null;
      this.FullScreen = true;
      this.WindowRect = Rectangle.Empty;
      this.ScrollPosition = Point.Empty;
      this.Undeletable = false;
    }

    /// <summary>
    /// This adds the file list to the three-argument form; PresentationIndex is not checked against
    /// the list's length here.
    /// </summary>
    public BoardHistory(Board content, bool presentationMode,
        int presentationIndex, List<string> presentationFileList) {
      this.Content = content;
      this.PresentationMode = presentationMode;
      this.PresentationIndex = presentationIndex;
      // The caller's list is stored by reference, so later edits to that list show up in this
      // entry.
      this.PresentationFileList = presentationFileList;
      this.FullScreen = true;
      this.WindowRect = Rectangle.Empty;
      this.ScrollPosition = Point.Empty;
      this.Undeletable = false;
    }

    /// <summary>作図物の状態を表すクラスのインスタンスを作る</summary>
    /// <param name="content">作図物</param>
    /// <param name="presentationMode">プレゼンモードかどうか</param>
    /// <param name="presentationIndex">プレゼンのリストでのインデックス</param>
    /// <param name="presentationFileList">プレゼンのリスト</param>
    /// <param name="fullScreen">全画面表示かどうか</param>
    /// <param name="windowRect">ウィンドウサイズ</param>
    /// <param name="scrollPosition">スクロール位置</param>
    public BoardHistory(Board content, bool presentationMode,
        int presentationIndex, List<string> presentationFileList,
        bool fullScreen, Rectangle windowRect, Point scrollPosition) {
      // Only this constructor records a real window rectangle and scroll position; the others
      // leave both empty.
      this.Content = content;
      this.PresentationMode = presentationMode;
      this.PresentationIndex = presentationIndex;
      this.PresentationFileList = presentationFileList;
      this.FullScreen = fullScreen;
      this.WindowRect = windowRect;
      this.ScrollPosition = scrollPosition;
      // Every constructor starts the entry as deletable; callers set Undeletable afterwards to
      // keep the entry in history.
      this.Undeletable = false;
    }
  }
}
