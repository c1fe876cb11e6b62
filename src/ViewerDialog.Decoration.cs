/*
 * Adds a filled companion item for each selected item that can take a decorative fill and is not
 * already filled. The new item copies the source item's zoom and points and uses the current
 * drawing settings.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Magjector
{
    public partial class ViewerDialog
    {
        /// <summary>
        /// 塗りつぶし項目の追加
        /// </summary>
        private void AddFillItem()
        {
            // This runs before the settings are read, so any change it makes to them is used for
            // the new items.
            SetAutoColor();

            var color = Properties.Settings.Default.DrawColor;
            var density = Properties.Settings.Default.DrawDensity;
            var lineWidth = Properties.Settings.Default.LineWidth;
            var lineStyle = Properties.Settings.Default.LineStyle ?? string.Empty;
            var hatch = Properties.Settings.Default.Hatch;
            var punch = Properties.Settings.Default.Punch;

            var bHistory = false;

            foreach (var item in GetFillerTargetItems())
            {
                ItemType itemType;
                if (item.GetFillerItemType(out itemType))
                {
                    // The history entry is pushed only once, for the first item that gets a
                    // filler, so a run that adds nothing records no history.
                    if (!bHistory)
                    {
                        bHistory = true;
                        PushHistory("Decorate Fill");
                    }

                    var fillerItem = new DrawItem(itemType, color, density, lineWidth, lineStyle, true, hatch, punch, item.Zoom, item.Points, null, null);
                    CurrentBoard.InsertItem(item, fillerItem, false);
                }
            }
            // SettleModify is called even when no filler was added.
            SettleModify();
        }
        private IEnumerable<DrawItem> GetFillerTargetItems()
        {
            // An item qualifies when decorative fill is enabled and either it has no fill option
            // or its Fill is off.
            return ModifyItemList.Where(i => i.IsDecorateFillerEnabled() && (!i.IsFillEnabled() || !i.Fill));
        }
    }
}
