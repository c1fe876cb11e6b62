/*
 * Holds one drawing board: a background that is a bitmap, a gradient, a solid colour, transparency
 * or laid-out source text, plus drawn items kept in OrderItems as a list of groups that are drawn
 * in order. Each item stores its points at its own zoom; drawing, hit testing and outline methods
 * convert them through ZoomPower and the WideNarrow horizontal stretch. For text boards,
 * BackTextListWithTab holds the raw lines and LayoutText derives BackTextList, Width and Height
 * from them. Search, block and measurement methods then work on BackTextList through a TextMeasure
 * built per call. ReflectSourceText re-reads a changed source file, moves items along with the
 * lines it keeps, removes the rest and can mark or re-search the added lines. TrimExpand and Cut
 * resize the board and shift or drop items, and every path that removes items calls
 * CondenseOrderItems afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C = Magjector.Constants;
using P = Magjector.Properties.Settings;
using System.IO;
using System.Runtime.InteropServices;

namespace Magjector
{
    /// <summary>
    /// Marked serializable with SearchedCache excluded. A deserialized board can therefore have a
    /// null cache, which is why every use of SearchedCache goes through ?. or recreates it.
    /// </summary>
    [Serializable]
    public class Board
    {
        /// <summary>
        /// Base of the horizontal stretch: ComputeXZoom raises it to the power WideNarrow, so index
        /// 1 gives 110 percent, 2 gives 121 and -1 gives 90.
        /// </summary>
        public const double WIDE_NARROW_RATE = 1.1;
        public const int DELETE_BORDER = 3;
        /// <summary>
        /// Arrow head width in pen widths, used both for the drawn AdjustableArrowCap and for the
        /// click triangle in IsClickedArrowHead.
        /// </summary>
        public const float ARROW_CAP_WIDTH = 4F;
        /// <summary>
        /// Arrow head length in pen widths; ExtendArrowTop and IsClickedArrowHead multiply it by
        /// the line width.
        /// </summary>
        public const float ARROW_CAP_HEIGHT = 5F;
        /// <summary>
        /// Text font size in pixels at 100 percent zoom; GetRowHeight scales it by
        /// BackTextRowMargin to get the row pitch.
        /// </summary>
        public const int BACK_TEXT_HEIGHT = 20;
        /// <summary>
        /// Tab stop width counted in Shift_JIS bytes, so a full-width character occupies two
        /// columns.
        /// </summary>
        public const int BACK_TEXT_TAB_WIDTH_DEFAULT = 4;
        /// <summary>
        /// Extra fraction added to the widest measured line when LayoutText sets Width, so a 1000
        /// pixel line gives a board 1050 pixels wide.
        /// </summary>
        private const float BACK_TEXT_WIDTH_MARGIN = 0.05F;

        public string Name { get; set; }
        /// <summary>
        /// Board size in unzoomed pixels; for text boards LayoutText recomputes it, and TrimExpand
        /// and Cut change it.
        /// </summary>
        public int Width { get; set; }
        public int Height { get; set; }
        public Color BackColor { get; set; }
        public Gradation BackGradation { get; set; }
        public bool BackTransparent { get; set; }
        /// <summary>
        /// When non-null this makes GetBackMode report Image, whatever the other background fields
        /// hold.
        /// </summary>
        public Bitmap SourceBitmap { get; set; }
        public Bitmap Thumbnail { get; set; }
        /// <summary>
        /// Laid-out lines: each non-empty line starts with a blank line-number column and has its
        /// tabs expanded to spaces. Every search, hit test and block method indexes into this list.
        /// </summary>
        public List<string> BackTextList { get; set; }
        /// <summary>
        /// Raw source lines with their tabs, from which LayoutText rebuilds BackTextList;
        /// ReflectSourceText compares against them.
        /// </summary>
        public List<string> BackTextListWithTab { get; set; }
        public string LineFeedCode { get; set; }
        public string BackTextFont { get; set; }
        public bool BackTextBold { get; set; }
        public Color BackTextColor { get; set; }
        /// <summary>
        /// Average pixel width of one character at 100 percent zoom, set by LayoutText and used to
        /// draw the thin placeholder lines at small zooms.
        /// </summary>
        public float BackTextCharWidth { get; set; }
        /// <summary>
        /// Percentage added to BACK_TEXT_HEIGHT to give the row height, so 50 gives rows of 30
        /// pixels.
        /// </summary>
        public int BackTextRowMargin { get; set; }
        public bool BackTextLineNoEnabled { get; set; }
        public string BackTextCommentOut { get; set; }
        public int BackTextTabWidth { get; set; }
        /// <summary>
        /// Groups of items drawn in order. AddItem gives each new item its own group, and the first
        /// group is kept even when empty while other groups exist.
        /// </summary>
        public List<List<DrawItem>> OrderItems { get; set; }
        public int ZoomN { get; set; }
        public int ZoomD { get; set; }
        public Power ZoomPower { get; set; }
        /// <summary>
        /// Exponent for WIDE_NARROW_RATE; 0 means no horizontal stretch.
        /// </summary>
        public int WideNarrow { get; set; }
        public Point Position { get; set; }
        public bool GridEnabled { get; set; }
        public int GridSize { get; set; }
        /// <summary>
        /// Last write time of the source file, recorded on every ReflectSourceText call, even one
        /// that finds nothing changed.
        /// </summary>
        public DateTime TextSourceUpdateDate { get; set; }

        /// <summary>
        /// Result of the last whole-text search. It is not serialized, and LayoutText, TrimExpand
        /// and Cut clear it because its rectangles belong to the old layout.
        /// </summary>
        [NonSerialized]
        private SearchedTextCache SearchedCache = new SearchedTextCache();

        /// <summary>
        /// Counts bytes so that tab expansion and GetCodeBlockRect treat full-width characters as
        /// two columns.
        /// </summary>
        private static Encoding SjisEnc = Encoding.GetEncoding("Shift_JIS");

        /// <summary>
        /// The copy rebuilds every item through new DrawItem and every group as a new list, so item
        /// changes do not reach the source. The bitmaps and text lists are shared references,
        /// LineFeedCode is reset to null and TextSourceUpdateDate keeps its default.
        /// </summary>
        public Board(Board sourceBoard)
        {
            this.Name = sourceBoard.Name;
            this.SourceBitmap = sourceBoard.SourceBitmap;
            this.Width = sourceBoard.Width;
            this.Height = sourceBoard.Height;
            this.BackColor = sourceBoard.BackColor;
            this.BackGradation = sourceBoard.BackGradation;
            this.BackTransparent = sourceBoard.BackTransparent;
            this.Thumbnail = sourceBoard.Thumbnail;
            this.OrderItems = sourceBoard.OrderItems.Select(ii => ii.Select(i => new DrawItem(i)).ToList()).ToList();
            this.BackTextList = sourceBoard.BackTextList;
            this.BackTextListWithTab = sourceBoard.BackTextListWithTab;
            this.LineFeedCode = null;
            this.BackTextFont = sourceBoard.BackTextFont;
            this.BackTextBold = sourceBoard.BackTextBold;
            this.BackTextColor = sourceBoard.BackTextColor;
            this.BackTextCharWidth = sourceBoard.BackTextCharWidth;
            this.BackTextRowMargin = sourceBoard.BackTextRowMargin;
            this.BackTextLineNoEnabled = sourceBoard.BackTextLineNoEnabled;
            this.BackTextCommentOut = sourceBoard.BackTextCommentOut;
            this.BackTextTabWidth = sourceBoard.BackTextTabWidth;
            this.ZoomPower = new Power(sourceBoard.ZoomPower);
            this.WideNarrow = sourceBoard.WideNarrow;
            this.Position = sourceBoard.Position;
            this.GridEnabled = sourceBoard.GridEnabled;
            this.GridSize = sourceBoard.GridSize;
        }

        /// <summary>
        /// Image board: its size comes from the bitmap, and the zoom is capped by AdjustZoom, which
        /// the other constructors do not do.
        /// </summary>
        public Board(string name, Bitmap source, Color backColor, int zoom)
        {
            this.Name = name;
            this.SourceBitmap = source;
            this.Width = source.Width;
            this.Height = source.Height;
            this.BackColor = backColor;
            this.BackGradation = null;
            this.BackTransparent = false;
            this.Thumbnail = null;
            this.OrderItems = new List<List<DrawItem>>();
            this.BackTextList = null;
            this.BackTextListWithTab = null;
            this.LineFeedCode = null;
            this.BackTextFont = null;
            this.BackTextBold = false;
            this.BackTextColor = Color.Black;
            this.BackTextCharWidth = default(float);
            this.BackTextRowMargin = default(int);
            this.BackTextLineNoEnabled = false;
            this.BackTextCommentOut = string.Empty;
            this.BackTextTabWidth = BACK_TEXT_TAB_WIDTH_DEFAULT;
            this.ZoomPower = new Power(AdjustZoom(zoom));
            this.WideNarrow = default(int);
            this.Position = Point.Empty;
            this.GridEnabled = false;
            this.GridSize = 10;
        }

        /// <summary>
        /// Background-only board; Width and Height stay 0 until set elsewhere.
        /// </summary>
        public Board(string name, Color backColor, Gradation backGradation, bool backTransparent, int zoom)
        {
            this.Name = name;
            this.SourceBitmap = null;
            this.Width = default(Int32);
            this.Height = default(Int32);
            this.BackColor = backColor;
            this.BackGradation = backGradation;
            this.BackTransparent = backTransparent;
            this.Thumbnail = null;
            this.OrderItems = new List<List<DrawItem>>();
            this.BackTextList = null;
            this.BackTextListWithTab = null;
            this.LineFeedCode = null;
            this.BackTextFont = null;
            this.BackTextBold = false;
            this.BackTextColor = Color.Black;
            this.BackTextCharWidth = default(float);
            this.BackTextRowMargin = default(int);
            this.BackTextLineNoEnabled = false;
            this.BackTextCommentOut = string.Empty;
            this.ZoomPower = new Power(zoom);
            this.WideNarrow = default(int);
            this.Position = Point.Empty;
            this.GridEnabled = false;
            this.GridSize = 10;
        }

        /// <summary>
        /// Text board: the raw lines go into BackTextListWithTab while BackTextList stays null.
        /// IsBackText is therefore false, and Width and Height are unset, until LayoutText runs.
        /// </summary>
        public Board(string name, List<string> textList, string lineFeedCode, Color textColor, Color backColor, bool lineNoEnabled, string commentOut, int zoom)
        {
            this.Name = name;
            this.SourceBitmap = null;
            this.BackColor = backColor;
            this.BackGradation = null;
            this.BackTransparent = false;
            this.Thumbnail = null;
            this.OrderItems = new List<List<DrawItem>>();
            this.ZoomPower = new Power(zoom);
            this.WideNarrow = default(int);
            this.Position = Point.Empty;
            this.GridEnabled = false;
            this.GridSize = 10;
            this.BackTextList = null;
            this.BackTextListWithTab = textList;
            this.LineFeedCode = lineFeedCode;
            this.BackTextFont = null;
            this.BackTextBold = false;
            this.BackTextColor = textColor;
            this.BackTextCharWidth = default(float);
            this.BackTextRowMargin = default(int);
            this.BackTextLineNoEnabled = lineNoEnabled;
            this.BackTextCommentOut = commentOut;
            this.BackTextTabWidth = BACK_TEXT_TAB_WIDTH_DEFAULT;
        }

        /// <summary>
        /// Returns false when the file is empty, splits into no lines, or has exactly the same line
        /// hashes as the current text. Otherwise it matches old and new lines, moves the items on
        /// kept lines, removes the items on changed lines, installs and lays out the new text, and
        /// returns true.
        /// </summary>
        public bool ReflectSourceText(FileInfo sourceTextFileInfo, Control viewer, bool markModifiedLine, bool remarkTexts)
        {
            // Built before the new text is laid out, so measurements use the current font and
            // board width.
            var textMeasure = new TextMeasure(viewer, this);

            this.TextSourceUpdateDate = sourceTextFileInfo.LastWriteTime;
            string text = Tool.ReadTextFile(sourceTextFileInfo.FullName);
            if (text == null || !text.Any()) { return false; }

            string lineFeedCode;
            List<string> textSourceList = TextTool.SplitTextLine(text, out lineFeedCode);
            if (textSourceList == null || !textSourceList.Any()) { return false; }

            // Lines are compared by hash, one int per line, with a flag for lines made only of
            // spaces or tabs.
            var beforeHashes = new TextHashes(this.BackTextListWithTab);
            var afterHashes = new TextHashes(textSourceList);

            if (afterHashes.Hashes.SequenceEqual(beforeHashes.Hashes)) { return false; }

            int offsetX = 0;
            // A change in the digit count of the line total widens or narrows the line-number
            // column. Going from 99 to 100 lines gives diff 1, so offsetX is the measured width of
            // one space rounded to whole pixels; shrinking gives a negative shift.
            int diff = Tool.GetNumFigure(afterHashes.Length) - Tool.GetNumFigure(beforeHashes.Length);
            if (diff != 0)
            {
                int n = Math.Abs(diff);
                var fig = textMeasure.MeasureRect(new string(' ', n), 0, n);
                offsetX = Math.Sign(diff) * (int)(fig.Width + 0.5F);
            }

            var movedItems = new List<DrawItem>();
            var stayedBlocks = new List<Range>();

            // keepBlock(blockStart, blockLength, offset) marks the old lines
            // blockStart..blockStart+blockLength-1 as kept. Every item not already moved whose
            // points all fall inside that row band is shifted down by offset rows (plus the
            // line-number offset) and recorded once in movedItems. The kept block is then recorded
            // at its new position.
            Action<int, int, int> keepBlock = (int blockStart, int blockLength, int offset) =>
            {
                // A negative start or an empty block keeps nothing and records nothing.
                if (blockStart < 0 || blockLength <= 0) { return; }

                // Rows map to pixels at 100 percent zoom, so the block covers pixel rows
                // blockStart*rh through (blockStart+blockLength)*rh inclusive.
                int rh = this.GetRowHeight();
                int blockStartPix = blockStart * rh, blockEndPix = (blockStart + blockLength) * rh;
                int offsetYPix = offset * rh;
                // Items already moved by an earlier block are excluded. An item lying on the
                // shared boundary pixel of two adjacent blocks therefore moves with whichever
                // block is kept first and is never shifted twice.
                foreach (var i in this.OrderItems.SelectMany(o => o).Except(movedItems)
                    .Where(i => i.PannedPoints.All(p => blockStartPix <= p.Y && p.Y <= blockEndPix)))
                {
                    // A block that has not moved still has to be recorded, so that its items are
                    // kept and are not removed at the end; its items still follow a wider or
                    // narrower number column.
                    if (offset != 0 || offsetX != 0)
                    {
                        i.ShiftPosition(offsetX, offsetYPix);
                    }

                    movedItems.Add(i);
                }

                // Recorded in new-line numbering so that the gaps between kept blocks become the
                // added lines.
                stayedBlocks.Add(new Range(blockStart + offset, blockLength));
            };

            // Counts the leading positions where the two sequences agree and stops at the first
            // difference, so [1,2,3] against [1,2,9] gives 2.
            Func<IEnumerable<int>, IEnumerable<int>, int> countZip = (aTexts, bTexts) =>
                aTexts.Zip(bTexts, (bt, bu) => bt == bu).TakeWhile(eq => eq).Count();

            // Length of the common prefix, kept in place with no row shift.
            int beginFound = countZip(afterHashes.Hashes, beforeHashes.Hashes);
            if (0 < beginFound) { keepBlock(0, beginFound, 0); }

            // The common suffix is counted only over lines outside the prefix, so no line is
            // counted twice. With 10 old lines, 12 new and a prefix of 3, at most 7 lines are
            // compared from the end.
            int endFound = countZip(afterHashes.Hashes.Reverse().Take(afterHashes.Length - beginFound),
                beforeHashes.Hashes.Reverse().Take(beforeHashes.Length - beginFound));
            if (0 < endFound) { keepBlock(beforeHashes.Length - endFound, endFound, afterHashes.Length - beforeHashes.Length); }

            // Finds the longest run of equal lines between an old range and a new range. A run may
            // start at any non-blank old line and at every new position with the same hash, and it
            // counts only up to its last non-blank line. Runs of blank lines alone are never kept,
            // ties go to the earliest old and new start, and null means nothing but blanks
            // matched.
            Func<Range, Range, BothRange> searchLongestEqual = (beforeRange, afterRange) =>
            {
                int beforeIndex = 0, afterIndex = 0, maxLength = 0;
                foreach (var i in Enumerable.Range(beforeRange.Start, beforeRange.Length))
                {
                    if (beforeHashes.Blanks[i]) { continue; }

                    int found = afterRange.Start;
                    // Array.FindIndex searches from found over the rest of the new range and
                    // returns -1 when no further match exists, which ends the loop.
                    while (0 <= (found = Array.FindIndex(afterHashes.Hashes, found,
                        afterRange.Length - (found - afterRange.Start), v => v == beforeHashes.Hashes[i])))
                    {
                        // The run cannot pass the end of either range.
                        int len = Math.Min(beforeRange.Length - (i - beforeRange.Start), afterRange.Length - (found - afterRange.Start));
                        int currentLength = 0, meaningfullLength = 0;
                        int idxB = found, idxA = i;
                        foreach (var _ in Enumerable.Range(0, len))
                        {
                            if (beforeHashes.Hashes[idxA] != afterHashes.Hashes[idxB]) { break; }

                            currentLength++;
                            // Trailing blank lines raise currentLength but not meaningfullLength,
                            // so a run that ends in blank lines is cut back to its last real line.
                            if (!beforeHashes.Blanks[idxA]) { meaningfullLength = currentLength; }

                            idxA++;
                            idxB++;
                        }

                        // Strictly longer only, so the first run found keeps a tie.
                        if (maxLength < meaningfullLength)
                        {
                            beforeIndex = i;
                            afterIndex = found;
                            maxLength = meaningfullLength;
                        }

                        found++;
                    }
                }

                // An equal run has the same length on both sides.
                return 0 < maxLength ?
                    new BothRange(beforeIndex, maxLength, afterIndex, maxLength) : null;
            };

            var remainBlocks = new List<BothRange>();
            var afterUnmatchBlocks = new List<Range>();
            var beforeUnmatchBlocks = new List<Range>();

            // Prefix plus suffix, both limited as above, fit inside both texts. The region between
            // them is the first one to search.
            int remainCount = beginFound + endFound;
            if (remainCount <= Math.Min(beforeHashes.Length, afterHashes.Length))
            {
                // The middle region; one side may have zero length when lines were only added or
                // only removed.
                remainBlocks.Add(new BothRange(beginFound, beforeHashes.Length - remainCount,
                    beginFound, afterHashes.Length - remainCount));
            }

            // Records an unmatched range unless it is empty or every line in it is whitespace. Old
            // ranges are read from BackTextList and new ones from textSourceList.
            Func<List<Range>, bool, int, int, bool> addBlock = (rangeList, before, start, end) =>
            {
                if (end <= start) { return false; }

                if ((before ? this.BackTextList : textSourceList).Skip(start).Take(end - start).All(l => string.IsNullOrWhiteSpace(l))) { return false; }

                rangeList.Add(new Range(start, end - start));
                return true;
            };

            // Splits off the region on one side of a match. If either side is empty, the other
            // side becomes an unmatched block; otherwise the region is searched again in the next
            // round.
            Action<int, int, int, int, List<BothRange>> addChildBlock =
                (beforeStart, beforeEnd, afterStart, afterEnd, children) =>
            {
                if (beforeEnd <= beforeStart) { addBlock(afterUnmatchBlocks, false, afterStart, afterEnd); return; }
                if (afterEnd <= afterStart) { addBlock(beforeUnmatchBlocks, true, beforeStart, beforeEnd); return; }

                children.Add(new BothRange(beforeStart, beforeEnd - beforeStart, afterStart, afterEnd - afterStart));
            };

            // Each round keeps the longest match in every region and queues the parts before and
            // after it. The loop ends when a round produces no region that still has lines on both
            // sides.
            while (remainBlocks.Any())
            {
                var childBlocks = new List<BothRange>();

                foreach (var b in remainBlocks)
                {
                    var equalRange = searchLongestEqual(b.Before, b.After);
                    if (equalRange != null)
                    {
                        // The shift is the new start minus the old start, so lines found 3 rows
                        // further down move their items 3 rows down.
                        keepBlock(equalRange.Before.Start, equalRange.Before.Length, (equalRange.After.Start - equalRange.Before.Start));

                        addChildBlock(b.Before.Start, equalRange.Before.Start, b.After.Start, equalRange.After.Start, childBlocks);
                        addChildBlock(equalRange.Before.End, b.Before.End, equalRange.After.End, b.After.End, childBlocks);
                    }
                    else
                    {
                        // With no match at all, both sides become unmatched; their old lines may
                        // still be found among moved code below.
                        addBlock(beforeUnmatchBlocks, true, b.Before.Start, b.Before.End);
                        addBlock(afterUnmatchBlocks, false, b.After.Start, b.After.End);
                    }
                }

                remainBlocks = childBlocks;
            }

            // Second phase for moved code: each unmatched old block is compared with every
            // unmatched new block and its longest match is kept. The old leftovers go to the next
            // round and the new leftovers replace the matched block. Old blocks that match nothing
            // are dropped, so the loop ends.
            while (beforeUnmatchBlocks.Any())
            {
                var afterRemain = new List<Range>();

                foreach (var b in beforeUnmatchBlocks)
                {
                    BothRange foundRange = null;
                    Range foundTarget = null;

                    foreach (var a in afterUnmatchBlocks)
                    {
                        var equalRange = searchLongestEqual(b, a);
                        if (equalRange != null)
                        {
                            // A strictly longer match wins, so among equal lengths the first new
                            // block examined is kept.
                            if (foundRange == null || foundRange.Before.Length < equalRange.Before.Length)
                            {
                                foundRange = equalRange;
                                foundTarget = a;
                            }
                        }
                    }

                    if (foundRange?.Before != null)
                    {
                        keepBlock(foundRange.Before.Start, foundRange.Before.Length, (foundRange.After.Start - foundRange.Before.Start));
                        addBlock(afterRemain, true, b.Start, foundRange.Before.Start);
                        addBlock(afterRemain, true, foundRange.Before.End, b.End);

                        // Only the pieces of the new block before and after the match stay
                        // available for later matches.
                        addBlock(afterUnmatchBlocks, false, foundTarget.Start, foundRange.After.Start);
                        addBlock(afterUnmatchBlocks, false, foundRange.After.End, foundTarget.End);
                        afterUnmatchBlocks.Remove(foundTarget);
                    }
                }

                beforeUnmatchBlocks = afterRemain;
            }

            // Items not moved by any kept block sit on changed or deleted lines. They are removed,
            // and the groups left empty are condensed away.
            var remainItem = this.OrderItems.SelectMany(o => o).Except(movedItems).ToList();
            if (remainItem.Any())
            {
                remainItem.ForEach(i => this.RemoveItem(i));
                this.CondenseOrderItems();
            }

            // Added lines are the gaps between kept blocks in new numbering. With kept blocks
            // [0,3) and [5,10) in a 12-line file, this gives (3,2) and then (10,2) from the
            // trailing check.
            var addedBlocks = new List<Range>();
            int prevIndex = 0;
            foreach (var b in stayedBlocks.OrderBy(r => r.Start))
            {
                if (0 < prevIndex || prevIndex < b.Start)
                {
                    // When two kept blocks touch with old lines deleted between them, this gives a
                    // zero-length range at the join, which MarkModifiedLines draws as a line.
                    addedBlocks.Add(new Range(prevIndex, b.Start - prevIndex));
                }

                prevIndex = b.End;
            }

            // Lines after the last kept block are added too, when any block was kept.
            if (stayedBlocks.Any() && prevIndex < textSourceList.Count)
            {
                addedBlocks.Add(new Range(prevIndex, textSourceList.Count - prevIndex));
            }

            // Marking needs only the row height, so it can run before the new text is laid out.
            if (markModifiedLine)
            {
                this.MarkModifiedLines(addedBlocks);
            }

            // The new lines are installed, then laid out with the board's current font, bold,
            // margin and tab settings; this recomputes Width and Height and clears the search
            // cache.
            this.BackTextListWithTab = textSourceList;
            this.LayoutText(viewer, this.BackTextFont, this.BackTextBold, this.BackTextRowMargin, this.BackTextTabWidth);

            // Searches run after layout so they see the new lines.
            if (remarkTexts)
            {
                this.RemarkTexts(viewer, addedBlocks);
            }

            return true;
        }

        /// <summary>
        /// A zero-length block gets a 3-pixel line across the board at that row's top, marking
        /// where lines were deleted. Any other block gets a filled rectangle spanning its rows and
        /// the full Width. Both use the configured colour at density 100.
        /// </summary>
        private void MarkModifiedLines(IEnumerable<Range> addedBlocks)
        {
            int rowHeight = this.GetRowHeight();
            var markingColor = global::Magjector.Properties.Settings.Default.ModifiedLineColor;
            foreach (var b in addedBlocks)
            {
                int blockTopPix = b.Start * rowHeight;
                if (b.Length == 0)
                {
                    var points = new List<Point>() { new Point(0, blockTopPix), new Point(this.Width, blockTopPix), };
                    this.AddItem(ItemType.LINE, markingColor, 100, 3, string.Empty, false, string.Empty, false, points);
                }
                else
                {
                    this.AddItem(ItemType.SQUARE, markingColor, 100, 1, string.Empty, true, string.Empty, false,
                        new Rectangle(0, blockTopPix, this.Width, b.Length * rowHeight));
                }
            }
        }

        /// <summary>
        /// Re-applies existing text markers to added lines. Marker items with two points are
        /// grouped by their search settings, and a group is used only if all its members share
        /// attributes; its first item then serves as the template. Every hit in every non-empty
        /// added block gets a copy of the template, added as its own group.
        /// </summary>
        private void RemarkTexts(Control viewer, IEnumerable<Range> addedBlocks)
        {
            foreach (var i in this.OrderItems.SelectMany(o => o)
                .Where(i => i.Marker != null && i.Points.Count == 2)
                .GroupBy(i => new { i.Marker.SearchWord, i.Marker.CaseSensitive, i.Marker.ForProgrammer, i.Marker.RegularExp, })
                .Where(g => !g.Skip(1).Any(i => !i.IsAttributeEqual(g.First())))
                .Select(g => g.First()).ToList())
            {
                // Marker text with line breaks is split into lines, empty pieces dropped; more
                // than one line switches to the multi-line search.
                var textList = i.Text.Split(new string[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                foreach (var b in addedBlocks.Where(b => 0 < b.Length).OrderBy(b => b.Start))
                {
                    // Single-line searches always run with regular expressions off and are limited
                    // to the block's rows, so they bypass the search cache.
                    var trs = (textList.Count == 1 ?
                        this.SearchTextByRect(viewer, textList.First(), i.Marker.ForProgrammer, i.Marker.CaseSensitive, false, b.Start, b.Length) :
                        this.SearchTextMultiLine(viewer, textList, i.Marker.CaseSensitive, b.Start, b.Length)
                            .Select(r => new TextRect(i.Text, r)).ToList());

                    foreach (var tr in trs)
                    {
                        var copied = new DrawItem(i);
                        // A LINE marker becomes an underline along the hit's bottom edge; other
                        // shapes span the hit from its top-left to its bottom-right.
                        copied.Points = new List<Point>()
                        {
                            new Point(tr.Rect.Left, copied.Mode == ItemType.LINE ? tr.Rect.Bottom : tr.Rect.Top),
                            new Point(tr.Rect.Right, tr.Rect.Bottom),
                        };
                        this.OrderItems.Add(new List<DrawItem>() { copied });
                    }
                }
            }
        }

        /// <summary>
        /// Each argument grows its edge when positive and trims it when negative. Items entirely
        /// inside the remaining area are shifted by the left and top amounts, and all others are
        /// removed.
        /// </summary>
        public void TrimExpand(int leftTX, int rightTX, int topTX, int bottomTX)
        {
            if (this.IsBackText())
            {
                // For text, trimming is rounded to whole rows. With 20-pixel rows a top trim of
                // -25 becomes ToTextLineIndex(25) = 1 row, and topTX is rewritten to -20 so the
                // height changes by whole rows.
                int topL = this.ToTextLineIndex(-topTX);
                int bottomL = this.ToTextLineIndex(-bottomTX);
                Func<List<string>, List<string>> trimText = (textList) =>
                    textList.Skip(topL).Take(textList.Count - topL - bottomL).ToList();
                this.BackTextList = trimText(this.BackTextList);
                this.BackTextListWithTab = trimText(this.BackTextListWithTab);
                int rh = this.GetRowHeight();
                topTX = -rh * topL; bottomTX = -rh * bottomL;
                this.SearchedCache?.Clear();
            }

            this.Width += leftTX + rightTX;
            this.Height += topTX + bottomTX;

            if (this.IsBackImage())
            {
                // Grown margins are filled with BackColor before the old bitmap is drawn at the
                // left and top offset.
                var image = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(image);
                g.Clear(this.BackColor);
                g.DrawImage(this.SourceBitmap, leftTX, topTX);
                this.SourceBitmap = image;
            }

            // The kept area in old coordinates; Rectangle.Contains excludes the right and bottom
            // edges.
            var trimmedRect = new Rectangle(-leftTX, -topTX, this.Width, this.Height);
            var remainItem = new List<DrawItem>();
            foreach (var i in this.OrderItems.SelectMany(o => o))
            {
                if (i.PannedPoints.All(p => trimmedRect.Contains(p)))
                {
                    i.ShiftPosition(leftTX, topTX);
                }
                else
                {
                    remainItem.Add(i);
                }
            }

            if (remainItem.Any())
            {
                remainItem.ForEach(i => this.RemoveItem(i));
                this.CondenseOrderItems();
            }
        }

        /// <summary>
        /// Removes a band of range pixels starting at start, across X when horizontal and across Y
        /// otherwise. Items wholly before the band stay, items wholly after it move back by its
        /// size, and any item touching it is removed.
        /// </summary>
        public void Cut(int start, int range, bool horizontal)
        {
            int startPos = start, rangeLength = range;

            if (this.IsBackText() && !horizontal)
            {
                Func<List<string>, int, int, List<string>> copyAndRemove = (textList, remStart, remRange) =>
                {
                    // Works on a copy because the copy constructor shares these lists between
                    // boards.
                    var tl = textList.ToList();
                    tl.RemoveRange(remStart, remRange); return tl;
                };
                
                int lineStart = this.ToTextLineIndex(startPos);
                int lineRange = this.ToTextLineIndex(startPos + rangeLength) - lineStart;

                this.BackTextList = copyAndRemove(this.BackTextList, lineStart, lineRange);
                this.BackTextListWithTab = copyAndRemove(this.BackTextListWithTab, lineStart, lineRange);

                int rh = this.GetRowHeight();
                startPos = rh * lineStart; rangeLength = rh * lineRange;
                this.SearchedCache?.Clear();
            }

            if (horizontal)
            {
                this.Width -= rangeLength;
            }
            else
            {
                this.Height -= rangeLength;
            }

            if (this.IsBackImage())
            {
                var image = new Bitmap(this.Width, this.Height);
                Graphics g = Graphics.FromImage(image);
                // The whole old image is drawn first; the part after the band is then copied over
                // it, starting at the cut position.
                g.DrawImage(this.SourceBitmap, 0, 0);
                var cutR = new Rectangle(horizontal ? startPos : 0, horizontal ? 0 : startPos,
                    horizontal ? Width - startPos : Width, horizontal ? Height : Height - startPos);
                var moveR = new Rectangle(horizontal ? startPos + rangeLength : 0,
                    horizontal ? 0 : startPos + rangeLength, cutR.Width, cutR.Height);
                g.DrawImage(this.SourceBitmap, cutR, moveR, GraphicsUnit.Pixel);
                this.SourceBitmap = image;
            }

            var remainItem = new List<DrawItem>();
            foreach (var i in this.OrderItems.SelectMany(o => o))
            {
                var positions = i.PannedPoints.Select(p => horizontal ? p.X : p.Y).ToList();
                // An item whose every coordinate is at or before the start, including one touching
                // it, is left where it is.
                if (positions.All(xy => xy <= startPos)) { continue; }
                if (positions.All(xy => (startPos + rangeLength) <= xy))
                {
                    i.ShiftPosition(horizontal ? -rangeLength : 0, horizontal ? 0 : -rangeLength);
                    continue;
                }

                remainItem.Add(i);
            }

            if (remainItem.Any())
            {
                remainItem.ForEach(i => this.RemoveItem(i));
                this.CondenseOrderItems();
            }
        }

        /// <summary>
        /// Stores the text settings, with a negative tab width replaced by the default. It then
        /// rebuilds BackTextList from the raw lines and measures it to set Width, Height and
        /// BackTextCharWidth. Without raw lines only the settings change.
        /// </summary>
        public void LayoutText(Control parent, string fontName, bool textBold, int rowMargin, int tabWidth)
        {
            this.BackTextFont = fontName;
            this.BackTextBold = textBold;
            this.BackTextRowMargin = rowMargin;
            this.BackTextTabWidth = (tabWidth < 0) ? BACK_TEXT_TAB_WIDTH_DEFAULT : tabWidth;

            if (this.BackTextListWithTab == null) { return; }

            // Each non-empty line is prefixed with as many spaces as the line count has digits,
            // plus one. DrawBackText later writes line numbers into this column.
            string lineNoSpace = new string(' ', Tool.GetNumFigure(this.BackTextListWithTab.Count) + 1);

            this.BackTextList = this.BackTextListWithTab.Select(line =>
            {
                string withoutTab = line.Any() ? lineNoSpace : string.Empty;

                if (this.BackTextTabWidth == 0)
                {
                    // A tab width of 0 deletes tabs instead of expanding them.
                    withoutTab += line.Replace("\t", string.Empty);
                }
                else
                {
                    var lineArr = line.Split(new char[] { '\t' }, StringSplitOptions.None);
                    withoutTab += string.Concat(lineArr.Select(s =>
                    {
                        // Each tab pads its segment to the next multiple of the tab width in
                        // Shift_JIS bytes, and trailing padding is trimmed. With width 4, "ab\tc"
                        // becomes "ab  c", and a 4-byte segment gets a full 4 spaces.
                        return s + new string(' ', this.BackTextTabWidth - SjisEnc.GetByteCount(s) % this.BackTextTabWidth);
                    })).TrimEnd();
                }

                return withoutTab;
            }).ToList();
            // Searched rectangles refer to the old layout.
            this.SearchedCache?.Clear();

            // Measured at the 100 percent font size. Width is the widest line plus the margin, the
            // character width is that widest pixel width divided by the longest character count,
            // and the height is rows times row height.
            Graphics grph = parent.CreateGraphics();
            Font textFont = Tool.CreateFont(fontName, BACK_TEXT_HEIGHT, textBold);//rowMargin = 20 * 100 / 100 = 20を元に計算。
            float width = this.BackTextList.Max(t => grph.MeasureString(t, textFont).Width),
                textLen = this.BackTextList.Max(t => t.Length);
            this.Width = (int)(width * (1 + BACK_TEXT_WIDTH_MARGIN));
            this.BackTextCharWidth = width / textLen;
            this.Height = this.BackTextList.Count * Board.GetRowHeight(rowMargin);
        }

        /// <summary>アイテムリストの参照を複数個持たせないようにイミュータブル化するためのクローン操作。</summary>
        public List<List<DrawItem>> CloneOrderItems()
        {
            // Only the lists are new; each DrawItem reference is shared with the board.
            return this.OrderItems.Select(ii => ii.Select(i => i).ToList()).ToList();
        }

        public bool IsBackText() { return this.GetBackMode() == BackMode.Text; }
        public bool IsBackTransparent() { return this.GetBackMode() == BackMode.Transparent; }
        public bool IsBackGradation() { return this.GetBackMode() == BackMode.Gradation; }
        public bool IsBackImage() { return this.GetBackMode() == BackMode.Image; }
        public bool IsBackSolidColor() { return this.GetBackMode() == BackMode.SolidColor; }

        /// <summary>
        /// Each later check overrides the earlier ones, so the priority is Image, then Gradation,
        /// Transparent, Text and finally SolidColor. A board holding both a bitmap and text reports
        /// Image.
        /// </summary>
        public BackMode GetBackMode()
        {
            BackMode result = BackMode.SolidColor;
            Func<bool, BackMode, BackMode> setIf = (cond, mode) => result = cond ? mode : result;
            setIf(this.BackTextList != null, BackMode.Text);
            setIf(this.BackTransparent, BackMode.Transparent);
            setIf(this.BackGradation != null, BackMode.Gradation);
            setIf(this.SourceBitmap != null, BackMode.Image);
            return result;
        }

        public DrawItem GetClickedImageItem(Point clickedPoint)
        {
            return this.GetClickedItem(clickedPoint, true);
        }

        /// <summary>
        /// Walks groups and items from last to first, so the item drawn on top is found first.
        /// Points are zoomed with the horizontal stretch, and the click tolerance is the line width
        /// scaled by board zoom over item zoom, with a minimum of 2.
        /// </summary>
        public DrawItem GetClickedItem(Point clickedPoint, bool imageOnly = false)
        {
            int zoom100 = this.ZoomPower.GetPower100();
            int xZoom100 = this.ComputeXZoom();

            foreach (var i in this.OrderItems.AsEnumerable().Reverse().SelectMany(o => o.AsEnumerable().Reverse()).Where(i => !imageOnly || i.IsImageEnabled()))
            {
                var zpts = this.GetZoomedPointList(i.Points, false, i.Zoom, true);
                var ri = Tool.ItemPointsToRectangle(zpts);
                // The X tolerance also includes the stretch: width 3, zoom 200, item zoom 100 and
                // stretch 110 give 3*200*110/10000 = 6 after truncation.
                int clickWidthX = Math.Max(2, (i.LineWidth * zoom100 * xZoom100) / (i.Zoom * 100));
                int clickWidthY = Math.Max(2, (i.LineWidth * zoom100) / i.Zoom);
                // The outer rectangle ro and inner rectangle rl bound the stroke band of an
                // outlined shape.
                var ro = ri; ro.Inflate(clickWidthX / 2, clickWidthY / 2);
                var rl = ri; rl.Inflate(-clickWidthX / 2, -clickWidthY / 2);

                bool result = false;
                switch (i.Mode)
                {
                    case ItemType.SQUARE:
                        if (i.Fill) { result = ri.Contains(clickedPoint); }
                        else if (ri.Width <= clickWidthX || ri.Height <= clickWidthY) { result = ro.Contains(clickedPoint); }
                        else { result = (ro.Contains(clickedPoint) && !rl.Contains(clickedPoint)); }
                        break;
                    case ItemType.IMAGE:
                        result = ri.Contains(clickedPoint);
                        break;
                    case ItemType.OVAL:
                        if (i.Fill) { result = IsContainOval(ri, clickedPoint); }
                        else { result = (IsContainOval(ro, clickedPoint) && !IsContainOval(rl, clickedPoint)); }
                        break;
                    case ItemType.TEXT:
                        result = ri.Contains(clickedPoint);
                        break;
                    case ItemType.POLYGON:
                        if (i.Fill)
                        {
                            var path = new GraphicsPath();
                            path.AddPolygon(zpts.ToArray());
                            result = path.IsVisible(clickedPoint);
                        }
                        else
                        {
                            var lines = new List<Point>(zpts);
                            // The closing edge is added because DrawPolygon draws it.
                            lines.Add(lines.First()); //ポリゴンの最後の頂点が最初の頂点と結合。
                            result = this.IsClickedSerialLines(lines, clickWidthY, clickedPoint);
                        }
                        break;
                    case ItemType.FREE:
                        if (i.Fill)
                        {
                            var path = new GraphicsPath();
                            path.AddPolygon(zpts.ToArray());
                            result = path.IsVisible(clickedPoint);
                        }
                        else
                        {
                            result = this.IsClickedSerialLines(zpts, clickWidthY, clickedPoint);
                        }
                        break;
                    case ItemType.LINE:
                    case ItemType.ARROW:
                    case ItemType.RULER:
                        result = this.IsClickedSerialLines(zpts, clickWidthY, clickedPoint);
                        // A miss on the shaft still hits if the click is inside the head at the
                        // last point, or inside the head at the first point for two-way arrows.
                        if (i.Mode == ItemType.ARROW && 2 <= zpts.Count && !result)
                        {
                            result = this.IsClickedArrowHead(zpts[zpts.Count - 1], zpts[zpts.Count - 2], clickWidthY, clickedPoint);
                            if (i.Arrow2Way && !result)
                            {
                                result = this.IsClickedArrowHead(zpts[0], zpts[1], clickWidthY, clickedPoint);
                            }
                                
                        }
                        break;
                    case ItemType.CROSS:
                        if (this.IsClickedSerialLines(zpts, clickWidthY, clickedPoint))
                        {
                            result = true;
                        }
                        else
                        {
                            // The second diagonal runs between the other two corners, matching
                            // what DrawItems draws.
                            Point pt3 = new Point(zpts[1].X, zpts[0].Y), pt4 = new Point(zpts[0].X, zpts[1].Y);
                            result = IsClickedLine(pt3, pt4, clickWidthY, clickedPoint);
                        }
                        break;
                }

                if (result) { return i; }
            }

            return null;
        }

        /// <summary>
        /// Tests the normalized ellipse equation, strictly inside. If either half size is 0, the
        /// double division gives infinity or NaN and the test is false.
        /// </summary>
        private bool IsContainOval(Rectangle ovalRect, Point point)
        {
            int halfWidth = ovalRect.Width / 2, halfHeight = ovalRect.Height / 2;
            int tx = point.X - (ovalRect.Left + halfWidth), ty = point.Y - (ovalRect.Top + halfHeight);
            return ((double)(tx * tx) / (halfWidth * halfWidth)) + ((double)(ty * ty) / (halfHeight * halfHeight)) < 1.0;
        }

        private bool IsClickedSerialLines(List<Point> linePoints, int width, Point clickedPoint)
        {
            // Segments whose two ends are the same point are skipped.
            for (int i = 1; i < linePoints.Count; )
            {
                if (linePoints[i - 1] == linePoints[i]) { i++; continue; }
                if (this.IsClickedLine(linePoints[i - 1], linePoints[i], width, clickedPoint)) { return true; }
                i++;
            }

            return false;
        }

        /// <summary>線分startPoint - endPointを幅は拡張しつつ伸ばし、clickedPointが含まれるかを調べる。</summary>
        /// <param name="width">線幅</param>
        private bool IsClickedLine(Point startPoint, Point endPoint, int width, Point clickedPoint)
        {
            // The click is moved into a frame where the segment runs from the origin along the X
            // axis. It hits if its projection lies within the segment's length and its distance
            // from the axis is within half the margin plus 3 pixels.
            double arcX = endPoint.X - startPoint.X;
            double arcY = endPoint.Y - startPoint.Y;
            double arcLength = Math.Sqrt(arcX * arcX + arcY * arcY);
            double arcTheta = Math.Atan2(arcY, arcX);
            double pointX = clickedPoint.X - startPoint.X;
            double pointY = clickedPoint.Y - startPoint.Y;
            //線分表示の傾きを打ち消すように座標系を回転させる。回転後は線分表示は水平になる。
            double rotatedX = (pointX * Math.Cos(-arcTheta)) - (pointY * Math.Sin(-arcTheta));
            double rotatedY = (pointX * Math.Sin(-arcTheta)) + (pointY * Math.Cos(-arcTheta));
            // The stretch widens the margin in proportion to the sine of the angle, so horizontal
            // segments get none. With width 20 and stretch 121, a downward vertical segment gets
            // 20 + 21*20/100 = 24, using integer arithmetic inside.
            double margineWidth = width + (((this.ComputeXZoom() - 100) * width) / 100) * Math.Sin(arcTheta);

            return (0 <= rotatedX) && (rotatedX <= arcLength)
                && (Math.Abs(rotatedY) <= (margineWidth / 2) + 3.0);
        }

        /// <summary>
        /// Rebuilds the drawn arrow head as a triangle: the tip after ExtendArrowTop, and two base
        /// corners rotated by atan2(4, 10), about 21.8 degrees, on each side of the direction back
        /// to the root. The radius is sqrt((w*2)^2 + (w*5)^2), about 10.8 for width 2.
        /// </summary>
        private bool IsClickedArrowHead(Point topPoint, Point rootPoint, int width, Point clickedPoint)
        {
            var extendedTop = ExtendArrowTop(topPoint, rootPoint, width);
            int tx = rootPoint.X - extendedTop.X;
            int ty = rootPoint.Y - extendedTop.Y;
            // A tip at the root gives no direction, so nothing is hit.
            if (tx == 0 && ty == 0) { return false; }
            double arcArrowTop = Math.Atan2(ty, tx);
            double arcArrowBrim = Math.Atan2(ARROW_CAP_WIDTH, 10);
            double smallLength = width * ARROW_CAP_WIDTH / 2;
            double largeLength = width * ARROW_CAP_HEIGHT;
            double arrowRadius = Math.Sqrt((smallLength * smallLength) + (largeLength * largeLength));

            Func<double, Point> newPoint = (angle) =>
            {
                int nx = extendedTop.X + (int)(Math.Cos(angle) * arrowRadius);
                int ny = extendedTop.Y + (int)(Math.Sin(angle) * arrowRadius);
                return new Point(nx, ny);
            };

            var points = new List<Point>();
            points.Add(extendedTop);
            points.Add(newPoint(arcArrowTop - arcArrowBrim));
            points.Add(newPoint(arcArrowTop + arcArrowBrim));
            var path = new GraphicsPath();
            path.AddPolygon(points.ToArray());
            return path.IsVisible(clickedPoint);
        }

        /// <summary>
        /// An item is selected only when every zoomed, stretched point lies inside the dragged
        /// rectangle; an item with no points is selected vacuously.
        /// </summary>
        public List<DrawItem> GetDraggedItems(Rectangle draggedRect)
        {
            return this.OrderItems.SelectMany(o => o)
                .Where(i => !this.GetZoomedPointList(i.Points, false, i.Zoom, true).Any(c => !draggedRect.Contains(c))).ToList();
        }

        /// <summary>
        /// Text boards render their visible text directly at the thumbnail zoom. Other boards
        /// render a full-size bitmap and scale it by the larger of the two ratios, so the thumbnail
        /// is filled and the overflow to the right or bottom is cropped. A border is drawn and the
        /// result stored, after which IsNew is false.
        /// </summary>
        public void UpdateThumbnail()
        {
            var thum = new Bitmap(C.HISTORY_THUMBNAIL_WIDTH, C.HISTORY_THUMBNAIL_HEIGHT, PixelFormat.Format24bppRgb);
            Graphics thumGrph = Graphics.FromImage(thum);

            if (this.IsBackText())
            {
                thumGrph.Clear(this.BackColor);
                this.DrawBackText(thumGrph, Point.Empty, thum.Size, C.HISTORY_THUMBNAIL_TEXT_ZOOM);
            }
            else
            {
                // A null result means the board exceeded the pixel limit; the thumbnail then stays
                // black.
                Bitmap zoomed = this.GetBitmapAndItems(true);
                thumGrph.Clear(Color.Black);
                if (zoomed != null)
                {
                    float xZoom = (float)thum.Width / zoomed.Width, yZoom = (float)thum.Height / zoomed.Height;
                    // With ratios 0.2 across and 0.3 down, 0.3 is used and the source rectangle is
                    // the thumbnail size divided by 0.3.
                    float adjustZoom = Math.Max(xZoom, yZoom);
                    var srcRect = new RectangleF(0, 0, thum.Width / adjustZoom, thum.Height / adjustZoom);
                    var destRect = new RectangleF(Point.Empty, thum.Size);
                    thumGrph.DrawImage(zoomed, destRect, srcRect, GraphicsUnit.Pixel);
                }
            }

            var borderPen = new Pen(Color.Black, 1.0F);
            thumGrph.DrawRectangle(borderPen, 0, 0, C.HISTORY_THUMBNAIL_WIDTH - 1, C.HISTORY_THUMBNAIL_HEIGHT - 1);

            this.Thumbnail = thum;
        }

        /// <summary>
        /// Renders the background, the items and then any text at full size or at the board zoom.
        /// The width is zoomed without the horizontal stretch, matching DrawItems, which draws
        /// points unstretched. Returns null when the zoomed area exceeds C.TOTAL_PIXEL_MAX.
        /// </summary>
        public Bitmap GetBitmapAndItems(bool fullSize)
        {
            int zmWidth = fullSize ? this.Width : this.GetZoomedXWithoutStretch(this.Width);
            int zmHeight = fullSize ? this.Height : this.GetZoomedY(this.Height);
            if (C.TOTAL_PIXEL_MAX < zmWidth * zmHeight) { //あまりにも大きいViewTableを作ると落ちるので。
                return null;
            }

            Bitmap image = new Bitmap(zmWidth, zmHeight);
            Graphics grph = Graphics.FromImage(image);

            if (this.IsBackImage())
            {
                grph.InterpolationMode = InterpolationMode.Bicubic;
                grph.DrawImage(this.SourceBitmap, 0, 0, zmWidth, zmHeight);
            }
            else if (this.IsBackGradation())
            {
                var b = this.BackGradation.CreateBrush(grph.VisibleClipBounds);
                // CreateBrush may return null, which leaves the background as the new bitmap's
                // transparent pixels.
                if (b != null) { grph.FillRectangle(b, grph.VisibleClipBounds); }
            }
            else if (this.IsBackSolidColor() || this.IsBackText())
            {
                grph.Clear(this.BackColor);
            }

            this.DrawItems(grph, fullSize, Point.Empty, image.Size, Point.Empty);
            if (this.IsBackText())
            {
                // Text is drawn after the items so it stays readable over filled shapes.
                this.DrawBackText(grph, Point.Empty, image.Size, fullSize ? 100 : this.ZoomPower.GetPower100());
            }

            return image;
        }

        /// <summary>
        /// Renders at the zoomed size, including the stretch, for presentation; orderLimit and
        /// enableOrderIndexes choose how many groups are drawn and which are dimmed. Only the
        /// listed background modes are filled, transparent ones in gray.
        /// </summary>
        public Bitmap GetFullScreenBitmap(int orderLimit, List<int> enableOrderIndexes)
        {
            var z = this.GetZoomedSize();
            Bitmap image = new Bitmap(z.Width, z.Height);
            Graphics grph = Graphics.FromImage(image);

            if (this.IsBackImage())
            {
                grph.DrawImage(this.SourceBitmap, 0, 0, z.Width, z.Height);
            }
            else if (this.IsBackGradation())
            {
                var b = this.BackGradation.CreateBrush(grph.VisibleClipBounds);
                if (b != null) { grph.FillRectangle(b, grph.VisibleClipBounds); }
            }
            else if (this.IsBackSolidColor())
            {
                grph.Clear(this.BackColor);
            }
            else if (this.IsBackTransparent())
            {
                grph.Clear(Color.Gray);
            }

            this.DrawItems(grph, false, Point.Empty, z, Point.Empty, null, null, orderLimit, enableOrderIndexes);

            return image;
        }

        /// <summary>
        /// position is the scroll offset in zoomed pixels. From it the first visible row is
        /// startRow = position.Y*100/(rowHeight*zoom); with 20-pixel rows at zoom 150 and Y 600
        /// that gives row 20. Two extra rows cover partly visible rows at the top and bottom.
        /// </summary>
        public void DrawBackText(Graphics grph, Point position, Size size, int zoom = 100)
        {
            if (!this.IsBackText() || this.BackTextList == null) { return; }

            int rowHeight = this.GetRowHeight();
            int startRow = position.Y * 100 / (rowHeight * zoom);
            int rowCount = (size.Height * 100 / (rowHeight * zoom)) + 2;
            float fontSize = BACK_TEXT_HEIGHT * zoom / 100.0F;
            // Below 3 points text is unreadable, so each line is instead drawn as a thin line over
            // its non-space extent.
            if (3.0F < fontSize)
            {
                grph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                var font = Tool.CreateFont(this.BackTextFont, fontSize, this.BackTextBold);
                var brush = new SolidBrush(this.BackTextColor);

                // Line numbers depend on the application setting, not on BackTextLineNoEnabled.
                // When they are on, comment lines are also drawn in the faded number colour.
                Brush numBrush = global::Magjector.Properties.Settings.Default.TextLineNoEnabled ?
                    new SolidBrush(Tool.GetDensityColor(this.BackTextColor, 50)) : null;
                int idx = startRow * rowHeight;
                int count = startRow + 1;
                // Numbers are zero-padded to the digit count of the line total and written into
                // the blank column that LayoutText reserved; count starts at startRow + 1, so
                // numbering is 1-based.
                string numFormat = "D" + this.GetLineFigure().ToString();
                foreach (var line in this.BackTextList.Skip(startRow).Take(rowCount))
                {
                    float top = (float)idx * zoom / 100.0F - position.Y;
                    grph.DrawString(line, font, (numBrush != null && TextTool.IsCommentLine(line, this.BackTextCommentOut)) ? numBrush : brush,
                        -position.X, top);
                    if (numBrush != null)
                    {
                        grph.DrawString(count++.ToString(numFormat), font, numBrush, -position.X, top);
                    }

                    idx += rowHeight;
                }
            }
            else
            {
                var pen = new Pen(Tool.GetDensityColor(this.BackTextColor, 30), 1.0F);
                int idx = startRow * rowHeight;
                foreach (var line in this.BackTextList.Skip(startRow).Take(rowCount))
                {
                    int locBeginTabSp = -1, locEndTabSp = line.Length;
                    if (line.Any())
                    {
                        // locEndTabSp is the index of the last non-space character, so the line
                        // ends where that character starts.
                        var tabSpArr = line.Select(c => c.Equals(' ')).ToList();
                        locBeginTabSp = tabSpArr.IndexOf(false);
                        locEndTabSp = tabSpArr.LastIndexOf(false);
                    }

                    if (0 <= locBeginTabSp)
                    {
                        float left = (this.BackTextCharWidth * locBeginTabSp * zoom / 100.0F) - position.X;
                        float right = (this.BackTextCharWidth * locEndTabSp * zoom / 100.0F) - position.X;
                        float yTop = (float)idx * zoom / 100.0F - position.Y;
                        grph.DrawLine(pen, left, yTop, right, yTop);
                    }

                    idx += rowHeight;
                }
            }
        }

        /// <summary>
        /// Selects the rows whose middle lies inside the dragged rectangle. With 20-pixel rows, a
        /// top of 30 and a bottom of 75 select rows 2 and 3. Several rows return their raw lines
        /// with tabs; a single row returns the trimmed text whose measured span fits inside the
        /// rectangle horizontally.
        /// </summary>
        public List<string> GetDraggedText(Control parent, Rectangle searchRect)
        {
            int rh = this.GetRowHeight();
            var measure = new TextMeasure(parent, this);
            int beginrow = (this.GetPannedY(searchRect.Top) + rh / 2) / rh;
            int endrow = Math.Min((this.GetPannedY(searchRect.Bottom) - rh / 2) / rh, this.BackTextList.Count - 1);
            // Null when no row's middle is covered or the rectangle starts below the text.
            if (this.BackTextList.Count <= beginrow || endrow < beginrow) { return null; }

            if (beginrow < endrow) { return this.BackTextListWithTab.Skip(beginrow).Take(endrow - beginrow + 1).ToList(); }

            //行選択の場合はトリムする
            string sourceLine = this.BackTextList[beginrow];
            int searchIndex = 0, searchLength = sourceLine.Length;
            int stepL = 0, stepR = 0;
            string targetText;

            // Each pass drops one character from whichever side still sticks out of the rectangle,
            // remeasures, and stops once both sides fit. An empty measurement means nothing fits.
            do
            {
                searchIndex += stepL;
                searchLength -= stepL + stepR;
                var tr = measure.MeasureRect(sourceLine, searchIndex, searchLength);
                if (tr.IsEmpty) { return null; }

                stepL = tr.Left < searchRect.Left ? 1 : 0;
                stepR = searchRect.Right < tr.Right ? 1 : 0;
            } while (stepL != 0 || stepR != 0);

            targetText = sourceLine.Substring(searchIndex, searchLength).Trim();
            if (!targetText.Any()) { return null; }
            return new List<string>() { targetText };
        }

        /// <summary>
        /// Uses the search options stored in the application settings.
        /// </summary>
        public List<TextRect> SearchTextByRect(Control parent, string searchText)
        {
            var settings = global::Magjector.Properties.Settings.Default;
            return this.SearchTextByRect(parent, searchText,
                settings.SearchTextsForProgrammer, settings.SearchTextsCaseSensitive, settings.SearchTextsRegularExp);
        }

        public List<TextRect> SearchTextByRect(Control parent, string targetText, bool forProgrammer, bool caseSensitive, bool regularExp,
            int rangeStart = 0, int rangeLength = 0)
        {
            // Only whole-text searches are cached. A hit returns the same list instance that the
            // earlier call returned.
            if (rangeStart == 0 && rangeLength == 0
                && this.SearchedCache?.IsHit(targetText, forProgrammer, caseSensitive, regularExp) == true)
            {
                return this.SearchedCache.CachedTextRects;
            }

            var searchResult = TextTool.SearchText(this.BackTextList, targetText, this.BackTextCommentOut,
                forProgrammer, caseSensitive, regularExp, rangeStart, rangeLength);
            var result = TextMarkerInfosToRects(parent, searchResult);
            if (rangeStart == 0 && rangeLength == 0)
            {
                if (this.SearchedCache == null)
                {
                    this.SearchedCache = new SearchedTextCache();
                }

                this.SearchedCache.Set(targetText, forProgrammer, caseSensitive, regularExp, result);
            }

            return result;
        }

        /// <summary>
        /// Measures each hit in its laid-out line at 100 percent zoom and moves it down by its row.
        /// Hits whose range cannot be measured are dropped, and each result carries the matched
        /// substring.
        /// </summary>
        public List<TextRect> TextMarkerInfosToRects(Control parent, IEnumerable<TextMarkerInfo> textMarkerInfos)
        {
            var measure = new TextMeasure(parent, this);
            int rowHeight = this.GetRowHeight();
            return textMarkerInfos.Select(t =>
            {
                var fig = measure.MeasureRect(t.Text, t.WordStart, t.WordLength);
                if (fig.IsEmpty) { return null; }

                int topPix = t.LineIndex * rowHeight;
                var rect = new Rectangle((int)fig.Left, (int)fig.Top + topPix, (int)fig.Width, (int)fig.Height);
                return new TextRect(t.Text.Substring(t.WordStart, t.WordLength), rect);
            }).Where(tr => tr != null).ToList();
        }

        /// <summary>
        /// Finds blocks of consecutive lines matching the target lines in order, ignoring blank and
        /// comment lines in between and leading and trailing blanks. The targets are source lines
        /// with tabs, so they are compared with the source lines. Each full match gives the
        /// rectangle of that block, measured from its smallest indent.
        /// </summary>
        public List<Rectangle> SearchTextMultiLine(Control parent, List<string> targetTextList, bool caseSensitive, int rangeStart, int rangeLength)
        {
            // Leading and trailing blanks, including tabs and full-width spaces, are ignored on
            // both sides of the comparison.
            char[] blankChars = new char[] { ' ', '\u3000', '\t' };

            var rectList = new List<Rectangle>();
            // Blank target lines alone (a drag over empty lines) match nothing.
            if (!targetTextList.Any()) { return rectList; }
            int current = rangeStart;
            int foundRow = -1;
            int readCount = 0;
            int minIndent = int.MaxValue;
            // A rangeLength of 0 or less searches from rangeStart to the end of the text.
            foreach (var line in this.BackTextList.Skip(rangeStart).Take(rangeLength <= 0 ? this.BackTextList.Count : rangeLength))
            {
                current++;
                if (!line.Any() || TextTool.IsCommentLine(line, this.BackTextCommentOut)) { continue; }

                // current has already been advanced, so current - 1 is this line's index; it
                // indexes both lists because they have the same line order.
                int found = string.Compare(this.BackTextListWithTab[current - 1].Trim(blankChars), targetTextList[readCount].Trim(blankChars), !caseSensitive);
                if (found == 0)
                {
                    if (foundRow < 0) { foundRow = current - 1; }
                    // Indents are taken from the laid-out line, including the line-number column,
                    // so they match the text that GetCodeBlockRect measures.
                    minIndent = Math.Min(minIndent, this.GetIndent(line));

                    // A partial match continues on the next line; blank and comment lines in
                    // between were skipped above.
                    if ((++readCount) < targetTextList.Count) { continue; }

                    if (minIndent < int.MaxValue)
                    {
                        // The block runs from the first matched row through the last, including
                        // any skipped blank lines inside it.
                        rectList.Add(this.GetCodeBlockRect(parent, foundRow, current - foundRow, minIndent));
                    }
                }

                // Reached after a full match and after any mismatch; both restart the search with
                // the first target line.
                foundRow = -1; readCount = 0; minIndent = int.MaxValue;
            }

            return rectList;
        }

        /// <summary>
        /// Finds the word under the point: the row comes from the unzoomed Y, and the line is split
        /// on C.TEXT_SEARCH_SEPARATOR. Walking the pieces, a point left of a piece's measured box
        /// misses, a point inside it returns that box moved down to its row, and comment lines
        /// never match.
        /// </summary>
        public bool GetPointedTextRect(Control parent, Point location, out Rectangle foundRect, out string foundText)
        {
            foundRect = Rectangle.Empty;
            foundText = null;

            int rh = this.GetRowHeight();
            var measure = new TextMeasure(parent, this);
            int ybase = this.GetPannedY(location.Y);
            int targetRow = ybase / rh;
            if (this.BackTextList.Count <= targetRow) { return false; }

            string targetLine = this.BackTextList[targetRow];
            if (TextTool.IsCommentLine(targetLine, this.BackTextCommentOut)) { return false; }

            var textGrps = targetLine.Split(C.TEXT_SEARCH_SEPARATOR, StringSplitOptions.None);

            int locSum = 0;
            foreach (string targetText in textGrps)
            {
                if (targetText.Any())
                {
                    var tr = measure.MeasureRect(targetLine, locSum, targetText.Length);
                    if (tr.IsEmpty || location.X < tr.Left) { return false; }

                    if (location.X <= tr.Right)
                    {
                        int ypix = targetRow * rh;
                        foundRect = new Rectangle((int)tr.Left, (int)tr.Top + ypix, (int)tr.Width, (int)tr.Height);
                        foundText = targetText;
                        return true;
                    }
                }

                // locSum tracks each piece's start in the line, adding one for the separator after
                // it.
                locSum += targetText.Length + 1;
            }

            return false;
        }

        /// <summary>
        /// Turns a point into the indented block around its row via GetCodeBlockRange;
        /// Rectangle.Empty when there is no block.
        /// </summary>
        public Rectangle GetPointedCodeBlockRect(Control parent, Point location)
        {
            int rh = this.GetRowHeight();
            int rangeStart = default(int), rangeLength = default(int), rangeIndent = default(int);
            if (!this.GetCodeBlockRange(this.GetPannedY(location.Y) / rh,
                out rangeStart, out rangeLength, out rangeIndent))
            {
                return Rectangle.Empty;
            }

            return this.GetCodeBlockRect(parent, rangeStart, rangeLength, rangeIndent);
        }

        /// <summary>
        /// The width comes from the line with the most Shift_JIS bytes after trailing spaces are
        /// trimmed, measured from character rangeIndent to its end. The height covers rangeLength
        /// rows from rangeStart.
        /// </summary>
        public Rectangle GetCodeBlockRect(Control parent, int rangeStart, int rangeLength, int rangeIndent)
        {
            int rh = this.GetRowHeight();
            var measure = new TextMeasure(parent, this);

            var sjisEnc = Encoding.GetEncoding("Shift_JIS");
            var countingList = this.BackTextList.Skip(rangeStart).Take(rangeLength)
                .Select(t => t.TrimEnd(' ', '\u3000')).Select(t => new { Text = t, Bytes = sjisEnc.GetByteCount(t), }).ToList();
            int maxBytes = countingList.DefaultIfEmpty().Max(tm => tm.Bytes);
            var largestText = countingList.Where(tm => tm.Bytes == maxBytes).Select(tm => tm.Text).FirstOrDefault();
            // Empty when the widest trimmed line is empty.
            if (string.IsNullOrEmpty(largestText)) { return Rectangle.Empty; }

            var fig = measure.MeasureRect(largestText, rangeIndent, largestText.Length - rangeIndent);
            return new Rectangle((int)fig.Left, rangeStart * rh, (int)fig.Width, rangeLength * rh);
        }

        /// <summary>
        /// Starting at clue, skips blank and comment lines to the first real line, whose indent
        /// must be neither 0 nor blank. The block then extends up and down over lines indented at
        /// least as much. Blank and comment lines are passed over but never become the first or
        /// last line.
        /// </summary>
        public bool GetCodeBlockRange(int clue, out int rangeStart, out int rangeLength, out int rangeIndent)
        {
            rangeStart = 0;
            rangeLength = this.BackTextList.Count;
            rangeIndent = 0;

            int origin = clue;
            for (; origin < this.BackTextList.Count && this.IsBlankOrComment(this.BackTextList[origin]); origin++) { ; }
            if (this.BackTextList.Count <= origin) { return false; }

            rangeIndent = this.GetIndent(this.BackTextList[origin]);
            // A line with no indent does not start a block.
            if (rangeIndent == 0 || rangeIndent == int.MaxValue) { return false; }

            int top = rangeStart = origin;
            // Example: with lines "a", "  b", "", "  c", "d" and clue 1, the indent is 2. Upward,
            // "a" stops the scan. Downward, the blank line passes and "  c" becomes the last line,
            // giving start 1 and length 3.
            while (0 < top && rangeIndent <= this.GetIndent(this.BackTextList[top - 1]))
            {
                top--; if (!this.IsBlankOrComment(this.BackTextList[top])) { rangeStart = top; }
            }

            int bottom = origin, surplus = bottom;
            while (bottom < (this.BackTextList.Count - 1) && rangeIndent <= this.GetIndent(this.BackTextList[bottom + 1]))
            {
                bottom++; if (!this.IsBlankOrComment(this.BackTextList[bottom])) { surplus = bottom; }
            }
            rangeLength = surplus - rangeStart + 1;
            return true;
        }

        /// <summary>
        /// Counts leading half-width and full-width spaces. Blank and comment lines report
        /// int.MaxValue, so they never end a block and never lower a minimum indent.
        /// </summary>
        public int GetIndent(string line)
        {
            return this.IsBlankOrComment(line) ? int.MaxValue : line.Length - line.TrimStart(' ', '\u3000').Length;
        }

        /// <summary>
        /// Draws the items of orders, or of the board, in two passes per item: a hatched highlight
        /// that only selected items get, then the item itself. Points are zoomed to the board zoom
        /// or full size and are not stretched. Punch items go through per-colour layers that are
        /// composited after the last item of their colour.
        /// </summary>
        public void DrawItems(Graphics drawGrph, bool fullSize, Point drawPos, Size drawSize, Point clientPos,
            List<List<DrawItem>> orders = null/*表示対象指定用*/, List<DrawItem> selectItemList = null/*表示色の変更用*/,
            int orderLimit = int.MaxValue/*ページェント表示用*/, List<int> enableOrderIndexes = null/*プレゼン用*/)
        {
            drawGrph.SmoothingMode = SmoothingMode.AntiAlias;
            drawGrph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            var ord = (orders != null) ? orders : this.OrderItems;

            var fontMap = new Dictionary<string, FontFamily>();
            var punchColors = new List<Color>();
            var punchLayers = new List<Bitmap>();
            var punchLayerCounts = new List<int>();
            int idxO = 1;
            // With enableOrderIndexes, every group after the first whose 1-based index is not
            // listed is dimmed to a third of its density; idxO counts groups once because ToList
            // runs the query immediately.
            var suppressDensityList = (enableOrderIndexes == null) ? new List<DrawItem>() :
                ord.Skip(1).Where(o => !enableOrderIndexes.Contains(idxO++)).SelectMany(o => o).ToList();

            // First pass: collect fonts and count punch items per colour, dimmed or not, so each
            // layer is drawn once after its last item.
            foreach (var i in ord.Take(orderLimit).SelectMany(o => o))
            {
                if (i.Mode == ItemType.TEXT && !fontMap.ContainsKey(i.TextFont))
                {
                    fontMap[i.TextFont] = Tool.CreateFontFamily(i.TextFont);
                }

                if (i.Punch)
                {
                    // The layer key is the density-adjusted colour, computed the same way as
                    // below, so the second pass finds the same layer.
                    var itemColor = Tool.GetDensityColor(i.ForeColor, i.Density / (suppressDensityList.Contains(i) ? 3 : 1));
                    int colorIndex = punchColors.IndexOf(itemColor);
                    if (colorIndex < 0)
                    {
                        punchColors.Add(itemColor);
                        // Each punch colour gets one layer the size of the draw area, filled with
                        // that colour; punch items are drawn into it and later cut out as
                        // transparent holes.
                        var punchLayer = new Bitmap(drawSize.Width, drawSize.Height);
                        Graphics.FromImage(punchLayer).Clear(itemColor);
                        punchLayers.Add(punchLayer);
                        punchLayerCounts.Add(1);
                    }
                    else
                    {
                        punchLayerCounts[colorIndex]++;
                    }
                }
            }

            int drawModePan = fullSize ? 100 : this.ZoomPower.GetPower100();
            foreach (var i in ord.Take(orderLimit).SelectMany(o => o))
            {
                // Line width scales with draw zoom over item zoom, with a minimum of 1; width 4
                // drawn at 50 percent from an item made at 100 gives 2. Rulers always use width 1.
                int itemWidth = (i.Mode == ItemType.RULER) ? 1 : Math.Max(1, (i.LineWidth * drawModePan) / i.Zoom);
                int itemDensity = i.Density / (suppressDensityList.Contains(i) ? 3 : 1);
                var fillColor = Tool.GetDensityColor(i.ForeColor, itemDensity);

                int punchLayerToDelete = -1;

                foreach (bool borderLine in new bool[] { true, false })
                {
                    Graphics grph = drawGrph;
                    var itemPen = new Pen(Color.Black);
                    Brush itemBrush = new SolidBrush(Color.Black);
                    if (borderLine)
                    {
                        // The highlight pass runs only for items in selectItemList; the hatched
                        // pen is 6 pixels wider than the line, or 5 for filled shapes.
                        if (selectItemList == null || !selectItemList.Contains(i)) { continue; }

                        itemBrush = new HatchBrush(HatchStyle.Percent60, Color.White, Color.Black);
                        itemPen = new Pen(itemBrush, i.Fill ? 5 : itemWidth + 6);
                    }
                    else
                    {
                        Action<Color> colorChange = (c) =>
                        {
                            itemPen = new Pen(c, itemWidth);
                            if (!string.IsNullOrEmpty(i.LineStyle))
                            {
                                itemPen.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), i.LineStyle);
                            }

                            if (string.IsNullOrEmpty(i.Hatch))
                            {
                                itemBrush = new SolidBrush(c);
                            }
                            else
                            {
                                var hatchStyle = (HatchStyle)Enum.Parse(typeof(HatchStyle), i.Hatch);
                                itemBrush = new HatchBrush(hatchStyle, c, Color.FromArgb(0, 0, 0, 0));
                            }
                        };
                        
                        if (i.Punch)
                        {
                            int colorIndex = punchColors.IndexOf(fillColor);
                            if (0 <= colorIndex)
                            {
                                // Punch items draw into their layer in the colour from
                                // Tool.GetDiffColor. After the last item of that colour, that
                                // colour is made transparent in the layer, leaving holes through
                                // it.
                                grph = Graphics.FromImage(punchLayers[colorIndex]);
                                var diffColor = Tool.GetDiffColor(fillColor);
                                colorChange(diffColor);
                                punchLayerCounts[colorIndex]--;
                                if (punchLayerCounts[colorIndex] <= 0) { punchLayerToDelete = colorIndex; }
                            }
                        }
                        else
                        {
                            colorChange(fillColor);
                        }
                    }

                    if (i.Mode == ItemType.ARROW)
                    {
                        // The cap is scaled by the pen width, so the head grows with the line.
                        var arrowCap = new AdjustableArrowCap(ARROW_CAP_WIDTH, ARROW_CAP_HEIGHT);
                        itemPen.CustomEndCap = arrowCap;
                        if (i.Arrow2Way) { itemPen.CustomStartCap = arrowCap; }
                    }

                    // Unstretched points, offset by drawPos.
                    var zpts = this.GetZoomedPointList(i.Points, fullSize, drawPos, i.Zoom, false);

                    switch (i.Mode)
                    {
                        case ItemType.SQUARE:
                            var ri = Tool.ItemPointsToRectangle(zpts);
                            if (ri.IsEmpty) { continue; }
                            if (i.Fill && !borderLine) { grph.FillRectangle(itemBrush, ri); continue; }
                            grph.DrawRectangle(itemPen, ri);
                            continue;
                        case ItemType.CROSS:
                            if (zpts.Count < 2) { continue; }
                            grph.DrawLine(itemPen, zpts[0], zpts[1]);
                            grph.DrawLine(itemPen, new Point(zpts[0].X, zpts[1].Y), new Point(zpts[1].X, zpts[0].Y));
                            continue;
                        case ItemType.POLYGON:
                            if (zpts.Count < 3) { continue; }
                            if (i.Fill && !borderLine) { grph.FillPolygon(itemBrush, zpts.ToArray()); continue; }
                            grph.DrawPolygon(itemPen, zpts.ToArray());
                            continue;
                        case ItemType.OVAL:
                            ri = Tool.ItemPointsToRectangle(zpts);
                            if (ri.IsEmpty) { continue; }
                            if (i.Fill && !borderLine) { grph.FillEllipse(itemBrush, ri); continue; }
                            grph.DrawEllipse(itemPen, ri);
                            continue;
                        case ItemType.LINE:
                            if (zpts.Count < 2) { continue; }
                            grph.DrawLines(itemPen, zpts.ToArray());
                            continue;
                        case ItemType.ARROW:
                            {
                                if (zpts.Count < 2) { continue; }
                                int topIdx = zpts.Count - 1, rootIdx = zpts.Count - 2;
                                if (borderLine)
                                {
                                    // Only the highlight pass moves the tip outward, so the
                                    // hatched outline reaches past the drawn head.
                                    zpts[topIdx] = this.AdjestArrowTopPoint(zpts[topIdx], zpts[rootIdx]);
                                    if (i.Arrow2Way)
                                    {
                                        zpts[0] = this.AdjestArrowTopPoint(zpts[0], zpts[1]);
                                    }
                                }

                                // A short arrow has its tip pushed out so the whole head fits.
                                zpts[topIdx] = this.ExtendArrowTop(zpts[topIdx], zpts[rootIdx], (int)itemPen.Width);
                                if (i.Arrow2Way)
                                {
                                    zpts[0] = this.ExtendArrowTop(zpts[0], zpts[1], (int)itemPen.Width);
                                }
                                
                                grph.DrawLines(itemPen, zpts.ToArray());
                                continue;
                            }
                        case ItemType.FREE:
                            if (zpts.Count < 3) { continue; }
                            if (i.Fill)
                            {
                                if (borderLine)
                                {
                                    grph.DrawPolygon(itemPen, zpts.ToArray());
                                    continue;
                                }

                                grph.FillPolygon(itemBrush, zpts.ToArray());
                                continue;
                            }

                            grph.DrawCurve(itemPen, zpts.ToArray());
                            continue;
                        case ItemType.TEXT:
                            //節点の軌跡となる矩形に入る限界サイズを計算して表示
                            if (zpts.Count != 2) { continue; }

                            ri = Tool.ItemPointsToRectangle(zpts);
                            if (borderLine)
                            {
                                grph.DrawRectangle(itemPen, ri);
                                continue;
                            }

                            // The font height is the rectangle height. Text that is too wide is
                            // drawn at its natural size into a temporary bitmap and then squeezed
                            // horizontally into the rectangle.
                            var font = Tool.CreateFont(fontMap[i.TextFont], ri.Height, false);
                            var sizeF = grph.MeasureString(i.Text, font);
                            var textSize = new Size((int)sizeF.Width, (int)sizeF.Height);
                            int yTop = Tool.AdjustTextTop(font, ri.Top);
                            if (textSize.Width <= ri.Width)
                            {
                                grph.DrawString(i.Text, font, itemBrush, ri.Left, yTop);
                                continue;
                            }

                            var tempImage = new Bitmap(textSize.Width, textSize.Height);
                            Graphics tempGrph = Graphics.FromImage(tempImage);
                            tempGrph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            tempGrph.DrawString(i.Text, font, itemBrush, 0, 0);
                            grph.DrawImage(tempImage, ri.Left, yTop, ri.Width, textSize.Height);
                            continue;
                        case ItemType.IMAGE:
                            ri = Tool.ItemPointsToRectangle(zpts);
                            if (ri.IsEmpty) { continue; }
                            if (borderLine)
                            {
                                grph.DrawRectangle(itemPen, ri);
                                continue;
                            }

                            if (itemDensity == 100)
                            {
                                grph.DrawImage(i.Image, ri);
                                continue;
                            }

                            // Below full density the image is drawn with its alpha scaled by a
                            // color matrix, so density 40 draws it at 40 percent opacity.
                            var cm = new ColorMatrix();
                            cm.Matrix00 = 1.0F;
                            cm.Matrix11 = 1.0F;
                            cm.Matrix22 = 1.0F;
                            cm.Matrix33 = itemDensity / 100.0F;
                            cm.Matrix44 = 1.0F;
                            ImageAttributes ia = new ImageAttributes();
                            ia.SetColorMatrix(cm);
                            grph.DrawImage(i.Image, ri, 0, 0, i.Image.Width, i.Image.Height, GraphicsUnit.Pixel, ia);
                            continue;
                        case ItemType.RULER:
                            if (zpts.Count != 2) { continue; }
                            grph.DrawLines(itemPen, zpts.ToArray());

                            int[] interval = new int[] { 1, 5, 10, 50, 100, 500, 1000, };
                            int xAbs = zpts[1].X - zpts[0].X, yAbs = zpts[1].Y - zpts[0].Y;
                            double lenAbs = Math.Sqrt(xAbs * xAbs + yAbs * yAbs);
                            int xPanned = this.GetPannedX(xAbs), yPanned = this.GetPannedY(yAbs);
                            double lenPanned = Math.Sqrt(xPanned * xPanned + yPanned * yPanned);
                            // The tick spacing is the first of 1, 5, 10, 50 and so on whose zoomed
                            // length is at least 5 pixels; at 20 percent zoom, 1 and 5 are too
                            // short, so 10 is used.
                            int mainInterval = interval.Where(iv => 5 <= this.GetZoomedY(iv)).First();
                            for (int pannedPos = 0; pannedPos <= lenPanned; pannedPos += mainInterval)
                            {
                                // Tick length grows with the largest interval that divides the
                                // position. With spacing 10, position 10 gives 5 pixels, 50 gives
                                // about 10.6 and 100 about 13.1.
                                double tickLen = (Math.Log(interval.Where(iv => pannedPos % iv == 0).Max() / mainInterval) * 0.7 + 1) * 5;
                                float pos = zpts[0].X + (float)xAbs * pannedPos / (float)lenPanned;
                                float pos2 = zpts[0].Y + (float)yAbs * pannedPos / (float)lenPanned;
                                // Ticks run along the segment turned by 90 degrees, with the
                                // direction (yAbs, -xAbs) scaled to tickLen.
                                float tickPos = (float)(pos + tickLen * yAbs / lenAbs);
                                float tickPos2 = (float)(pos2 - tickLen * xAbs / lenAbs);
                                grph.DrawLine(itemPen, pos, pos2, tickPos, tickPos2);
                            }
                            continue;
                    }
                }

                if (0 <= punchLayerToDelete)
                {
                    // The last item of this colour has been drawn, so the layer's punch colour is
                    // made transparent and the layer is drawn at clientPos.
                    var transparent = Tool.GetDiffColor(punchColors[punchLayerToDelete]);
                    var pl = punchLayers[punchLayerToDelete];
                    pl.MakeTransparent(transparent);
                    drawGrph.DrawImage(pl, clientPos);
                }
            }
        }

        /// <summary>
        /// When the segment is shorter than the head length of width*5+1 pixels, the tip is moved
        /// along the segment to that distance from the root. With width 2, the head is 11 long, so
        /// a tip 6 pixels right of its root moves to 11 pixels.
        /// </summary>
        private Point ExtendArrowTop(Point topPoint, Point rootPoint, int width)
        {
            int tx = topPoint.X - rootPoint.X, ty = topPoint.Y - rootPoint.Y;
            int diff = (int)Math.Sqrt(tx * tx + ty * ty);
            if (diff <= 0) { return topPoint; }

            int arrowHeight = (int)(width * ARROW_CAP_HEIGHT) + 1;
            Func<int, int, int> extend = (p, e) => p + (arrowHeight * e / diff);
            var tp = topPoint;
            if (diff < arrowHeight)
            {
                tp = new Point(extend(rootPoint.X, tx), extend(rootPoint.Y, ty));
            }

            return tp;
        }

        /// <summary>
        /// Moves the tip outward along the segment by about 22 pixels whatever its length; with d
        /// equal to diff, (15*d*3/diff)/2 is 22 after integer division.
        /// </summary>
        private Point AdjestArrowTopPoint(Point topPoint, Point rootPoint)
        {
            int tx = topPoint.X - rootPoint.X, ty = topPoint.Y - rootPoint.Y;
            int diff = (int)Math.Sqrt(tx * tx + ty * ty);
            Func<int, int, int> shift = (p, d) => p + (15 * d * 3 / diff / 2); //ちょうど矢印用三角形の高さの分下げる。
            return (diff <= 0) ? topPoint : new Point(shift(topPoint.X, tx), shift(topPoint.Y, ty));
        }

        public List<Point> GetZoomedPointList(List<Point> points, bool fullSize, int itemZoom, bool widenarrow)
        {
            return GetZoomedPointList(points, fullSize, Point.Empty, itemZoom, widenarrow);
        }

        public List<Point> GetZoomedPointList(List<Point> points, bool fullSize, Point offset, int itemZoom, bool widenarrow)
        {
            return points.Select(p => this.GetZoomedPoint(p, fullSize, offset, itemZoom, widenarrow)).ToList();
        }

        public Point GetZoomedPoint(Point point, bool fullSize, int itemZoom, bool widenarrow)
        {
            return GetZoomedPoint(point, fullSize, Point.Empty, itemZoom, widenarrow);
        }

        /// <summary>
        /// Scales from the item's zoom to the board zoom, or to 100 at full size, optionally
        /// stretches X, then subtracts offset. The point (100,50) at item zoom 100, board zoom 200
        /// and stretch 110 becomes (220,100).
        /// </summary>
        public Point GetZoomedPoint(Point point, bool fullSize, Point offset, int itemZoom, bool widenarrow)
        {
            int br = (fullSize ? 100 : this.ZoomPower.GetPower100());
            int xZoom = this.ComputeXZoom();
            int x = (point.X * br) / itemZoom, y = (point.Y * br) / itemZoom;
            if (widenarrow) { x = (x * xZoom) / 100; }
            return new Point(x - offset.X, y - offset.Y);
        }

        public bool IsNew() { return this.Thumbnail == null; }

        public int GetZoom() { return this.ZoomPower.GetPower100(); }

        public void SetZoom(Power zoomPower, int wideNarrow)
        {
            this.ZoomPower = zoomPower;
            this.WideNarrow = wideNarrow;
        }

        public Size GetZoomedSize()
        {
            // Both dimensions use the board zoom, and the width also uses the stretch.
            return new Size(this.GetZoomedX(this.Width), this.GetZoomedY(this.Height));
        }

        public int GetZoomedXWithoutStretch(int x)
        {
            return x * this.ZoomPower.GetPower100() / 100;
        }

        public int GetZoomedX(int x)
        {
            // 100 pixels at zoom 150 and WideNarrow 1 become 100*150*110/10000 = 165.
            return ((x * this.ZoomPower.GetPower100()) * this.ComputeXZoom(this.WideNarrow)) / (100 * 100);
        }

        public int GetZoomedY(int y)
        {
            return y * this.ZoomPower.GetPower100() / 100;
        }

        public double GetZoomedXDouble(int x)
        {
            return (x * this.ZoomPower.GetPowerDouble() * this.ComputeXZoom(this.WideNarrow)) / 100.0;
        }

        public double GetZoomedYDouble(int y)
        {
            return y * this.ZoomPower.GetPowerDouble();
        }

        public float GetZoomedYFloat(int y)
        {
            return (float)this.GetZoomedYDouble(y);
        }

        public int GetPannedX(int x)
        {
            // Inverse of GetZoomedX: 165 at zoom 150 and stretch 110 gives back 100.
            return (x * 100 * 100) / (this.ZoomPower.GetPower100() * this.ComputeXZoom(this.WideNarrow));
        }

        public int GetPannedXWithoutStretch(int x)
        {
            return x * 100 / this.ZoomPower.GetPower100();
        }

        /// <summary>
        /// Converts a zoomed Y back to board pixels, truncating: 45 at zoom 150 gives 30.
        /// </summary>
        public int GetPannedY(int y)
        {
            return y * 100 / this.ZoomPower.GetPower100();
        }

        public int ComputeXZoom()
        {
            return this.ComputeXZoom(this.WideNarrow);
        }

        public int ComputeXZoom(int index)
        {
            // The result is truncated to an integer percentage: 1.1 squared gives 121, and 1.1 to
            // the power -1 gives 90.
            return (int)(Math.Pow(WIDE_NARROW_RATE, index) * 100);
        }

        private int AdjustZoom(int zoom)
        {
            return zoom <= C.ZOOM_MAX ? zoom : C.ZOOM_MAX;
        }

        public Rectangle GetItemOutlineRect(DrawItem item, bool wideNarrow = true)
        {
            return Tool.GetPointsOutlineRect(item.Points.Select(p => this.GetZoomedPoint(p, false, item.Zoom, wideNarrow)).ToList());
        }

        public Rectangle GetItemsOutlineRect(List<DrawItem> itemList, bool wideNarrow = true)
        {
            return Tool.GetPointsOutlineRect(itemList.SelectMany(i => i.Points.Select(p => this.GetZoomedPoint(p, false, i.Zoom, wideNarrow))).ToList());
        }

        /// <summary>
        /// Scales the item's points, taken from its own zoom to the board's as they are drawn, so
        /// the whole zoomed board fills the client area, giving separate X and Y factors.
        /// </summary>
        public Rectangle GetItemOutlineRectInPresentation(DrawItem item, Size clientSize)
        {
            // With a board 800 pixels wide at power 1.0 and a client 1600 wide, xZoom is 2.
            var b = this.ZoomPower.GetPowerDouble();
            var xZoom = clientSize.Width / (this.Width * b);
            var yZoom = clientSize.Height / (this.Height * b);
            return Tool.GetPointsOutlineRect(this.GetZoomedPointList(item.Points, false, item.Zoom, false)
                .Select(p => new Point((int)(p.X * xZoom), (int)(p.Y * yZoom))).ToList());
        }

        public DrawItem AddItem(ItemType mode, Color foreColor, int density, int width, string dash, bool fill, string hatch, bool punch, Rectangle rect, WordMarkerInfo marker = null, string text = null, bool zoomed = true)
        {
            // Rectangles with no positive width or height make no item and return null.
            if (rect.Width <= 0 || rect.Height <= 0) { return null; }

            // The item records the zoom its coordinates belong to: the current board zoom when
            // zoomed, otherwise 100.
            var item = new DrawItem(mode, foreColor, density, width, dash, fill, hatch, punch, zoomed ? this.ZoomPower.GetPower100() : 100, rect, marker, text);
            this.AddItem(item);
            return item;
        }

        public DrawItem AddItem(ItemType mode, Color foreColor, int density, int width, string dash, bool fill2way, string hatch, bool punch, List<Point> points, WordMarkerInfo marker = null, string text = null, bool zoomed = true)
        {
            // Point sets with no extent in either direction, such as a single point or repeated
            // points, make no item; a purely horizontal line still has extent in X and is
            // accepted.
            if (!points.Any()) { return null; }

            //X or Yが0になったらそこでやめる
            if (points.Max(p => p.X) - points.Min(p => p.X) <= 0 && points.Max(p => p.Y) - points.Min(p => p.Y) <= 0)
            {
                return null;
            }

            var item = new DrawItem(mode, foreColor, density, width, dash, fill2way, hatch, punch, zoomed ? this.ZoomPower.GetPower100() : 100, points, marker, text);
            this.AddItem(item);
            return item;
        }

        public DrawItem AddTextItem(string text, string fontFamily, Color foreColor, int density, bool punch, Rectangle rect)
        {
            // Text that is empty or only whitespace makes no item.
            if (rect.Width <= 0 || rect.Height <= 0 || !text.Trim().Any()) { return null; }

            var item = new DrawItem(text, fontFamily, foreColor, density, punch, this.ZoomPower.GetPower100(), rect);
            this.AddItem(item);
            return item;
        }

        public DrawItem AddImageItem(Bitmap image, string name, int density, Rectangle rect)
        {
            if (rect.Width <= 0 || rect.Height <= 0) { return null; }

            var item = new DrawItem(image, name, density, this.ZoomPower.GetPower100(), rect);
            this.AddItem(item);
            return item;
        }

        public void AddItem(DrawItem item)
        {
            // The first group is created empty as a placeholder and CondenseOrderItems keeps it,
            // so new items always start from group 1.
            if (!this.OrderItems.Any()) { this.OrderItems.Add(new List<DrawItem>()); }
            var list = new List<DrawItem>();
            list.Add(item);
            // Each new item becomes its own group at the end, drawn above everything before it.
            this.OrderItems.Add(list);
        }

        /// <summary>
        /// Inserts into the group holding targetItem, before or after it; false when the target is
        /// in no group.
        /// </summary>
        public bool InsertItem(DrawItem targetItem, DrawItem item, bool after)
        {
            var outer = this.OrderItems.Where(o => o.Contains(targetItem)).FirstOrDefault();
            if (outer == null) { return false; }

            int index = outer.IndexOf(targetItem);
            if (index < 0) { return false; }

            outer.Insert(index + (after ? 1 : 0), item);
            return true;
        }

        /// <summary>
        /// Removes the item from the first group that holds it. That group can be left empty, so
        /// callers follow with CondenseOrderItems.
        /// </summary>
        public bool RemoveItem(DrawItem item)
        {
            var remove = this.OrderItems.Where(i => i.Contains(item)).FirstOrDefault();
            if (remove == null) { return false; }

            remove.Remove(item);
            return true;
        }

        public void CondenseOrderItems()
        {
            CondenseOrderItems(this.OrderItems);
        }

        /// <summary>
        /// Drops every empty group except the first. If only an empty first group remains, the list
        /// is cleared, so a board with no items has no groups. [[], [a], []] becomes [[], [a]], and
        /// [[], []] becomes [].
        /// </summary>
        public static void CondenseOrderItems(List<List<DrawItem>> orders)
        {
            orders.RemoveAll(o => o != orders.First() && !o.Any()); //フィルタした場合は元を残す
            if (orders.Count == 1 && !orders.First().Any()) { orders.Clear(); }
        }

        public int GetItemCount()
        {
            return this.OrderItems.Sum(c => c.Count);
        }

        public int GetRowHeight()
        {
            return GetRowHeight(this.BackTextRowMargin);
        }

        /// <summary>
        /// Number of digits in the laid-out line count, 3 for 120 lines; 0 when the board is not
        /// text.
        /// </summary>
        public int GetLineFigure()
        {
            if (!this.IsBackText()) { return 0; }

            return Tool.GetNumFigure(this.BackTextList.Count);
        }

        /// <summary>
        /// Colours of colour-enabled items plus the background colours, with alpha removed before
        /// deduplication and returned fully opaque.
        /// </summary>
        public List<Color> GetUsedColorList()
        {
            var colorInts = this.OrderItems.SelectMany(li => li).Where(i => i.IsColorEnabled()).Select(i => i.ForeColor)
                .Concat(this.GetBackColors()).Select(c => (c.ToArgb() & 0x00FFFFFF)).Distinct();
            return colorInts.Select(i => Color.FromArgb(255, Color.FromArgb(i))).ToList();
        }

        /// <summary>
        /// Solid boards report their back colour, and text boards report their back and text
        /// colours; other modes report none.
        /// </summary>
        public List<Color> GetBackColors()
        {
            var result = new List<Color>();
            if (this.IsBackSolidColor()) { result.Add(this.BackColor); }
            else if (this.IsBackText()) { result.Add(this.BackColor); result.Add(this.BackTextColor); }
            return result;
        }

        public bool IsBlankOrComment(string textLine)
        {
            return string.IsNullOrWhiteSpace(textLine) || TextTool.IsCommentLine(textLine, this.BackTextCommentOut);
        }

        public static int GetRowHeight(int rowMargin)
        {
            // The margin is a percentage of BACK_TEXT_HEIGHT: 0 gives 20 pixels, 50 gives 30.
            return (rowMargin + 100) * BACK_TEXT_HEIGHT / 100;
        }

        public static bool CompareOrderItems(List<List<DrawItem>> orders1, List<List<DrawItem>> orders2)
        {
            // Equal only with the same number of groups and each group holding equal items in the
            // same order, by the default equality of DrawItem.
            if (orders1.Count != orders2.Count) { return false; }

            return orders1.Zip(orders2, (o1, o2) => o1.SequenceEqual(o2)).All(b => b == true);
        }

        public int ToTextLineIndex(int pixY)
        {
            int rh = this.GetRowHeight();
            // Rounds to the nearest row: with 20-pixel rows, 29 gives 1 and 30 gives 2.
            return (pixY + (rh / 2)) / rh;
        }

        public enum BackMode
        {
            Image, SolidColor, Gradation, Transparent, Text
        }

        /// <summary>
        /// Measures character ranges of one laid-out line at the 100 percent font size, in a layout
        /// box as wide as the board at construction time and two rows high. Results are therefore
        /// in unzoomed pixels with the line at the top.
        /// </summary>
        private class TextMeasure
        {
            public Graphics MeasureGrphs { get; set; }
            private Font TextFont;
            private StringFormat MeasureFormat;
            private RectangleF LayoutRect;
            
            public TextMeasure(Control parent, Board board)
            {
                this.MeasureGrphs = parent.CreateGraphics();
                this.MeasureGrphs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                this.TextFont = Tool.CreateFont(board.BackTextFont, BACK_TEXT_HEIGHT, board.BackTextBold);
                this.MeasureFormat = new StringFormat();
                this.LayoutRect = new RectangleF(0, 0, board.Width, BACK_TEXT_HEIGHT * 2);
            }

            public RectangleF MeasureRect(string sourceText, int start, int length)
            {
                // Returns an empty rectangle for a start outside the string, a length under 1, or
                // a range running past the end.
                if (start < 0 || sourceText.Length <= start || length < 1 || sourceText.Length < (start + length))
                {
                    return Rectangle.Empty;
                }

                this.MeasureFormat.SetMeasurableCharacterRanges(new CharacterRange[] { new CharacterRange(start, length) });
                Region[] regions = this.MeasureGrphs.MeasureCharacterRanges(sourceText, this.TextFont, this.LayoutRect, this.MeasureFormat);
                if (regions == null || !regions.Any() || regions.First().IsEmpty(this.MeasureGrphs))
                {
                    return Rectangle.Empty;
                }

                return regions.First().GetBounds(this.MeasureGrphs);
            }
        }

        /// <summary>
        /// One hash and one blank flag per line; lines containing only spaces, full-width spaces or
        /// tabs, including empty lines, count as blank.
        /// </summary>
        private class TextHashes
        {
            public int[] Hashes { get; private set; }
            public bool[] Blanks { get; private set; }
            public int Length { get { return this.Hashes?.Length ?? 0; } }
            
            public TextHashes(IEnumerable<string> sourceTexts)
            {
                this.Hashes = sourceTexts.Select(t => t.GetHashCode()).ToArray();
                var blankChars = new char[] { ' ', '\u3000', '\t', };
                this.Blanks = sourceTexts.Select(t => t.All(c => blankChars.Contains(c))).ToArray();
            }
        }

        /// <summary>
        /// A matching pair of old-line and new-line ranges.
        /// </summary>
        private class BothRange
        {
            public Range Before { get; set; }
            public Range After { get; set; }

            public BothRange() { ; }
            public BothRange(int beforeStart, int beforeLength, int afterStart, int afterLength)
            {
                this.Before = new Range(beforeStart, beforeLength);
                this.After = new Range(afterStart, afterLength);
            }
        }

        private class Range
        {
            public int Start { get; set; }
            public int Length { get; set; }
            public int End { get { return this.Start + this.Length; } }
            public Range(int start, int length)
            {
                this.Start = start;
                this.Length = length;
            }
        }

        /// <summary>
        /// Caches one search result keyed by its text and the three search flags; Clear drops the
        /// result so IsHit fails until the next Set.
        /// </summary>
        private class SearchedTextCache
        {
            private string TargetText;
            private bool ForProgrammer;
            private bool CaseSensitive;
            private bool RegularExp;
            public List<TextRect> CachedTextRects { get; private set; }

            public SearchedTextCache()
            {
                this.ForProgrammer = false;
                this.CaseSensitive = false;
                this.RegularExp = false;
                this.TargetText = string.Empty;
                this.CachedTextRects = null;
            }

            public bool IsHit(string targetText, bool forProgrammer, bool caseSensitive, bool regularExp)
            {
                return this.CachedTextRects != null
                    && (targetText == this.TargetText && forProgrammer == this.ForProgrammer
                        && caseSensitive == this.CaseSensitive && regularExp == this.RegularExp);
            }

            public void Set(string targetText, bool forProgrammer, bool caseSensitive, bool regularExp, List<TextRect> textRects)
            {
                this.TargetText = targetText;
                this.ForProgrammer = forProgrammer;
                this.CaseSensitive = caseSensitive;
                this.RegularExp = regularExp;
                this.CachedTextRects = textRects;
            }

            public void Clear()
            {
                this.CachedTextRects = null;
            }
        }
    }
}
