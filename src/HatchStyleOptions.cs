/*
 * Holds a fixed, ordered list of GDI+ hatch styles and a mapping from the function keys F1–F10 to
 * ten of those styles. Lookups go both ways through the same dictionary: key to style by direct
 * lookup, and style to key by scanning the entries. The GetKey overloads and GetStyle report a
 * miss through their return value and leave a default in the out value.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
    public static class HatchStyleOptions {
        /// <summary>
        /// GetStyles yields these in exactly this order. Every style bound to a key in
        /// KEY_STYLE_DICT also appears here.
        /// </summary>
        private static HatchStyle[] STYLES = new HatchStyle[] {
            HatchStyle.Percent05,
            HatchStyle.Percent10,
            HatchStyle.Percent20,
            HatchStyle.Percent25,
            HatchStyle.Percent30,
            HatchStyle.Percent40,
            HatchStyle.Percent50,
            HatchStyle.Percent60,
            HatchStyle.Percent70,
            HatchStyle.Percent75,
            HatchStyle.Percent80,
            HatchStyle.Percent90,
            HatchStyle.Divot,
            HatchStyle.DottedDiamond,
            HatchStyle.SmallConfetti,
            HatchStyle.LargeConfetti,
            HatchStyle.NarrowHorizontal,
            HatchStyle.DarkHorizontal,
            HatchStyle.LightHorizontal,
            HatchStyle.Horizontal,
            HatchStyle.NarrowVertical,
            HatchStyle.DarkVertical,
            HatchStyle.LightVertical,
            HatchStyle.Vertical,
            HatchStyle.DarkDownwardDiagonal,
            HatchStyle.WideDownwardDiagonal,
            HatchStyle.LightDownwardDiagonal,
            HatchStyle.ForwardDiagonal,
            HatchStyle.DarkUpwardDiagonal,
            HatchStyle.WideUpwardDiagonal,
            HatchStyle.LightUpwardDiagonal,
            HatchStyle.BackwardDiagonal,
            HatchStyle.DashedHorizontal,
            HatchStyle.DashedVertical,
            HatchStyle.DashedDownwardDiagonal,
            HatchStyle.DashedUpwardDiagonal,
            HatchStyle.SmallGrid,
            HatchStyle.Cross,
            HatchStyle.DottedGrid,
            HatchStyle.SmallCheckerBoard,
            HatchStyle.LargeCheckerBoard,
            HatchStyle.DiagonalCross,
            HatchStyle.OutlinedDiamond,
            HatchStyle.SolidDiamond,
            HatchStyle.HorizontalBrick,
            HatchStyle.DiagonalBrick,
            HatchStyle.Weave,
            HatchStyle.Shingle,
            HatchStyle.Wave,
            HatchStyle.ZigZag,
            HatchStyle.Plaid,
            HatchStyle.Sphere,
            HatchStyle.Trellis
        };
        /// <summary>
        /// No style is bound to two keys, so the reverse lookup in GetKey finds one key per mapped
        /// style.
        /// </summary>
        private static Dictionary<Keys, HatchStyle> KEY_STYLE_DICT = new Dictionary<Keys, HatchStyle> {
            { Keys.F1, HatchStyle.NarrowHorizontal },
            { Keys.F2, HatchStyle.NarrowVertical },
            { Keys.F3, HatchStyle.DarkDownwardDiagonal },
            { Keys.F4, HatchStyle.DarkUpwardDiagonal },
            { Keys.F5, HatchStyle.SmallGrid },
            { Keys.F6, HatchStyle.Percent50 },
            { Keys.F7, HatchStyle.SmallCheckerBoard },
            { Keys.F8, HatchStyle.LargeCheckerBoard },
            { Keys.F9, HatchStyle.OutlinedDiamond },
            { Keys.F10, HatchStyle.SolidDiamond }
        };

        /// <summary>
        /// Enumerates STYLES in declared order.
        /// </summary>
        public static IEnumerable<HatchStyle> GetStyles() {
            return STYLES;
        }

        /// <summary>
        /// Collapses a miss to Keys.None. For example, SmallGrid gives Keys.F5, while Percent05 has
        /// no key and gives Keys.None.
        /// </summary>
        public static Keys GetKey(HatchStyle style) {
            Keys result;
            if(!GetKey(style, out result)) {
                return Keys.None;
            }
            return result;
        }

        public static bool GetKey(HatchStyle style, out Keys key) {
            key = Keys.None;
            // ContainsValue scans every entry. This guard also keeps First below from throwing on
            // an empty sequence.
            if(!KEY_STYLE_DICT.ContainsValue(style)) {
                return false;
            }
            // A second scan over the entries to find the key whose value matches the style.
            key = KEY_STYLE_DICT.Where(d => d.Value == style).Select(d => d.Key).First();
            return true;
        }

        public static bool GetStyle(Keys key, out HatchStyle style) {
            // On a miss, style stays Horizontal, which is also a real style, so callers must check
            // the return value instead of the out value.
            style = HatchStyle.Horizontal;
            if(!KEY_STYLE_DICT.ContainsKey(key)) {
                return false;
            }
            // For example, Keys.F6 gives Percent50.
            style = KEY_STYLE_DICT[key];
            return true;
        }
    }
}
