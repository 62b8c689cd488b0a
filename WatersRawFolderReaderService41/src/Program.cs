/*
 * Starts the reader by first starting an unhandled-exception reporter, then probing the
 * DACSERVERLib classes on an STA thread. If they can be created, WatersDataReaderProgram runs with
 * DacServer41Run as its run factory. Otherwise the arguments are forwarded to
 * WatersRawFolderReaderService40.exe in this assembly's folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using Nonlinear.CustomerService.Reporting;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService41
{
    static class Program
    {
        static UnhandledExceptionReporter exceptionReporter;
        [STAThread]
        static void Main(string[] args)
        {
            exceptionReporter = new UnhandledExceptionReporter("WatersRawFolderReaderService41");
            exceptionReporter.Start();

            var canLoadLibraries = false;
            // The probe runs on its own STA thread, and Main blocks on the event until that thread
            // has written canLoadLibraries and set it.
            using (var done = new ManualResetEvent(false))
            {
                var thread = new Thread(() =>
                {
                    canLoadLibraries = DacServer41Run.CanFindLibraries;
                    done.Set();
                });
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                done.WaitOne();
            }

            if (canLoadLibraries) { 
                WatersDataReaderProgram.Start(args, (f) => new DacServer41Run(f));
            }
            else
            {
                StartMassLynx4Point0Loader(args);
            }
            
        }

        private static void StartMassLynx4Point0Loader(string[] args)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            var folder = Path.GetDirectoryName(currentAssembly.Location);
            var providerFilepath = new FileInfo(Path.Combine(folder, "WatersRawFolderReaderService40.exe"));
            var arguments = new StringBuilder();
	        foreach (var arg in args)
	        {
	            arguments.Append(QuoteArgument(arg));
	            arguments.Append(" ");
	        }
            Process.Start(providerFilepath.FullName, arguments.ToString());
        }

        /// <summary>
        /// Quotes an argument so the Windows command-line parser reads it back unchanged; null or
        /// empty arguments, and ones without spaces, tabs or quotes, pass through as they are.
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            if (string.IsNullOrEmpty(arg) || arg.IndexOfAny(new[] { ' ', '\t', '"' }) < 0)
            {
                return arg;
            }
            var quoted = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in arg)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Backslashes count only before a quote, where each is doubled and one more
                // escapes the quote: the argument a "b becomes "a \"b".
                quoted.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                quoted.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so the closing quote is not escaped: C:\My Dir\
            // becomes "C:\My Dir\\".
            quoted.Append('\\', backslashes * 2);
            quoted.Append('"');
            return quoted.ToString();
        }

    }
}
