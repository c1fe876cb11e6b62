/*
 * Lets a context menu respond to keyboard shortcuts while it is open. It turns the pressed key
 * into text and searches its menu items and their submenus for one whose shortcut display string
 * matches. That item is clicked and the menu closes; a key with no match goes to the base
 * handling.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public class ShortcutMenuStrip : ContextMenuStrip
    {
        private System.ComponentModel.IContainer components;

        public ShortcutMenuStrip()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This constructor skips InitializeComponent, so components stays null, which Dispose
        /// allows for.
        /// </summary>
        public ShortcutMenuStrip(IContainer container)
            : base(container)
        {

        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            /* Check the validity of Keys */
            string[] splits = keyData.ToString().Split(',');
            string keyText = string.Empty;

            // Only the key itself is kept, because modifiers appear after the first comma; for
            // Shift+A the string is "A, Shift".
            if (splits.Any())
                keyText = splits.First().Trim();

            switch (keyText)
            {
                case "Return":
                    keyText = "Enter";
                    break;
                default:
                    // Digit keys are named like "D5", so the leading D is dropped to give "5",
                    // matching how display strings show digits.
                    if (keyText.Length == 2 && keyText.StartsWith("D") && char.IsNumber(keyText, 1))
                        keyText = keyText.Substring(1);

                    break;
            }

            if (this.PerformShortcut(this.Items, keyText))
            {
                this.Close();
                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        /// <summary>
        /// process recursive call to Tool Strip Menu items
        /// </summary> 
        /// <param name="items">item reference</param> 
        /// <param name="keyText">key to be checked</param>  
        /// <returns>true, if a shortcut key is found and performed successfully, otherwise false.</returns>
        private bool PerformShortcut(ToolStripItemCollection items, string keyText)
        {
            if (items == null)
                return false;

            // The prefix order must match the display strings exactly: Shift+Ctrl+S gives "Shift +
            // Ctrl + S", so "Ctrl + Shift + S" would not match.
            string keyAtCurrState =
                (Tool.IsModifierKey(Keys.Shift) ? "Shift + " : string.Empty) +
                (Tool.IsModifierKey(Keys.Control) ? "Ctrl + " : string.Empty) +
                keyText;

            //search for Tool strip menu items and check for shortcut key
            var menuItems = items.OfType<ToolStripMenuItem>();

            foreach (var item in menuItems)
            {
                if (item.ShortcutKeyDisplayString == keyAtCurrState)
                {
                    item.PerformClick();
                    return true;
                }

                // The search is depth-first, so a submenu match wins over later siblings.
                if (this.PerformShortcut(item.DropDownItems, keyText))
                    return true;
            }

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Initialization
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
