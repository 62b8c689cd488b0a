// Stand-in for Nonlinear.CustomerService.Reporting, the crash reporting service, which cannot be
// had here. Instead of sending a report it writes each unhandled exception, with the application
// name, to standard error.
namespace Nonlinear.CustomerService.Reporting
{
    using System;

    public class UnhandledExceptionReporter
    {
        private readonly string applicationName;

        public UnhandledExceptionReporter(string applicationName)
        {
            this.applicationName = applicationName;
        }

        public void Start()
        {
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.Error.WriteLine("{0}: unhandled exception: {1}", applicationName, e.ExceptionObject);
        }
    }
}
