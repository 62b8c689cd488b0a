/*
 * Reads all usable functions of a raw folder as one stream of scans ordered by retention time. For
 * each emitted scan it keeps a dead-time processor, which the post-processing calls later take out
 * by retention time. The private constructor opens the run and classifies each function. Open then
 * counts scans, locks the .dat files and, if asked, builds a lock mass corrector from the
 * calibration function, while Peek stops after the constructor to report preview information.
 * MoveNext repeatedly calls CreateScanLine, which takes the function with the earliest current
 * scan, drops scans whose time does not increase, and advances that function.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class WatersScanDataReader
    {
        public static WatersScanDataReader Open(DirectoryInfo rawFolder,
                                                ProcessingParameters parameters,
                                                Func<DirectoryInfo, IDataAccessRun> create)
        {
            var result = new WatersScanDataReader(rawFolder, parameters.DeadTimeCorrection, create);
            result.InitializeFolder(rawFolder, parameters.LockMassCorrection);
            return result;
        }

        /// <summary>
        /// The constructor may still set IsAdc on these folder parameters before they are packaged,
        /// so the preview reflects that. The lock mass flag counts only a calibration function
        /// whose StartReading succeeded.
        /// </summary>
        public static WatersFolderPreviewInformation Peek(DirectoryInfo rawFolder, Func<DirectoryInfo, IDataAccessRun> create)
        {
            var folderParameters = new DeadTimeCorrectionFolderParameters(new DeadTimeInstrumentInformation(rawFolder, true));
            var scanReader = new WatersScanDataReader(rawFolder, folderParameters, create);

            return new WatersFolderPreviewInformation(
                folderParameters, 
                scanReader.FindCalibrationFunction() != null);
        }

        public string DiagnoseNoMsScansReason
        {
            get
            {
                // failedFunctions holds the functions whose StartReading returned false; when the
                // run gives no reason, a fixed message is used instead.
                var reason = this.dacServer.DiagnoseNoMsScansReason(failedFunctions);
                return string.IsNullOrEmpty(reason)
                           ? "The data floder does not contain any MS1 data!"
                           : reason;
            }
        }

        /// <summary>
        /// Functions still being read. CreateScanLine removes each one once ReadNext reports it has
        /// no more scans.
        /// </summary>
        private readonly List<WatersFunction> functions;
        private readonly List<WatersFunction> failedFunctions;
        /// <summary>
        /// Sum of ScanCount over the functions that started reading. It is fixed when the folder is
        /// initialized and bounds MoveNext.
        /// </summary>
        private int scanLineCount;
        private FileLock fileLock;
        /// <summary>
        /// Dead-time processors of emitted scans, keyed by retention time in ticks. Keys are unique
        /// because only strictly increasing retention times are added.
        /// </summary>
        private readonly Dictionary<long, IDeadTimeCorrectionProcessor> deadTimeCorrectionProcessors = 
                                                new Dictionary<long, IDeadTimeCorrectionProcessor>();
        private TimeSpan lastRetentionTime = TimeSpan.MinValue;

        private int msFunctionCount;
        /// <summary>
        /// Scan slots used so far, including skipped ones; the next scan is numbered
        /// currentScanNumber + 1.
        /// </summary>
        private int currentScanNumber;
        private RemoteSideScanData current;
        /// <summary>
        /// One holder is given to every function, so the corrector set into it later reaches them
        /// all without rebuilding them.
        /// </summary>
        private readonly LockMassCorrectionHolder lockMassCorrectionHolder;
        private readonly DeadTimeCorrectionFolderParameters deadTimeFolderParameters;
        private readonly List<ConversionDetailsMessage> conversionWarnings;
        private readonly IDataAccessRun dacServer;

        private WatersScanDataReader(DirectoryInfo rawFolder,
                                     DeadTimeCorrectionFolderParameters deadTimeFolderParameters, 
                                     Func<DirectoryInfo, IDataAccessRun> create)
        {
            conversionWarnings = new List<ConversionDetailsMessage>();
            dacServer = create(rawFolder);
            this.deadTimeFolderParameters = deadTimeFolderParameters;
            lockMassCorrectionHolder = new LockMassCorrectionHolder(new NoLockMassCorrection());
            functions = new List<WatersFunction>();
            failedFunctions = new List<WatersFunction>();

            // The delegate opens _extern.inf only when the parser invokes it, read-only and shared
            // for reading.
            var polarityParser = new PolarityParser(() => new FileStream(Path.Combine(rawFolder.FullName, "_extern.inf"), FileMode.Open, FileAccess.Read, FileShare.Read));

            try
            {
                int functionCount = this.dacServer.NumberOfFunctions;
                string experimentText = this.dacServer.ExperimentText;
                var instrumentInformation = new DeadTimeScanInformation(experimentText, deadTimeFolderParameters);
                // Function numbers start at 1. Each function is kept for reading if StartReading
                // succeeds; otherwise it is recorded as failed for diagnosis.
                for (short functionNumber = 1; functionNumber <= functionCount; functionNumber++)
                {
                    WatersFunction function = InitializeFunction(functionNumber, functionCount,
                                                                 lockMassCorrectionHolder, instrumentInformation, polarityParser);
                    if (function.StartReading())
                    {
                        functions.Add(function);
                    }
                    else
                    {
                        failedFunctions.Add(function);
                    }
                }
                // A run without experiment text is marked as ADC in the dead-time parameters. This
                // is set only after all functions are built.
                if (experimentText == null)
                {
                    deadTimeFolderParameters.IsAdc = true;
                }
            }
            //to handle case where only mass spectrometer present, but wrong library installed.
            catch (System.Runtime.InteropServices.COMException e)
            {
                // COM failures while opening the run become an InvalidOperationException, with the
                // original kept as the inner exception.
                throw new InvalidOperationException("Cannot open Raw folder libraries", e);
            }
        }

        public string LockMassDescription
        {
            get { return lockMassCorrectionHolder.LockMassDescription; }
        }

        public string DeadTimeDescription
        {
            get 
            {
                return deadTimeFolderParameters.DoDeadTimeCorrection 
                    ? "Dead time corrected" 
                    : string.Empty;
            }
        }

        private void InitializeFolder(DirectoryInfo rawFolder, LockMassCorrectionParameters lockMassParameters)
        {
            // Counted before any reading, so later removals from functions do not change
            // ScanLineCount.
            scanLineCount = ScanCount(this.functions);
            fileLock = new FileLock(rawFolder.GetFiles("*.dat"));
            
            WatersCalibrationFunction calibrationFunction = FindCalibrationFunction();
            // The corrector is built only when it is requested and a calibration function was
            // found; otherwise the holder keeps NoLockMassCorrection.
            if (lockMassParameters.DoCorrection && calibrationFunction != null)
            {
                lockMassCorrectionHolder.LockMassCorrection = 
                    calibrationFunction.CreateLockMassCorrector(lockMassParameters.ExpectedMz);
            }
        }

        private WatersCalibrationFunction FindCalibrationFunction()
        {
            return functions.OfType<WatersCalibrationFunction>().FirstOrDefault();
        }

        private WatersFunction CreateMSFunction(IDataAccessFunction functionInfo, 
            ILockMassCorrection lockMassCorrection,
            IDeadTimeInstrumentScanInformation instrumentInformation,
            PolarityParser polarityParser)
        {
            // Post-increment: the first call compares 0 < 1 and gets a WatersMSFunction, and every
            // later call gets a WatersIgnoredFunction.
            if (msFunctionCount++ < 1)
            {
                return new
                    WatersMSFunction(
                    functionInfo, lockMassCorrection, instrumentInformation, polarityParser);
            }
            return new WatersIgnoredFunction(functionInfo, lockMassCorrection, instrumentInformation);
        }

        private WatersFunction InitializeFunction(short functionNumber, int functionCount,
            ILockMassCorrection lockMassCorrection,
            IDeadTimeInstrumentScanInformation instrumentInformation,
            PolarityParser polarityParser)
        {
            IDataAccessFunction functionInfo = dacServer.Function(functionNumber);
            string functionType = functionInfo.FunctionType;
            // Order matters: MSMS contains MS, so MS/MS types are checked first, and matching is a
            // case-sensitive substring search. For example, with three functions of types MS, MSMS
            // and MS, function 1 becomes plain MS, function 2 MS/MS and function 3 calibration.
            if (functionType.Contains("MSMS") || functionType.Contains("DAUGHTER"))
            {
                return new WatersMsmsFunction(functionInfo, lockMassCorrection, instrumentInformation, polarityParser);
            }
            if (functionType.Contains("MS"))
            {
                // Only the last of two or more functions is taken as calibration, so a single MS
                // function stays plain MS.
                if (functionNumber > 1 && functionNumber == functionCount)
                {
                    return new WatersCalibrationFunction(functionInfo, instrumentInformation, polarityParser);
                }
                return CreateMSFunction(functionInfo, lockMassCorrection, instrumentInformation, polarityParser);
            }
            // Scan, survey and MALDI TOF types are also treated as plain MS; any other type is
            // ignored.
            if (functionType.Contains("SCAN") || functionType.Contains("SURVEY") || functionType.Contains("MALDI TOF"))
            {
                return CreateMSFunction(functionInfo, lockMassCorrection, instrumentInformation, polarityParser);
            }
            return new WatersIgnoredFunction(functionInfo, lockMassCorrection, instrumentInformation);
        }

        private static WatersFunction FindNext(IEnumerable<WatersFunction> workingFunctions)
        {
            var retentionTime = TimeSpan.MaxValue;
            WatersFunction result = null;
            foreach (var function in workingFunctions)
            {
                // Strict comparison: when retention times are equal, the function earlier in the
                // list wins. The result stays null if no function's time is below
                // TimeSpan.MaxValue, as with an empty list.
                if (function.CurrentRetentionTime < retentionTime)
                {
                    retentionTime = function.CurrentRetentionTime;
                    result = function;
                }
            }
            return result;
        }

        private static int ScanCount(IEnumerable<WatersFunction> functions)
        {
            int totalCount = 0;
            foreach (var function in functions)
            {
                totalCount += function.ScanCount;
            }
            return totalCount;
        }

        public int ScanLineCount
        {
            get { return this.scanLineCount; }
        }

        public IndexedScan CreateScanLine()
        {
            try
            {
                WatersFunction nextWatersFunction = FindNext(this.functions);
                // Scan numbers start at 1 and are shared across all functions, so they count
                // positions in the merged stream.
                IndexedScan resultingScan = nextWatersFunction.CurrentScan(this.currentScanNumber + 1);
                if (resultingScan != null)
                {
                    // Only a strictly later retention time gets a processor. This keeps the
                    // dictionary key unique, since Add would throw on a repeated key.
                    if (resultingScan.RetentionTime > this.lastRetentionTime)
                    {
                        lock (deadTimeCorrectionProcessors)
                        {
                            deadTimeCorrectionProcessors.Add(resultingScan.RetentionTime.Ticks,
                                                             nextWatersFunction.CreateDeadTimeProcessor(resultingScan));
                        }
                        this.lastRetentionTime = resultingScan.RetentionTime;
                    }
                    else
                    {
                        // Example: after a scan at 2.000 minutes, a scan at 2.000 is reported as a
                        // repeat and one at 1.990 as less than the previous scan. Either way the
                        // scan is dropped and a warning is queued.
                        string message = 
                            resultingScan.RetentionTime == this.lastRetentionTime
                                ? string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                "Scan at time {0:0.###} minutes " +
                                                "was skipped becasue its retention time was a repeat of the previous scan",
                                                resultingScan.RetentionTime.TotalMinutes)
                                : string.Format(System.Globalization.CultureInfo.CurrentCulture,
                                                "Scan at time {0:0.###} minutes " +
                                                "was skipped becasue its retention time was less than the previous scan",
                                                resultingScan.RetentionTime.TotalMinutes);

                        conversionWarnings.Add(new ConversionDetailsMessage(message));
                        resultingScan = null;
                    }
                }

                // The function is advanced after its scan is taken. When it has no more scans it
                // leaves the working list, and FindNext no longer sees it.
                if (!nextWatersFunction.ReadNext())
                {
                    this.functions.Remove(nextWatersFunction);
                }
                return resultingScan;
            }
                // file has been altered so that peaks are outside the m/z range.
            catch (ArgumentException e)
            {
                throw
                    new InvalidOperationException("Invalid file", e);
            }
        }

        public IEnumerable<ConversionDetailsMessage> ConversionWarnings
        {
            get { return conversionWarnings; }
        }

        /// <summary>
        /// The remote service calls this after each MoveNext, so warnings collect for one step
        /// only.
        /// </summary>
        public void ClearConversionWarnings()
        {
            conversionWarnings.Clear();
        }

        public void Close()
        {
            fileLock.Close();
        }

        internal bool MoveNext()
        {
            current = null;
            // Every CreateScanLine call uses up one slot, even when its scan is null or skipped.
            // The loop therefore ends after at most ScanLineCount calls in total, and a false
            // return means the stream is over.
            while (currentScanNumber < ScanLineCount && current == null)
            {
                var scan = CreateScanLine();
                if (scan != null)
                {
                    var msmsIndexedScan = scan as MsmsIndexedScan;
                    // PercentComplete uses the count before this slot is added: with ScanLineCount
                    // 200 and currentScanNumber 50 it is 25. PrecursorMz is NaN for scans that are
                    // not an MsmsIndexedScan.
                    current = new RemoteSideScanData
                                  {
                                      Masses = scan.Masses.Masses,
                                      Intensities = scan.Intensities.Intensities,
                                      RetentionTime = scan.RetentionTime,
                                      ScanNumber = scan.ScanNumber,
                                      PercentComplete = (int) (currentScanNumber*100.0/ScanLineCount),
                                      PrecursorMz = msmsIndexedScan == null ? double.NaN : msmsIndexedScan.PrecursorMZ,
                                      IndicatedDataType = scan.IndicatedDataType,
                                      IonizationPolarity = scan.Polarity
                                  };
                }
                currentScanNumber++;
            }
            return current != null;
        }

        internal RemoteSideScanData Current
        {
            get { return current; }
        }

        /// <summary>
        /// Expects the scan at this retention time to have been emitted; the processor stored for
        /// it is taken out and used once.
        /// </summary>
        internal RemoteSideProcessedMSScan PostProcessMS(
            float[] masses, 
            float[] intensities,
            float[] lowerAreas,
            float[] higherAreas,
            TimeSpan retentionTime)
        {
            IDeadTimeCorrectionProcessor deadTimeCorrectionProcessor = GetProcessor(retentionTime);
            return deadTimeCorrectionProcessor.ProcessMS(masses, intensities, lowerAreas, higherAreas, retentionTime);
        }

        internal RemoteSideProcessedMsmsScan PostProcessMsms(
            double[] masses,
            double[] intensities,
            TimeSpan retentionTime,
            int scanNumber,
            double precursorMZ)
        {
            IDeadTimeCorrectionProcessor deadTimeCorrectionProcessor = GetProcessor(retentionTime);
            return deadTimeCorrectionProcessor.ProcessMsms(masses, intensities, retentionTime, scanNumber, precursorMZ);
        }

        private IDeadTimeCorrectionProcessor GetProcessor(TimeSpan retentionTime)
        {
            lock (deadTimeCorrectionProcessors)
            {
                // The indexer throws KeyNotFoundException if no processor is stored for that time,
                // including a second request for the same time, because the entry is removed here.
                IDeadTimeCorrectionProcessor deadTimeCorrectionProcessor = deadTimeCorrectionProcessors[retentionTime.Ticks];
                deadTimeCorrectionProcessors.Remove(retentionTime.Ticks);
                return deadTimeCorrectionProcessor;
            }
        }

        public bool HasMsScans
        {
            get
            {
                // Looks only at functions still in the working list, which reading shrinks;
                // OpenReader checks it straight after Open.
                return functions.OfType<WatersMSFunction>().Sum(f => f.ScanCount) > 0;
            }
        }
    }
}
