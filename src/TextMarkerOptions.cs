/*
 * Holds the settings for drawing marks over found text (color, density, border width and style),
 * along with the fixed choice arrays and small wrapper types for those choices. Each wrapper keeps
 * one value behind a private setter and overrides ToString, so an instance shows as its caption
 * wherever it is turned into a string while the value is read back from Value. DirectionInfo does
 * the same for search directions through its Caption field.
 */
using System.Windows.Forms;

namespace Magjector
{
    public class TextMarkerOptions
    {
        public System.Drawing.Color MarkColor
        {
            get;
            set;
        }
        public int MarkDensity
        {
            get;
            set;
        }
        public int BorderWidth
        {
            get;
            set;
        }
        public MarkStyleOption MarkStyle
        {
            get;
            set;
        }

        public static int TEXT_HISTORY_MAX = 20;

        public class DirectionInfo
        {
            public string Caption;
            public bool Forward;
            public bool FirstLast;
            /// <summary>
            /// NextIndex is a position in DIRECTION_INFOS itself: First holds 1 (Forward) and Last
            /// holds 2 (Backward), while Forward and Backward hold -1, so reordering that array
            /// also means updating these numbers.
            /// </summary>
            public int NextIndex;

            public override string ToString()
            {
                return Caption;
            }
        }
        /// <summary>
        /// Raw pixel widths; BorderWidthOption shows each one with a px suffix, so 3 shows as
        /// "3px".
        /// </summary>
        public static int[] BORDER_WIDTH_OPTIONS = new int[] { 1, 2, 3, 4, 5 };

        public static DirectionInfo[] DIRECTION_INFOS = new DirectionInfo[] {
            new DirectionInfo(){ Caption = "First", Forward = true, FirstLast = true, NextIndex = 1},
            new DirectionInfo(){ Caption = "Forward", Forward = true, FirstLast = false, NextIndex = -1},
            new DirectionInfo(){ Caption = "Backward", Forward = false, FirstLast = false, NextIndex = -1},
            new DirectionInfo(){ Caption = "Last", Forward = false, FirstLast = true, NextIndex = 2}
        };

        public class MarkColorOption
        {
            public System.Drawing.Color Value
            {
                get;
                private set;
            }
            public MarkColorOption(System.Drawing.Color markColor)
            {
                Value = markColor;
            }
            /// <summary>
            /// The caption comes from Tool.GetColorName for the stored color.
            /// </summary>
            public override string ToString()
            {
                return Tool.GetColorName(Value);
            }
        }

        public class MarkDensityOption
        {
            public int Value
            {
                get;
                private set;
            }
            public MarkDensityOption(int density)
            {
                Value = density;
            }
            public override string ToString()
            {
                // A density of 50 shows as "50%".
                return Value.ToString() + "%";
            }
        }
        public class BorderWidthOption
        {
            public int Value
            {
                get;
                private set;
            }
            /// <summary>
            /// The parameter holds a border width in pixels; ToString shows it with a px suffix.
            /// </summary>
            public BorderWidthOption(int width)
            {
                Value = width;
            }
            public override string ToString()
            {
                return Value.ToString() + "px";
            }
        }
        /// <summary>
        /// MarkItemType, Fill and Solid are fixed once constructed, while HatchDash and Text stay
        /// writable after construction.
        /// </summary>
        public class MarkStyleOption
        {
            public ItemType MarkItemType
            {
                get;
                private set;
            }
            public bool Fill
            {
                get;
                private set;
            }
            public bool Solid
            {
                get;
                private set;
            }
            public string HatchDash
            {
                get;
                set;
            }
            public string Text
            {
                get;
                set;
            }
            public MarkStyleOption(ItemType markItemType, bool fill, bool solid, string hatchDash, string text)
            {
                MarkItemType = markItemType;
                Fill = fill;
                Solid = solid;
                HatchDash = hatchDash;
                Text = text;
            }
            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// Eight fixed styles combine a shape with the Fill and Solid flags; only the two SQUARE
        /// entries set Fill, and per the captions a false Solid means hatching when filled and
        /// dashes otherwise. Every entry passes an empty HatchDash, and the Text argument is what
        /// ToString shows.
        /// </summary>
        public static MarkStyleOption[] MARK_STYLE_OPTIONS = new MarkStyleOption[] {
            new MarkStyleOption(ItemType.SQUARE, true, true, string.Empty, "Solid"),
            new MarkStyleOption(ItemType.SQUARE, true, false, string.Empty, "Hatch"),
            new MarkStyleOption(ItemType.SQUARE, false, true, string.Empty, "Border - Solid"),
            new MarkStyleOption(ItemType.SQUARE, false, false, string.Empty, "Border - Dash"),
            new MarkStyleOption(ItemType.LINE, false, true, string.Empty, "Under Line - Solid"),
            new MarkStyleOption(ItemType.LINE, false, false, string.Empty, "Under Line - Dash"),
            new MarkStyleOption(ItemType.CROSS, false, true, string.Empty, "Cross - Solid"),
            new MarkStyleOption(ItemType.CROSS, false, false, string.Empty, "Cross - Dash")  };
    }
}
