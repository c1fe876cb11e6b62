/*
 * Builds the color-picker menu entries, maps each entry back to its color, and resolves color
 * shortcut keys from a fixed table of eight colors. A caller constructs it with a click handler
 * and may then append extra colors or the colors a board already uses. It then calls UpdateChecks
 * to tick the current color, and calls Select inside the handler to turn the clicked item back
 * into a Color. The parameterless constructor leaves both collections null, and UpdateChecks and
 * Select then report false. The static members read only the fixed table and need no instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Magjector {
    public class ColorOptions {
        public static Color DEFAULT_VALUE = Color.Black;

        /// <summary>
        /// Fixed palette. SelectByKey matches each entry's Key exactly and GetDefaultColorName
        /// matches its Value, and both take the first hit in this order.
        /// </summary>
        private static OptionInfo[] OPTIONS = {
            new OptionInfo() { Key = Keys.R, Value = Color.FromArgb(255, 0, 0), Name = "Red" },
            new OptionInfo() { Key = Keys.M, Value = Color.FromArgb(255, 0, 255), Name = "Magenta" },
            new OptionInfo() { Key = Keys.Y, Value = Color.FromArgb(255, 255, 0), Name = "Yellow" },
            new OptionInfo() { Key = Keys.G, Value = Color.FromArgb(0, 128, 0), Name = "Green" },
            new OptionInfo() { Key = Keys.B, Value = Color.FromArgb(0, 0, 255), Name = "Blue" },
            new OptionInfo() { Key = Keys.Q, Value = Color.FromArgb(0, 255, 255), Name = "Aqua" },
            new OptionInfo() { Key = Keys.W, Value = Color.FromArgb(255, 255, 255), Name = "White" },
            new OptionInfo() { Key = Keys.K, Value = Color.FromArgb(0, 0, 0), Name = "Black" },
        };

        private class OptionInfo {
            public Keys Key;
            public string Name;
            public Color Value;
        }

        /// <summary>
        /// Maps every color menu item to its color, including items placed in the used-colors
        /// submenu. Separators and the submenu root are never added, which is how UpdateChecks and
        /// Select tell them apart from color entries.
        /// </summary>
        private Dictionary<ToolStripItem, Color> MenuValueDict;

        /// <summary>
        /// Kept so that items added later by AddColors and AddUsedColors raise the same click
        /// handler as the fixed palette entries.
        /// </summary>
        private EventHandler MenuHandler;

        public List<ToolStripItem> MenuItemList { get; private set; }

        public ColorOptions() {
            this.MenuItemList = null;
            this.MenuValueDict = null;
        }

        public ColorOptions(EventHandler handler) {
            this.MenuHandler = handler;
            this.MenuItemList = new List<ToolStripItem>();
            this.MenuValueDict = new Dictionary<ToolStripItem, Color>();

            foreach(var info in OPTIONS) {
                // The text, including the leading square, is drawn in the color itself, which
                // gives each entry a swatch.
                var item = new ToolStripMenuItem("■" + info.Name, null, handler) {
                    ShortcutKeyDisplayString = info.Key.ToString(),
                    ForeColor = info.Value
                };
                this.MenuValueDict[item] = info.Value;
                this.MenuItemList.Add(item);
            }
        }

        public void AddColors(List<Color> colorList) {
            // Null or empty input adds nothing, not even the separator.
            if(colorList == null || !colorList.Any()) {
                return;
            }

            this.MenuItemList.Add(new ToolStripSeparator());

            foreach(var color in colorList) {
                var item = new ToolStripMenuItem("■" + Tool.GetColorName(color), null, this.MenuHandler) {
                    ForeColor = color
                };
                this.MenuValueDict[item] = color;
                this.MenuItemList.Add(item);
            }
        }

        public bool AddUsedColors(Board sourceBoard) {
            List<Color> colorList = sourceBoard.GetUsedColorList();
            // With no used colors, neither the separator nor the submenu is added, and false is
            // returned.
            if(!colorList.Any()) {
                return false;
            }

            this.MenuItemList.Add(new ToolStripSeparator());
            // Used colors go into a submenu instead of the top level. The root itself has no
            // handler and no dictionary entry.
            var RootItem = new ToolStripMenuItem("Used in this file");
            this.MenuItemList.Add(RootItem);

            foreach(var color in colorList) {
                var item = new ToolStripMenuItem("■" + Tool.GetColorName(color), null, this.MenuHandler) {
                    ForeColor = color
                };
                this.MenuValueDict[item] = color;
                // These items live only in the submenu. UpdateChecks walks MenuItemList alone, so
                // it never changes their check marks, while Select still resolves them through the
                // dictionary.
                RootItem.DropDownItems.Add(item);
            }
            return true;
        }

        public bool UpdateChecks(Color defaultValue) {
            // Compares ARGB values so that a named color matches an equal unnamed one. For
            // example, Color.Black and Color.FromArgb(0, 0, 0) give the same ARGB value, so either
            // one ticks the Black entry.
            return UpdateChecks(d => d.ToArgb() == defaultValue.ToArgb());
        }

        public bool UpdateChecks(Func<Color, bool> isChecked) {
            if(this.MenuItemList == null || this.MenuValueDict == null) {
                return false;
            }

            bool isAnyChecked = false;
            // The type filter and the key check skip separators and the submenu root.
            foreach(var item in this.MenuItemList.OfType<ToolStripMenuItem>().Where(i => this.MenuValueDict.ContainsKey(i))) {
                // Every item is assigned, so non-matching items become unchecked. The right side
                // of |= is always evaluated, and the result is true when at least one item got
                // checked.
                isAnyChecked |= item.Checked = isChecked(this.MenuValueDict[item]);
            }
            return isAnyChecked;
        }

        public bool Select(object source, out Color value) {
            // Black is returned on failure, so callers must rely on the return value rather than
            // the color.
            value = Color.Black;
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

        public bool IsColorExist(Color color) {
            // Searches every mapped value, submenu colors included.
            return this.MenuValueDict.ContainsValue(color);
        }

        public static List<Color> GetDefaultValueList() {
            return OPTIONS.Select(o => o.Value).ToList();
        }

        public static List<string> GetDefaultNameList() {
            return OPTIONS.Select(o => o.Name).ToList();
        }

        public static string GetDefaultColorName(Color color) {
            // Matches by ARGB, so any color equal in value to a palette entry gets that entry's
            // name. Colors not in the table give null.
            var result = OPTIONS.Where(o => o.Value.ToArgb() == color.ToArgb());
            if(!result.Any()) {
                return null;
            }

            var option = result.First();
            return option.Name;
        }

        public static bool SelectByKey(Keys pushedKey, out Color result) {
            result = Color.Black;
            // Compared against the whole Keys value, so a key code carrying modifier bits finds
            // nothing.
            var options = OPTIONS.Where(o => o.Key == pushedKey);
            if(!options.Any()) {
                return false;
            }

            result = options.Select(o => o.Value).First();
            return true;
        }
    }
}
