/*
 * Maps the five dash styles one-to-one to the keys F1 to F5 in both directions. GetStyles yields
 * them in the same order as their keys, Solid first.
 */
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public static class LineStyleOptions
    {
        private static DashStyle[] STYLES = new DashStyle[] { DashStyle.Solid, DashStyle.Dot, DashStyle.Dash, DashStyle.DashDot, DashStyle.DashDotDot };
        private static Dictionary<Keys, DashStyle> KEY_STYLE_DICT = new Dictionary<Keys, DashStyle>() { { Keys.F1, DashStyle.Solid }, { Keys.F2, DashStyle.Dot }, { Keys.F3, DashStyle.Dash }, { Keys.F4, DashStyle.DashDot }, { Keys.F5, DashStyle.DashDotDot } };

        public static IEnumerable<DashStyle> GetStyles()
        {
            return STYLES;
        }

        /// <summary>
        /// Returns Keys.None for any style without a key, such as DashStyle.Custom.
        /// </summary>
        public static Keys GetKey(DashStyle style)
        {
            Keys key;
            if (!GetKey(style, out key)) return Keys.None;
            return key;
        }

        public static bool GetKey(DashStyle style, out Keys key)
        {
            key = Keys.None;
            if (!KEY_STYLE_DICT.ContainsValue(style)) return false;
            // Reverse lookup scans the pairs; First cannot throw because ContainsValue has already
            // matched.
            key = KEY_STYLE_DICT.Where(d => d.Value == style).Select(d => d.Key).First();
            return true;
        }

        public static bool GetStyle(Keys key, out DashStyle style)
        {
            // Solid is only a placeholder when the key is unmapped, so callers must check the
            // result.
            style = DashStyle.Solid;
            if (!KEY_STYLE_DICT.ContainsKey(key)) return false;
            style = KEY_STYLE_DICT[key];
            return true;
        }
    }
}
