namespace Magjector
{
    /// <summary>
    /// A copy of a board taken when the history entry is made, shown as "Undo (Text)".
    /// </summary>
    public class UndoHistory
    {
        public Board HistoryBoard { get; private set; }
        public string Text { get; private set; }

        public UndoHistory(Board board, string text)
        {
            this.HistoryBoard = new Board(board);
            this.Text = text;
        }
    }
}
