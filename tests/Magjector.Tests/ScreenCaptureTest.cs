/*
 * Checks that a screen capture of the primary screen gives back, pixel for pixel and at the right
 * spot, a picture shown by a borderless topmost form. Drawing on screen lags behind Show, so the
 * test polls. It pumps messages, waits and captures again until Capture.Same finds the picture at
 * the form's location or fifty tries pass. Then it checks the shot's size and the match.
 */
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class ScreenCaptureTest
    {
        // Magnify Screen (#4) starts from Tool.GetScreenImage: a picture shown on the screen comes
        // back pixel for pixel at its place (on Linux through stubs/win32).
        [Fact]
        public void CapturesThePictureOnTheScreen()
        {
            using (var picture = new Bitmap(120, 80))
            using (var form = new Form())
            {
                using (var g = Graphics.FromImage(picture))
                {
                    // The three colours sit in different quadrants, so a capture that is shifted
                    // or flipped against the form differs from the picture.
                    g.Clear(Color.FromArgb(200, 30, 40));
                    g.FillRectangle(new SolidBrush(Color.FromArgb(10, 220, 90)), 60, 0, 60, 40);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(12, 34, 56)), 0, 40, 60, 40);
                }
                form.FormBorderStyle = FormBorderStyle.None;
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = new Rectangle(70, 50, 120, 80);
                form.BackgroundImage = picture;
                form.TopMost = true;
                form.Show();

                Bitmap shot = null;
                // At most 50 tries of 100 ms each, so the form gets about five seconds to appear
                // before the assertions run on the last shot.
                for (int i = 0; i < 50 && !Capture.Same(picture, shot, form.Location); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(100);
                    // Only the newest shot is kept alive; each older one is disposed before it is
                    // replaced, and the last is disposed at the end.
                    shot?.Dispose();
                    shot = Tool.GetScreenImage(Screen.PrimaryScreen);
                }
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, shot.Size);
                Assert.True(Capture.Same(picture, shot, form.Location));
                shot.Dispose();
            }
        }
    }
}
