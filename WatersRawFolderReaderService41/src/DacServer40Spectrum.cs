/*
 * Reads one scan of one function from a raw folder. Scan statistics are fetched in the
 * constructor, and the peak arrays are fetched on first use and cached. The extended statistics
 * behind PrecursorMz and TransportRf are read anew on every access.
 */
using DACSERVERLib;
using System.IO;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService41
{
	public class DacServer40Spectrum : IDataAccessSpectrum
	{
		private DACSERVERLib.DACSpectrum spectrum;
		private readonly DACScanStats scanStats;
		private readonly DirectoryInfo rawFolder;
		private readonly short functionNumber;
		private readonly int spectrumNumber;

		public DacServer40Spectrum(DirectoryInfo rawFolder, short functionNumber, int spectrumNumber)
		{
			this.rawFolder = rawFolder;
			this.functionNumber = functionNumber;
			this.spectrumNumber = spectrumNumber;

			scanStats = new DACScanStats();
			scanStats.GetScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
		}

		/// <summary>
		/// Loads the spectrum on the first Masses or Intensities read; later reads reuse the same
		/// object.
		/// </summary>
		DACSERVERLib.DACSpectrum Spectrum()
		{
			if (spectrum == null)
			{
				spectrum = new DACSERVERLib.DACSpectrum();
				spectrum.GetSpectrum(rawFolder.FullName, functionNumber, 0, spectrumNumber);
			}
			return spectrum;
		}

		public float[] Masses { get { return (float[])Spectrum().Masses; } }
		public float[] Intensities { get { return (float[])Spectrum().Intensities; } }
		public double RetentionTimeInMinutes { get { return scanStats.RetnTime; } }
		public int IsCentroided { get { return scanStats.Continuum; } }
		/// <summary>
		/// Each access builds and fills a new DACExScanStats, so reading both this and TransportRf
		/// costs two library calls.
		/// </summary>
		public float PrecursorMz { get
		{
			var exScanStats = new DACExScanStats();
			exScanStats.GetExScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
			return exScanStats.SetMass;
		} }
		public short TransportRf { get
		{
			var exScanStats = new DACExScanStats();
			exScanStats.GetExScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
			return exScanStats.TransportRF;
		}
		}
	}
}
