using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class JoinTest
    {
        // #13: an area released with Ctrl+Shift starts a join; Join after a scroll and Comp after
        // another build the scrolled content as one long image, which opens in a viewer at 100%.
        [Fact]
        public void JoinAndCompleteBuildTheScrolledImage()
        {
            using (var tall = Noise(200, 500, 1))
            using (var window = Capture.Show(Strip(tall, 0), new Point(300, 200)))
            {
                Capture.Resident(main =>
                {
                    var joiner = StartAreaJoin(main);
                    Capture.Picture(window, Strip(tall, 60));
                    Ui.Call(main, "JointButton_Click", main, EventArgs.Empty);
                    Capture.Picture(window, Strip(tall, 120));
                    Ui.Call(main, "JointCompleteButton_Click", main, EventArgs.Empty);
                    Ui.Pump(300);

                    var viewer = Ui.Viewer();
                    Assert.Equal(new Size(170, 300), viewer.CurrentBoard.SourceBitmap.Size);
                    Assert.True(Capture.Same(tall.Clone(new Rectangle(10, 10, 170, 300), tall.PixelFormat), viewer.CurrentBoard.SourceBitmap));
                    Assert.Equal(100, viewer.CurrentBoard.ZoomPower.GetPower100());
                    Assert.False(joiner.IsWorking);
                });
            }
        }

        // #13: when the new shot has no overlap with the image so far, the guide shows the error,
        // Comp opens nothing and the join goes on with its image.
        [Fact]
        public void ACompleteWithNoOverlapOpensNothingAndTheJoinGoesOn()
        {
            using (var tall = Noise(200, 500, 1))
            using (var other = Noise(200, 200, 2))
            using (var window = Capture.Show(Strip(tall, 0), new Point(300, 200)))
            {
                Capture.Resident(main =>
                {
                    var joiner = StartAreaJoin(main);
                    var image = joiner.OwnBitmap;
                    Capture.Picture(window, other);
                    var guide = JoinGuideDialog.GuideType.Start;
                    Ui.WhenShown("JoinGuideDialog", g => guide = ((JoinGuideDialog)g).JoinType);
                    Ui.Call(main, "JointCompleteButton_Click", main, EventArgs.Empty);
                    Ui.Pump(300);

                    Assert.Equal(JoinGuideDialog.GuideType.Error, guide);
                    Assert.Empty(Application.OpenForms.OfType<ViewerDialog>());
                    Assert.True(joiner.IsWorking);
                    Assert.Same(image, joiner.OwnBitmap);
                    Ui.Call(main, "JointCancelButton_Click", main, EventArgs.Empty);
                });
            }
        }

        // #13: Shift+Ctrl+S starts a join of the whole screen, and the tray menu offers only the
        // join commands; Join with Ctrl appends the next shot below, with Ctrl+Shift to the right;
        // Cancel drops the image and brings the other commands back.
        [Theory]
        [InlineData(Keys.Control, 1, 2)]
        [InlineData(Keys.Control | Keys.Shift, 2, 1)]
        public void AWholeScreenJoinAppendsStraightAndCancels(Keys held, int widths, int heights)
        {
            Capture.Resident(main =>
            {
                var joiner = Ui.Get<BitmapJoiner>(main, "BmpJoiner");
                using (Ui.Hold(Keys.Shift | Keys.Control))
                {
                    Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
                }
                var screen = Screen.PrimaryScreen.Bounds.Size;
                Assert.Equal(screen, joiner.OwnBitmap.Size);
                Assert.True(TrayOffersJoinOnly(main));
                Assert.Equal("Can not drop file while scrolling capture.", Ui.Call(main, "CheckOpenFiles", (object)new[] { "x" }));

                using (Ui.Hold(held))
                {
                    Ui.Call(main, "JointButton_Click", main, EventArgs.Empty);
                }
                Assert.Equal(new Size(screen.Width * widths, screen.Height * heights), joiner.OwnBitmap.Size);

                Ui.Call(main, "JointCancelButton_Click", main, EventArgs.Empty);
                Assert.False(joiner.IsWorking);
                Assert.False(TrayOffersJoinOnly(main));
            });
        }

        // #13: strips side by side that overlap join into the picture they were cut from.
        [Fact]
        public void JoinWithOverlapJoinsOverlappingStripsSideBySide()
        {
            using (var known = Noise(300, 120, 3))
            {
                var joiner = new BitmapJoiner() { WithoutScrollBar = true };
                joiner.Set(known.Clone(new Rectangle(0, 0, 180, 120), known.PixelFormat));

                Assert.True(joiner.JoinWithOverlap(known.Clone(new Rectangle(100, 0, 200, 120), known.PixelFormat), false));
                Assert.Equal(known.Size, joiner.OwnBitmap.Size);
                Assert.True(Capture.Same(known, joiner.OwnBitmap));
                Assert.False(joiner.VJoinEnable);
            }
        }

        // #13: Comp with a shot whose width and height both differ from the picture joins nothing
        // and says so.
        [Fact]
        public void AShotOfAnotherSizeDoesNotComplete()
        {
            using (var picture = Noise(180, 120, 3))
            using (var shot = Noise(100, 100, 4))
            {
                var joiner = new BitmapJoiner() { WithoutScrollBar = true };
                joiner.Set(picture);

                Assert.False(joiner.JoinWithOverlap(shot, true));
                Assert.Same(picture, joiner.OwnBitmap);
            }
        }

        /// <summary>Selects the area (310, 210)-(480, 390) and releases it with Ctrl+Shift held.</summary>
        private static BitmapJoiner StartAreaJoin(MainForm main)
        {
            Ui.Set(main, "ZoomPower", 100);
            Capture.Select(main, area =>
            {
                Capture.Mouse(area, "AreaForm_MouseDown", MouseButtons.Left, new Point(310, 210));
                Capture.Mouse(area, "AreaForm_MouseMove", MouseButtons.Left, new Point(480, 390));
                using (Ui.Hold(Keys.Control | Keys.Shift))
                {
                    Capture.Mouse(area, "AreaForm_MouseUp", MouseButtons.Left, new Point(480, 390));
                }
            });
            var joiner = Ui.Get<BitmapJoiner>(main, "BmpJoiner");
            Assert.True(joiner.IsWorking);
            Assert.Empty(Application.OpenForms.OfType<ViewerDialog>());
            return joiner;
        }

        private static bool TrayOffersJoinOnly(MainForm main)
        {
            Ui.Call(main, "NotifyMenuStrip_Opening", main, new CancelEventArgs());
            bool join = Ui.Get<ToolStripMenuItem>(main, "JointMenuItem").Available;
            Assert.NotEqual(join, Ui.Get<ToolStripMenuItem>(main, "MagnifyScreenMenuItem").Available);
            return join;
        }

        /// <summary>A picture of random colours, whose every row and column differs.</summary>
        private static Bitmap Noise(int width, int height, int seed)
        {
            var random = new Random(seed);
            var picture = new Bitmap(width, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    picture.SetPixel(x, y, Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                }
            }
            return picture;
        }

        /// <summary>The 200 rows of the tall picture from top on, as a window shows them scrolled.</summary>
        private static Bitmap Strip(Bitmap tall, int top)
        {
            return tall.Clone(new Rectangle(0, top, tall.Width, 200), tall.PixelFormat);
        }
    }
}
