/*
 * Builds a filtered trace using a SignalNoiseFilter and reports the filtered intensity as each
 * point's turning point value, with every point's mask set to true.
 */
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class FindTurningPointsUsingFilteredIntensities : FilteredTrace
    {
        public FindTurningPointsUsingFilteredIntensities(IndexedScan unfilteredTrace, double filterSigma, bool removeSingletonPeaks)
            : base(unfilteredTrace, new SignalNoiseFilter(filterSigma, removeSingletonPeaks))
        {
        }

        public override double TurningPointIntensity(int index)
        {
            return FilteredIntensities(index);
        }

        public override bool Mask(int index)
        {
            return true;
        }
    }
}
