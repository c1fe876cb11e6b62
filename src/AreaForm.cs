/*
 * Shows a borderless, topmost, half-opaque form over DefaultBounds where the user picks a
 * rectangle. The user either drags with the left button or clicks while a nearby window frame from
 * WinRectList is highlighted. Before the press, mouse moves choose and highlight that frame; after
 * it, each move recomputes AreaRectangle through GetReverseRectangle, which can lock the viewer's
 * aspect ratio and clamps the size. Drawing goes straight to the screen with CreateGraphics: blue,
 * the designer's TransparencyKey, makes a see-through hole, and black fill erases. Mouse-up, Enter
 * or Escape closes the form, after which the caller reads AreaExist, AreaRect and ForJoint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

namespace Magjector
{
    public partial class AreaForm : Form
    {
        public Rectangle DefaultBounds { get; set; }
        public List<Rectangle> WinRectList { get; set; }
        public bool ForJoint { get; private set; }
        /// <summary>
        /// Setting a rectangle from outside also sets AreaExist, so Shown paints it in
        /// PREV_FRAME_COLOR as a preset area.
        /// </summary>
        public Rectangle AreaRect {
            get { return AreaRectangle; }
            set {
                AreaRectangle = value;
                AreaExist = true;
            }
        }

        public bool AreaExist { get; private set; }

        /// <summary>
        /// Blue matches the form's TransparencyKey, so anything filled with FRAME_COLOR turns
        /// transparent; BACK_COLOR repaints the dark veil and also serves as the eraser.
        /// </summary>
        Color BACK_COLOR = Color.Black;
        Color FRAME_COLOR = Color.Blue;
        Color PREV_FRAME_COLOR = Color.White;

        bool AutoZoom;
        Size ViewerSize = new Size(0, 0);
        /// <summary>
        /// Stay -1 until a left press; MouseMove treats a negative value as "not dragging" and does
        /// frame detection instead.
        /// </summary>
        int StartX = -1;
        int StartY = -1;
        Rectangle AreaRectangle = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Highlighted window frame in client coordinates, Empty when the cursor is near no frame.
        /// </summary>
        Rectangle WinFrameRect = Rectangle.Empty;
        /// <summary>
        /// Captured at the press from the Shift state; makes the press point the centre of the
        /// rectangle.
        /// </summary>
        bool CenterZoom;

        public AreaForm() {
            InitializeComponent();
            DefaultBounds = Screen.PrimaryScreen.Bounds;
        }
        /// <summary>
        /// Only the parameterless constructor fills DefaultBounds; with this one, Load applies
        /// whatever DefaultBounds the caller has set.
        /// </summary>
        public AreaForm(bool autoZoom, Size viewerClientSize) {
            InitializeComponent();
            AutoZoom = autoZoom;
            ViewerSize = viewerClientSize;
        }
        private void AreaForm_Load(object sender, EventArgs e) {
            this.Bounds = DefaultBounds;
            this.BackColor = BACK_COLOR;
        }
        private void AreaForm_Shown(object sender, EventArgs e) {
            if (AreaExist) DrawArea(PREV_FRAME_COLOR);
        }
        private void AreaForm_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // A click while a frame is highlighted adopts that window as the area; if the button
            // then goes up without a move, MouseUp keeps it because it has positive size and a
            // start point exists.
            if (!WinFrameRect.IsEmpty) {
                DrawWinFrame(WinFrameRect, false);
                AreaRect = WinFrameRect;
                WinFrameRect = Rectangle.Empty;
            }
            CenterZoom = Tool.IsModifierKey(Keys.Shift);

            StartX = e.X;
            StartY = e.Y;
        }
        private void AreaForm_MouseMove(object sender, MouseEventArgs e) {
            if (StartX < 0 || StartY < 0) {
                // detect the window frame near the cursor
                if (WinRectList != null) {
                    // WinRectList is compared in screen coordinates, so the cursor is converted
                    // first.
                    Point pt = this.PointToScreen(new Point(e.X, e.Y));
                    Rectangle target = Rectangle.Empty;
                    int minDist = int.MaxValue;
                    foreach (var r in WinRectList) {
                        // A window is a candidate only if the cursor lies in a 32-pixel band
                        // straddling its edge: inside the rectangle grown by 16 but outside the
                        // one shrunk by 16.
                        var inner = r;      inner.Inflate(-16, -16);
                        var outer = r;      outer.Inflate(+16, +16);
                        if(!inner.Contains(pt) && outer.Contains(pt)) {
                            // Distance to the nearest edge line, doubled when outside the
                            // rectangle so inner sides win: 5 px inside window A scores 5, 4 px
                            // outside window B scores 8, and A is chosen.
                            int dist = new int[] {
                                Math.Abs(r.Left - pt.X),
                                Math.Abs(r.Right - pt.X),
                                Math.Abs(r.Top - pt.Y),
                                Math.Abs(r.Bottom - pt.Y),
                            }.Min();
                            if (!r.Contains(pt)) dist *= 2;
                            if(dist < minDist) {
                                minDist = dist;
                                // Stored in client coordinates because drawing and the comparison
                                // with WinFrameRect use them.
                                target = this.RectangleToClient(r);
                            }
                        }
                    }

                    // Repaints only when the choice changes: erase the old frame, show the preset
                    // area in white only while no frame is highlighted, then fill the new frame
                    // blue.
                    if (target != WinFrameRect) {
                        if (!WinFrameRect.IsEmpty) DrawWinFrame(WinFrameRect, false);
                        WinFrameRect = target;
                        if (AreaExist) DrawArea(WinFrameRect.IsEmpty ? PREV_FRAME_COLOR : BACK_COLOR);
                        if (!WinFrameRect.IsEmpty) DrawWinFrame(WinFrameRect, true);
                    }
                }
                return;
            }
            // The previous rectangle is erased first since nothing else repaints the form.
            if (AreaExist) DrawArea(BACK_COLOR);
            AreaRectangle = GetReverseRectangle(StartX, StartY, e.X, e.Y);
            AreaExist = true;
            DrawArea(FRAME_COLOR);
        }
        private void AreaForm_MouseUp(object sender, MouseEventArgs e) {
            // Any button other than left cancels the selection.
            if (e.Button != MouseButtons.Left) {
                AreaExist = false;
                Close();
                return;
            }
            // Keeps the area only if a left press happened on this form and the rectangle has
            // positive size; a drag ending with dx of 0 gives width 0 and is dropped.
            AreaExist = AreaExist && 0 <= StartX && 0 <= StartY && 0 < AreaRectangle.Width && 0 < AreaRectangle.Height;
            SetJointOption();
            Close();
        }
        private void AreaForm_KeyUp(object sender, KeyEventArgs e) {
            switch(e.KeyCode) {
                // Enter accepts whatever area exists, including a preset one; Escape discards it.
                case Keys.Enter:
                    SetJointOption();
                    Close();
                    break;
                case Keys.Escape:
                    AreaExist = false;
                    Close();
                    break;
            }
        }
        /// <summary>
        /// Read at closing time, so the modifier keys held on button release or Enter decide
        /// ForJoint.
        /// </summary>
        private void SetJointOption() {
            ForJoint = Tool.IsModifierKey(Keys.Control, Keys.Shift);
        }
        /// <summary>
        /// Turns the press point and the current point into a normalized rectangle, applying aspect
        /// lock and size limits to the far corner.
        /// </summary>
        private Rectangle GetReverseRectangle(int x1, int y1, int x2, int y2) {
            int endX = x2;
            int endY = y2;

            var dx = endX - x1;
            var dy = endY - y1;
            const double MinDivider = 30d;
            const double MaxDivider = 0.1;

            // Grows the shorter side to the viewer's aspect ratio, never shrinking: viewer
            // 400x300, dx=100, dy=150 gives ex = 150*400/300 = 200, so endX moves to x1+200 and
            // the result is 200x150. Integer division truncates.
            if(this.AutoZoom) {
                var ex = Math.Abs(dy * ViewerSize.Width / ViewerSize.Height);
                var ey = Math.Abs(dx * ViewerSize.Height / ViewerSize.Width);
                if (Math.Abs(dx) < ex)
                    endX = x1 + ex * Math.Sign(dx);
                else if (Math.Abs(dy) < ey)
                    endY = y1 + ey * Math.Sign(dy);

            }

            // With CenterZoom the half-extent is limited, as it is doubled below. Viewer 400x300
            // without Shift: minWidth ceil(400/30)=14, maxWidth 4000; a 5 px drag becomes 14 wide
            // and its height is forced to ceil(300/30)=10 whatever was dragged. Only width out of
            // range triggers these height overrides.
            double mod = this.CenterZoom ? 0.5d : 1.0d;
            var minWidth = (int)Math.Ceiling(ViewerSize.Width / MinDivider * mod);
            var maxWidth = (int)Math.Floor(ViewerSize.Width / MaxDivider * mod);
            dx = endX - x1;
            if (Math.Abs(dx) < minWidth) {
                endX = x1 + Math.Sign(dx) * minWidth;
                var minHeight = (int)Math.Ceiling(ViewerSize.Height / MinDivider * mod);
                endY = y1 + Math.Sign(endY -y1) * minHeight;
            } else if(maxWidth < Math.Abs(dx)) {
                endX = x1 + Math.Sign(dx) * maxWidth;

                var maxHeight = (int)Math.Floor(ViewerSize.Height / MaxDivider * mod);
                endY = y1 + Math.Sign(endY - y1) * maxHeight;
            }


            // Min and Abs let the drag go in any direction.
            var x = Math.Min(x1, endX);
            var y = Math.Min(y1, endY);
            var width = Math.Abs(endX - x1);
            var height = Math.Abs(endY - y1);

            // Mirrors around the press point: x1=100, endX=130 gives width 30, then x=70 and width
            // 60.
            if(this.CenterZoom) {
                x = x1 - width;
                y = y1 - height;
                width *= 2;
                height *= 2;
            }
            return new Rectangle(x, y, width, height);
        }
        private void DrawArea(Color drawColor) {
            SolidBrush nb = new SolidBrush(drawColor);
            Graphics dg = CreateGraphics();
            dg.FillRectangle(nb, AreaRectangle);

            // Without aspect lock, lines mark the right and bottom edges of a viewer-sized box
            // from the area's top-left; they use the background colour, so erasing needs no extra
            // step.
            if(!AutoZoom && 0 < ViewerSize.Width && drawColor != BACK_COLOR) {
                var p = new Pen(BACK_COLOR, 1.0f);
                var xr = AreaRectangle.Left + ViewerSize.Width;
                var yb = AreaRectangle.Top + ViewerSize.Height;
                dg.DrawLine(p, xr, AreaRectangle.Top, xr, yb);
                dg.DrawLine(p, AreaRectangle.Left, yb, xr, yb);
                p.Dispose();
            }
            dg.Dispose();
            nb.Dispose();
        }
        /// <summary>
        /// Fills the whole window rectangle, blue to show the window through the veil or black to
        /// cover it again.
        /// </summary>
        private void DrawWinFrame(Rectangle rect, bool draw) {
            Graphics dg = CreateGraphics();
            Brush b = new SolidBrush(draw ? FRAME_COLOR : BACK_COLOR);
            dg.FillRectangle(b, rect);
            b.Dispose();
            dg.Dispose();
        }
    }
}
