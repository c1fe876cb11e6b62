using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public class LineWidthOptions
    {
        private class OptionInfo
        {
            public Keys Key;
            public int Value;
        }

        /// <summary>
        /// Widths 1 to 10 on the digit keys, 0 standing for 10. Each key must appear once, since
        /// SelectByKey takes the first match.
        /// </summary>
        private static OptionInfo[] OPTIONS = new[] {
            new OptionInfo() {
                Key    = Keys.D1,
                Value  = 1,
            },
            new OptionInfo() {
                Key    = Keys.D2,
                Value  = 2,
            },
            new OptionInfo() {
                Key    = Keys.D3,
                Value  = 3,
            },
            new OptionInfo() {
                Key    = Keys.D4,
                Value  = 4,
            },
            new OptionInfo() {
                Key    = Keys.D5,
                Value  = 5,
            },
            new OptionInfo() {
                Key    = Keys.D6,
                Value  = 6,
            },
            new OptionInfo() {
                Key    = Keys.D7,
                Value  = 7,
            },
            new OptionInfo() {
                Key    = Keys.D8,
                Value  = 8,
            },
            new OptionInfo() {
                Key    = Keys.D9,
                Value  = 9,
            },
            new OptionInfo() {
                Key    = Keys.D0,
                Value  = 10,
            },
        };

        public List<ToolStripMenuItem> MenuItemList { get; private set; }

        private Dictionary<ToolStripMenuItem, int> MenuValueDict;

        /// <summary>
        /// Every item shares one click handler; the handler passes its sender to Select to learn
        /// which width was clicked. A current width outside the table (two-digit key entry gives
        /// up to 99) gets an item of its own, in order and without a key.
        /// </summary>
        public LineWidthOptions(int currentWidth, EventHandler handler, Func<int, bool> isChecked = null)
        {
            MenuItemList = new List<ToolStripMenuItem>();
            MenuValueDict = new Dictionary<ToolStripMenuItem,int>();

            var options = OPTIONS.ToList();
            if (!options.Any(o => o.Value == currentWidth))
                options.Add(new OptionInfo() { Key = Keys.None, Value = currentWidth });

            foreach (var o in options.OrderBy(o => o.Value))
            {
                var menu         = new ToolStripMenuItem(o.Value.ToString() + "px", null, handler);
                // The digit is shown as text only; key handling goes through SelectByKey.
                if (o.Key != Keys.None)
                    menu.ShortcutKeyDisplayString = (o.Value % 10).ToString();

                MenuValueDict[menu] = o.Value;
                MenuItemList.Add(menu);
            }

            if (isChecked != null)
                UpdateChecks(isChecked);
        }

        public void UpdateChecks(int defaultValue)
        {
            UpdateChecks(d => d == defaultValue);
        }

        public void UpdateChecks(Func<int, bool> isChecked)
        {
            MenuItemList.ForEach(i => {
                i.Checked = isChecked(MenuValueDict[i]);
            });
        }

        /// <summary>
        /// Returns false with value 0 for a sender that is not one of this instance's items.
        /// </summary>
        public bool Select(object source, out int value)
        {
            value = 0;

            if (!(source is ToolStripMenuItem))
                return false;

            var menu = (ToolStripMenuItem)source;

            if (!MenuValueDict.ContainsKey(menu))
                return false;

            value = MenuValueDict[menu];
            return true;
        }

        /// <summary>
        /// D1 to D9 give 1 to 9 and D0 gives 10. On an unmapped key, result keeps its prior value
        /// and false is returned.
        /// </summary>
        public static bool SelectByKey(Keys pushedKey, ref int result)
        {
            var options = OPTIONS.Where(o => o.Key == pushedKey);
            if (!options.Any())
                return false;

            result = options.Select(o => o.Value).First();
            return true;
        }
    }
}
