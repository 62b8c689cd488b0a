/*
 * Peak-search state that follows the valley before a peak, keeping only the latest point while the
 * filtered intensity does not rise. On the first rise it starts a PeakModelBuilder with that
 * valley point and the rising point, and moves to LookForHighPoint. Example: from filtered 4,
 * values 2 then 3 keep 2 as the start, and 3 begins the peak.
 */
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    class LookForStartOfPeak : ILookForTurningPoint
    {
        private double currentIntensity;
        private double currentFilteredIntensity;
        private double currentMz;
        private PeakModelScan peaks;

        public LookForStartOfPeak(double mz, double intensity, double filteredIntensity, PeakModelScan peaks)
        {
            this.currentIntensity = intensity;
            this.currentFilteredIntensity = filteredIntensity;
            this.currentMz = mz;
            this.peaks = peaks;
        }

        public ILookForTurningPoint LookAtPoint(double mz, double intensity, double filteredIntensity, bool maskIntensity)
        {
            if (filteredIntensity > currentFilteredIntensity)
            {
                var builder = new PeakModelBuilder(new LcmsSample(currentMz, currentIntensity));
                builder.Add(new LcmsSample(mz, intensity), maskIntensity);
                return new LookForHighPoint(filteredIntensity, builder, peaks);
            }
            else
            {
                this.currentIntensity = intensity;
                this.currentFilteredIntensity = filteredIntensity;
                this.currentMz = mz;
                return this;
            }
        }

        public void FinishSearch()
        {
        }
    }
}
