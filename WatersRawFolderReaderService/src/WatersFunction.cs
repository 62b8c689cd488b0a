/*
 * Base for reading the scans of one acquisition function in sequence. StartReading and ReadNext
 * move a cursor through spectra numbered 1 to ScanCount and cache the current one, and derived
 * classes build IndexedScan objects from it. Masses and the precursor m/z are shifted by the lock
 * mass correction at the current retention time, and the polarity is either given or looked up
 * from a PolarityParser by function number. Members that read the cached spectrum need
 * StartReading to have returned true, because the cache is empty before that.
 */
using System;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public abstract class WatersFunction
    {
        protected abstract IndexedScan GenerateCurrentScan(int scanNumber);

        public IonizationPolarity Polarity { get; private set; }

        /// <summary>
        /// Resolves the polarity from the parser by this function's number and chains to the other
        /// constructor.
        /// </summary>
        protected WatersFunction(IDataAccessFunction functionInfo, ILockMassCorrection lockMassCorrection,
                            IDeadTimeInstrumentScanInformation instrumentInformation, PolarityParser polarity)
            : this(functionInfo, lockMassCorrection, instrumentInformation, polarity.FunctionPolarity(functionInfo.FunctionNumber))
        {
        }

        protected WatersFunction(IDataAccessFunction functionInfo, ILockMassCorrection lockMassCorrection,
                            IDeadTimeInstrumentScanInformation instrumentInformation, IonizationPolarity polarity)
        {
            this.functionInfo = functionInfo;
            this.lockMassCorrection = lockMassCorrection;
            scanCount = functionInfo.ScanCount;
            deadTimeParameters = new DeadTimeCorrectionFunctionParameters(instrumentInformation, functionInfo.FunctionNumber);
            Polarity = polarity;
        }
        
        internal TimeSpan CurrentRetentionTime
        {
            get { return TimeSpan.FromMinutes(currentSpectrum.RetentionTimeInMinutes); }
        }

        public IndexedScan CurrentScan(int scanNumber)
        {
            return GenerateCurrentScan(scanNumber);
        }
        
        public ScanDataType CurrentSpectrumScanDataType
        {
            get
            {
                return currentSpectrum.IsCentroided != 0 ? ScanDataType.Centroided : ScanDataType.Profile;
            }
        }

        /// <summary>
        /// Advances first, so after the last scan the cursor passes scanCount and false is returned
        /// while the cached spectrum stays unchanged.
        /// </summary>
        internal bool ReadNext()
        {
            if (++currentScan > scanCount)
                return false;

            currentSpectrum = functionInfo.Spectrum(currentScan);
            return true;
        }

        internal bool StartReading()
        {
            currentScan = 0;
            return ReadNext();
        }

        /// <summary>
        /// Fetches the spectrum at the cursor again instead of using the cached one; scanNumber is
        /// only stored in the result, and the cursor alone decides which data is read.
        /// </summary>
        protected IndexedScan ReadCurrentSpectrum(int scanNumber)
        {
            var spectrum = functionInfo.Spectrum(currentScan);
            var masses = CurrentMasses(spectrum);
            var intensities = CurrentIntensities(spectrum);
            return new IndexedScan(CurrentSpectrumScanDataType, masses, intensities, scanNumber, Polarity);
        }

        /// <summary>
        /// The shift is narrowed to float and added element by element to the array obtained from
        /// Masses; a zero shift skips the loop.
        /// </summary>
        private MassValues CurrentMasses(IDataAccessSpectrum spectrum)
        {
            var masses = spectrum.Masses;
            var massCorrection = (float)lockMassCorrection.MzShift(CurrentRetentionTime);
            if (massCorrection != 0)
            {
                for (int i = 0; i < masses.Length; i++)
                    masses[i] = masses[i] + massCorrection;
            }
            return new MassValues(masses);
        }

        private IntensityValues CurrentIntensities(IDataAccessSpectrum spectrum)
        {
            return new IntensityValues(CurrentRetentionTime, spectrum.Intensities);
        }

        /// <summary>
        /// Applies the same lock mass shift as the masses, so the precursor and the spectrum share
        /// one calibration.
        /// </summary>
        internal float CurrentPrecursorMZ
        {
            get
            {
                var mzValue = currentSpectrum.PrecursorMz;
                var massCorrection = (float)lockMassCorrection.MzShift(CurrentRetentionTime);
                if (massCorrection != 0)
                {
                    mzValue += massCorrection;
                }
                return mzValue;
            }
        }

        public int ScanCount
        {
            get { return scanCount; }
        }

        /// <summary>
        /// Pairs the cached spectrum with the scan built from it, so it must be called while the
        /// cursor still points at that spectrum.
        /// </summary>
        internal IDeadTimeCorrectionProcessor CreateDeadTimeProcessor(IndexedScan scan)
        {
            return deadTimeParameters.CreateDeadTimeCorrectionProcessor(currentSpectrum, scan);
        }

        private readonly int scanCount;
        private int currentScan;
        private readonly ILockMassCorrection lockMassCorrection;
        private readonly DeadTimeCorrectionFunctionParameters deadTimeParameters;
        private readonly IDataAccessFunction functionInfo;
        private IDataAccessSpectrum currentSpectrum;
    }
}
