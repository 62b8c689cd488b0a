/*
 * Turns MS peak arrays with lower and higher bin areas, or MS/MS arrays with scan number and
 * precursor m/z, into processed scan objects.
 */
using System;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public interface IDeadTimeCorrectionProcessor
    {
        RemoteSideProcessedMSScan ProcessMS(float[] masses, float[] intensities, float[] lowerAreas,
            float[] higherAreas, TimeSpan retentionTime);

        RemoteSideProcessedMsmsScan ProcessMsms(double[] masses, double[] intensities,
            TimeSpan retentionTime, int scanNumber, double precursorMZ);
    }
}
