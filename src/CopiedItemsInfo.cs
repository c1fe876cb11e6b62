/*
 * Keeps copied draw items together with the board's zoom, horizontal zoom and scroll position,
 * read at copy time, so later board changes leave these three values unchanged.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Magjector {
  /// <summary>コピーした作図物の情報を表すクラス</summary>
  public class CopiedItemsInfo {
    /// <summary>コピーした作図物の順序情報</summary>
    public List<List<DrawItem>> OrderItemList { get; private set; }

    /// <summary>コピーしたときの作図物のズーム</summary>
    public int Zoom { get; private set; }

    /// <summary>コピーしたときの作図物の横倍率</summary>
    public int XZoom { get; private set; }

    /// <summary>コピーしたときのボード のスクロール位置</summary>
    public Point ScrollPosition { get; private set; }

    /// <summary>コピーした作図物の情報を表すクラスのインスタンスを作る</summary>
    /// <param name="orderItemList">コピーした作図物の順序情報</param>
    /// <param name="board">コピーしたときの作図物 </param>
    public CopiedItemsInfo(List<List<DrawItem>> orderItemList, Board board) {
      // The nested item list is kept by reference, not copied.
      this.OrderItemList = orderItemList;
      // The board must not be null; this is its first use.
      this.Zoom = board.ZoomPower.GetPower100();
      this.XZoom = board.ComputeXZoom();
      this.ScrollPosition = board.Position;
    }
  }
}
