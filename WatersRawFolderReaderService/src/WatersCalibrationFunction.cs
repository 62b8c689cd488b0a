/*
 * Treats the last MS function of a run with several functions as lock mass calibration data and
 * turns it into a lock mass corrector. It serves no scans of its own. CreateLockMassCorrector
 * reads every calibration scan through a separate WatersMSFunction built over the same function
 * info. It finds the peaks in each scan, passes them through that scan's dead-time processor, and
 * adds them to a piecewise linear corrector as one point per retention time. Centroided scans use
 * their centroids as they are, while profile scans are peak-picked first.
 */
using System.Collections.Generic;
using System.Linq;
using WcfRawDataReaderService;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderService
{
    internal class WatersCalibrationFunction : WatersFunction
    {
        /// <summary>
        /// Kept together with instrumentInformation so that CalibrationDataReader can build a
        /// second reader over the same function.
        /// </summary>
        private readonly IDataAccessFunction functionInfo;
        private readonly IDeadTimeInstrumentScanInformation instrumentInformation;

        public WatersCalibrationFunction(IDataAccessFunction functionInfo, IDeadTimeInstrumentScanInformation instrumentInformation, PolarityParser polarity)
            : base(functionInfo, new NoLockMassCorrection(), instrumentInformation, polarity)
        {
            this.functionInfo = functionInfo;
            this.instrumentInformation = instrumentInformation;
        }

        /// <summary>
        /// Gives no scan for this function. Its data are read only through CalibrationDataReader.
        /// </summary>
        protected override IndexedScan GenerateCurrentScan(int scanNumber)
        {
            return null;
        }

        /// <summary>
        /// Uses NoLockMassCorrection so the calibration peaks are read uncorrected, because they
        /// are the input the corrector is built from.
        /// </summary>
        private WatersFunction CalibrationDataReader()
        {
            return new WatersMSFunction(functionInfo, new NoLockMassCorrection(), instrumentInformation, Polarity);
        }

        public ILockMassCorrection CreateLockMassCorrector(double lockMassCorrectionMz)
        {
            var result = new PiecewiseLinearLockMassCorrection(lockMassCorrectionMz);

            int scanNumber = 0;
            WatersFunction calibrationDataReader = CalibrationDataReader();
            // ReadNext is called before each CurrentScan, and the scan numbers passed are 1, 2, 3
            // and so on, in that order.
            while (calibrationDataReader.ReadNext())
            {
                IndexedScan trace = calibrationDataReader.CurrentScan(++scanNumber);

                IDeadTimeCorrectionProcessor deadTime = calibrationDataReader.CreateDeadTimeProcessor(trace);
                result.AddPoint(PeakPoints(trace, deadTime), trace.RetentionTime);
            }
            return result;
        }

        private static IEnumerable<LcmsSample> PeakPoints(IndexedScan trace, IDeadTimeCorrectionProcessor deadTime)
        {
            // Both branches build their samples lazily, so peak finding and dead-time processing
            // run only when the returned sequence is enumerated.
            return trace.IndicatedDataType == ScanDataType.Centroided ? CentroidedPeakPoints(trace, deadTime): ProfilePeakPoints(trace, deadTime);
        }

        private static IEnumerable<LcmsSample> ProfilePeakPoints(IndexedScan trace, IDeadTimeCorrectionProcessor deadTime)
        {
            var peakTraceFinder = new FindTurningPointsUsingFilteredIntensities(trace, 6, true);
            var peakModels = PeakModelTraceBuilderFromProfileData.FindPeaks(peakTraceFinder);

            var masses = new float[peakModels.Count];
            var intensities = new float[peakModels.Count];
            var lowerAreas = new float[peakModels.Count];
            var higherAreas = new float[peakModels.Count];
            for (int i = 0; i < peakModels.Count; i++)
            {
                PeakModel peakModel = peakModels[i];
                masses[i] = peakModel.MZ;
                intensities[i] = peakModel.Intensity;
                lowerAreas[i] = peakModel.LowerArea;
                higherAreas[i] = peakModel.HigherArea;
            }
            RemoteSideProcessedMSScan processed = deadTime.ProcessMS(masses, intensities, lowerAreas, higherAreas, trace.RetentionTime);
            for (int i = 0; i < processed.Masses.Length; i++)
            {
                // Each peak's intensity is the sum of its processed lower and higher areas: for
                // example, 120 + 80 gives 200.
                yield return new LcmsSample(processed.Masses[i], processed.LowerAreas[i] + processed.HigherAreas[i]);
            }
        }

        private static IEnumerable<LcmsSample> CentroidedPeakPoints(IndexedScan trace, IDeadTimeCorrectionProcessor deadTime)
        {
            // Yields each centroid once, dead-time processed.
            var masses = trace.Masses.Masses.Select(m => (double) m).ToArray();
            var intensities = trace.Intensities.Intensities.Select(i => (double)i).ToArray();
            RemoteSideProcessedMsmsScan processed = deadTime.ProcessMsms(masses, intensities, trace.RetentionTime, 1, 100);
            for (int i = 0; i < trace.Count; i++)
            {
                yield return new LcmsSample(processed.Masses[i], processed.Intensities[i]);
            }
        }
    }
}
