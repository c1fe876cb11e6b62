/*
 * Lists the five system sounds as menu items and maps a chosen item back to its name, and GetVaule
 * turns a stored name into the SystemSound to play. A caller builds it with a click handler and
 * ticks the current sound with UpdateChecks. Inside the handler, it calls SelectName to get the
 * clicked name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Media;

namespace Magjector {
    public class SysSoundOptions {
        private static OptionInfo[] OPTIONS = {
            new OptionInfo() { Name = "Asterisk", Value = SystemSounds.Asterisk },
            new OptionInfo() { Name = "Beep", Value = SystemSounds.Beep },
            new OptionInfo() { Name = "Exclamation", Value = SystemSounds.Exclamation },
            new OptionInfo() { Name = "Hand", Value = SystemSounds.Hand },
            new OptionInfo() { Name = "Question", Value = SystemSounds.Question },
        };

        private class OptionInfo {
            public string Name;
            public SystemSound Value;
        }

        private Dictionary<ToolStripMenuItem, string> MenuValueDict;

        public List<ToolStripMenuItem> MenuItemList { get; private set; }

        public SysSoundOptions() {
            this.MenuItemList = null;
            this.MenuValueDict = null;
        }

        public SysSoundOptions(EventHandler handler) {
            this.MenuItemList = new List<ToolStripMenuItem>();
            this.MenuValueDict = new Dictionary<ToolStripMenuItem, string>();

            foreach(var info in OPTIONS) {
                var item = new ToolStripMenuItem(info.Name, null, handler);
                // The name serves as both the item text and its mapped value, which lets
                // UpdateChecks compare against Text.
                this.MenuValueDict[item] = info.Name;
                this.MenuItemList.Add(item);
            }
        }

        public bool UpdateChecks(string defaultName) {
            if(this.MenuItemList == null || this.MenuValueDict == null) {
                return false;
            }

            // Count walks every item, so each item's Checked is set, and it becomes true only
            // where Text equals defaultName exactly. The result is true when at least one item
            // matched, while a null or unknown name unchecks them all and gives false.
            return 0 < this.MenuItemList.Count(i => i.Checked = i.Text.Equals(defaultName));
        }

        public bool SelectName(object source, out string name) {
            name = string.Empty;
            if(!(source is ToolStripMenuItem)) {
                return false;
            }
            var item = (ToolStripMenuItem)source;
            if(this.MenuValueDict == null || !this.MenuValueDict.ContainsKey(item)) {
                return false;
            }
            name = this.MenuValueDict[item];
            return true;
        }

        public static bool GetVaule(string name, out SystemSound value) {
            value = null;
            // Uses a case-sensitive exact match against the table names. An unknown name leaves
            // value null and returns false.
            var result = OPTIONS.Where(o => o.Name.Equals(name));
            if(!result.Any()) {
                return false;
            }

            value = result.Select(o => o.Value).First();
            return true;
        }
    }
}
