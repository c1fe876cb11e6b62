/*
 * Stitches successive screen captures into one growing bitmap, either by plain side-by-side or
 * stacked placement or by finding where a new capture overlaps the current picture. For overlap
 * joins each capture is reduced to one fingerprint number per row and per column, and the longest
 * run of equal fingerprints between picture and capture decides the cut point and the direction.
 * Set must be called first so OwnBitmap exists, since every join reads it and replaces it with a
 * new canvas. After a vertical overlap join only vertical overlap joins are tried, and vice versa,
 * until the enable flags are set again. Fingerprints of the capture last joined by overlap are
 * kept so an identical repeat is skipped, and any other join clears them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Magjector
{
    public class BitmapJoiner
    {
        public Bitmap OwnBitmap { get; private set; }
        /// <summary>
        /// True once Set or a join has given the joiner a picture; Clear makes it false again.
        /// </summary>
        public bool IsWorking { get => (OwnBitmap != null); }
        /// <summary>
        /// When true, column fingerprints leave out the bottom 26 rows and row fingerprints the
        /// rightmost 26 columns, so that strip plays no part in matching.
        /// </summary>
        public bool WithoutScrollBar { get; set; }

        /// <summary>
        /// A vertical overlap join clears this flag and a horizontal one clears VJoinEnable, fixing
        /// the direction for later overlap joins.
        /// </summary>
        public bool HJoinEnable { get; set; } = true;
        public bool VJoinEnable { get; set; } = true;

        /// <summary>
        /// Fingerprints of the capture last added by JoinWithOverlap, compared with the next
        /// capture to skip an exact repeat; Set, Clear and the plain joins empty them.
        /// </summary>
        private long[] PrevJointHashX;
        private long[] PrevJointHashY;

        /// <summary>
        /// Result of matchHash: Length is the matched run (0 when there is no usable match),
        /// BaseOffset the index in the picture where the run starts and AdditionalOffset the index
        /// of the same run in the capture.
        /// </summary>
        private class MatchInfo
        {
            public int Length { get; set; }
            public int BaseOffset { get; set; }
            public int AdditionalOffset { get; set; }

            public MatchInfo()
            {
                this.Length = 0;
                this.BaseOffset = 0;
                this.AdditionalOffset = 0;
            }
        };

        /// <summary>
        /// Locks a bitmap as 24-bit RGB and copies its bytes once, then turns them into one
        /// weighted sum per column or per row; the bits stay locked until Unlock is called.
        /// </summary>
        private class ImageHash
        {
            private const int SCROLL_BAR_WIDTH = 26;
            private const int PIXEL_SIZE = 3;

            private Bitmap SourceBitmap;
            private BitmapData SourceData;
            private byte[] PixelBuffer;
            private bool Locked;

            private int scrollBarWidth = SCROLL_BAR_WIDTH;

            public ImageHash(Bitmap sourceBitmap, bool withoutScrollBar)
            {
                SourceBitmap = sourceBitmap;
                SourceData = SourceBitmap.LockBits(new Rectangle(0, 0, sourceBitmap.Width, sourceBitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                Locked = true;
                // Stride can include row padding, so the buffer is Stride times Height bytes and
                // pixel addresses use Stride rather than width times 3.
                PixelBuffer = new byte[SourceData.Stride * SourceData.Height];
                Marshal.Copy(SourceData.Scan0, PixelBuffer, 0, PixelBuffer.Length);

                // True excludes 26 rows or columns; false keeps them all.
                scrollBarWidth = withoutScrollBar ? SCROLL_BAR_WIDTH : 0;
            }

            public void Unlock()
            {
                // A second call does nothing, so UnlockBits is never called twice.
                if (!Locked)
                {
                    return;
                }

                Locked = false;
                SourceBitmap.UnlockBits(SourceData);
            }

            /// <summary>
            /// One value per column, so the array length equals the width: the column's pixel
            /// values above the excluded strip, each multiplied by its row number plus one, so the
            /// same colours in another order give another sum. A column holding 5 then 7 gives 5*1
            /// + 7*2 = 19, while 7 then 5 gives 17.
            /// </summary>
            public long[] ComputeHashX()
            {
                // No rows remain once the strip is removed, so there is nothing to sum.
                if (SourceData.Height <= scrollBarWidth)
                {
                    return new long[0];
                }
                return
                    Enumerable.Range(0, SourceData.Width).Select(x =>
                        Enumerable.Range(0, SourceData.Height - scrollBarWidth).Select(y =>
                            this.GetPixelValue(x, y) * (y + 1)
                        ).Sum()
                    ).ToArray();
            }

            /// <summary>
            /// Same as ComputeHashX with the axes swapped: one value per row, length equal to the
            /// height, pixels weighted by column number plus one, the rightmost strip left out.
            /// </summary>
            public long[] ComputeHashY()
            {
                if (SourceData.Width <= scrollBarWidth)
                {
                    return new long[0];
                }
                return
                    Enumerable.Range(0, SourceData.Height).Select(y =>
                        Enumerable.Range(0, SourceData.Width - scrollBarWidth).Select(x =>
                            this.GetPixelValue(x, y) * (x + 1)
                        ).Sum()
                    ).ToArray();
            }

            private long GetPixelValue(int x, int y)
            {
                int pixel = SourceData.Stride * y + PIXEL_SIZE * x;
                // Packs the pixel's three bytes into one 24-bit number with the first byte
                // highest; bytes 1, 2, 3 give 0x010203 = 66051.
                return PixelBuffer[pixel] * 0x10000 + PixelBuffer[pixel + 1] * 0x100 + PixelBuffer[pixel + 2];
            }
        }

        public BitmapJoiner()
        {
            this.Clear();
        }

        public void Clear()
        {
            this.OwnBitmap = null;
            this.ClearJointHash();
        }

        public void ClearJointHash()
        {
            this.PrevJointHashX = new long[0];
            this.PrevJointHashY = new long[0];
        }

        /// <summary>
        /// Starts a new picture from the given bitmap, held by reference; the kept fingerprints
        /// belonged to the old picture and are dropped.
        /// </summary>
        public void Set(Bitmap firstBitmap)
        {
            this.OwnBitmap = firstBitmap;
            this.ClearJointHash();
        }

        /// <summary>
        /// Places the capture to the right of the picture with no overlap search; unequal heights
        /// return false and change nothing, otherwise the new canvas is as wide as both together.
        /// </summary>
        public bool JointRight(Bitmap additionalBitmap)
        {
            if (this.OwnBitmap.Height != additionalBitmap.Height)
            {
                return false;
            }

            var canvas = new Bitmap(this.OwnBitmap.Width + additionalBitmap.Width, this.OwnBitmap.Height, PixelFormat.Format24bppRgb);
            var graph = Graphics.FromImage(canvas);

            // Draw own picture.
            graph.DrawImage(this.OwnBitmap, new Rectangle(Point.Empty, this.OwnBitmap.Size), new Rectangle(Point.Empty, this.OwnBitmap.Size), GraphicsUnit.Pixel);

            // Draw additionall picture.
            graph.DrawImage(additionalBitmap, new Rectangle(new Point(this.OwnBitmap.Width, 0), additionalBitmap.Size), new Rectangle(Point.Empty, additionalBitmap.Size), GraphicsUnit.Pixel);
            graph.Dispose();

            this.OwnBitmap = canvas;
            // The picture no longer ends with the last overlap-joined capture, so the repeat check
            // must not match it.
            this.ClearJointHash();

            return true;
        }

        /// <summary>
        /// Same as JointRight but stacks the capture below, so widths must match.
        /// </summary>
        public bool JointBottom(Bitmap additionalBitmap)
        {
            if (this.OwnBitmap.Width != additionalBitmap.Width)
            {
                return false;
            }

            var canvas = new Bitmap(this.OwnBitmap.Width, this.OwnBitmap.Height + additionalBitmap.Height, PixelFormat.Format24bppRgb);
            var graph = Graphics.FromImage(canvas);

            // Draw own picture.
            graph.DrawImage(this.OwnBitmap, new Rectangle(Point.Empty, this.OwnBitmap.Size), new Rectangle(Point.Empty, this.OwnBitmap.Size), GraphicsUnit.Pixel);

            // Draw additionall picture.
            graph.DrawImage(additionalBitmap, new Rectangle(new Point(0, this.OwnBitmap.Height), additionalBitmap.Size), new Rectangle(Point.Empty, additionalBitmap.Size), GraphicsUnit.Pixel);
            graph.Dispose();

            this.OwnBitmap = canvas;
            this.ClearJointHash();

            return true;
        }

        /// <summary>
        /// Returns true when the capture is joined or skipped as already contained or repeated,
        /// false when neither direction gives a usable match; with duplicatable false nothing is
        /// skipped.
        /// </summary>
        public bool JoinWithOverlap(Bitmap additionalBitmap, bool duplicatable)
        {
            // Slides the capture's fingerprints along the picture's, from each offset 1 to
            // bh.Length - 51, tracking runs of consecutive equal entries; the best run must exceed
            // 50 entries and contain at least one change of value, so a run of identical values
            // alone never counts as overlap.
            MatchInfo matchHash(long[] bh, long[] ah)
            {
                int baseOffset = int.MinValue;
                int additionalOffset = int.MinValue;

                if (bh.Length <= 50 | ah.Length < 50)
                {
                    return new MatchInfo();
                }

                int matchMax = 50;

                // Example: picture and capture both 600 rows, the capture scrolled 200 rows so
                // capture row i equals picture row i + 200; at idxBase 200 entries 0 to 399 all
                // match, a run of 400 with baseOffset 200 and additionalOffset 0.
                foreach (int idxBase in Enumerable.Range(1, bh.Length - 50 - 1))
                {
                    // idxCompMS is where the current run began in ah; diffCount counts value
                    // changes inside the run.
                    int idxCompMS = 0;
                    int matchCount = 0;
                    int diffCount = 0;

                    void updateMax()
                    {
                        if (matchMax < matchCount && 0 < diffCount)
                        {
                            matchMax = matchCount;
                            baseOffset = idxBase + idxCompMS;
                            additionalOffset = idxCompMS;
                        }
                    }

                    long prevComp = ah[1];

                    int length = Math.Min(bh.Length - idxBase, ah.Length);
                    foreach (int idxComp in Enumerable.Range(0, length))
                    {
                        if (bh[idxBase + idxComp] == ah[idxComp])
                        {
                            // The first match of a run only marks its start and is not counted as
                            // a change.
                            if (matchCount == 0)
                            {
                                idxCompMS = idxComp;
                            }
                            else if (prevComp != ah[idxComp])
                            {
                                diffCount++;
                            }

                            matchCount++;
                            prevComp = ah[idxComp];
                            continue;
                        }

                        // A mismatch ends the run: record it if it beats the best so far, then
                        // count afresh.
                        updateMax();
                        matchCount = 0;
                        diffCount = 0;
                    }

                    // Records a run that lasts to the end of the compared range.
                    updateMax();
                }

                // Rejects a match whose joined size, picture up to baseOffset plus capture from
                // additionalOffset on, would exceed Constants.JOIN_SIZE_MAX; in the example that
                // is 200 + 600 = 800.
                if (Constants.JOIN_SIZE_MAX < baseOffset + (ah.Length - additionalOffset))
                {
                    return new MatchInfo();
                }

                // matchMax starts at 50 and grows only when a run is recorded, so Length is 0 or a
                // run longer than 50.
                return new MatchInfo
                {
                    Length = 50 < matchMax ? matchMax : 0,
                    BaseOffset = baseOffset,
                    AdditionalOffset = additionalOffset
                };
            }

            // Both bitmaps stay locked from here until unlockHashSources, so every return below
            // first unlocks them.
            var baseHashSource = new ImageHash(this.OwnBitmap, this.WithoutScrollBar);
            var additionalHashSource = new ImageHash(additionalBitmap, this.WithoutScrollBar);

            // True when the capture's fingerprints equal the picture's last ones of the same
            // count, meaning the capture already forms the picture's end.
            bool isDuplicated(long[] bh, long[] ah)
            {
                if (!duplicatable | bh.Length < ah.Length)
                {
                    return false;
                }

                return Enumerable.SequenceEqual(ah, bh.Skip(bh.Length - ah.Length));
            }

            void unlockHashSources()
            {
                baseHashSource.Unlock();
                additionalHashSource.Unlock();
            }

            MatchInfo y_match = new MatchInfo();

            // Add additional bitmap to V direction.
            long[] baseHashY = new long[0];
            long[] additionalHashY = new long[0];

            // Row fingerprints are comparable only when both cover the same columns, so vertical
            // matching needs equal widths; it is tried before horizontal.
            if (this.OwnBitmap.Width == additionalBitmap.Width && this.VJoinEnable)
            {
                baseHashY = baseHashSource.ComputeHashY();
                additionalHashY = additionalHashSource.ComputeHashY();

                if (isDuplicated(baseHashY, additionalHashY))
                {
                    unlockHashSources();
                    return true;
                }

                y_match = matchHash(baseHashY, additionalHashY);
            }

            // Add additional bitmap to H direction.
            MatchInfo x_match = new MatchInfo();

            long[] baseHashX = new long[0];
            long[] additionalHashX = new long[0];

            // Column fingerprints need equal heights in the same way.
            if (this.OwnBitmap.Height == additionalBitmap.Height && this.HJoinEnable)
            {
                baseHashX = baseHashSource.ComputeHashX();
                additionalHashX = additionalHashSource.ComputeHashX();

                if (isDuplicated(baseHashX, additionalHashX))
                {
                    unlockHashSources();
                    return true;
                }

                x_match = matchHash(baseHashX, additionalHashX);
            }

            // Only the fingerprint arrays are used from here on, so the pixel locks can be
            // released.
            unlockHashSources();

            // The same capture as the last one joined is skipped without changing the picture. A
            // capture that gave no fingerprints (its size fits no join) is no such repeat.
            if (duplicatable && (additionalHashX.Any() || additionalHashY.Any())
                && Enumerable.SequenceEqual(additionalHashX, this.PrevJointHashX) && Enumerable.SequenceEqual(additionalHashY, this.PrevJointHashY))
            {
                return true;
            }

            Bitmap canvas = null;
            // The longer run decides the direction; equal lengths, including both 0, fall to the
            // failure branch.
            if (x_match.Length < y_match.Length)
            {
                // Height is the picture's rows before the run plus the capture's rows from the
                // run's start, since additionalHashY.Length equals the capture's height; in the
                // example 200 + (600 - 0) = 800.
                canvas = new Bitmap(this.OwnBitmap.Width, y_match.BaseOffset + (additionalHashY.Length - y_match.AdditionalOffset));
                var graph = Graphics.FromImage(canvas);

                // Draw own picture.
                var rect = new Rectangle(0, 0, this.OwnBitmap.Width, y_match.BaseOffset);
                graph.DrawImage(this.OwnBitmap, rect, rect, GraphicsUnit.Pixel);

                // Draw additionall picture.
                var s = new Size(additionalBitmap.Width, additionalHashY.Length - y_match.AdditionalOffset);
                // The overlapping rows come from the capture, copied from AdditionalOffset onward
                // and placed at BaseOffset.
                graph.DrawImage(additionalBitmap, new Rectangle(new Point(0, y_match.BaseOffset), s), new Rectangle(new Point(0, y_match.AdditionalOffset), s), GraphicsUnit.Pixel);
                graph.Dispose();

                this.HJoinEnable = false;
            }
            else if (y_match.Length < x_match.Length)
            {
                // Width is worked out the same way from the column fingerprints.
                canvas = new Bitmap(x_match.BaseOffset + (additionalHashX.Length - x_match.AdditionalOffset), this.OwnBitmap.Height);
                var graph = Graphics.FromImage(canvas);

                // Draw own picture.
                var rect = new Rectangle(0, 0, x_match.BaseOffset, this.OwnBitmap.Height);
                graph.DrawImage(this.OwnBitmap, rect, rect, GraphicsUnit.Pixel);

                // Draw additionall picture.
                var s = new Size(additionalHashX.Length - x_match.AdditionalOffset, additionalBitmap.Height);
                graph.DrawImage(additionalBitmap, new Rectangle(new Point(x_match.BaseOffset, 0), s), new Rectangle(new Point(x_match.AdditionalOffset, 0), s), GraphicsUnit.Pixel);
                graph.Dispose();

                this.VJoinEnable = false;
            }
            else
            {
                // Diagnostics are written only if a JoinFailInfo folder already exists beside the
                // executable, replacing files of the same names.
                string failFolderPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "JoinFailInfo");

                void saveBmp(string fileName, Bitmap bitmap)
                {
                    string path = Path.Combine(failFolderPath, fileName);
                    bitmap.Save(path, ImageFormat.Bmp);
                }

                if (Directory.Exists(failFolderPath))
                {
                    saveBmp("BaseBitmap.bmp", this.OwnBitmap);
                    saveBmp("AdditionalBitmap.bmp", additionalBitmap);

                    // Builds hash.csv from four columns in order: picture X, capture X, picture Y,
                    // capture Y; line i collects the i-th entry of each array that has one.
                    var hashLines = new List<string>();
                    void addColumn(long[] hashes)
                    {
                        foreach (int index in Enumerable.Range(0, hashes.Length))
                        {
                            string line = hashes[index].ToString("N0").Replace(',', '_');  // NOTE: For improving usability as csv data.

                            if (hashLines.Count <= index)
                            {
                                hashLines.Add(line);
                            }
                            else
                            {
                                hashLines[index] += ("," + line);
                            }
                        }
                    }

                    addColumn(baseHashX);
                    addColumn(additionalHashX);
                    addColumn(baseHashY);
                    addColumn(additionalHashY);

                    File.WriteAllLines(Path.Combine(failFolderPath, "hash.csv"), hashLines);
                }

                // On failure OwnBitmap and the kept fingerprints stay as they were.
                return false;
            }

            this.OwnBitmap = canvas;
            // Kept so the next call can recognise this capture repeated.
            this.PrevJointHashX = additionalHashX;
            this.PrevJointHashY = additionalHashY;

            return true;
        }
    }
}
