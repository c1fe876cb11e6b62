/*
 * Turns a set of integer choices into menu items, labelled by the format function and wired to one
 * shared click handler. Select maps a clicked item back to its integer, and either UpdateChecks
 * overload sets the check marks. The parameterless constructor leaves the collections null, so
 * both overloads do nothing and Select returns false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Magjector
{
    public class IntOptions
    {
        public List<ToolStripMenuItem> MenuItemList { get; private set; }
        private Dictionary<ToolStripMenuItem, int> MenuValueDict;

        public IntOptions()
        {
            MenuItemList = null;
            MenuValueDict = null;
        }

        public IntOptions(int[] optionValues, Func<int, string> format, EventHandler handler)
        {
            MenuItemList = new List<ToolStripMenuItem>();
            MenuValueDict = new Dictionary<ToolStripMenuItem, int>();
            // Duplicate values give separate items that map to the same integer.
            foreach (var v in optionValues)
            {
                var item = new ToolStripMenuItem(format(v), null, handler);
                MenuValueDict[item] = v;
                MenuItemList.Add(item);
            }
        }

        public void UpdateChecks(int defaultValue)
        {
            if (MenuItemList == null || MenuValueDict == null) return;
            // Every listed item was added to the dictionary, so this lookup cannot miss.
            MenuItemList.ForEach(i => i.Checked = MenuValueDict[i] == defaultValue);
        }

        public void UpdateChecks(Func<int, bool> isChecked)
        {
            if (MenuItemList == null || MenuValueDict == null) return;
            // The predicate can check several items at once, or none.
            MenuItemList.ForEach(i => i.Checked = isChecked(MenuValueDict[i]));
        }

        public bool Select(object source, out int value)
        {
            // On false, value stays 0, which callers must not treat as a valid choice.
            value = 0;
            if (!(source is ToolStripMenuItem)) return false;
            ToolStripMenuItem item = (ToolStripMenuItem)source;
            if (MenuValueDict == null || !(MenuValueDict.ContainsKey(item))) return false;
            value = MenuValueDict[item];
            return true;
        }
    }
}
