/*
 * Builds the zoom-level menu: an "Original Size" item, a separator, then one item for each
 * percentage from 100% to 500%. Every item shares the click handler it is given. Select maps a
 * clicked item back to its zoom value, and UpdateChecks marks the item for the current zoom. The
 * parameterless constructor leaves both collections null, so UpdateChecks then does nothing and
 * Select returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public class ImageZoomPowerOption
    {
        public static int ORIGINAL_SIZE = 0;
        public List<ToolStripItem> MenuItemList { get; private set; }
        private Dictionary<ToolStripItem, int> MenuValueDict;
        private static int[] ZOOM_POWERS = new int[] { 100, 120, 150, 200, 250, 300, 400, 500 };

        public ImageZoomPowerOption()
        {
            MenuItemList = null;
            MenuValueDict = null;
        }

        public ImageZoomPowerOption(EventHandler handler)
        {
            MenuItemList = new List<ToolStripItem>();
            MenuValueDict = new Dictionary<ToolStripItem, int>();

            Action<int, string> addItem = (v, t) =>
                {
                    var item = new ToolStripMenuItem(t, null, handler);
                    MenuValueDict[item] = v;
                    MenuItemList.Add(item);
                };

            // An entry with value -1 becomes a separator with no dictionary entry, so the list
            // holds 10 entries but only 9 are mapped.
            foreach (var item in new[] { 
                new { 
                    Value = ORIGINAL_SIZE, 
                    Title = "Original Size" },
                new { 
                    Value = -1, 
                    Title = "" }}
                    .Concat(ZOOM_POWERS.Select(x => new { Value = x, Title = x.ToString() + "%" })))
            {
                if (item.Value != -1)
                    addItem(item.Value, item.Title);
                else
                    MenuItemList.Add(new ToolStripSeparator());
            }
        }

        public void UpdateChecks(int defaultZoom)
        {
            if (MenuItemList == null || MenuValueDict == null) return;
            // OfType skips the separator, which would otherwise fail the dictionary lookup. For
            // example, UpdateChecks(150) checks only "150%" and shows "Z" beside it; a zoom value
            // not in the list leaves nothing checked.
            foreach (var item in 
                MenuItemList.OfType<ToolStripMenuItem>())
            {
                item.Checked = MenuValueDict[item] == defaultZoom;
                item.ShortcutKeyDisplayString = item.Checked ? "Z" : string.Empty;
            }
        }

        public bool Select(object source, out int value)
        {
            // On false, value stays ORIGINAL_SIZE (0), so callers must check the result.
            value = ORIGINAL_SIZE;
            if (!(source is ToolStripMenuItem)) return false;
            ToolStripMenuItem item = (ToolStripMenuItem)source;
            if (MenuValueDict == null || !(MenuValueDict.ContainsKey(item))) return false;
            value = MenuValueDict[item];
            return true;
        }
    }
}
