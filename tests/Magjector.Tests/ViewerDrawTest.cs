using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class ViewerDrawTest
    {
        // #11 a blackboard opens from the toolbar; #19 a square dragged on it becomes an item.
        [Fact]
        public void ASquareDraggedOnABlackboardIsOnTheBoard()
        {
            var main = new MainForm();
            Ui.Call(main, "BlackboardButton_Click", main, EventArgs.Empty);
            Ui.Pump(500);
            var viewer = Ui.Viewer();
            Ui.Key(viewer, Keys.S);
            Ui.Drag(viewer, MouseButtons.Left, new Point(100, 100), new Point(150, 130), new Point(200, 160));

            var item = viewer.CurrentBoard.OrderItems.SelectMany(o => o).Single();
            Assert.Equal(ItemType.SQUARE, item.Mode);
            viewer.Close();
            main.Dispose();
        }
    }
}
