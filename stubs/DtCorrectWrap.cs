// Stand-in for DtCorrectWrap, the instrument vendor's dead-time correction wrapper, which cannot be
// had here. It has only the members the service calls and does the correction itself: the counts
// c of each peak become the Poisson dead-time corrected -n*ln(1 - c/n), where n is the number of
// pusher pulses in the scan (the scan time divided by the flight time of the scan's highest m/z
// over Lteff at Veff). Counts at or above n are left unchanged.
namespace DtCorrectWrap
{
    using System;
    using System.Linq;

    public interface IDeadTimeCorrection
    {
        void CorrectPeaks(float[] masses, float[] counts, ref bool[] masks);
    }

    public class DeadTimeCorrection : IDeadTimeCorrection
    {
        private const double AtomicMassUnit = 1.66053906660e-27;
        private const double ElementaryCharge = 1.602176634e-19;

        private readonly double scanTime;
        private readonly double lteff;
        private readonly double veff;

        /// <summary>
        /// Scan time in seconds, Lteff in millimetres, Veff in volts.
        /// </summary>
        public DeadTimeCorrection(double scanTime, short transportRf, double lteff, double veff, double resolution)
        {
            this.scanTime = scanTime;
            this.lteff = lteff;
            this.veff = veff;
        }

        public void CorrectPeaks(float[] masses, float[] counts, ref bool[] masks)
        {
            if (masses.Length == 0)
            {
                return;
            }

            var flightTime = lteff / 1000 * Math.Sqrt(masses.Max() * AtomicMassUnit / (2 * ElementaryCharge * veff));
            var pushes = scanTime / flightTime;
            for (int i = 0; i < counts.Length; i++)
            {
                if (counts[i] < pushes)
                {
                    counts[i] = (float)(-pushes * Math.Log(1 - counts[i] / pushes));
                }
            }
        }
    }
}
