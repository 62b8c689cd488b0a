/*
 * Peak-search state that follows the falling side of a peak, adding points while the filtered
 * intensity keeps dropping. When it stops dropping, the built peak is stored and the search
 * restarts in LookForStartOfPeak from the last added sample. That valley point therefore ends one
 * peak and begins the next. FinishSearch stores the peak in progress.
 */
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    class LookForEndOfPeak : ILookForTurningPoint
    {
        private double currentFilteredIntensity;
        private PeakModelBuilder builder;
        private PeakModelScan peaks;

        public LookForEndOfPeak(double currentFilteredIntensity, PeakModelBuilder builder, PeakModelScan peaks)
        {
            this.currentFilteredIntensity = currentFilteredIntensity;
            this.builder = builder;
            this.peaks = peaks;
        }

        public ILookForTurningPoint LookAtPoint(double mz, double intensity, double filteredIntensity, bool maskIntensity)
        {
            if (filteredIntensity >= currentFilteredIntensity)
            {
                CreatePeak();
                var lastSample = builder.LastSample;
                // The current point is passed on straight away so it is not lost.
                return new LookForStartOfPeak(lastSample.MZ, lastSample.Intensity, currentFilteredIntensity, peaks).LookAtPoint(mz, intensity, filteredIntensity, maskIntensity);
            }
            else
            {
                this.currentFilteredIntensity = filteredIntensity;
                builder.Add(new LcmsSample(mz, intensity), maskIntensity);
                return this;
            }
        }

        private void CreatePeak()
        {
            // A peak is stored only when the builder reports MaskIntensity and its area is
            // positive.
            if (builder.MaskIntensity)
            {
                var peak = builder.CreatePeakModel();
                if (peak.Area > 0)
                {
                    peaks.Add(peak);
                }
            }
        }

        public void FinishSearch()
        {
            CreatePeak();
        }
    }
}
