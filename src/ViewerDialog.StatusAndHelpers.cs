/*
 * Viewer dialog helpers: one maps a zoomed coordinate between rectangles, and one labels an
 * interval menu and builds its items on first use.
 */
using System;
using System.Windows.Forms;

namespace Magjector
{
    public partial class ViewerDialog : Form
    {
        public enum UIStatus { Draw, AutoScroll, Fold, TextFold, ModifyMove, ModifyDuplicate, ModifyResize, ChangeOrder, Presentation, Roulette }

        private static int ResizeCoordinate(int pxy, int cLT, int cWH, int rLT, int rWH, double zm)
        {
            // adjust pos and size pxy of Child Client System.Drawing.Rectangle in Parent Client System.Drawing.Rectangle
            if (cWH <= 0) return pxy;
            double poc = (double)(rWH) / (double)(cWH);
            double po = pxy / zm;
            // Unzooms, shifts into the target rectangle, rezooms and rounds half up; e.g. pxy 100,
            // zm 2, cLT 10, cWH 50, rLT 0, rWH 100 gives 160.
            return (int)Math.Floor((rLT + (po - cLT) * poc) * zm + 0.5);
        }

        private static void UpdateIntervalMenu(int intervalMs, ref IntOptions options, ToolStripMenuItem parentMenu, string caption, EventHandler handler)
        {
            string ToSecondsText(int intMs)
            {
                // Integer division truncates, so 1250 ms shows as "1.2 s".
                int tenths = intMs / 100;
                return String.Format("{0}.{1} s", tenths / 10, tenths % 10);
            }

            parentMenu.Text = String.Format("{0} ({1})", caption, ToSecondsText(intervalMs));
            // Items are built and added only once; later calls reuse them through ref and only
            // refresh the checks.
            if (options == null)
            {
                options = new IntOptions(Constants.SLIDESHOW_INTERVAL_VALUES, ToSecondsText, handler);
                parentMenu.DropDownItems.AddRange(options.MenuItemList.ToArray());
            }
            options.UpdateChecks(intervalMs);
        }
    }
}
