/*
 * Handles the right-click menu for the word under the pointer, marking, unmarking, copying it or
 * jumping between its matches. SearchWordRectangle stores the pointed word in WordMarkerText, and
 * the menu handlers later read that word together with WordBlockMarkerRect. Marking, unmarking and
 * jumping all search again with options taken from the modifier keys at click time. Holding Shift
 * makes the search ignore case, and holding Alt clears the forProgrammer flag. Jumps scroll to the
 * chosen match, then PointItemTimer moves the mouse cursor onto it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class ViewerDialog
    {
        /// <summary>
        /// 指した位置の単語の範囲を返し、その単語を WordMarkerText に記憶する
        /// </summary>
        private Rectangle SearchWordRectangle(Point pannedPoint)
        {
            string text;
            Rectangle rect;
            // The pointed text is kept as a side effect, so the menu commands opened afterwards
            // act on this word.
            CurrentBoard.GetPointedTextRect(this, pannedPoint, out rect, out text);
            WordMarkerText = text;
            return rect;
        }
        /// <summary>
        /// 指した位置のコードブロックの範囲
        /// </summary>
        private Rectangle SearchCodeBlockRectangle(Point pannedPoint)
        {
            return CurrentBoard.GetPointedCodeBlockRect(this, pannedPoint);
        }

        #region 文字情報項目の右クリック

        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 検索オプションの表示
        /// </summary>
        private void Word_OpenSearchDialogMenuItem_Click(object sender, EventArgs e)
        {
            OpenSearchTextDialog(WordMarkerText);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: マルチ検索オプションの表示
        /// </summary>
        private void Word_OpenMultiSearchDialogMenuItem_Click(object sender, EventArgs e)
        {
            OpenMultiSearchDialog(WordMarkerText);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: この文字の強調
        /// </summary>
        private void Word_MarkThisWordMenuItem_Click(object sender, EventArgs e)
        {
            MarkWord(WordMarkerText, WordBlockMarkerRect);
        }
        /// <summary>
        /// この文字のマーカーの追加
        /// </summary>
        /// <param name="targetText"></param>
        private void MarkWord(string targetText, Rectangle targetRect)
        {
            // Markers are only added when the board reports back text, and never for a null or
            // empty word.
            if (!CurrentBoard.IsBackText() || string.IsNullOrEmpty(targetText))
            {
                return;
            }

            // The flags are read when the command runs, so the same menu item searches differently
            // with Shift or Alt held.
            var caseSensitive = !Tool.IsModifierKey(Keys.Shift);
            var forProgrammer = !Tool.IsModifierKey(Keys.Alt);
            var textRects = SearchText(targetText, caseSensitive, forProgrammer, targetRect);
            if (textRects == null || !textRects.Any())
            {
                return;
            }

            var wordMarkerInfo = new WordMarkerInfo(targetText, caseSensitive, forProgrammer, false);

            MarkTextRects(textRects, targetText, wordMarkerInfo);

            // After a change, the pending draw points are cleared and blinking resumes before the
            // repaint.
            DrawPointList = new List<Point>();
            ResumeBlink();
            Refresh();
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: この文字の強調を解除
        /// </summary>
        private void Word_RemoveMarkerMenuItem_Click(object sender, EventArgs e)
        {
            RemoveWordMarker(WordMarkerText, WordBlockMarkerRect);
        }
        /// <summary>
        /// この文字のマーカー削除
        /// </summary>
        /// <param name="targetText">この文字のテキスト</param>
        private void RemoveWordMarker(string targetText, Rectangle targetRect)
        {
            if (!CurrentBoard.IsBackText() || string.IsNullOrEmpty(targetText))
            {
                return;
            }

            var caseSensitive = !Tool.IsModifierKey(Keys.Shift);
            var forProgrammer = !Tool.IsModifierKey(Keys.Alt);
            var textRects = SearchText(targetText, caseSensitive, forProgrammer, targetRect);
            if (textRects == null || !textRects.Any())
            {
                return;
            }

            // If RemoveTextRects reports nothing removed, the method returns early and skips the
            // redraw.
            if (!RemoveTextRects(textRects))
            {
                return;
            }

            DrawPointList = new List<Point>();
            ResumeBlink();
            Refresh();
        }
        #endregion

        #region 文字情報項目の左クリック
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 最初のマーカー文字へ
        /// </summary>
        private void Word_ToFirstWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(false, false, true);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 1ページ前のマーカー文字へ
        /// </summary>
        private void Word_ToPreviousSkipWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(false, true, false);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 前のマーカー文字へ
        /// </summary>
        private void Word_ToPreviousWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(false, false, false);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 次のマーカー文字へ
        /// </summary>
        private void Word_ToNextWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(true, false, false);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 1ページ次のマーカー文字へ
        /// </summary>
        private void Word_ToNextSkipWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(true, true, false);
        }
        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 最後のマーカー文字へ
        /// </summary>
        private void Word_ToLastWordMenuItem_Click(object sender, EventArgs e)
        {
            JumpToWord(true, false, true);
        }
        /// <summary>
        /// マーカー文字へのジャンプ
        /// </summary>
        /// <param name="forward">順方向</param>
        /// <param name="skipPage">一段飛ばし</param>
        /// <param name="firstLast">最初または最後</param>
        private void JumpToWord(bool forward, bool skipPage, bool firstLast)
        {
            // A jump needs both a stored word and the rectangle of the current match, since that
            // rectangle is where the search starts.
            if (string.IsNullOrEmpty(WordMarkerText) || WordBlockMarkerRect.IsEmpty)
            {
                return;
            }

            var caseSensitive = !Tool.IsModifierKey(Keys.Shift);
            var forProgrammer = !Tool.IsModifierKey(Keys.Alt);
            // Only the rectangles of the matches are kept, and their order in this list sets the
            // jump order.
            var pages = SearchText(WordMarkerText, caseSensitive, forProgrammer, WordBlockMarkerRect)?.Select(tr => tr.Rect).ToList();
            if (pages == null || !pages.Any())
            {
                return;
            }

            var targetRect = WordBlockMarkerRect;

            // If the current rectangle is no longer among the matches, the method gives up and the
            // cursor does not move.
            var index = pages.IndexOf(WordBlockMarkerRect);
            if (index < 0)
            {
                return;
            }
            // For first or last, the index starts outside the range and the step below clamps it
            // to an end, for example with 5 matches: forward goes 5, then 6, clamped to 4;
            // backward goes 0, then -1, clamped to 0.
            index = firstLast ? (forward ? pages.Count : 0) : index;

            do
            {
                index += forward ? 1 : -1;
                // The index is clamped, so stepping past either end stays on the first or last
                // match instead of wrapping.
                index = Math.Max(0, Math.Min(index, pages.Count - 1));

                var targetPage = pages[index];
                // Left and Top are converted through the board's zoom, while Width and Height are
                // used unchanged.
                targetRect = new Rectangle(CurrentBoard.GetZoomedXWithoutStretch(targetPage.Left), CurrentBoard.GetZoomedY(targetPage.Top), targetPage.Width, targetPage.Height);
            }
            while (!ScrollToFoundRect(targetRect, forward) && skipPage && (0 < index && index < pages.Count - 1));

            // The centre of the target rectangle is stored for the timer tick to move the cursor
            // there.
            TargetItemPosition = new Point(targetRect.Left + targetRect.Width / 2, targetRect.Top + targetRect.Height / 2);

            PointItemTimer.Start();
        }

        private void PointItemTimer_Tick(object sender, EventArgs e)
        {
            PointItemTimer.Stop();

            // The stored point is shifted by the current AutoScrollPosition at tick time, so it
            // reflects any scrolling done by the jump.
            TargetItemPosition.Offset(AutoScrollPosition);
            Cursor.Position = PointToScreen(TargetItemPosition);
        }

        /// <summary>
        /// 文字情報項目の右クリックのメニュー: この文字をコピー
        /// </summary>
        private void Word_CopyThisWordMenuItem_Click(object sender, EventArgs e)
        {
            CopyWord();
        }
        /// <summary>
        /// この文字をコピー
        /// </summary>
        private void CopyWord()
        {
            // Clipboard.SetText rejects null or empty text, so this guard prevents that exception.
            if (string.IsNullOrEmpty(WordMarkerText))
            {
                return;
            }
            Clipboard.SetText(WordMarkerText);
        }

        /// <summary>
        /// 文字情報項目の右クリックのメニュー: 項目の選択
        /// </summary>
        private void Word_SelectItemMenuItem_Click(object sender, EventArgs e)
        {
            // The item is looked up at the point where the right click started, not where the menu
            // was chosen.
            var clicked = CurrentBoard.GetClickedItem(RightClickStart, false);
            if (clicked == null)
            {
                return;
            }
            // The selection is replaced by the single clicked item rather than added to.
            ModifyItemList = new List<DrawItem> { clicked };
            ChangeCursor();
            Refresh();
            RefreshTitleBar();
        }
        #endregion
    }
}
