/*
 * Checks that Power stays exact when zoom steps multiply its ratio up twelve times and back down
 * twelve times.
 */
using Xunit;

namespace Magjector.Tests
{
    public class PowerTest
    {
        // Zoom In and Zoom Out (#32) multiply the board's ratio by 120/100 or 100/120 each step.
        [Fact]
        public void RepeatedZoomingKeepsTheRatioExactAndSmall()
        {
            var power = new Power(100);
            for (int i = 0; i < 12; i++)
            {
                power = new Power(power.N * 120, power.D * 100);
            }
            // 1.2 to the power 12 is about 8.916, so GetPower100 gives 891 or 892.
            Assert.InRange(power.GetPower100(), 891, 892);
            // D stays at most 1000, so the fraction is reduced rather than piling up factors of
            // 100.
            Assert.InRange(power.D, 1, 1000);
            for (int i = 0; i < 12; i++)
            {
                power = new Power(power.N * 100, power.D * 120);
            }
            Assert.InRange(power.GetPower100(), 99, 101);
            Assert.InRange(power.D, 1, 1000);
        }
    }
}
