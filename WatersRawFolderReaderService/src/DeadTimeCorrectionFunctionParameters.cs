/*
 * Holds the dead time correction settings for one acquisition function and turns them into a
 * processor for each scan. The folder-wide parameters come straight from the scan information. The
 * scan time is parsed from the experiment information text, under the heading for this function.
 * CreateDeadTimeCorrectionProcessor returns a pass-through processor when correction is off.
 * Otherwise it checks that Lteff, Veff, Resolution and the scan time are all set, then builds a
 * DeadTimeCorrection together with a count estimator over the given scan.
 */
using DtCorrectWrap;
using System;
using System.Globalization;
using System.IO;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class DeadTimeCorrectionFunctionParameters
    {
        public DeadTimeCorrectionFolderParameters Folder { get; private set; }
        public DeadTimeCorrectionParameter<double> ScanTime { get; private set; }

        public DeadTimeCorrectionFunctionParameters(IDeadTimeInstrumentScanInformation deadTimeCorrectionInformation, int functionNumber)
        {
            this.Folder = deadTimeCorrectionInformation.FolderParameters;
            // Parsing happens once here; a missing scan time leaves the parameter unset and only
            // fails later, when a correcting processor is requested.
            this.ScanTime = ParseScanTime(deadTimeCorrectionInformation.ExperimentInfoText, functionNumber);
        }

        public bool DoDeadTimeCorrection { get { return Folder.DoDeadTimeCorrection; } }

        public IDeadTimeCorrectionProcessor CreateDeadTimeCorrectionProcessor(IDataAccessSpectrum scanStats, IndexedScan scan)
        {
            IDeadTimeCorrectionProcessor processor;
            if (DoDeadTimeCorrection)
            {
                // Arguments are evaluated left to right, so CreateDeadTimeCorrection has already
                // thrown if Resolution is unset before Folder.Resolution.Value is read for the
                // resolution argument.
                processor = new DoDeadTimeCorrection(CreateDeadTimeCorrection(scanStats), new EstimateCountsFromScan(scan), (float)Folder.Resolution.Value);
            }
            else
            {
                processor = new NoDeadTimeCorrection();
            }
            return processor;
        }

        private IDeadTimeCorrection CreateDeadTimeCorrection(IDataAccessSpectrum scanStats)
        {
            ThrowIfParameterNotSet(Folder.Lteff, "Lteff");
            ThrowIfParameterNotSet(Folder.Veff, "Veff");
            ThrowIfParameterNotSet(Folder.Resolution, "Resolution");
            ThrowIfParameterNotSet(ScanTime, "Scan time");
            // TransportRf is the only per-scan input; the other values are the same for every scan
            // of this function.
            return new DeadTimeCorrection(ScanTime.Value, scanStats.TransportRf, Folder.Lteff.Value, Folder.Veff.Value, Folder.Resolution.Value);
        }

        private static void ThrowIfParameterNotSet<T>(DeadTimeCorrectionParameter<T> parameter, string parameterName)
        {
            if (!parameter.IsSet)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not perform dead time correction because no value for '{0}' could be found", parameterName));
            }
        }

        private static DeadTimeCorrectionParameter<double> ParseScanTime(string experimentInfo, int functionNumber)
        {
            DeadTimeCorrectionParameter<double> scanTime = new DeadTimeCorrectionParameter<double>();
            if (!string.IsNullOrEmpty(experimentInfo))
            {
                StringReader reader = new StringReader(experimentInfo);
                // Compared with each whole line that TryReadNextLine returns, ignoring case, so
                // for function 3 only a line equal to "Function 3" in any casing starts the
                // search.
                string functionToLookFor = string.Format(CultureInfo.InvariantCulture, "Function {0}", functionNumber);
                string currentLine;
                while (DeadTimeCorrectionFolderParameters.TryReadNextLine(out currentLine, reader))
                {
                    if (StringComparer.OrdinalIgnoreCase.Equals(functionToLookFor, currentLine))
                    {
                        // The same reader continues from just after the heading, so the duration
                        // search only sees lines that follow it.
                        scanTime = ParseScanTime(reader);
                        break;
                    }
                }
            }
            return scanTime;
        }

        private static DeadTimeCorrectionParameter<double> ParseScanTime(TextReader reader)
        {
            DeadTimeCorrectionParameter<double> scanTime = new DeadTimeCorrectionParameter<double>();
            string currentLine;
            // Stops at the first matching line; if none follows, the result stays unset.
            while (!scanTime.IsSet && DeadTimeCorrectionFolderParameters.TryReadNextLine(out currentLine, reader))
            {
                if (currentLine.StartsWith("Scan duration (secs)", StringComparison.OrdinalIgnoreCase))
                {
                    scanTime.Value = (float)DeadTimeCorrectionFolderParameters.ReadLastToken(currentLine, ' ');
                }
            }
            return scanTime;
        }
    
    }
}
