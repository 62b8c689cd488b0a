/*
 * Peak-search state that climbs a peak, adding every point to the builder, including the first one
 * whose filtered intensity falls, and then hands off to LookForEndOfPeak. Equal filtered
 * intensities count as still climbing. FinishSearch stores nothing, so a peak that never starts
 * falling is dropped.
 */
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    class LookForHighPoint : ILookForTurningPoint
    {
        private double currentFilteredIntensity;
        private PeakModelBuilder builder;
        private PeakModelScan peaks;

        public LookForHighPoint(double currentFilteredIntensity, PeakModelBuilder builder, PeakModelScan peaks)
        {
            this.currentFilteredIntensity = currentFilteredIntensity;
            this.builder = builder;
            this.peaks = peaks;
        }

        public ILookForTurningPoint LookAtPoint(double mz, double intensity, double filteredIntensity, bool maskIntensity)
        {
            builder.Add(new LcmsSample(mz, intensity), maskIntensity);
            if (filteredIntensity < currentFilteredIntensity)
            {
                return new LookForEndOfPeak(filteredIntensity, builder, peaks);
            }
            else
            {
                this.currentFilteredIntensity = filteredIntensity;
                return this;
            }
        }
        public void FinishSearch()
        {
        }
    }
}
