using System;
using Nonlinear.CustomerService.Reporting;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService40
{
    internal static class Program
    {
        /// <summary>
        /// This is done in the Program class because dependent references so that
        /// they are only loaded if the version matches.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // The reporter is started before the reader runs so that failures during startup are
            // also reported.
            exceptionReporter = new UnhandledExceptionReporter("WatersRawFolderReaderService");
            exceptionReporter.Start();
            WatersDataReaderProgram.Start(args, f => new DacServer40Run(f));
        }

        /// <summary>
        /// Held in a static field so the reporter stays referenced for the life of the process.
        /// </summary>
        private static UnhandledExceptionReporter exceptionReporter;
    }
}
