using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Magjector.Tests
{
    /// <summary>
    /// Board viewer jobs: resize, trim and cut (#33), auto-scroll (#34), fold (#35), blink (#36),
    /// background (#37), copy the picture (#41) and print (#42).
    /// </summary>
    public class ViewerBoardEditTest
    {
        // #33 Ctrl+Z: the resize dialog sets the board's size, and its picture is stretched to it.
        [Fact]
        public void CtrlZResizesTheBoardAndStretchesItsPicture()
        {
            using (var b = BoardRun.Picture(1600, 1200))
            {
                Ui.WhenShown("ResizeDialog", d =>
                {
                    Ui.Get<NumericUpDown>(d, "WidthUpDown").Value = 800;
                    Ui.Get<NumericUpDown>(d, "HeightUpDown").Value = 600;
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.Z | Keys.Control);

                Assert.Equal(new Size(800, 600), new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(new Size(800, 600), b.Board.SourceBitmap.Size);
                Assert.Equal(Color.Blue.ToArgb(), b.Paint().GetPixel(500, 100).ToArgb());
            }
        }

        // #33 the resize dialog refuses a board past Constants.TOTAL_PIXEL_MAX and stays open.
        [Fact]
        public void ResizeRefusesABoardPastTheAreaLimit()
        {
            using (var b = BoardRun.Picture(400, 300))
            {
                string message = null;
                var stayed = false;
                Ui.WhenShown("ResizeDialog", d =>
                {
                    Ui.Get<NumericUpDown>(d, "WidthUpDown").Value = 4000;
                    Ui.Get<NumericUpDown>(d, "HeightUpDown").Value = 1001;
                    message = Ui.MessageOf(() => Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty));
                    stayed = d.Visible;
                    Ui.Call(d, "CloseButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.Z | Keys.Control);

                Assert.Contains(Constants.TOTAL_PIXEL_MAX.ToString(), message);
                Assert.True(stayed);
                Assert.Equal(new Size(400, 300), new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(0, b.UndoCount);
            }
        }

        // #33 Shift+T trims or expands each edge and moves the items with it; no pixels is refused.
        [Fact]
        public void ShiftTTrimsAndExpandsTheEdgesButRefusesAnEmptyBoard()
        {
            using (var b = BoardRun.Picture(400, 300))
            {
                var item = b.Board.AddItem(ItemType.SQUARE, Color.Red, 100, 3, string.Empty, false, string.Empty, false, new Rectangle(250, 100, 50, 50));
                string message = null;
                Ui.WhenShown("TrimExpandDialog", d =>
                {
                    Ui.Get<NumericUpDown>(d, "LeftUpDown").Value = -399;
                    Ui.Get<NumericUpDown>(d, "RightUpDown").Value = -1;
                    message = Ui.MessageOf(() => Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty));
                    Ui.Get<NumericUpDown>(d, "LeftUpDown").Value = -200;
                    Ui.Get<NumericUpDown>(d, "RightUpDown").Value = 0;
                    Ui.Get<NumericUpDown>(d, "TopUpDown").Value = 50;
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.T | Keys.Shift);

                Assert.NotNull(message);
                Assert.Equal(new Size(200, 350), new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(new Rectangle(50, 150, 50, 50), b.Board.GetItemOutlineRect(item));
            }
        }

        // #33 Shift+Home trims what lies above and left of the view; Ctrl+Home trims to the view.
        [Theory]
        [InlineData(Keys.Home | Keys.Shift, false)]
        [InlineData(Keys.Home | Keys.Control, true)]
        public void TrimKeysCutTheBoardToTheView(Keys key, bool toWindow)
        {
            var size = BoardRun.Screens(2, 2);
            using (var b = BoardRun.Picture(size))
            {
                b.Key(Keys.D);
                b.Drag(new Point(400, 300), new Point(200, 200), new Point(100, 100));
                var client = b.Viewer.ClientSize;
                b.Key(key);

                var expected = toWindow ? client : new Size(size.Width - 300, size.Height - 200);
                Assert.Equal(expected, new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(Point.Empty, b.Viewer.AutoScrollPosition);
            }
        }

        // #33 the Trimmer (Shift+@) keeps the dragged frame only.
        [Fact]
        public void TheTrimmerKeepsTheDraggedFrame()
        {
            using (var b = BoardRun.Picture(800, 600))
            {
                b.Key(Keys.Oemtilde | Keys.Shift);
                b.Drag(new Point(100, 50), new Point(200, 150), new Point(300, 250));

                Assert.Equal(new Size(200, 200), new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(new Size(200, 200), b.Board.SourceBitmap.Size);
            }
        }

        // #33 the cutters (Shift+Ctrl+H / V) remove the dragged band; items past it move back; the undo
        // names the cutter.
        [Theory]
        [InlineData(Keys.H, true)]
        [InlineData(Keys.V, false)]
        public void TheCuttersRemoveTheDraggedBand(Keys key, bool columns)
        {
            using (var b = BoardRun.Picture(800, 600))
            {
                var item = b.Board.AddItem(ItemType.SQUARE, Color.Red, 100, 3, string.Empty, false, string.Empty, false, new Rectangle(400, 400, 50, 50));
                b.Key(key | Keys.Shift | Keys.Control);
                b.Drag(new Point(100, 100), new Point(150, 150), new Point(200, 200));

                Assert.Equal(columns ? new Size(700, 600) : new Size(800, 500), new Size(b.Board.Width, b.Board.Height));
                Assert.Equal(columns ? new Point(300, 400) : new Point(400, 300), b.Board.GetItemOutlineRect(item).Location);
                Assert.Equal(columns ? "Undo (CutH)" : "Undo (CutV)", b.MenuText("UndoMenuItem"));
            }
        }

        // #34 Shift+Right starts an auto-scroll; ticks move it by the stride, Right speeds it up, and
        // a click stops it and puts the view back.
        [Fact]
        public void ShiftArrowStartsAnAutoScrollThatAClickStops()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(2, 3)))
            {
                b.Key(Keys.PageDown);
                var view = b.Viewer.AutoScrollPosition;
                var stride = Ui.Setting<int>("AutoScrollStride");
                b.Key(Keys.Right | Keys.Shift);
                Assert.Equal(ViewerDialog.UIStatus.AutoScroll, b.Status);
                var x = Ui.Get<int>(b.Viewer, "AutoScrollX");
                Ui.Call(b.Viewer, "AutoScrollTimer_Tick", b.Viewer, EventArgs.Empty);
                Assert.Equal(x + stride, Ui.Get<int>(b.Viewer, "AutoScrollX"));

                b.Key(Keys.Right);
                var strides = Constants.AUTO_SCROLL_STRIDE_VALUES.ToList();
                Assert.Equal(strides[strides.IndexOf(stride) + 1], Ui.Get<int>(b.Viewer, "AutoScrollSpeedX"));

                b.Drag(new Point(100, 100));
                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
                Assert.Equal(view, b.Viewer.AutoScrollPosition);
            }
        }

        // #34 an auto-scroll with nothing to scroll does not start and leaves the view.
        [Fact]
        public void AnAutoScrollWithNothingToScrollLeavesTheView()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(0.25, 3)))
            {
                b.Key(Keys.PageDown);
                var view = b.Viewer.AutoScrollPosition;
                b.Key(Keys.Right | Keys.Shift);

                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
                Assert.Equal(view, b.Viewer.AutoScrollPosition);
            }
        }

        // #35 H folds a long board into two strips; any key unfolds it to the view it had.
        [Fact]
        public void HFoldsTheBoardAndAKeyUnfoldsItToTheSameView()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(2, 3)))
            {
                b.Key(Keys.PageDown);
                var view = b.Viewer.AutoScrollPosition;
                b.Key(Keys.H);
                Assert.Equal(ViewerDialog.UIStatus.Fold, b.Status);
                Assert.Equal(2, Ui.Get<int>(b.Viewer, "FoldTiers"));

                b.Key(Keys.A);
                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
                Assert.Equal(view, b.Viewer.AutoScrollPosition);
                Assert.Equal(b.Board.GetZoomedSize(), b.Viewer.AutoScrollMinSize);
            }
        }

        // #35 a fold the board is too short for is refused and leaves the view.
        [Fact]
        public void AFoldTheBoardIsTooShortForLeavesTheView()
        {
            using (var b = BoardRun.Picture(BoardRun.Screens(0.5, 2)))
            {
                b.Key(Keys.PageDown);
                var view = b.Viewer.AutoScrollPosition;
                b.Key(Keys.V | Keys.Control);

                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
                Assert.Equal(view, b.Viewer.AutoScrollPosition);
            }
        }

        // #35 V folds a text board into columns, a digit sets their count, 0 ends the fold.
        [Fact]
        public void VFoldsATextBoardIntoColumnsAndZeroEndsIt()
        {
            using (var b = BoardRun.Text(400))
            {
                var zoom = b.Board.GetZoom();
                b.Key(Keys.V);
                Assert.Equal(ViewerDialog.UIStatus.TextFold, b.Status);
                Assert.Equal(2, Ui.Get<int>(b.Viewer, "TextTiers"));
                b.Key(Keys.D5);
                Assert.Equal(5, Ui.Get<int>(b.Viewer, "TextTiers"));

                b.Key(Keys.D0);
                Assert.Equal(ViewerDialog.UIStatus.Draw, b.Status);
                Assert.Equal(zoom, b.Board.GetZoom());
            }
        }

        // #36 N makes items blink: each tick shows or hides them and the title says so; N stops it.
        [Fact]
        public void NMakesItemsBlinkUntilPressedAgain()
        {
            using (var b = BoardRun.Blackboard())
            {
                b.Squares(1);
                b.Key(Keys.N);
                Assert.Contains("Blink", b.Viewer.Text);
                var shown = new bool[2];
                foreach (var i in Enumerable.Range(0, 2))
                {
                    var on = Ui.Get<bool>(b.Viewer, "BlinkOn");
                    shown[on ? 1 : 0] = b.Paint().GetPixel(40, 40).ToArgb() != b.Board.BackColor.ToArgb();
                    Ui.Call(b.Viewer, "BlinkTimer_Tick", b.Viewer, EventArgs.Empty);
                }
                Assert.Equal(new[] { false, true }, shown);

                b.Key(Keys.N);
                Assert.DoesNotContain("Blink", b.Viewer.Text);
                Assert.False(Ui.Get<Timer>(b.Viewer, "BlinkTimer").Enabled);
            }
        }

        // #37 Ctrl+B paints the background in the colour picked; new blackboards take it too.
        // The palette opens showing the board's colour, black included.
        [Fact]
        public void CtrlBSetsTheBackgroundColourAndTheDefault()
        {
            using (var b = BoardRun.Blackboard(() => Ui.Settings["BackColor"] = Color.Black))
            {
                var color = Color.FromArgb(10, 20, 200);
                var shown = string.Empty;
                Ui.WhenShown("PaletteDialog", d =>
                {
                    shown = Ui.Get<Panel>(d, "ColorPanel").BackColor.ToArgb().ToString("X8") + " " + Ui.Get<Label>(d, "ColorNameLabel").Text;
                    Ui.Get<NumericUpDown>(d, "RUpDown").Value = color.R;
                    Ui.Get<NumericUpDown>(d, "GUpDown").Value = color.G;
                    Ui.Get<NumericUpDown>(d, "BUpDown").Value = color.B;
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.B | Keys.Control);

                Assert.Equal("FF000000 Black", shown);
                Assert.Equal(color.ToArgb(), b.Paint().GetPixel(5, 5).ToArgb());
                Assert.Equal(color.ToArgb(), Ui.Setting<Color>("BackColor").ToArgb());
            }
        }

        // #37 Ctrl+P puts a picture file behind the items, stretched to the board; Ctrl+J glues a
        // second picture to its right.
        [Fact]
        public void CtrlPAndCtrlJPutPicturesBehindTheItems()
        {
            using (var b = BoardRun.Blackboard())
            {
                var size = new Size(b.Board.Width, b.Board.Height);
                Ui.ChooseFile(Ui.PictureFile("back.png", 100, 50, Color.Red, Color.Blue));
                b.Key(Keys.P | Keys.Control);
                Assert.Equal(size, b.Board.SourceBitmap.Size);
                Assert.Equal(Color.Blue.ToArgb(), b.Board.SourceBitmap.GetPixel(size.Width * 3 / 4, size.Height / 2).ToArgb());

                var glue = Ui.PictureFile("glue.png", 30, size.Height, Color.Yellow, Color.Yellow);
                Ui.WhenShown("GlueDialog", d =>
                {
                    Ui.Get<RadioButton>(d, "FileRadioButton").Checked = true;
                    Ui.Get<TextBox>(d, "FilePathTextBox").Text = glue;
                    Ui.Call(d, "UpdateThumbnail");
                    Ui.Get<RadioButton>(d, "RightRadioButton").Checked = true;
                    Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.J | Keys.Control);

                Assert.Equal(size.Width + 30, b.Board.Width);
                Assert.Equal(Color.Yellow.ToArgb(), b.Board.SourceBitmap.GetPixel(size.Width + 10, 5).ToArgb());
            }
        }

        // #37 Ctrl+J glues only to a picture background: a plain board opens no glue dialog.
        [Fact]
        public void CtrlJOnABoardWithoutAPictureDoesNothing()
        {
            using (var b = BoardRun.Blackboard())
            {
                var opened = false;
                Ui.WhenShown("GlueDialog", d => { opened = true; d.Close(); });
                b.Key(Keys.J | Keys.Control);
                Ui.Pump(300);

                Assert.False(opened);
                Assert.Null(b.Board.SourceBitmap);
            }
        }

        // #37 Ctrl+G sets a gradation and Ctrl+T a transparent background; each becomes the default.
        [Fact]
        public void CtrlGAndCtrlTSetAGradationAndATransparentBackground()
        {
            using (var b = BoardRun.Blackboard())
            {
                Ui.WhenShown("GradationDialog", d => Ui.Call(d, "DoneButton_Click", d, EventArgs.Empty));
                b.Key(Keys.G | Keys.Control);
                Assert.NotNull(b.Board.BackGradation);
                Assert.True(Ui.Setting<bool>("GradationEnable"));

                b.Key(Keys.T | Keys.Control);
                Assert.True(b.Board.IsBackTransparent());
                Assert.True(Ui.Setting<bool>("BackTransparent"));
                Assert.False(Ui.Setting<bool>("GradationEnable"));
            }
        }

        // #41 C copies the board picture to the clipboard. Under Mono/X11 an image on the
        // clipboard can not be read back (GetImage gives null), so only its presence is checked.
        [Fact]
        public void CCopiesTheBoardPictureToTheClipboard()
        {
            using (var b = BoardRun.Blackboard())
            {
                Clipboard.Clear();
                b.Key(Keys.C);

                Assert.True(Clipboard.ContainsImage());
            }
        }

        // #41 a board too big for one picture is not copied; a message says so.
        [Fact]
        public void ACopyOfABoardTooBigForOnePictureIsRefused()
        {
            using (var b = BoardRun.Picture(2200, 2000))
            {
                Clipboard.Clear();
                var message = Ui.MessageOf(() => b.Key(Keys.C));

                Assert.Equal("Image is too big", message);
                Assert.False(Clipboard.ContainsImage());
            }
        }

        // #41 an image item selected with a right click exports its picture to a file.
        [Fact]
        public void AnImageItemExportsItsPictureToAFile()
        {
            using (var b = BoardRun.Blackboard())
            {
                var picture = new Bitmap(30, 20);
                Graphics.FromImage(picture).Clear(Color.Magenta);
                b.Board.AddImageItem(picture, "pic.png", 100, new Rectangle(100, 100, 60, 40));
                Ui.Drag(b.Viewer, MouseButtons.Right, new Point(120, 120));
                var path = Path.Combine(Ui.TempFolder(), "exported.png");
                Ui.ChooseFile(path);
                Ui.Call(b.Viewer, "ExportModifyImageFileMenuItem_Click", null, EventArgs.Empty);

                using (var saved = new Bitmap(path))
                {
                    Assert.Equal(new Size(30, 20), saved.Size);
                    Assert.Equal(Color.Magenta.ToArgb(), saved.GetPixel(15, 10).ToArgb());
                }
            }
        }

        // #42 Shift+P prints the board on the CUPS PDF queue (see .ci/run): a page holding the
        // board's picture lands in ~/PDF.
        [Fact]
        public void ShiftPPrintsTheBoardOnThePdfQueue()
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            var start = DateTime.Now.AddSeconds(-1);
            using (var b = BoardRun.Blackboard())
            {
                b.Squares(1);
                var printers = new string[0];
                Ui.WhenShown("PrintDialog", d =>
                {
                    var papers = Ui.Get<ComboBox>(d, "PaperComboBox");
                    printers = Ui.Get<ComboBox>(d, "PrinterComboBox").Items.Cast<string>().ToArray();
                    papers.SelectedItem = papers.Items.Cast<PaperSize>().First(p => p.PaperName == "A4");
                    Ui.Call(d, "PrintButton_Click", d, EventArgs.Empty);
                    Ui.Call(d, "CloseButton_Click", d, EventArgs.Empty);
                });
                b.Key(Keys.P | Keys.Shift);
                Assert.Contains("PDF", printers);

                var pdf = WaitForFile(folder, start, 60);
                var picture = PdfPicture(File.ReadAllBytes(pdf));
                Assert.Equal(new Size(b.Board.Width, b.Board.Height), picture.Item1);
                Assert.Equal(b.Board.BackColor.ToArgb(), picture.Item2.ToArgb());
            }
        }

        private static string WaitForFile(string folder, DateTime since, int seconds)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Ui.Pump(500))
            {
                var found = Directory.Exists(folder)
                    ? Directory.GetFiles(folder, "*.pdf").FirstOrDefault(f => since <= File.GetLastWriteTime(f) && new FileInfo(f).Length > 0)
                    : null;
                if (found != null)
                {
                    Ui.Pump(1000);
                    return found;
                }
            }
            throw new TimeoutException("no PDF in " + folder);
        }

        /// <summary>
        /// The size and first pixel of the first picture in a PDF, read from its Flate stream (the
        /// first pixel of a PNG-predicted row is stored as it is).
        /// </summary>
        private static Tuple<Size, Color> PdfPicture(byte[] pdf)
        {
            var text = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
            var head = text.IndexOf("/Subtype/Image", StringComparison.Ordinal);
            Assert.True(0 <= head, "the page holds no picture");
            Func<string, int> number = key =>
            {
                var at = text.IndexOf(key, head, StringComparison.Ordinal) + key.Length;
                return int.Parse(new string(text.Skip(at).SkipWhile(c => c == ' ').TakeWhile(char.IsDigit).ToArray()));
            };
            var data = text.IndexOf("stream", head, StringComparison.Ordinal) + "stream".Length;
            while (text[data] == '\r' || text[data] == '\n')
            {
                data++;
            }
            using (var inflate = new DeflateStream(new MemoryStream(pdf, data + 2, pdf.Length - data - 2), CompressionMode.Decompress))
            {
                var pixel = new byte[4];
                inflate.Read(pixel, 0, 4);
                return Tuple.Create(new Size(number("/Width"), number("/Height")), Color.FromArgb(pixel[1], pixel[2], pixel[3]));
            }
        }
    }
}
