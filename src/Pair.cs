/*
 * Holds a pair of values, From and To, fixed once by the constructor.
 */
namespace Magjector
{
    public class Pair<T1, T2>
    {
        public T1 From { get; private set; }
        public T2 To { get; private set; }

        public Pair(T1 from, T2 to)
        {
            this.From = from;
            this.To = to;
        }
    }
}
