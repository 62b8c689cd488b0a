/*
 * Builds a time-dependent m/z correction from a reference lock mass. Each AddPoint finds the
 * observed lock mass peak among a set of samples and stores a knot holding the retention time and
 * the reference m/z minus the observed one. MzShift interpolates linearly between the two knots
 * around a time and holds the end values flat outside the covered range. Knots stay in insertion
 * order, and the lookup assumes they were added in ascending time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class PiecewiseLinearLockMassCorrection : ILockMassCorrection
    {
        private readonly double lockMassCorrectionMz;
        private struct Knot
        {
            public TimeSpan Time { get; set; }
            public double Correction { get; set; }
        }
        private readonly List<Knot> knots = new List<Knot>();

        public PiecewiseLinearLockMassCorrection(double lockMassCorrectionMz)
        {
            this.lockMassCorrectionMz = lockMassCorrectionMz;
        }

        /// <summary>
        /// With no knots the shift is 0. Otherwise it finds the first knot not earlier than the
        /// time. Example: knots at 1 min (0.01) and 3 min (0.03) with a query at 2 min give index
        /// 1, and interpolation yields 0.02.
        /// </summary>
        public double MzShift(TimeSpan retentionTime)
        {
            if (knots.Count == 0)
                return 0.0;
            var index = 0;
            while(index < knots.Count && knots[index].Time<retentionTime)
                index++;
            if (index == 0)
                return knots[0].Correction;
            if (index >= knots.Count)
                return knots[knots.Count-1].Correction;
            var previousControlPoint = knots[index-1];
            var nextControlPoint = knots[index];
            var interpolator = new LinearInterpolator(previousControlPoint.Time.TotalMinutes, previousControlPoint.Correction, nextControlPoint.Time.TotalMinutes, nextControlPoint.Correction);
            return interpolator.Intensity(retentionTime.TotalMinutes);
        }

        public string LockMassDescription
        {
            get
            {
                var builder = new ConversionDetailsMessageBuilder();
                builder.Add(0, "Lock mass calibrated");
                builder.AddFormat(1, "Lock mass m/z: {0}", lockMassCorrectionMz);
                return builder.ToString();
            }
        }

        public void AddPoint(IEnumerable<LcmsSample> samples, TimeSpan retentionTime)
        {
            // A returned MZ of double.MinValue means no usable peak was found, and no knot is
            // added for that time.
            var lockMassPeak = FindPeakMz(lockMassCorrectionMz, samples);
            if (lockMassPeak.MZ > 0)
                knots.Add(new Knot() { Time = retentionTime, Correction = lockMassCorrectionMz - lockMassPeak.MZ});
        }

        /// <summary>
        /// Considers only samples within 0.3 of the reference m/z. Among those whose intensity
        /// exceeds a tenth of the strongest, the one nearest the reference wins, so closeness
        /// counts for more than height. If none qualifies, the sample with double.MinValue for both
        /// values is returned.
        /// </summary>
        private static LcmsSample FindPeakMz(double lockMassCorrectionMz, IEnumerable<LcmsSample> samples)
        {
            var maxInterestingPoint = new LcmsSample(double.MinValue, double.MinValue);
            var interestingPoints = samples.Where(s => Math.Abs(s.MZ - lockMassCorrectionMz) < 0.3);
            foreach (var sample in interestingPoints)
            {
                if (sample.Intensity > maxInterestingPoint.Intensity)
                    maxInterestingPoint = sample;
            }
            var closest = new LcmsSample(double.MinValue, double.MinValue);
            foreach (var sample in interestingPoints)
            {
                if (sample.Intensity > maxInterestingPoint.Intensity*0.1 && Math.Abs(sample.MZ - lockMassCorrectionMz) < Math.Abs(closest.MZ - lockMassCorrectionMz))
                    closest = sample;
            }
            return closest;
        }
    }
}
