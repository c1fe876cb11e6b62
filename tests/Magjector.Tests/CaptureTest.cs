/*
 * Exercises the program's capture features through its private handlers: a test builds a picture
 * of four coloured quadrants with Capture.Quadrants, puts it on screen with Capture.Show, runs a
 * MainForm in resident mode with Capture.Resident, presses S with Capture.Select, and then reads
 * the viewer that opens. Form handlers are registered with Ui.WhenShown or Ui.Answer before the
 * click that opens the form, and modifier keys are held with Ui.Hold only around that click.
 * Results are checked pixel for pixel with Capture.Same, or on the live screen with Capture.Shows,
 * which retries while the screen catches up.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    public class CaptureTest
    {
        // #4 S: the selection frame snaps to a window on the screen, and a click takes it; at Auto
        // the viewer shows that window's picture filling the screen width, magnified on screen.
        [Fact]
        public void MagnifyScreenSnapsToAWindowAndShowsItAtAutoZoom()
        {
            // A 160 x 100 picture whose window covers the screen from (200, 150) to (360, 250).
            using (var picture = Capture.Quadrants(160, 100))
            using (var window = Capture.Show(picture, new Point(200, 150)))
            {
                Capture.Resident(main =>
                {
                    Capture.Select(main, area =>
                    {
                        // This point lies inside the window, 3 pixels from its left edge. The move
                        // snaps the frame to the window, and the press and release at the same
                        // point make a click rather than a drag.
                        var nearLeftEdge = new Point(203, 200);
                        Capture.Mouse(area, "AreaForm_MouseMove", MouseButtons.None, nearLeftEdge);
                        Capture.Mouse(area, "AreaForm_MouseDown", MouseButtons.Left, nearLeftEdge);
                        Capture.Mouse(area, "AreaForm_MouseUp", MouseButtons.Left, nearLeftEdge);
                    });

                    var viewer = Ui.Viewer();
                    // The Auto zoom is the working width times 100 over the picture width, in
                    // integer steps; a working width of 1920 gives 1920 * 100 / 160 = 1200.
                    int zoom = Screen.PrimaryScreen.WorkingArea.Width * 100 / picture.Width;
                    // With no offset, Same needs the captured bitmap to match the picture exactly,
                    // so the snap took the window and nothing around it.
                    Assert.True(Capture.Same(picture, viewer.CurrentBoard.SourceBitmap));
                    Assert.Equal(zoom, viewer.CurrentBoard.ZoomPower.GetPower100());
                    Assert.True(Capture.Shows(viewer, picture, zoom));
                    viewer.Close();
                });
            }
        }

        // #4/#5: a selection closed by Esc or the right button opens no viewer and forgets the
        // last area, so Shift+S has nothing to magnify again.
        [Theory]
        [InlineData("Escape")]
        [InlineData("RightButton")]
        public void ACancelledSelectionOpensNothingAndForgetsTheArea(string how)
        {
            using (var picture = Capture.Quadrants(160, 100))
            using (var window = Capture.Show(picture, new Point(200, 150)))
            {
                Capture.Resident(main =>
                {
                    // A fixed zoom of 200 lets the first drag open a viewer, which is closed at
                    // once.
                    Ui.Set(main, "ZoomPower", 200);
                    Capture.Select(main, area => Capture.Drag(area, new Point(210, 160), new Point(290, 210)));
                    Ui.Viewer().Close();
                    // The count is taken after that viewer is closed, so any viewer that the Shift
                    // press below opens would raise it.
                    int viewers = Application.OpenForms.OfType<ViewerDialog>().Count();

                    Capture.Select(main, area =>
                    {
                        if (how == "Escape")
                        {
                            // Esc arrives as a key release, and the right button as a mouse
                            // release. Either one ends the selection without choosing an area.
                            Ui.Call(area, "AreaForm_KeyUp", area, new KeyEventArgs(Keys.Escape));
                        }
                        else
                        {
                            Capture.Mouse(area, "AreaForm_MouseUp", MouseButtons.Right, new Point(250, 180));
                        }
                    });
                    // Shift repeats the last area, so after a cancel it must find nothing to
                    // magnify.
                    using (Ui.Hold(Keys.Shift))
                    {
                        Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
                    }
                    // The pump lets a viewer that the Shift press may have opened appear before
                    // the count is taken again.
                    Ui.Pump();

                    Assert.Equal(viewers, Application.OpenForms.OfType<ViewerDialog>().Count());
                });
            }
        }

        // #5: Shift+S magnifies the last area again at once; Ctrl+S the whole screen at 100%.
        [Fact]
        public void ShiftMagnifiesTheSameAreaAgainAndCtrlTheWholeScreen()
        {
            using (var picture = Capture.Quadrants(160, 100))
            using (var window = Capture.Show(picture, new Point(200, 150)))
            {
                Capture.Resident(main =>
                {
                    Ui.Set(main, "ZoomPower", 200);
                    Capture.Select(main, area => Capture.Drag(area, new Point(210, 160), new Point(290, 210)));
                    Ui.Viewer().Close();
                    // Lets the closed viewer go before the next press.
                    Ui.Pump(300);
                    // The drag from (210, 160) to (290, 210) over a window at (200, 150) covers
                    // the picture from (10, 10), 80 x 50 pixels. The clone is that part.
                    var part = picture.Clone(new Rectangle(10, 10, 80, 50), picture.PixelFormat);

                    bool selected = false;
                    // Any selection form that opens is closed at once and recorded. The check at
                    // the end shows that neither Shift nor Ctrl asks for a new area.
                    using (Ui.Answer("AreaForm", area => { selected = true; area.Close(); }))
                    {
                        using (Ui.Hold(Keys.Shift))
                        {
                            Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
                        }
                        Ui.Pump(300);
                        var again = Ui.Viewer();
                        Assert.True(Capture.Same(part, again.CurrentBoard.SourceBitmap));
                        // The repeat keeps the zoom of 200 set before the first drag.
                        Assert.Equal(200, again.CurrentBoard.ZoomPower.GetPower100());
                        again.Close();
                        Ui.Pump(300);

                        using (Ui.Hold(Keys.Control))
                        {
                            Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
                        }
                        Ui.Pump(300);
                        var whole = Ui.Viewer();
                        // Ctrl takes the whole primary screen, with the picture found where its
                        // window stands, at 100%.
                        Assert.Equal(Screen.PrimaryScreen.Bounds.Size, whole.CurrentBoard.SourceBitmap.Size);
                        Assert.True(Capture.Same(picture, whole.CurrentBoard.SourceBitmap, new Point(200, 150)));
                        Assert.Equal(100, whole.CurrentBoard.ZoomPower.GetPower100());
                        whole.Close();
                    }
                    Assert.False(selected);
                });
            }
        }

        // #5/#9: on a picture larger than the screen the area is chosen on a reduced preview;
        // Shift magnifies the same part of the picture again.
        [Fact]
        public void ShiftMagnifiesTheSameAreaOfAPictureLargerThanTheScreen()
        {
            var screen = Screen.PrimaryScreen.Bounds.Size;
            // The picture is twice the screen in each direction, so the selection is made on a
            // reduced preview.
            var path = Ui.PictureFile("big.png", screen.Width * 2, screen.Height * 2, Color.Red, Color.Blue);
            Capture.Resident(main =>
            {
                Ui.Set(main, "ZoomPower", 200);
                // The drag covers 80 x 50 preview pixels around the middle of the screen's width.
                Ui.WhenShown("AreaForm", area => Capture.Drag(area, new Point(screen.Width / 2 - 40, 20), new Point(screen.Width / 2 + 40, 70)));
                var first = Ui.Open(main, false, path).CurrentBoard.SourceBitmap;
                ViewerDialog again;
                using (Ui.Hold(Keys.Shift))
                {
                    again = Ui.Open(main, false, path);
                }

                // The 80 x 50 drag on the preview comes back as 160 x 100 pixels of a picture that
                // is twice the screen, and the Shift open must yield the same pixels as the first.
                Assert.Equal(new Size(160, 100), again.CurrentBoard.SourceBitmap.Size);
                Assert.True(Capture.Same(first, again.CurrentBoard.SourceBitmap));
            });
        }

        // #6 Alt+Ctrl+Shift+S: the live window shows the screen around the pointer magnified, and
        // follows the pointer; Esc closes it and the toolbar (here the tray icon) comes back.
        [Fact]
        public void LiveModeShowsTheScreenAroundThePointerMagnified()
        {
            using (var picture = Capture.Quadrants(160, 100))
            using (var window = Capture.Show(picture, new Point(100, 100)))
            {
                Capture.Resident(main =>
                {
                    Ui.Set(main, "ZoomPower", 200);
                    // The flags are filled in while the live window is shown and are checked after
                    // the click returns.
                    bool shown = false, aroundPointer = false, iconHidden = false;
                    Ui.WhenShown("LiveViewerDialog", live =>
                    {
                        iconHidden = !Ui.Get<NotifyIcon>(main, "MainNotifyIcon").Visible;
                        // The pointer sits 10 pixels above and left of the picture, so the capture
                        // rectangle contains the picture's corner only because it follows the
                        // pointer.
                        Cursor.Position = new Point(90, 90);
                        Ui.Pump(300);
                        // The live window's capture rectangle is passed as sourceAt, so the check
                        // allows for wherever the rectangle lies around the pointer.
                        shown = Capture.Shows(live, picture, 200, new Point(100, 100), Ui.Get<Rectangle>(live, "CaptureRect").Location);
                        aroundPointer = Ui.Get<Rectangle>(live, "CaptureRect").Contains(Cursor.Position);
                        // Esc closes the live window. The last two asserts need it gone and the
                        // tray icon visible again.
                        Ui.Call(live, "LiveViewerDialog_KeyUp", live, new KeyEventArgs(Keys.Escape));
                    });
                    using (Ui.Hold(Keys.Alt | Keys.Control | Keys.Shift))
                    {
                        Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
                    }

                    Assert.True(iconHidden);
                    Assert.True(shown);
                    Assert.True(aroundPointer);
                    Assert.Empty(Application.OpenForms.OfType<LiveViewerDialog>());
                    Assert.True(Ui.Get<NotifyIcon>(main, "MainNotifyIcon").Visible);
                });
            }
        }

        // #10 C: clipboard text opens a text board; one line naming a file opens that file; a
        // file list opens its file.
        [Theory]
        [InlineData("text")]
        [InlineData("path")]
        [InlineData("files")]
        public void MagnifyClipboardOpensTextAPathOrAFileList(string content)
        {
            string folder = Ui.TempFolder();
            string file = Path.Combine(folder, "note.txt");
            // The trailing newline, and any carriage returns the board keeps, do no harm: the
            // assert trims each line and drops empty ones.
            File.WriteAllText(file, "from the file\nsecond\n");
            // A plain MainForm is enough here, as no screen capture hides or shows the toolbar.
            var main = new MainForm();
            try
            {
                if (content == "text")
                {
                    Clipboard.SetText("alpha\nbeta");
                }
                else if (content == "path")
                {
                    Clipboard.SetText(file);
                }
                else
                {
                    Clipboard.SetFileDropList(new StringCollection() { file });
                }
                Ui.Call(main, "ZoomClipboardButton_Click", main, EventArgs.Empty);
                Ui.Pump(300);

                var board = Ui.Viewer().CurrentBoard;
                Assert.Equal(content == "text" ? new[] { "alpha", "beta" } : new[] { "from the file", "second" },
                    board.BackTextList.Select(l => l.Trim()).Where(l => l.Length > 0));
                // A board made from text has an empty name. A board opened from a file is named
                // after its path plus ".magjector", both for a path given as text and for a file
                // list.
                Assert.Equal(content == "text" ? string.Empty : file + ".magjector", board.Name);
                Ui.Viewer().Close();
            }
            finally
            {
                // Clearing the clipboard keeps the content set here out of later tests.
                Clipboard.Clear();
                main.Dispose();
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>Pictures on the screen and the program's area selection, for the capture tests.</summary>
    internal static class Capture
    {
        /// <summary>A picture of four plain quadrants.</summary>
        public static Bitmap Quadrants(int width, int height)
        {
            // The top-left quadrant keeps the background colour and the other three are filled
            // over it.
            var picture = new Bitmap(width, height);
            using (var g = Graphics.FromImage(picture))
            {
                g.Clear(Color.FromArgb(200, 30, 40));
                // Using width - width / 2 lets the right quadrants reach the last column for odd
                // sizes: a width of 161 gives a left half of 80 and a right half of 81.
                g.FillRectangle(new SolidBrush(Color.FromArgb(10, 220, 90)), width / 2, 0, width - width / 2, height / 2);
                g.FillRectangle(new SolidBrush(Color.FromArgb(12, 34, 56)), 0, height / 2, width / 2, height - height / 2);
                g.FillRectangle(new SolidBrush(Color.FromArgb(250, 240, 20)), width / 2, height / 2, width - width / 2, height - height / 2);
            }
            return picture;
        }

        /// <summary>Shows the picture in a titled top-most window and waits until the screen shows it.</summary>
        public static Form Show(Bitmap picture, Point at)
        {
            // With no border, the window's top-left corner is the picture's at the given point.
            // Keeping it top-most keeps other windows from covering it in a screenshot.
            var form = new Form()
            {
                Text = "picture",
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,
                Bounds = new Rectangle(at, picture.Size),
                BackgroundImage = picture,
                TopMost = true,
            };
            form.Show();
            // Up to 50 rounds of 100 ms, about five seconds, stopping once a screenshot shows the
            // picture in place. The form is returned either way, and a later check fails if it
            // never appeared.
            for (int i = 0; i < 50; i++)
            {
                Ui.Pump(100);
                using (var shot = Tool.GetScreenImage(Screen.PrimaryScreen))
                {
                    if (Same(picture, shot, at))
                    {
                        break;
                    }
                }
            }
            return form;
        }

        /// <summary>Changes the picture that the window shows, as a scroll would.</summary>
        public static void Picture(Form window, Bitmap picture)
        {
            // Refresh repaints at once, and the pump gives the screen time to show the new
            // picture.
            window.BackgroundImage = picture;
            window.Refresh();
            Ui.Pump(300);
        }

        /// <summary>
        /// Runs the action with a MainForm in resident mode (as from the tray), which hides and
        /// shows the tray icon around a capture instead of the toolbar, so the form is never shown.
        /// </summary>
        public static void Resident(Action<MainForm> action)
        {
            // The resident state is undone only after the action, and after any viewer it left is
            // closed.
            var resident = Ui.Resident();
            var main = new MainForm();
            try
            {
                action(main);
            }
            finally
            {
                // Closing viewers in the finally block keeps a failed assert from leaving a viewer
                // open for the next test.
                Ui.CloseViewers();
                resident.Dispose();
                main.Dispose();
            }
        }

        /// <summary>Presses S on the main form and drives the area selection with the action.</summary>
        public static void Select(MainForm main, Action<Form> select)
        {
            // The handler is registered before the click, because the click opens the area form.
            Ui.WhenShown("AreaForm", select);
            Ui.Call(main, "ZoomScreenButton_Click", main, EventArgs.Empty);
            Ui.Pump(300);
        }

        public static void Drag(Form area, Point from, Point to)
        {
            // A drag is a left press at one point, a move to the other with the button held, and a
            // release there.
            Mouse(area, "AreaForm_MouseDown", MouseButtons.Left, from);
            Mouse(area, "AreaForm_MouseMove", MouseButtons.Left, to);
            Mouse(area, "AreaForm_MouseUp", MouseButtons.Left, to);
        }

        public static void Mouse(Form area, string handler, MouseButtons button, Point at)
        {
            // A move with no button counts zero clicks and any pressed button counts one, with no
            // wheel delta.
            Ui.Call(area, handler, area, new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, at.X, at.Y, 0));
        }

        /// <summary>Whether the image holds the picture, pixel for pixel, at the point.</summary>
        public static bool Same(Bitmap picture, Bitmap image, Point at = default(Point))
        {
            // A missing image, or one too small to hold the picture at the point, counts as a
            // mismatch rather than throwing on an out-of-range pixel.
            if (image == null || image.Width < at.X + picture.Width || image.Height < at.Y + picture.Height)
            {
                return false;
            }
            for (int y = 0; y < picture.Height; y++)
            {
                for (int x = 0; x < picture.Width; x++)
                {
                    // ToArgb compares the full colour value, alpha included.
                    if (image.GetPixel(at.X + x, at.Y + y).ToArgb() != picture.GetPixel(x, y).ToArgb())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the form shows the picture, which is at pictureAt in what the form shows from
        /// sourceAt on, magnified by zoom %: checked at the middle of each quadrant.
        /// </summary>
        public static bool Shows(Form form, Bitmap picture, int zoom, Point pictureAt = default(Point), Point sourceAt = default(Point))
        {
            // Up to 20 rounds of 100 ms, because a magnified window may need several paints before
            // it shows the picture.
            for (int i = 0; i < 20; i++)
            {
                Ui.Pump(100);
                using (var shot = Tool.GetScreenImage(Screen.PrimaryScreen))
                {
                    // The quadrant middles sit at quarter and three-quarter positions; for 160 x
                    // 100 they are (40, 25), (120, 25), (40, 75) and (120, 75). They lie far from
                    // the colour borders, so rounding by a pixel still lands in the same colour.
                    var middles = new[] { 1, 3 }.SelectMany(qy => new[] { 1, 3 }.Select(qx => new Point(picture.Width * qx / 4, picture.Height * qy / 4)));
                    if (middles.All(p =>
                    {
                        // The picture point is moved into the form's source, then scaled by zoom
                        // with integer division. With pictureAt (100, 100), sourceAt (60, 70), the
                        // point (40, 25) and a zoom of 200, the form point is (160, 110) before
                        // conversion to the screen.
                        var on = form.PointToScreen(new Point((pictureAt.X - sourceAt.X + p.X) * zoom / 100, (pictureAt.Y - sourceAt.Y + p.Y) * zoom / 100));
                        return shot.GetPixel(on.X, on.Y).ToArgb() == picture.GetPixel(p.X, p.Y).ToArgb();
                    }))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
