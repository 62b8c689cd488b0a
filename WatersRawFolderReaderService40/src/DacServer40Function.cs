/*
 * Wraps one numbered function of a raw folder. The constructor loads the function info once, the
 * type and scan count are read from that stored info, and each requested spectrum is a new object
 * built from the same folder and function number.
 */
using System;
using System.IO;
using DACSERVERLib;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService40
{
    public class DacServer40Function : IDataAccessFunction
    {
        public short FunctionNumber { get; private set; }

        readonly DirectoryInfo rawFolder;

        readonly DACFunctionInfo functionInfo = new DACFunctionInfoClass();

        public DacServer40Function(DirectoryInfo rawFolder, short functionNumber)
        {
            this.rawFolder = rawFolder;
            FunctionNumber = functionNumber;
            // Loaded eagerly, so FunctionType and ScanCount read stored values rather than
            // querying the folder again.
            functionInfo.GetFunctionInfo(rawFolder.FullName, functionNumber);
        }

        public string FunctionType
        {
            get
            {
                return functionInfo.FunctionType.ToUpperInvariant();
            }
        }

        public int ScanCount
        {
            get
            {
                return functionInfo.NumScans;
            }
        }

        public IDataAccessSpectrum Spectrum(int spectrumNumber)
        {
            return new DacServer40Spectrum(rawFolder, FunctionNumber, spectrumNumber);
        }
    }
}
