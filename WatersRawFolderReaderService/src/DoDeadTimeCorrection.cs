/*
 * Applies dead time correction to a scan's peaks through a ratio. Each peak's counts are
 * estimated, the estimates are corrected together by CorrectPeaks, and the ratio of corrected to
 * estimated counts rescales the reported values. ProcessMS rescales peak areas and rebuilds
 * intensities and half areas from them, while ProcessMsms rescales intensities directly. Both
 * write into the caller's arrays and return them in the result.
 */
using DtCorrectWrap;
using System;
using System.Linq;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class DoDeadTimeCorrection : IDeadTimeCorrectionProcessor
    {
        private readonly IDeadTimeCorrection correction;
        private readonly float fullWidthAtHalfMaximumResolution;
        private readonly IEstimateCounts countsEstimator;

        public DoDeadTimeCorrection(IDeadTimeCorrection correction, IEstimateCounts countsEstimator, float fullWidthAtHalfMaximumResolution)
        {
            this.correction = correction;
            this.countsEstimator = countsEstimator;
            this.fullWidthAtHalfMaximumResolution = fullWidthAtHalfMaximumResolution;
        }

        public RemoteSideProcessedMSScan ProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            bool[] masksNotImplemented = null;

            // Only the two area arrays are checked against each other; masses and intensities must
            // be at least as long, or the loop throws IndexOutOfRangeException.
            if (lowerAreas.Length != higherAreas.Length)
            {
                throw new InvalidOperationException("upper and lower areas do not match");
            }

            float[] totalAreas = new float[lowerAreas.Length];
            float[] oldAreas = new float[lowerAreas.Length];
            for (int i = 0; i < lowerAreas.Length; i++)
            {
                var oldArea = countsEstimator.EstimateCounts(masses[i], lowerAreas[i], higherAreas[i], intensities[i]);
                totalAreas[i] = oldArea;
                oldAreas[i] = oldArea;
            }
            correction.CorrectPeaks(masses, totalAreas, ref masksNotImplemented);

            for (int i = 0; i < lowerAreas.Length; i++)
            {
                // A peak with no estimated counts keeps ratio 1, which also avoids dividing by
                // zero.
                var ratio = oldAreas[i] > 0 ? totalAreas[i] / oldAreas[i] : 1f;
                // Example: lower 30, higher 10 and ratio 1.5 give area 60, so each half becomes
                // 30; with resolution 20000 at m/z 600 the intensity becomes 60 * 20000 / 600 =
                // 2000. The halves are always set equal, whatever their split was.
                var area = (lowerAreas[i] + higherAreas[i]) * ratio;
                intensities[i] = area * fullWidthAtHalfMaximumResolution / masses[i];
                lowerAreas[i] = area / 2f;
                higherAreas[i] = area / 2f;
            }
            return new RemoteSideProcessedMSScan { Masses = masses, Intensities = intensities, HigherAreas = higherAreas, LowerAreas = lowerAreas, RetentionTime = retentionTime };
        }

        public RemoteSideProcessedMsmsScan ProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            bool[] masksNotImplemented = null;

            float[] asFloats = new float[intensities.Length];
            float[] oldIntensities = new float[intensities.Length];
            float[] totalIntensities = new float[intensities.Length];
            for (int i = 0; i < intensities.Length; i++)
            {
                // Masses are narrowed to float for CorrectPeaks, and the returned masses are these
                // narrowed values, so they may differ slightly from the input.
                asFloats[i] = (float)masses[i];
                var oldIntensity = countsEstimator.EstimateCounts(masses[i], intensities[i], fullWidthAtHalfMaximumResolution);
                oldIntensities[i] = oldIntensity;
                totalIntensities[i] = oldIntensity;
            }
            // CorrectPeaks overwrites totalIntensities, so oldIntensities keeps the estimate for the
            // ratio.
            correction.CorrectPeaks(asFloats, totalIntensities, ref masksNotImplemented);
            for (int i = 0; i < intensities.Length; i++)
            {
                var ratio = oldIntensities[i] > 0 ? totalIntensities[i] / oldIntensities[i] : 1f;
                intensities[i] *= ratio;
            }

            return new RemoteSideProcessedMsmsScan() { Masses = asFloats.Select(v => (double)v).ToArray(), Intensities = intensities, RetentionTime = retentionTime, ScanNumber = scanNumber, PrecursorMz = precursorMZ };
        }
    }
}
