/*
 * Entry point that either starts a remote service or, in debug mode, reads a folder directly and
 * prints what it finds to the console. With at least two arguments and a first argument of
 * "DebugingRun", control goes to DebugingRun. Otherwise the first argument is handed to
 * Server.Start together with a preview or reader service, chosen by the second argument, and any
 * other second argument does nothing. Fewer than two arguments do nothing at all.
 */
using System;
using System.Globalization;
using System.IO;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public static class WatersDataReaderProgram
    {
        public static void Start(string[] args, Func<DirectoryInfo, IDataAccessRun> create)
        {
            if (args.Length > 1)
            {
                if (args[0] == "DebugingRun")
                {
                    DebugingRun(args, create);
                }
                
                else
                {
                    if (args[1] == "preview")
                    {
                        Server.Start(args[0], new WatersRemoteFolderPreviewService(create));
                    }
                    else if (args[1] == "reader")
                    {
                        Server.Start(args[0], new WatersRemoteReaderService(create));
                    }
                }
            }
        }

        /// <summary>
        /// The debug arguments are: 2 is the raw folder, 3 and 4 are the lock mass flag and
        /// expected m/z, 5 is the dead-time flag, and 6 to 8 are Lteff, Veff and Resolution.
        /// Preview needs at least three arguments and reader at least six. Numbers are parsed with
        /// the invariant culture, so a decimal point is required whatever the machine's locale.
        /// </summary>
        private static void DebugingRun(string[] args, Func<DirectoryInfo, IDataAccessRun> create)
        {
            if (args[1] == "preview" && args.Length > 2)
            {
                WatersFolderPreviewInformation previewInformation = WatersScanDataReader.Peek(new DirectoryInfo(args[2]), create);
                Console.WriteLine("Has lock mass: {0}", previewInformation.HasALockMassFunction);
                Console.WriteLine("Lteff: set {0}, value {1}", previewInformation.DeadTimeParameters.Lteff.IsSet, previewInformation.DeadTimeParameters.Lteff.Value);
                Console.WriteLine("Veff: set {0}, value {1}", previewInformation.DeadTimeParameters.Veff.IsSet, previewInformation.DeadTimeParameters.Veff.Value);
                Console.WriteLine("Resolution: set {0}, value {1}", previewInformation.DeadTimeParameters.Resolution.IsSet, previewInformation.DeadTimeParameters.Resolution.Value);
                Console.WriteLine("Is ADC {0}", previewInformation.DeadTimeParameters.IsAdc);
            }
            if (args[1] == "reader" && args.Length > 5)
            {
                var lockMassCorrectionFolderParameters = new LockMassCorrectionParameters
                {
                    DoCorrection = bool.Parse(args[3]),
                    ExpectedMz = double.Parse(args[4], CultureInfo.InvariantCulture)
                };
                // Dead-time correction is requested only if args[5] parses as true and nine or
                // more arguments are given. bool.Parse still runs first, so an unparsable flag
                // throws even when fewer arguments are given.
                var deadTimeCorrectionFolderParameters = new DeadTimeCorrectionFolderParameters
                {
                    UserHasRequestedDeadTimeCorrection = bool.Parse(args[5]) && args.Length > 8
                };
                if (deadTimeCorrectionFolderParameters.UserHasRequestedDeadTimeCorrection)
                {
                    deadTimeCorrectionFolderParameters.IsAdc = false;
                    deadTimeCorrectionFolderParameters.Lteff.Value = double.Parse(args[6], CultureInfo.InvariantCulture);
                    deadTimeCorrectionFolderParameters.Veff.Value = double.Parse(args[7], CultureInfo.InvariantCulture);
                    deadTimeCorrectionFolderParameters.Resolution.Value = double.Parse(args[8], CultureInfo.InvariantCulture);
                }

                var processing = new ProcessingParameters(deadTimeCorrectionFolderParameters, lockMassCorrectionFolderParameters);
                var dataReader = WatersScanDataReader.Open(new DirectoryInfo(args[2]), processing, create);
                
                // Only the scan number and peak count of each scan are printed; scans the reader
                // skips are not listed.
                while (dataReader.MoveNext())
                {
                    RemoteSideScanData scan = dataReader.Current;
                    Console.WriteLine("Scan number {0}, peakCount {1}", scan.ScanNumber, scan.Masses.Length);
                }
            }
        }
    }
}
