/*
 * Processor used when dead time correction is off. It wraps the caller's arrays, the very same
 * references, unchanged into the result objects, so MS/MS masses keep full double precision.
 */
using System;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class NoDeadTimeCorrection : IDeadTimeCorrectionProcessor
    {
        public RemoteSideProcessedMSScan ProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            return new RemoteSideProcessedMSScan { Masses = masses, Intensities = intensities, HigherAreas = higherAreas, LowerAreas = lowerAreas, RetentionTime = retentionTime };
        }

        public RemoteSideProcessedMsmsScan ProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            return new RemoteSideProcessedMsmsScan() { Masses = masses, Intensities = intensities, RetentionTime = retentionTime, ScanNumber = scanNumber, PrecursorMz = precursorMZ };
        }
    }
}
