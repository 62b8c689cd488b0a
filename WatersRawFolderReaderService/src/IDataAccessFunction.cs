/*
 * Three interfaces model raw data as a hierarchy. A run exposes its function count and experiment
 * text, and returns a function by its short number. A function reports its type, scan count and
 * number, and returns spectra by index. A spectrum holds paired mass and intensity arrays plus
 * acquisition metadata.
 */
using System.Collections.Generic;

namespace WatersRawFolderReaderService
{
    public interface IDataAccessFunction
    {
        string FunctionType { get; }
        int ScanCount { get; }
        short FunctionNumber { get; }

        IDataAccessSpectrum Spectrum(int spectrumNumber);
    }

    public interface IDataAccessRun
    {
        int NumberOfFunctions { get; }
        string ExperimentText { get; }

        IDataAccessFunction Function(short functionNumber);
        string DiagnoseNoMsScansReason(IEnumerable<WatersFunction> failedFunctions);
    }

    public interface IDataAccessSpectrum
    {
        // The masses and intensities of the spectrum
        float[] Masses { get; }
        float[] Intensities { get; }

        // The retention time in minutes
        double RetentionTimeInMinutes { get; }

        int IsCentroided { get; }

        float PrecursorMz { get; }

        short TransportRf { get; }
    }
}
