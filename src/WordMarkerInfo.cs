using System;

namespace Magjector
{
    /// <summary>
    /// The search that made a word marker, kept in the marker item so that the word can be marked
    /// again when the text changes.
    /// </summary>
    [Serializable]
    public class WordMarkerInfo
    {
        public string SearchWord { get; private set; }
        public bool CaseSensitive { get; private set; }
        public bool ForProgrammer { get; private set; }
        public bool RegularExp { get; private set; }

        public WordMarkerInfo(string searchWord, bool caseSensitive, bool forProgrammer, bool regularExp)
        {
            this.SearchWord = searchWord;
            this.CaseSensitive = caseSensitive;
            this.ForProgrammer = forProgrammer;
            this.RegularExp = regularExp;
        }
    }
}
