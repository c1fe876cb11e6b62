/*
 * Pairs a piece of text with its rectangle; both properties stay settable afterwards.
 */
using System.Drawing;

namespace Magjector
{
    public class TextRect
    {
        public string Text { get; set; }
        public Rectangle Rect { get; set; }
        public TextRect(string text, Rectangle rect)
        {
            this.Text = text;
            this.Rect = rect;
        }
    }
}
