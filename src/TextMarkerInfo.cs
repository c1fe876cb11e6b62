/*
 * Holds one search hit: the line's index and full text, and the hit's start offset and length
 * within that line.
 */
namespace Magjector
{
    public class TextMarkerInfo
    {
        public int LineIndex
        {
            get;
            set;
        }
        public int WordStart
        {
            get;
            set;
        }
        public int WordLength
        {
            get;
            set;
        }
        public string Text
        {
            get;
            set;
        }
    }
}
