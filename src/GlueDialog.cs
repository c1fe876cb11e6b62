/*
 * Lets the user pick a second image from the clipboard, from earlier boards in a history list, or
 * from a file, and glue it to one side of the current board's source bitmap. Choosing a source
 * runs UpdateThumbnail, which loads the picture, draws a thumbnail and enables only the directions
 * whose shared edge has a matching length, clearing any chosen direction. Choosing a direction
 * shades its panel and enables Done. Done joins the two bitmaps through BitmapJoiner and leaves
 * the result in GluedBitmap for the caller after Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace Magjector
{
    public partial class GlueDialog : Form
    {
        /// <summary>
        /// Stays null unless Done produced a join, and Cancel resets it to null, so the caller can
        /// treat null as no result.
        /// </summary>
        public Bitmap GluedBitmap { get; private set; }

        private Board CurrentBoard;
        private List<Board> HistoryList;
        /// <summary>
        /// Read once at load and left null when the clipboard holds no image, which keeps the
        /// Clipboard choice disabled.
        /// </summary>
        private Bitmap ClipboardBitmap = null;
        /// <summary>
        /// The image chosen to attach: the clipboard bitmap, a history board's SourceBitmap, or a
        /// bitmap loaded from a file.
        /// </summary>
        private Bitmap AdditionalBitmap = null;

        public GlueDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The board supplies the bitmap to glue onto, and the history list offers other boards'
        /// bitmaps as a source; a null or empty list disables the History choice.
        /// </summary>
        public GlueDialog(Board currentBoard, List<Board> historyList)
        {
            InitializeComponent();

            CurrentBoard = currentBoard;
            HistoryList = historyList;
        }

        private void GlueDialog_Load(object sender, EventArgs e)
        {
            Tool.NestleDialog(this);

            if (Clipboard.ContainsImage())
                ClipboardBitmap = Clipboard.GetImage() as Bitmap;

            ClipboardRadioButton.Enabled = (ClipboardBitmap != null);
            HistoryRadioButton.Enabled = (HistoryList != null && HistoryList.Any());
            FileRadioButton.Enabled = true;

            // FileRadioButton is always enabled, so First always finds a button, and the order
            // gives Clipboard priority, then History. Checking it fires the source handler, which
            // runs UpdateThumbnail before the combo box has any items.
            new RadioButton[] { ClipboardRadioButton, HistoryRadioButton, FileRadioButton }
            .Where(r => r.Enabled).First().Checked = true;
                                        
            HistoryNameComboBox.DataSource = (HistoryList == null) ? new List<string>() :
                HistoryList.Select(h => string.IsNullOrEmpty(h.Name) ? Constants.NONAME_IMAGE : h.Name).ToList();
            // Hooked only after DataSource is set, so filling the list does not start an update;
            // the explicit UpdateThumbnail call below then reads the first history entry.
            HistoryNameComboBox.SelectedIndexChanged += HistoryNameComboBox_SelectedIndexChanged;
                        
            UpdateThumbnail();
            // Clearing direction buttons that are already unchecked raises no event, so this call
            // is what starts the dialog with Done disabled.
            UpdateDirectionStates();
        }

        private void ImageSourceRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateThumbnail();
            SelectImageButton.Enabled = FileRadioButton.Checked;
        }

        private void SelectImageButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = Tool.GetFileFilterText(Constants.READ_IMAGE_EXTENSIONS, "Image File");
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            dlg.Title = "Load Image";

            if (dlg.ShowDialog() == DialogResult.Cancel)
                return;

            // The path box is read-only, so this is the only place a file path is entered;
            // UpdateThumbnail then loads it.
            FilePathTextBox.Text = dlg.FileName;
            UpdateThumbnail();
        }

        private void DirectionRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateDirectionStates();
        }

        private void UpdateDirectionStates()
        {
            var Buttons = new[]
            {
                new {Radio = LeftRadioButton, Box = LeftPanel},
                new {Radio = RightRadioButton, Box = RightPanel},
                new {Radio = UpperRadioButton, Box = UpperPanel},
                new {Radio = BelowRadioButton, Box = BelowPanel},
            };

            bool anyChecked = false;
            foreach (var button in Buttons)
            {
                anyChecked |= button.Radio.Checked;
                // The checked direction's panel is shaded gray and the others take the form
                // colour; for example, Right checked shades only RightPanel and enables Done.
                button.Box.BackColor = (button.Radio.Checked ? Color.Gray : this.BackColor);
            }
            DoneButton.Enabled = anyChecked;
        }

        private void DoneButton_Click(object sender, EventArgs e)
        {
            GluedBitmap = GlueBitmap(OverlapCheckBox.Checked);

            if (GluedBitmap == null)
            {
                MessageBox.Show("Can not glue image.", "Magjector");
                return;
            }
            Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            GluedBitmap = null;
            Close();
        }

        private void HistoryNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateThumbnail();
        }

        private void UpdateThumbnail()
        {
            // This is reset first so that a failed or empty source never keeps the previous image.
            // A picture loaded from a file is the only one this dialog owns, so it is disposed.
            if (AdditionalBitmap != ClipboardBitmap && HistoryList?.Any(h => h.SourceBitmap == AdditionalBitmap) != true)
                AdditionalBitmap?.Dispose();
            AdditionalBitmap = null;

            if (ClipboardRadioButton.Checked)
            {
                AdditionalBitmap = ClipboardBitmap;
            }
            else if (HistoryRadioButton.Checked)
            {
                int index = HistoryNameComboBox.SelectedIndex;
                // SelectedIndex is -1 when the list is empty, and the bounds check then leaves
                // AdditionalBitmap null.
                if (0 <= index && index < HistoryList.Count)
                    AdditionalBitmap = HistoryList[index].SourceBitmap;
            }
            else if (FileRadioButton.Checked)
            {
                string fileName = FilePathTextBox.Text.Trim();

                try
                { 
                    // An empty or missing path gives no image and no message; only a file that
                    // exists but fails to load shows the error.
                    if (System.IO.File.Exists(fileName))
                        AdditionalBitmap = new Bitmap(fileName);
                }
                catch (Exception)
                {
                    MessageBox.Show("An error occurred while loading file" + "\n" + fileName, "Magjector");
                    AdditionalBitmap = null;
                }
            }

            Bitmap tempBitmap = null;
            if (AdditionalBitmap != null)
            {
                // The thumbnail is a separate 24-bit copy stretched to the picture box size of 96
                // by 72, so the shown image never shares memory with the source bitmap.
                tempBitmap = new Bitmap(
                    width: ThumbnailPictureBox.Width,
                    height: ThumbnailPictureBox.Height,
                    format: System.Drawing.Imaging.PixelFormat.Format24bppRgb);

                using (Graphics g = Graphics.FromImage(tempBitmap))
                    g.DrawImage(AdditionalBitmap, 0, 0, tempBitmap.Width, tempBitmap.Height);
            }
            NoImageLabel.Visible = (tempBitmap == null);
            // The previous thumbnail was created here, so it is freed before being replaced.
            ThumbnailPictureBox.Image?.Dispose();
            ThumbnailPictureBox.Image = tempBitmap;

            // 繋げる方向の有効無効
            bool heightMatched = (AdditionalBitmap != null && CurrentBoard.SourceBitmap.Height == AdditionalBitmap.Height);
            bool widthMatched = (AdditionalBitmap != null && CurrentBoard.SourceBitmap.Width == AdditionalBitmap.Width);

            // Left or right needs equal heights, above or below needs equal widths; an 800x600
            // board and a 400x600 image enable only left and right.
            LeftRadioButton.Enabled = RightRadioButton.Enabled = heightMatched;
            UpperRadioButton.Enabled = BelowRadioButton.Enabled = widthMatched;

            // Clearing every direction raises the direction handler for any button that was
            // checked, which disables Done until a direction is chosen again for the new image.
            UpperRadioButton.Checked = BelowRadioButton.Checked =
            LeftRadioButton.Checked = RightRadioButton.Checked = false;
        }

        private Bitmap GlueBitmap(bool overlap)
        {
            Bitmap gluedBitmap = null;
            Action<Bitmap, Bitmap> joinRight = (bl, br) =>
            {
                if (bl.Height != br.Height)
                    return;

                // For example, two 600-pixel-high images 800 and 400 wide give 1200, which must
                // not exceed JOIN_SIZE_MAX or gluedBitmap stays null.
                if (Constants.JOIN_SIZE_MAX < bl.Width + br.Width)
                    return;

                var joiner = new BitmapJoiner();
                joiner.VJoinEnable = false;
                joiner.Set(bl);
                bool joinResult = (overlap ? joiner.JoinWithOverlap(br, false) : joiner.JointRight(br));

                if (joinResult)
                    gluedBitmap = joiner.OwnBitmap;
            };

            Action<Bitmap, Bitmap> joinBottom = (bu, bb) =>
            {
                if (bu.Width != bb.Width)
                    return;

                if (Constants.JOIN_SIZE_MAX < bu.Height + bb.Height)
                    return;

                var joiner = new BitmapJoiner();
                joiner.HJoinEnable = false;
                joiner.Set(bu);
                bool joinResult = (overlap ? joiner.JoinWithOverlap(bb, false) : joiner.JointBottom(bb));

                if (joinResult)
                    gluedBitmap = joiner.OwnBitmap;
            };

            // The direction says where the added image goes: Left passes it as the left image of
            // joinRight and Upper as the top image of joinBottom. With no direction checked the
            // result stays null.
            if (LeftRadioButton.Checked)
                joinRight.Invoke(AdditionalBitmap, CurrentBoard.SourceBitmap);
            else if (RightRadioButton.Checked)
                joinRight.Invoke(CurrentBoard.SourceBitmap, AdditionalBitmap);
            else if (UpperRadioButton.Checked)
                joinBottom.Invoke(AdditionalBitmap, CurrentBoard.SourceBitmap);
            else if (BelowRadioButton.Checked)
                joinBottom.Invoke(CurrentBoard.SourceBitmap, AdditionalBitmap);

            return gluedBitmap;
        }
    }
}
