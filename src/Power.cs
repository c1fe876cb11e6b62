using System;

namespace Magjector
{
    /// <summary>
    /// A zoom ratio N/D. It never changes once made, so it can be shared. The ratio is reduced,
    /// and a denominator over 1000 is rounded to thousandths, so that repeated zooming cannot
    /// overflow.
    /// </summary>
    [Serializable]
    public class Power
    {
        private const int DENOMINATOR_MAX = 1000;

        public int N { get; private set; }
        public int D { get; private set; }

        public Power(int power100) : this(power100, 100) { }

        public Power(Power source) : this(source.N, source.D) { }

        /// <summary>
        /// A ratio that is not positive (old files may hold zeros) becomes 1/1.
        /// </summary>
        public Power(int n, int d)
        {
            long ln = n, ld = d;
            if (ln <= 0 || ld <= 0)
            {
                ln = ld = 1;
            }
            if (DENOMINATOR_MAX < ld)
            {
                ln = Math.Max(1, (ln * DENOMINATOR_MAX + ld / 2) / ld);
                ld = DENOMINATOR_MAX;
            }
            long a = ln, b = ld;
            while (b != 0)
            {
                long r = a % b;
                a = b;
                b = r;
            }
            this.N = (int)(ln / a);
            this.D = (int)(ld / a);
        }

        public int GetPower100() { return (int)((long)this.N * 100 / this.D); }

        public double GetPowerDouble() { return (double)this.N / this.D; }
    }
}
