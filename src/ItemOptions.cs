/*
 * Describes the drawing and editing tools through a fixed table that gives each tool type a
 * display name, a shortcut key with Shift and Ctrl flags, a shortcut label and cursor names. An
 * instance built with a click handler turns the table into menu items and keeps a map from each
 * item to its tool type. The handler can then call Select to learn which tool was clicked,
 * UpdateChecks to tick the active one, and SetItemVisible to hide tools. Static methods serve
 * keyboard and cursor lookups straight from the table. The parameterless constructor leaves the
 * list and map null, which UpdateChecks and Select tolerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
    public class ItemOptions {
        /// <summary>
        /// Returned through the out parameter of Select and SelectByKey when they fail, alongside a
        /// false result.
        /// </summary>
        public static ItemType DEFAULT_TYPE = ItemType.HAND;

        /// <summary>
        /// Twenty tools, and table order is menu order. Some keys are shared, and only the Shift
        /// and Ctrl flags tell those tools apart: L is Line and Shift + L is Code Block Marker,
        /// while E is Erazer and Shift + E is Ruler.
        /// </summary>
        private static OptionInfo[] OPTIONS = {
            new OptionInfo() { Value = ItemType.SQUARE, Key = Keys.S, WithShift = false, WithCtrl = false, Name = "Square", Shortcuts = "S", Cursors = new[] { "Square", "SquareF", "SquareP", "SquarePF" } },
            new OptionInfo() { Value = ItemType.CROSS, Key = Keys.X, WithShift = false, WithCtrl = false, Name = "Cross", Shortcuts = "X", Cursors = new[] { "Cross", "Cross", "CrossP", "CrossP" } },
            new OptionInfo() { Value = ItemType.POLYGON, Key = Keys.P, WithShift = false, WithCtrl = false, Name = "Polygon", Shortcuts = "P", Cursors = new[] { "Polygon", "PolygonF", "PolygonP", "PolygonPF" } },
            new OptionInfo() { Value = ItemType.OVAL, Key = Keys.O, WithShift = false, WithCtrl = false, Name = "Oval", Shortcuts = "O", Cursors = new[] { "Oval", "OvalF", "OvalP", "OvalPF" } },
            new OptionInfo() { Value = ItemType.LINE, Key = Keys.L, WithShift = false, WithCtrl = false, Name = "Line", Shortcuts = "L", Cursors = new[] { "Line", "Line", "LineP", "LineP" } },
            new OptionInfo() { Value = ItemType.ARROW, Key = Keys.A, WithShift = false, WithCtrl = false, Name = "Arrow", Shortcuts = "A", Cursors = new[] { "Arrow", "Arrow", "ArrowP", "ArrowP" } },
            new OptionInfo() { Value = ItemType.FREE, Key = Keys.F, WithShift = false, WithCtrl = false, Name = "Free", Shortcuts = "F", Cursors = new[] { "Free", "FreeF", "FreeP", "FreePF" } },
            new OptionInfo() { Value = ItemType.TEXT, Key = Keys.T, WithShift = false, WithCtrl = false, Name = "Text", Shortcuts = "T", Cursors = new[] { "Text", "Text", "TextP", "TextP" } },
            new OptionInfo() { Value = ItemType.IMAGE, Key = Keys.I, WithShift = false, WithCtrl = false, Name = "Image", Shortcuts = "I", Cursors = new[] { "Image" } },
            new OptionInfo() { Value = ItemType.WORD_MARKER, Key = Keys.W, WithShift = true, WithCtrl = false, Name = "Word Marker", Shortcuts = "Shift + W", Cursors = new[] { "WordMarker", "WordMarkerF", "WordMarkerP", "WordMarkerPF" } },
            new OptionInfo() { Value = ItemType.CODE_BLOCK_MARKER, Key = Keys.L, WithShift = true, WithCtrl = false, Name = "Code Block Marker", Shortcuts = "Shift + L", Cursors = new[] { "CodeBlock", "CodeBlockF", "CodeBlockP", "CodeBlockPF" } },
            new OptionInfo() { Value = ItemType.HAND, Key = Keys.D, WithShift = false, WithCtrl = false, Name = "Hand", Shortcuts = "D", Cursors = new[] { "Hand" } },
            new OptionInfo() { Value = ItemType.LOUPE, Key = Keys.Z, WithShift = false, WithCtrl = false, Name = "Loupe", Shortcuts = "Z", Cursors = new[] { "Loupe" } },
            new OptionInfo() { Value = ItemType.RULER, Key = Keys.E, WithShift = true, WithCtrl = false, Name = "Ruler", Shortcuts = "Shift + E", Cursors = new[] { "Ruler" } },
            new OptionInfo() { Value = ItemType.SYRINGE, Key = Keys.OemPeriod, WithShift = false, WithCtrl = false, Name = "Syringe", Shortcuts = ".", Cursors = new[] { "Syringe" } },
            new OptionInfo() { Value = ItemType.SCISSORS, Key = Keys.Oemtilde, WithShift = false, WithCtrl = false, Name = "Scissors", Shortcuts = "@", Cursors = new[] { "Scissors" } },
            new OptionInfo() { Value = ItemType.TRIMMER, Key = Keys.Oemtilde, WithShift = true, WithCtrl = false, Name = "Trimmer", Shortcuts = "Shift + @", Cursors = new[] { "Trim" } },
            new OptionInfo() { Value = ItemType.CUTTER_H, Key = Keys.H, WithShift = true, WithCtrl = true, Name = "Cutter H", Shortcuts = "Shift + Ctrl + H", Cursors = new[] { "CutterH" } },
            new OptionInfo() { Value = ItemType.CUTTER_V, Key = Keys.V, WithShift = true, WithCtrl = true, Name = "Cutter V", Shortcuts = "Shift + Ctrl + V", Cursors = new[] { "CutterV" } },
            new OptionInfo() { Value = ItemType.ERASER, Key = Keys.E, WithShift = false, WithCtrl = false, Name = "Erazer", Shortcuts = "E", Cursors = new[] { "Erazer" } },
        };

        private class OptionInfo {
            public ItemType Value;
            public Keys Key;
            public bool WithShift;
            public bool WithCtrl;
            public string Name;
            /// <summary>
            /// Used only as the menu shortcut label. Key matching uses Key and the two flags
            /// instead.
            /// </summary>
            public string Shortcuts;
            /// <summary>
            /// Holds either four names indexed by punch and fill, or a single name used in every
            /// case. GetCursorName does the indexing.
            /// </summary>
            public string[] Cursors;
        }

        private Dictionary<ToolStripItem, ItemType> MenuValueDict;

        public List<ToolStripItem> MenuItemList { get; private set; }

        public ItemOptions() {
            this.MenuItemList = null;
            this.MenuValueDict = null;
        }

        public ItemOptions(EventHandler handler) {
            this.MenuItemList = new List<ToolStripItem>();
            this.MenuValueDict = new Dictionary<ToolStripItem, ItemType>();

            foreach(var info in OPTIONS) {
                // Places a separator before Hand, splitting the tools listed before it in the
                // table from those after it.
                if(info.Value == ItemType.HAND) {
                    this.MenuItemList.Add(new ToolStripSeparator());
                }
                // Unlike every other entry, the Image entry gets no click handler.
                // GetImageMenuItem hands this item to the caller.
                var item = (info.Value == ItemType.IMAGE)
                         ? new ToolStripMenuItem(info.Name, null) {
                             ShortcutKeyDisplayString = info.Shortcuts
                         }
                         : new ToolStripMenuItem(info.Name, null, handler) {
                             ShortcutKeyDisplayString = info.Shortcuts
                         };
                this.MenuValueDict[item] = info.Value;
                this.MenuItemList.Add(item);
            }
        }

        public void UpdateChecks(ItemType defaultType) {
            if(this.MenuItemList == null || this.MenuValueDict == null) {
                return;
            }

            // Only menu items are visited, and every one of them is in the map, so the indexer
            // lookup cannot miss. Tool types are unique in the table, so at most one item ends up
            // checked and all others are unchecked.
            foreach(var item in this.MenuItemList.OfType<ToolStripMenuItem>()) {
                item.Checked = (this.MenuValueDict[item] == defaultType);
            }
        }

        public void SetItemVisible(ItemType type, bool visible) {
            // The type filter keeps separators away from the map lookup, which would otherwise
            // throw for them.
            var item = this.MenuItemList.OfType<ToolStripMenuItem>()
                                        .Where(i => this.MenuValueDict[i] == type)
                                        .FirstOrDefault();
            // A type with no menu item is ignored.
            if(item == null) {
                return;
            }
            item.Visible = visible;
        }

        public bool Select(object source, out ItemType value) {
            value = DEFAULT_TYPE;
            if(!(source is ToolStripMenuItem)) {
                return false;
            }
            var item = (ToolStripMenuItem)source;
            if(this.MenuValueDict == null || !this.MenuValueDict.ContainsKey(item)) {
                return false;
            }
            value = this.MenuValueDict[item];
            return true;
        }

        public ToolStripMenuItem GetImageMenuItem() {
            // Returns null when the list holds no Image entry.
            return this.MenuItemList.OfType<ToolStripMenuItem>()
                                    .Where(i => this.MenuValueDict[i] == ItemType.IMAGE)
                                    .FirstOrDefault();
        }

        public static bool SelectByKey(Keys pushedKey, bool withShift, bool withCtrl, out ItemType result) {
            result = DEFAULT_TYPE;

            // Key, Shift and Ctrl must all match, so the same key with different modifiers gives a
            // different tool or nothing. For example, Keys.Oemtilde alone gives Scissors, with
            // Shift gives Trimmer, and with Ctrl alone gives nothing.
            var option = (from OptionInfo o in OPTIONS 
                          where o.Key == pushedKey && o.WithShift == withShift && o.WithCtrl == withCtrl
                          select o).FirstOrDefault();
            if(option == null) {
                return false;
            }

            result = option.Value;
            return true;
        }

        public static string GetCursorName(ItemType defaultType, bool punch, bool fill) {
            var option = (from OptionInfo o in OPTIONS
                          where o.Value == defaultType
                          select o).FirstOrDefault();
            // A type missing from the table gives null.
            if(option == null) {
                return null;
            }

            // The index is 2 for punch plus 1 for fill, so punch without fill picks entry 2, which
            // is SquareP for Square. Single-name entries fall back to index 0, so Hand always gets
            // Hand. Line with fill picks index 1, which is Line again because its list repeats
            // names.
            int cursor_index = (punch ? 2 : 0) + (fill ? 1 : 0);
            return option.Cursors[cursor_index < option.Cursors.Length ? cursor_index : 0];
        }

        public static string GetName(ItemType defaultType) {
            var option = (from OptionInfo o in OPTIONS
                          where o.Value == defaultType
                          select o).FirstOrDefault();
            if(option == null) {
                return null;
            }
            return option.Name;
        }
    }
}
