using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Magjector
{
    /// <summary>
    /// A drawn item: shape, text, image, or word and code-block marker. It only holds the data;
    /// Board paints and hit-tests it. Saved inside board files by BinaryFormatter, so the property
    /// names are the file format. Points are kept at the item's own Zoom. Equality is by reference.
    /// </summary>
    [Serializable]
    public class DrawItem
    {
        public ItemType Mode { get; private set; }
        public Color ForeColor { get; set; }
        public int Density { get; set; }
        public int LineWidth { get; set; }
        public string LineStyle { get; set; }
        /// <summary>
        /// "Filled" for shapes that can be filled, "two-headed" for arrows.
        /// </summary>
        public bool Fill2Way { get; set; }
        public string Hatch { get; set; }
        public bool Punch { get; set; }
        public int Zoom { get; private set; }
        public List<Point> Points { get; set; }
        /// <summary>
        /// The text of a text item, the matched text of a marker, the file name of an image.
        /// </summary>
        public string Text { get; set; }
        public string TextFont { get; set; }
        public Bitmap Image { get; set; }
        public string LinkFile { get; set; }
        public WordMarkerInfo Marker { get; private set; }

        public bool Fill { get { return this.IsFillEnabled() && this.Fill2Way; } }
        public bool Arrow2Way { get { return this.Mode == ItemType.ARROW && this.Fill2Way; } }
        /// <summary>
        /// The points at zoom 100, in board pixels.
        /// </summary>
        public List<Point> PannedPoints
        {
            get { return this.Points.Select(p => new Point(p.X * 100 / this.Zoom, p.Y * 100 / this.Zoom)).ToList(); }
        }

        /// <summary>
        /// Copies an item with its own point list; the bitmap and the marker are shared.
        /// </summary>
        public DrawItem(DrawItem source)
        {
            this.Mode = source.Mode;
            this.ForeColor = source.ForeColor;
            this.Density = source.Density;
            this.LineWidth = source.LineWidth;
            this.LineStyle = source.LineStyle;
            this.Fill2Way = source.Fill2Way;
            this.Hatch = source.Hatch;
            this.Punch = source.Punch;
            this.Zoom = source.Zoom;
            this.Points = new List<Point>(source.Points);
            this.Text = source.Text;
            this.TextFont = source.TextFont;
            this.Image = source.Image;
            this.LinkFile = source.LinkFile;
            this.Marker = source.Marker;
        }

        /// <summary>
        /// A shape or marker over a rectangle: the points are its top-left and bottom-right.
        /// </summary>
        public DrawItem(ItemType mode, Color foreColor, int density, int width, string dash, bool fill2way, string hatch, bool punch, int zoom, Rectangle rect, WordMarkerInfo marker, string text)
            : this(mode, foreColor, density, width, dash, fill2way, hatch, punch, zoom, new List<Point>() { rect.Location, new Point(rect.Right, rect.Bottom) }, marker, text)
        {
        }

        public DrawItem(ItemType mode, Color foreColor, int density, int width, string dash, bool fill2way, string hatch, bool punch, int zoom, List<Point> points, WordMarkerInfo marker, string text)
        {
            this.Mode = mode;
            this.ForeColor = foreColor;
            this.Density = density;
            this.LineWidth = width;
            this.LineStyle = dash ?? string.Empty;
            this.Fill2Way = fill2way;
            this.Hatch = hatch ?? string.Empty;
            this.Punch = punch;
            this.Zoom = zoom;
            this.Points = new List<Point>(points);
            this.Text = text;
            this.TextFont = null;
            this.Image = null;
            this.LinkFile = string.Empty;
            this.Marker = marker;
        }

        public DrawItem(string text, string fontFamily, Color foreColor, int density, bool punch, int zoom, Rectangle rect)
            : this(ItemType.TEXT, foreColor, density, 1, string.Empty, false, string.Empty, punch, zoom, rect, null, text)
        {
            this.TextFont = fontFamily ?? string.Empty;
        }

        public DrawItem(Bitmap image, string name, int density, int zoom, Rectangle rect)
            : this(ItemType.IMAGE, Color.Black, density, 1, string.Empty, false, string.Empty, false, zoom, rect, null, name)
        {
            this.Image = image;
        }

        /// <summary>
        /// Moves the item by board pixels at zoom 100.
        /// </summary>
        public void ShiftPosition(int dx, int dy)
        {
            this.Points = this.Points.Select(p => new Point(p.X + dx * this.Zoom / 100, p.Y + dy * this.Zoom / 100)).ToList();
        }

        /// <summary>
        /// Moves the top-left of the outline by offsets[0] and the bottom-right by offsets[1], the
        /// points between them in proportion; equal offsets move the item.
        /// </summary>
        public void ModifyPoints(List<Point> offsets)
        {
            var outline = Tool.GetPointsOutlineRect(this.Points);
            Func<int, int, int, int, int, int> shift = (v, start, length, from, to)
                => v + from + (length == 0 ? 0 : (to - from) * (v - start) / length);
            this.Points = this.Points.Select(p => new Point(
                shift(p.X, outline.Left, outline.Width, offsets[0].X, offsets[1].X),
                shift(p.Y, outline.Top, outline.Height, offsets[0].Y, offsets[1].Y))).ToList();
        }

        /// <summary>
        /// A copy moved by the offsets, as a new order group.
        /// </summary>
        public List<DrawItem> Clone(List<Point> offsets)
        {
            var copied = new DrawItem(this);
            copied.ModifyPoints(offsets);
            return new List<DrawItem>() { copied };
        }

        /// <summary>
        /// Turns a horizontal length on the screen (view zoom and stretch in percent) into one at the
        /// item's zoom.
        /// </summary>
        public int GetZoomed(int value, double zoom, double xZoom)
        {
            return (int)(value * this.Zoom * 100 / (zoom * xZoom));
        }

        /// <summary>
        /// Turns a vertical length on the screen into one at the item's zoom.
        /// </summary>
        public int GetZoomed(int value, double zoom)
        {
            return (int)(value * this.Zoom / zoom);
        }

        /// <summary>
        /// Whether the two items look the same: the same shape with the same attributes.
        /// </summary>
        public bool IsAttributeEqual(DrawItem other)
        {
            return this.Mode == other.Mode
                && Tool.EqualsColor(this.ForeColor, other.ForeColor)
                && this.Density == other.Density
                && this.LineWidth == other.LineWidth
                && this.LineStyle == other.LineStyle
                && this.Fill2Way == other.Fill2Way
                && this.Hatch == other.Hatch
                && this.Punch == other.Punch
                && this.TextFont == other.TextFont;
        }

        private bool IsPenShape()
        {
            return new[] { ItemType.SQUARE, ItemType.CROSS, ItemType.POLYGON, ItemType.OVAL, ItemType.LINE, ItemType.ARROW, ItemType.FREE }.Contains(this.Mode);
        }

        public bool IsColorEnabled() { return this.Mode != ItemType.IMAGE; }
        public bool IsDensityEnabled() { return this.Mode != ItemType.RULER; }
        public bool IsLineWidthEnabled() { return this.IsPenShape(); }
        public bool IsLineStyleEnabled() { return this.IsPenShape(); }
        public bool IsFillEnabled()
        {
            return new[] { ItemType.SQUARE, ItemType.POLYGON, ItemType.OVAL, ItemType.FREE }.Contains(this.Mode);
        }
        public bool IsPunchEnabled() { return this.IsPenShape() || this.Mode == ItemType.TEXT; }
        public bool IsFontEnabled() { return this.Mode == ItemType.TEXT; }
        public bool IsTextEnabled() { return IsTextEnabled(this.Mode); }
        public bool IsImageEnabled() { return this.Mode == ItemType.IMAGE; }

        /// <summary>
        /// The shape drawn around the item as its border, or in its place behind it as a filler;
        /// both reuse the item's points.
        /// </summary>
        public bool GetBorderItemType(out ItemType type)
        {
            switch (this.Mode)
            {
            case ItemType.SQUARE:
            case ItemType.TEXT:
            case ItemType.IMAGE:
                type = ItemType.SQUARE;
                return true;
            case ItemType.OVAL:
                type = ItemType.OVAL;
                return true;
            case ItemType.POLYGON:
            case ItemType.FREE:
                type = ItemType.POLYGON;
                return true;
            default:
                type = this.Mode;
                return false;
            }
        }

        public bool GetFillerItemType(out ItemType type) { return this.GetBorderItemType(out type); }
        public bool IsDecorateBorderEnabled() { ItemType type; return this.GetBorderItemType(out type); }
        public bool IsDecorateFillerEnabled() { ItemType type; return this.GetFillerItemType(out type); }

        /// <summary>
        /// A cross is drawn from points 0 and 1 only, so only two-point box items can have one.
        /// </summary>
        public bool CanCross()
        {
            return this.Points.Count == 2
                && new[] { ItemType.SQUARE, ItemType.OVAL, ItemType.TEXT, ItemType.IMAGE }.Contains(this.Mode);
        }

        public static bool IsTextEnabled(ItemType mode) { return mode == ItemType.TEXT; }

        public static ItemType FromIntToItemType(int value)
        {
            return Enum.IsDefined(typeof(ItemType), value) ? (ItemType)value : ItemOptions.DEFAULT_TYPE;
        }

        public static string GetTypeCaption(ItemType mode) { return ItemOptions.GetName(mode); }

        /// <summary>
        /// Tools that a text board does not offer: its text can only be cut into rows.
        /// </summary>
        public static IEnumerable<ItemType> GetWithoutBackTextModes() { return new[] { ItemType.CUTTER_H }; }

        /// <summary>
        /// Tools that only a text board offers.
        /// </summary>
        public static IEnumerable<ItemType> GetForTextModes() { return new[] { ItemType.WORD_MARKER, ItemType.CODE_BLOCK_MARKER }; }
    }
}
