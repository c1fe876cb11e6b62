using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
	public partial class HatchDialog : Form {
		private const int FRAME_SIZE = 60;
		private const int LABEL_HEIGHT = 18;
		private const int COLUMNS = 9;
		private const int MARGIN_X = 12;
		private const int MARGIN_Y = 9;

		public string CurrentHatch { get; set; }

		public HatchDialog() {
			InitializeComponent();
		}

		private void HatchDialog_Load(object sender, EventArgs e) {
			Tool.NestleDialog(this);
		}

		private void HatchDialog_Shown(object sender, EventArgs e) {
			// Each cell is a margin plus a frame, with room under the frame for the key label. This
			// must match the cell math in MouseUp and Paint.
			int rows = (HatchStyleOptions.GetStyles().Count() + COLUMNS - 1) / COLUMNS;
			int w = (MARGIN_X + FRAME_SIZE) * COLUMNS + MARGIN_X;
			int h = (MARGIN_Y + FRAME_SIZE + LABEL_HEIGHT) * rows + MARGIN_Y;
			ClientSize = new Size(w, h);
		}

		private void HatchDialog_MouseUp(object sender, MouseEventArgs e) {
			var styles = HatchStyleOptions.GetStyles().ToArray();

			int column = e.X / (MARGIN_X + FRAME_SIZE);
			int x = e.X % (MARGIN_X + FRAME_SIZE);
			int row = e.Y / (MARGIN_Y + FRAME_SIZE + LABEL_HEIGHT);
			int y = e.Y % (MARGIN_Y + FRAME_SIZE + LABEL_HEIGHT);
			int index = row * COLUMNS + column;
			// Clicks in a gap, on a key label, right of the last column or past the last style
			// close the dialog without setting a result.
			if (COLUMNS <= column || x < MARGIN_X || y < MARGIN_Y || MARGIN_Y + FRAME_SIZE < y || styles.Length <= index) {
				Close();
				return;
			}

			CurrentHatch = styles[index].ToString();
			DialogResult = DialogResult.OK;
		}

		private void HatchDialog_KeyUp(object sender, KeyEventArgs e) {
			HatchStyle hs;
			if (e.Control && !e.Shift && HatchStyleOptions.GetStyle(e.KeyCode, out hs)) {
				CurrentHatch = hs.ToString();
				DialogResult = DialogResult.OK;
			}
		}

		private void HatchDialog_Paint(object sender, PaintEventArgs e) {
			Color back = Color.FromArgb(240, 240, 240);
			e.Graphics.Clear(back);

			Brush text = new SolidBrush(Color.Black);
			Font font = new Font(FontFamily.GenericSansSerif, 8f);
			var sformat = new StringFormat() {
				Alignment = StringAlignment.Center,
				LineAlignment = StringAlignment.Center,
			};

			// HatchStyle has alias names (Cross is also LargeGrid and Max), so the stored name is
			// compared by value. A null, empty or unknown name marks no style.
			HatchStyle current;
			bool hasCurrent = Enum.TryParse(CurrentHatch, out current);

			var styles = HatchStyleOptions.GetStyles().ToArray();
			int i = 0;
			foreach (var style in styles) {
				int left = (MARGIN_X + FRAME_SIZE) * (i % COLUMNS) + MARGIN_X;
				int top = (MARGIN_Y + FRAME_SIZE + LABEL_HEIGHT) * (i / COLUMNS) + MARGIN_Y;

				var frame = new Rectangle(left, top, FRAME_SIZE, FRAME_SIZE);
				using (var fill = new HatchBrush(style, Color.Black, Color.White)) {
					e.Graphics.FillRectangle(fill, frame);
				}
				if (hasCurrent && style == current) {
					using (var pen = new Pen(Color.Red, 2f)) {
						e.Graphics.DrawRectangle(pen, frame);
					}
				}

				Keys key;
				if (HatchStyleOptions.GetKey(style, out key)) {
					var label = new Rectangle(left, top + FRAME_SIZE, FRAME_SIZE, LABEL_HEIGHT);
					e.Graphics.DrawString(string.Format("Ctrl + {0}", key), font, text, label, sformat);
				}

				++i;
			}
		}
	}
}
