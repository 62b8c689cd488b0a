/*
 * Entry point that starts an unhandled-exception reporter and then picks a mode from the
 * command-line arguments. In a normal run, args[0] is passed to Server.Start together with either
 * a folder-preview service or a reader service, chosen by args[1]. When args[0] is "DebugingRun",
 * a console pass runs instead: it either peeks at a raw folder's settings or reads every scan from
 * it.
 */
using System;
using System.Globalization;
using System.IO;

using WcfRawDataReaderService;

using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderService
{
    static class Program
    {
        static Nonlinear.CustomerService.Reporting.UnhandledExceptionReporter exceptionReporter;

        [STAThread]
        static void Main(string[] args)
        {
            exceptionReporter = new Nonlinear.CustomerService.Reporting.UnhandledExceptionReporter("WcfTestDataServer");
            exceptionReporter.Start();

            // With fewer than two arguments, or an unrecognised mode, Main returns after starting
            // the reporter and hosts no service.
            if (args.Length > 1)
            {
                // Checked first, so in debug mode args[1] picks the path and args[0] never reaches
                // Server.Start.
                if (args[0] == "DebugingRun")
                {
                    DebugingRun(args);
                    return;
                }

                if (args[1] == "preview")
                {
                    Server.Start(args[0], new WatersRemoteFolderPreviewService());
                    return;
                }
                if (args[1] == "reader")
                {
                    Server.Start(args[0], new WatersRemoteReaderService());
                    return;
                }
            }
        }

        static void DebugingRun(string[] args)
        {
           
            // Preview needs a third argument, the folder path; with only two arguments neither
            // branch runs and nothing is printed.
            if (args[1] == "preview" && args.Length > 2)
            {
                var fpi = WatersScanDataReader.Peek(new DirectoryInfo(args[2]));
                Console.WriteLine("Has lock mass: {0}", fpi.HasALockMassFunction);
                Console.WriteLine("Lteff: set {0}, value {1}", fpi.DeadTimeParameters.Lteff.IsSet,
                    fpi.DeadTimeParameters.Lteff.Value);
                Console.WriteLine("Veff: set {0}, value {1}", fpi.DeadTimeParameters.Veff.IsSet,
                    fpi.DeadTimeParameters.Veff.Value);
                Console.WriteLine("Resolution: set {0}, value {1}", fpi.DeadTimeParameters.Resolution.IsSet,
                    fpi.DeadTimeParameters.Resolution.Value);
                Console.WriteLine("Is ADC {0}", fpi.DeadTimeParameters.IsAdc);
                return;
            }
            else if (args[1] == "reader" && args.Length > 5)
            {
                // Reader needs at least six arguments, e.g. "DebugingRun reader C:\run true 500.0
                // false". bool.Parse and invariant-culture double.Parse throw on malformed values,
                // so the decimal separator must be a dot.
                var fi = new DirectoryInfo(args[2]);
                var lmp = new LockMassCorrectionParameters
                {
                    DoCorrection = bool.Parse(args[3]),
                    ExpectedMz = double.Parse(args[4], CultureInfo.InvariantCulture),
                };

                var fp = new DeadTimeCorrectionFolderParameters()
                {
                    UserHasRequestedDeadTimeCorrection = bool.Parse(args[5])&& args.Length>8,
                };

                if (fp.UserHasRequestedDeadTimeCorrection)
                {
                    // Hand-supplied parameters are always marked non-ADC.
                    fp.IsAdc = false;
                    fp.Lteff.Value = double.Parse(args[6], CultureInfo.InvariantCulture);
                    fp.Veff.Value = double.Parse(args[7], CultureInfo.InvariantCulture);
                    fp.Resolution.Value = double.Parse(args[8], CultureInfo.InvariantCulture);
                }

                var pp = new ProcessingParameters(fp, lmp);

                var wsdr = WatersScanDataReader.Open(fi, pp);

                RemoteSideScanData rssd;
                while (wsdr.MoveNext())
                {
                    rssd = wsdr.Current;
                    wsdr.PostProcessMS(new float[0], new float[0], new float[0], new float[0], rssd.RetentionTime);
                    // Peak count is the length of the scan's Masses array.
                    Console.WriteLine("Scan number {0}, peakCount {1}", rssd.ScanNumber, rssd.Masses.Length);
                }
                return;
            }
        }
    }
}
