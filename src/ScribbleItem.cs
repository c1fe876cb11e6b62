/*
 * Holds one drawn stroke, with its color, density, line width, the points it passes through and an
 * optional zoom power, all set once in the constructor.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Magjector {
    public class ScribbleItem {
        public Color ForeColor { get; private set; }

        public int Density { get; private set; }

        public int LineWidth { get; private set; }

        public List<PointF> Points { get; private set; }

        public Power ZoomPower { get; private set; }

        public ScribbleItem(Color foreColor, int density, int width, List<PointF> points, Power zoomPower = null) {
            ForeColor = foreColor;
            Density = density;
            LineWidth = width;
            // The list is kept by reference, so later changes made by the caller show up in the
            // stroke.
            Points = points;
            ZoomPower = zoomPower;
        }
    }
}
