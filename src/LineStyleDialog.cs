/*
 * Lets the user pick a line dash style from painted sample rows supplied by LineStyleOptions,
 * either by clicking a row or by pressing Shift with the key shown beside it. CurrentLineStyle
 * carries the current choice in, where its row gets a red frame, and carries the pick back out,
 * after which DialogResult is set to OK. Shown, Paint and MouseUp share the layout constants, so
 * all three must change together.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
	public partial class LineStyleDialog : Form {
		/// <summary>
		/// Each row is MARGIN_Y of gap above a FRAME_HEIGHT sample box, 39 px in all.
		/// </summary>
		private const int FRAME_WIDTH = 186;
		private const int FRAME_HEIGHT = 30;
		private const int LABEL_WIDTH = 64;
		private const int LINE_WIDTH = 7;
		private const int MARGIN_X = 12;
		private const int MARGIN_Y = 9;

		public string CurrentLineStyle { get; set; }

		public LineStyleDialog() {
			InitializeComponent();
		}

		private void LineStyleDialog_Load(object sender, EventArgs e) {
			Tool.NestleDialog(this);
		}

		private void LineStyleDialog_Shown(object sender, EventArgs e) {
			// Gives 12 + 186 + 12 + 64 + 12 = 286: left margin, sample box, gap, label and right
			// margin.
			int w = MARGIN_X * 3 + FRAME_WIDTH + LABEL_WIDTH;
			int h = (MARGIN_Y + FRAME_HEIGHT) * LineStyleOptions.GetStyles().Count() + MARGIN_Y;
			ClientSize = new Size(w, h);
		}

		private void LineStyleDialog_MouseUp(object sender, MouseEventArgs e) {
			var styles = LineStyleOptions.GetStyles().ToArray();

			// Maps Y to a row: Y 50 gives row 1 with offset 11, inside the box; Y 42 gives offset
			// 3, which falls in the gap and closes the dialog.
			int index = e.Y / (MARGIN_Y + FRAME_HEIGHT);
			int y = e.Y % (MARGIN_Y + FRAME_HEIGHT);
			if (e.X < MARGIN_X || MARGIN_X + FRAME_WIDTH < e.X || styles.Length <= index || y < MARGIN_Y) {
				Close();
				return;
			}

			// Solid is stored as an empty string, and Paint treats an empty string as Solid when
			// highlighting.
			CurrentLineStyle = (styles[index] == DashStyle.Solid) ? string.Empty : Enum.GetName(typeof(DashStyle), styles[index]);
			// Setting DialogResult closes a modally shown form with OK; a click outside every box
			// closes it without setting a result.
			DialogResult = DialogResult.OK;
		}

		private void LineStyleDialog_KeyUp(object sender, KeyEventArgs e) {
			DashStyle ds;
			if (e.Shift && !e.Control && LineStyleOptions.GetStyle(e.KeyCode, out ds)) {
				// Stores the enum name for every style, Solid included, unlike MouseUp.
				CurrentLineStyle = ds.ToString();
				DialogResult = DialogResult.OK;
			}
		}

		private void LineStyleDialog_Paint(object sender, PaintEventArgs e) {
			Color back = Color.FromArgb(240, 240, 240);
			e.Graphics.Clear(back);

			Brush text = new SolidBrush(Color.Black);
			Font font = new Font(FontFamily.GenericSansSerif, 10f);
			var sformat = new StringFormat() {
				Alignment = StringAlignment.Near,
				LineAlignment = StringAlignment.Center,
			};

			var styles = LineStyleOptions.GetStyles().ToArray();
			int i = 0;
			foreach (var style in styles) {
				int top = (MARGIN_Y + FRAME_HEIGHT) * i + MARGIN_Y;

				Brush fill = new SolidBrush(Color.White);
				var frame = new Rectangle(MARGIN_X, top, FRAME_WIDTH, FRAME_HEIGHT);
				e.Graphics.FillRectangle(fill, frame);
				fill.Dispose();
				// Frames the row that matches CurrentLineStyle, where an empty value means Solid.
				if (!CurrentLineStyle.Any() && style == DashStyle.Solid || CurrentLineStyle == Enum.GetName(typeof(DashStyle), style)) {
					using (var pen = new Pen(Color.Red, 2f)) {
						e.Graphics.DrawRectangle(pen, frame);
					}
				}

				int center = top + FRAME_HEIGHT / 2;
				using (var pen = new Pen(Color.Black, LINE_WIDTH)) {
					pen.DashStyle = style;
					// The sample runs from x 24 to x 186, ending inside the box's right edge at
					// 198.
					e.Graphics.DrawLine(pen, MARGIN_X * 2, center, FRAME_WIDTH, center);
				}

				Keys key;
				// Styles without a shortcut key get no label.
				if (LineStyleOptions.GetKey(style, out key)) {
					var label = new Rectangle(MARGIN_X * 2 + FRAME_WIDTH, top, LABEL_WIDTH, FRAME_HEIGHT);
					e.Graphics.DrawString(string.Format("Shift + {0}", key), font, text, label, sformat);
				}

				++i;
			}
			text.Dispose();
			font.Dispose();
			sformat.Dispose();
		}
	}
}
