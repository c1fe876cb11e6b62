/*
 * Builds a fixed table of density percentages from 10 to 100, each tied to a function key. An
 * instance turns the table into menu items that use the caller's click handler. It keeps a map
 * from each item to its value, so Select can turn a click's sender back into a percentage, and it
 * sets check marks from a predicate. The static members read the same table directly, with no menu
 * involved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public class DensityOptions
    {
        private class OptionInfo
        {
            public Keys Key;
            public int Value;
        }

        /// <summary>濃度のデフォルト値</summary>
        public static int DEFAULT_VALUE = 100;

        /// <summary>
        /// The table runs from F10 down to F1, so menus and GetValueList go from 100% down to 10%.
        /// Each key appears once, so SelectByKey finds at most one entry.
        /// </summary>
        private static OptionInfo[] OPTIONS = new[] {
            new OptionInfo() {
                Key    = Keys.F10,
                Value  = 100,
            },
            new OptionInfo() {
                Key    = Keys.F9,
                Value  = 90,
            },
            new OptionInfo() {
                Key    = Keys.F8,
                Value  = 80,
            },
            new OptionInfo() {
                Key    = Keys.F7,
                Value  = 70,
            },
            new OptionInfo() {
                Key    = Keys.F6,
                Value  = 60,
            },
            new OptionInfo() {
                Key    = Keys.F5,
                Value  = 50,
            },
            new OptionInfo() {
                Key    = Keys.F4,
                Value  = 40,
            },
            new OptionInfo() {
                Key    = Keys.F3,
                Value  = 30,
            },
            new OptionInfo() {
                Key    = Keys.F2,
                Value  = 20,
            },
            new OptionInfo() {
                Key    = Keys.F1,
                Value  = 10,
            },
        };

        public List<ToolStripMenuItem> MenuItemList { get; private set; }

        private Dictionary<ToolStripMenuItem, int> MenuValueDict;

        /// <summary>
        /// Both collections stay null, so UpdateChecks does nothing and Select always returns
        /// false.
        /// </summary>
        public DensityOptions()
        {
            MenuItemList  = null;
            MenuValueDict = null;
        }

        public DensityOptions(EventHandler handler, Func<int, bool> isChecked = null)
        {
            MenuItemList = new List<ToolStripMenuItem>();
            MenuValueDict = new Dictionary<ToolStripMenuItem,int>();

            foreach (var o in OPTIONS)
            {
                var menu         = new ToolStripMenuItem(o.Value.ToString() + "%", null, handler);
                // Only the key name is shown beside the item and no real shortcut is assigned, so
                // key presses must be handled elsewhere, for example through SelectByKey.
                menu.ShortcutKeyDisplayString = o.Key.ToString();

                MenuValueDict[menu] = o.Value;
                MenuItemList.Add(menu);
            }

            if (isChecked != null)
                UpdateChecks(isChecked);
        }

        public void UpdateChecks(int defaultValue)
        {
            // Only the item whose value equals the argument is checked: 70 checks "70%" and clears
            // the rest, while a value not in the table clears every item.
            UpdateChecks(d => d == defaultValue);
        }

        public void UpdateChecks(Func<int, bool> isChecked)
        {
            if (MenuItemList == null || MenuValueDict == null)
                return;

            MenuItemList.ForEach(i => {
                i.Checked = isChecked(MenuValueDict[i]);
            });
        }

        public bool Select(object source, out int value)
        {
            value = 0;

            // The source is expected to be the sender passed to the click handler. Items from
            // another instance and any other sender return false, with value set to 0.
            if (!(source is ToolStripMenuItem))
                return false;

            var menu = (ToolStripMenuItem)source;

            if (MenuValueDict == null || !MenuValueDict.ContainsKey(menu))
                return false;

            value = MenuValueDict[menu];
            return true;
        }

        public static List<int> GetValueList()
        {
            return OPTIONS.Select(o => o.Value).ToList();
        }

        public static bool SelectByKey(Keys pushedKey, ref int result)
        {
            // When no key matches, result keeps whatever value the caller passed in.
            var options = OPTIONS.Where(o => o.Key == pushedKey);
            if (!options.Any())
                return false;

            result = options.Select(o => o.Value).First();
            return true;
        }
    }
}
