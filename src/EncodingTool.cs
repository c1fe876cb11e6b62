/*
 * Guesses the text encoding of a byte array by running tests in a fixed order: bytes that look
 * binary, then plain 7-bit ASCII, then JIS escape sequences, then a count of bytes that fit Shift
 * JIS, EUC or UTF-8 multi-byte patterns. The first test that decides returns its encoding. Null
 * means either binary data with no sign of UTF-16 or no clear winner among the three counts. An
 * empty array passes the first two tests and is reported as ASCII.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace Magjector
{
    public class EncodingTool
    {
        public static Encoding GuessEncoding(byte[] bytes)
        {
            // バイナリ
            if (bytes.Any(b => b <= 6 || b == 0x7F || b == 0xFF)) {
                // A zero byte followed by a byte up to 0x7F is taken as UTF-16 little-endian text.
                // For example, 'A' 0x00 'B' returns Encoding.Unicode when it reaches 'B'.
                bool last = false;
                foreach (var b in bytes)
                {
                    if (last && b <= 0x7F)
                        return Encoding.Unicode;

                    last = b == 0; // for UNICODE
                }
                return null;
            }
            // ASCII
            if (!bytes.Any(b => b == 0x1B || 0x80 <= b))
                return Encoding.ASCII;

            // Slides a window over the input, sized to the length of the list's first pattern, and
            // reports whether any pattern equals the window. The window size comes from the first
            // pattern alone, so each list must hold patterns of one length; that is why the escape
            // sequences are split into three lists.
            Func<List<List<byte>>, bool> hasCommon = bll => {
                var buf = new Queue<byte>();
                foreach(var b in bytes)
                {
                    buf.Enqueue(b);
                    if (buf.Count < bll.First().Count)
                        continue;

                    if (bll.Any(bl => bl.SequenceEqual(buf)))
                        return true;

                    buf.Dequeue();
                }
                return false;
            };

            // JIS
            var jis1 = new List<List<byte>>{
                new List<byte>{0x1B, 0x24, 0x40}, // JIS漢字 ($@)
                new List<byte>{0x1B, 0x24, 0x42}, // JIS漢字 ($B)
                new List<byte>{0x1B, 0x28, 0x42}, // ASCII (「ロ」に対応。ASCII範囲の文字で終わる)
                new List<byte>{0x1B, 0x28, 0x4A}, // JIS X0201 .. ロ
                new List<byte>{0x1B, 0x28, 0x49}, // JIS X0201 .. カタカナ
            };

            if (hasCommon(jis1))
                return Encoding.GetEncoding(50220);

            // JIS x 0212
            var jis2 = new List<List<byte>>{
                new List<byte>{0x1B, 0x24, 0x28, 0x44 }, // JIS x 0212
            };

            if (hasCommon(jis2))
                return Encoding.GetEncoding(50220);

            // JIS x 0213
            var jis3 = new List<List<byte>>{
                new List<byte>{0x1B, 0x26, 0x40, 0x1B, 0x24, 0x42}, // JIS X 0213
            };

            if (hasCommon(jis3))
                return Encoding.GetEncoding(50220);

            Func<byte, byte, byte, bool> within = (f,v,t) => f <= v && v <= t;

            // シフトJIS
            var shift_exists = 0;
            {
                var buf = new List<byte>();
                foreach (var b in bytes)
                {
                    buf.Add(b);
                    if (buf.Count < 2)
                        continue;

                    // A pair counts only when both the lead and trail bytes fall in range, such as
                    // 0x82 0xA0. A match uses up both bytes, while a miss drops only the first
                    // byte so the next one can start a pair.
                    if (within(0x81, buf[0], 0x9F) || within(0xE0, buf[0], 0xFC))
                        if (within(0x40, buf[1], 0x7E) || within(0x80, buf[1], 0xFC)) {
                            shift_exists += 2;
                            buf.Clear();
                            continue;
                        }
                    buf.RemoveAt(0); // 一致しなさそうなので、先頭から外して比較
                }
            }

            // 処理をまとめるための関数
            Func<Func<List<byte>, bool>, Func<List<byte>, bool>, int> countMultiBytes = (f2, f3) => {
                // Counts the bytes covered by two- or three-byte matches, using the same
                // use-up-or-slide scan. The two-byte test runs as soon as two bytes are buffered,
                // so it wins over a three-byte match that starts the same way. UTF-8 0xE3 0x81
                // 0x82 is counted as 3 only because 0xE3 0x81 fails the two-byte test.
                var item_count = 0;
                var buf = new List<byte>();
                foreach (var b in bytes)
                {
                    buf.Add(b);
                    if (buf.Count == 3)
                    {
                        if (f3(buf))
                        {
                            item_count += 3;
                            buf.Clear();
                            continue;
                        }
                        buf.RemoveAt(0);
                    }
                    if (buf.Count == 2 && f2(buf)) {
                        item_count += 2;
                        buf.Clear();
                    }
                }
                return item_count;
            };

            // 日本語EUC
            var euc_exists = countMultiBytes(
                b2 => { return within(0xA1, b2[0], 0xFE) && within(0xA1, b2[1], 0xFE) || (b2[0] == 0x8E && within(0xA1, b2[1], 0xDF)); },
                b3 => { return b3[0] == 0x8F && within(0xA1, b3[1], 0xFE) && within(0xA1, b3[2], 0xFE); }
            );

            // UTF-8
            var utf_exists = countMultiBytes(
                b2 => { return within(0xC0, b2[0], 0xDF) && within(0x80, b2[1], 0xBF); },
                b3 => { return within(0xE0, b3[0], 0xEF) && within(0x80, b3[1], 0xBF) && within(0x80, b3[2], 0xBF); }
            );

            // Only a strict lead over both other counts decides the result. Shift JIS 4, EUC 2,
            // UTF-8 0 returns code page 932, and a tie for the top count returns null.
            if (shift_exists < euc_exists && utf_exists < euc_exists)
                return Encoding.GetEncoding(51932);
            if (euc_exists < shift_exists && utf_exists < shift_exists)
                return Encoding.GetEncoding(932);
            if (euc_exists < utf_exists && shift_exists < utf_exists)
                return Encoding.UTF8;
            
            return null;
        }
    }
}
