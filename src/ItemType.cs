namespace Magjector
{
    /// <summary>
    /// Tools and item shapes. The numbers are stored in settings (CurrentItem) and in board files
    /// (DrawItem.Mode), so they must not change.
    /// </summary>
    public enum ItemType
    {
        SQUARE = 0,
        CROSS = 1,
        POLYGON = 2,
        OVAL = 3,
        LINE = 4,
        ARROW = 5,
        FREE = 6,
        TEXT = 7,
        IMAGE = 8,
        WORD_MARKER = 9,
        CODE_BLOCK_MARKER = 10,
        HAND = 11,
        LOUPE = 12,
        RULER = 13,
        SYRINGE = 14,
        SCISSORS = 15,
        TRIMMER = 16,
        CUTTER_H = 17,
        CUTTER_V = 18,
        ERASER = 19,
    }
}
