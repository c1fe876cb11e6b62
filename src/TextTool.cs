/*
 * Text helpers: SplitTextLine breaks a string into lines and reports which line break it met
 * first, SearchText scans a range of such lines for a target and returns one TextMarkerInfo per
 * hit, and IsCommentLine lets SearchText skip lines that begin with a comment prefix. SearchText
 * works in one of three modes: whole-word matching against separator-delimited words,
 * regular-expression matching, or plain substring matching.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public static class TextTool
    {
        public static List<string> SplitTextLine(string sourceText, out string lineFeedCode)
        {
            // CRLF must be split before lone CR and LF; with CR first, "a\r\nb" would become "a",
            // "\nb" and then "a", "", "b", an extra empty line.
            string[] LINE_FEED_CODES = { "\r\n", "\r", "\n" };
            char[] EMPTY_LINE_CHAR = { ' ', '　', '\t' };
            lineFeedCode = string.Empty;
            if (string.IsNullOrEmpty(sourceText))
            {
                // Null or empty input returns null rather than an empty list, with lineFeedCode
                // left empty.
                return null;
            }
            List<string> textLines = new List<string>() { sourceText };
            lineFeedCode = string.Empty;
            foreach (string feedCode in LINE_FEED_CODES)
            {
                List<string> splitLines = new List<string>();
                foreach (string textLine in textLines)
                {
                    splitLines.AddRange(textLine.Split(new string[] { feedCode }, StringSplitOptions.None));
                }
                // Only the first code in the order above that splits anything is recorded:
                // "a\nb\r\nc" reports "\r\n" although it also holds "\n"; text with no line break
                // keeps lineFeedCode empty.
                if (!lineFeedCode.Any() && textLines.Count < splitLines.Count)
                {
                    lineFeedCode = feedCode;
                }
                textLines = splitLines;
            }
            // Lines made only of spaces, ideographic spaces or tabs come back as empty strings.
            return textLines.Select(l => l.All(c => EMPTY_LINE_CHAR.Contains(c)) ? string.Empty : l).ToList();
        }

        public static List<TextMarkerInfo> SearchText(IEnumerable<string> sourceTextLines, string targetText, string commentOut, bool forProgrammer, bool caseSensitive, bool regularExp, int rangeStart = 0, int rangeLength = 0)
        {
            // Whole-word mode is dropped when the plain target holds a separator, since such a
            // target can never equal one word.
            bool forProgrammerT = forProgrammer && (regularExp || targetText.IndexOfAny(Constants.TEXT_SEARCH_SEPARATOR) < 0);
            // caseSensitive governs only the Equals and IndexOf comparisons; the Regex below is
            // built without options.
            StringComparison stringComparison = caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            System.Text.RegularExpressions.Regex regex = null;
            if (regularExp)
            {
                try
                {
                    regex = new System.Text.RegularExpressions.Regex(targetText);
                }
                catch (ArgumentException)
                {
                    // An invalid pattern returns null, while no hits returns an empty list, so
                    // callers have to tell the two apart.
                    return null;
                }
            }

            List<TextMarkerInfo> foundLineList = new List<TextMarkerInfo>();
            // A rangeLength of 0 means through the last line: with 10 lines and rangeStart 3,
            // indices 3 to 9 are scanned.
            foreach (int idxT in Enumerable.Range(rangeStart, rangeLength == 0 ? sourceTextLines.Count() - rangeStart : rangeLength))
            {
                string textLine = sourceTextLines.Skip(idxT).FirstOrDefault();
                if (IsCommentLine(textLine, commentOut))
                {
                    continue;
                }
                void addMarker(int start, int length)
                {
                    TextMarkerInfo markerInfo = new TextMarkerInfo() { LineIndex = idxT, Text = textLine, WordStart = start, WordLength = length };
                    foundLineList.Add(markerInfo);
                }
                if (forProgrammerT)
                {
                    // 変数名検索
                    string targetTextLine = textLine + Constants.TEXT_SEARCH_SEPARATOR.First();
                    // int.MinValue marks that the scan is not inside a word.
                    int wordStart = int.MinValue;
                    foreach (int i in Enumerable.Range(0, targetTextLine.Length))
                    {
                        if (Constants.TEXT_SEARCH_SEPARATOR.Contains(targetTextLine[i]) == false)
                        {
                            if (wordStart == int.MinValue)
                            {
                                wordStart = i;
                            }
                            continue;
                        }
                        if (wordStart != int.MinValue)
                        {
                            string word = targetTextLine.Substring(wordStart, i - wordStart);
                            // In regex mode IsMatch succeeds on any part of a word, so pattern
                            // "id" marks all of "valid" unless anchored with ^ and $.
                            if ((regularExp == false && word.Equals(targetText, stringComparison))
                                || (regularExp && regex.IsMatch(word)))
                            {
                                addMarker(wordStart, word.Length);
                            }
                            wordStart = int.MinValue;
                        }
                    }
                    continue;
                }
                if (regularExp)
                {
                    // 正規表現検索
                    foreach (System.Text.RegularExpressions.Match match in regex.Matches(textLine))
                    {
                        // Each match, zero-length ones included, becomes a marker.
                        addMarker(match.Index, match.Length);
                    }
                    continue;
                }
                // 通常検索
                // An empty target finds nothing; it would match at every index without moving on.
                int index = 0;
                while (targetText.Any() && 0 <= (index = textLine.IndexOf(targetText, index, stringComparison)))
                {
                    addMarker(index, targetText.Length);
                    // Resuming after the whole hit means overlaps are not reported: "aa" in "aaa"
                    // yields one hit, at index 0.
                    index += targetText.Length;
                }
            }
            return foundLineList;
        }

        public static bool IsCommentLine(string textLine, string commentOut)
        {
            if (string.IsNullOrEmpty(commentOut))
            {
                return false;
            }
            // commentOut is a space-separated list of prefixes, so "// #" gives "//" and "#"; a
            // string of only spaces leaves none and no line counts as a comment.
            string[] commentOutStrings = commentOut.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!commentOutStrings.Any())
            {
                return false;
            }
            // Trimming first lets indented comment lines match their prefix.
            string textLineT = textLine.Trim();
            return commentOutStrings.Any(c => textLineT.StartsWith(c));
        }
    }
}
