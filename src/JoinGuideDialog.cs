/*
 * Shows a short-lived, borderless, half-transparent overlay that marks a join state with a symbol:
 * a cross for Error, or a plus inside a circle for the other types, with arrows along the
 * requested axes. The caller sets the public properties before showing the form. Load applies
 * DefaultBounds and starts a one-second timer that closes the form, and Shown draws the symbol
 * once through CreateGraphics. Blue is the designer's TransparencyKey, so anything filled with
 * FRAME_COLOR becomes see-through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Magjector {
	public partial class JoinGuideDialog : Form {
		public enum GuideType {
			Start, Joined, Complete, Error,
		}

		/// <summary>
		/// Applied as the window bounds in Load.
		/// </summary>
		public Rectangle DefaultBounds { get; set; }
		/// <summary>
		/// Empty means the symbol is centred in the whole client area; otherwise this region is
		/// filled with the transparent colour, leaving a see-through hole, and the symbol is
		/// centred in it.
		/// </summary>
		public Rectangle AreaRectangle { get; set; }
		public GuideType JoinType { get; set; }
		public bool AxisX { get; set; }
		public bool AxisY { get; set; }
		/// <summary>
		/// True fills the arrow triangles; false draws only their outlines.
		/// </summary>
		public bool Overlap { get; set; } = true;

		/// <summary>
		/// Holds an entry for every GuideType value, so the lookup in Shown always finds a colour.
		/// </summary>
		private Dictionary<GuideType, Color> TYPE_COLOR_DICT = new Dictionary<GuideType, Color>() {
																{ GuideType.Start, BACK_COLOR },
																{ GuideType.Joined, JOIN_COLOR },
																{ GuideType.Complete, COMPLETE_COLOR },
																{ GuideType.Error, ERROR_COLOR },
															};
		private static Color BACK_COLOR = Color.Black;
		/// <summary>
		/// Matches the designer's TransparencyKey, so pixels in this colour show whatever lies
		/// behind the window.
		/// </summary>
		private static Color FRAME_COLOR = Color.Blue;
		private static Color JOIN_COLOR = Color.MidnightBlue;
		private static Color COMPLETE_COLOR = Color.Green;
		private static Color ERROR_COLOR = Color.Red;

		/// <summary>
		/// Each size is a fraction of the square canvas side, so PLUS_LENGTH 0.16 on a 300 px
		/// canvas gives a 48 px bar.
		/// </summary>
		private float PLUS_WIDTH = 0.04f;
		private float PLUS_LENGTH = 0.16f;
		private float CIRCLE_WIDTH = 0.02f;
		private float CIRCLE_RADIUS = 0.13f;
		private float X_WIDTH = 0.04f;
		private float X_LENGTH = 0.11f;
		private float ARROW_DISTANCE = 0.3f;
		private float ARROW_WIDTH = 0.16f;
		private float ARROW_HEIGHT = 0.12f;
		private float ARROW_LINE = 0.02f;

		public JoinGuideDialog() {
			InitializeComponent();
		}

		private void JoinGuideDialog_Load(object sender, EventArgs e) {
			// サイズ、位置
			Bounds = DefaultBounds;

			// With no area, the whole background is transparent and only the symbol shows;
			// otherwise the surroundings get a dimmed black backdrop.
			BackColor = AreaRectangle.IsEmpty ? FRAME_COLOR : BACK_COLOR;

			// Counted from Load; the Tick handler closes the dialog after one second.
			CloseTimer.Interval = 1000;
			CloseTimer.Start();
		}

		private void JoinGuideDialog_Shown(object sender, EventArgs e) {
			using (var areaGrph = CreateGraphics()) {
				if (!AreaRectangle.IsEmpty) {
					using (var brush = new SolidBrush(FRAME_COLOR)) {
						areaGrph.FillRectangle(brush, AreaRectangle);
					}
				}

				using (var brush = new SolidBrush(TYPE_COLOR_DICT[JoinType])) {
					Rectangle rect = AreaRectangle.IsEmpty ? ClientRectangle : AreaRectangle;
					// Takes the largest centred square in rect: a 400x300 area gives canvasSize
					// 300 and left = rect.Left + 50.
					float canvasSize = Math.Min(rect.Width, rect.Height);
					float left = rect.Left + (rect.Width - canvasSize) / 2;
					float top = rect.Top + (rect.Height - canvasSize) / 2;

					if (JoinType == GuideType.Error) {
						float x0 = canvasSize * X_WIDTH;
						float x1 = canvasSize * (0.50f - X_LENGTH / 2);
						float x2 = canvasSize * (0.50f + X_LENGTH / 2);
						using (var pen = new Pen(brush, x0)) {
							areaGrph.DrawLine(pen, left + x1, top + x1, left + x2, top + x2);
							areaGrph.DrawLine(pen, left + x2, top + x1, left + x1, top + x2);
						}
					} else {
						float plus0 = canvasSize * PLUS_WIDTH;
						float plus1 = canvasSize * PLUS_LENGTH;
						areaGrph.FillRectangle(brush, left + (canvasSize - plus0) / 2, top + (canvasSize - plus1) / 2, plus0, plus1);
						areaGrph.FillRectangle(brush, left + (canvasSize - plus1) / 2, top + (canvasSize - plus0) / 2, plus1, plus0);

						float r0 = canvasSize * CIRCLE_WIDTH;
						float r1 = canvasSize * CIRCLE_RADIUS;

						using (var pen = new Pen(brush, r0)) {
							areaGrph.DrawEllipse(pen, left + canvasSize / 2 - r1, top + canvasSize / 2 - r1, r1 * 2, r1 * 2);
						}
					}

					#region Arrow-Local-Method

					bool start = JoinType == GuideType.Start;
					float aCenterX = left + canvasSize / 2;
					float aCenterY = top + canvasSize / 2;
					// Start places the arrows beyond the centre (+0.3 of the canvas) and the other
					// types before it (−0.3). Every triangle's tip points in the positive
					// direction, so Start arrows point outward and the others point toward the
					// centre.
					float aOffset = canvasSize * ARROW_DISTANCE * (start ? 1 : -1);
					float aWidth2 = canvasSize * ARROW_WIDTH / 2;
					float aHeight2 = canvasSize * ARROW_HEIGHT / 2;

					Action<bool, bool> drawArrow = (isX, show) => {
						// Start always draws both arrows; the other types draw only the arrows
						// whose axis is flagged in AxisX or AxisY.
						if (!show && !start) {
							return;
						}

						float[] xs = new float[] { -aHeight2, -aHeight2, aHeight2 };
						float[] ys = new float[] { -aWidth2, aWidth2, 0 };
						// For the Y axis, the local coordinates are swapped, which turns the
						// horizontal triangle into a vertical one.
						Func<float, float, PointF> pointf = (x, y) => new PointF(aCenterX + (isX ? x + aOffset : y), aCenterY + (isX ? y : x + aOffset));
						var arrow = xs.Zip(ys, (x, y) => pointf(x, y)).ToArray();

						if (Overlap) {
							areaGrph.FillPolygon(brush, arrow);
						} else {
							using (var pen = new Pen(brush, canvasSize * ARROW_LINE)) {
								areaGrph.DrawPolygon(pen, arrow);
							}
						}
					};

					#endregion

					drawArrow(true, AxisX);
					drawArrow(false, AxisY);
				}
			}

		}

		private void CloseTimer_Tick(object sender, EventArgs e) {
			// Stops the timer so that the close runs only once.
			CloseTimer.Stop();
			Close();
		}
	}
}
