/*
 * Exposes one function of a raw folder: the constructor reads the function's info once, the
 * properties answer from that cached info, and Spectrum creates a reader for one scan of the same
 * folder and function.
 */
using System;
using System.IO;
using DACSERVERLib;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService41
{
	public class DacServer40Function : IDataAccessFunction
	{
		public short FunctionNumber { get; private set; }
		private readonly DACFunctionInfo functionInfo = new DACFunctionInfo();
		private readonly DirectoryInfo rawFolder;

		public DacServer40Function(DirectoryInfo rawFolder, short functionNumber)
		{
			this.rawFolder = rawFolder;
			FunctionNumber = functionNumber;
			functionInfo.GetFunctionInfo(rawFolder.FullName, functionNumber);
		}

		/// <summary>
		/// Upper-cased invariantly, so callers see one casing whatever the library returns.
		/// </summary>
		public string FunctionType  { get { return functionInfo.FunctionType.ToUpperInvariant(); } }
		public int ScanCount { get { return functionInfo.NumScans; } }

		public IDataAccessSpectrum Spectrum(int spectrumNumber)
		{
			return new DacServer40Spectrum(rawFolder, FunctionNumber, spectrumNumber);
		}
	}
}
