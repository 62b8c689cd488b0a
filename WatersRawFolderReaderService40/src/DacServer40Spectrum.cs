/*
 * Exposes one spectrum of a function in a raw folder. Retention time and the continuum flag come
 * from scan stats loaded in the constructor. Masses and intensities come from a spectrum loaded on
 * first use and then kept. Precursor mass and transport RF come from extended scan stats fetched
 * again on each read.
 */
using System.IO;
using DACSERVERLib;
using WatersRawFolderReaderService;

namespace WatersRawFolderReaderService40
{
    public class DacServer40Spectrum : IDataAccessSpectrum
    {
        /// <summary>
        /// Null until Spectrum() first runs; after that it holds the loaded spectrum for the
        /// lifetime of this object.
        /// </summary>
        DACSERVERLib.DACSpectrum spectrum;

        readonly DACScanStats scanStats;
        readonly DirectoryInfo rawFolder;
        readonly short functionNumber;
        readonly int spectrumNumber;

        public DacServer40Spectrum(DirectoryInfo rawFolder, short functionNumber, int spectrumNumber)
        {
            this.rawFolder = rawFolder;
            this.functionNumber = functionNumber;
            this.spectrumNumber = spectrumNumber;
            scanStats = new DACScanStatsClass();
            scanStats.GetScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
        }
        DACSERVERLib.DACSpectrum Spectrum()
        {
            // Loads only once, so reading Masses and then Intensities costs a single GetSpectrum
            // call.
            if (spectrum == null)
            {
                spectrum = new DACSERVERLib.DACSpectrumClass();
                spectrum.GetSpectrum(rawFolder.FullName, functionNumber, 0, spectrumNumber);
            }
            return spectrum;
        }

        public float[] Masses
        {
            get
            {
                // An explicit cast: if the returned object is not a float array, this throws
                // InvalidCastException.
                return (float[]) Spectrum().Masses;
            }
        }

        public float[] Intensities
        {
            get
            {
                return (float[]) Spectrum().Intensities;
            }
        }
        public double RetentionTimeInMinutes
        {
            get
            {
                return scanStats.RetnTime;
            }
        }

        public int IsCentroided
        {
            get
            {
                // Returns the Continuum value unchanged, with no conversion.
                return scanStats.Continuum;
            }
        }

        public float PrecursorMz
        {
            get
            {
                // Nothing is cached here, so each read of PrecursorMz or TransportRf makes its own
                // GetExScanStats call.
                var exScanStats = new DACSERVERLib.DACExScanStatsClass();
                exScanStats.GetExScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
                return exScanStats.SetMass;
            }
        }

        public short TransportRf
        {
            get
            {
                var exScanStats = new DACSERVERLib.DACExScanStatsClass();
                exScanStats.GetExScanStats(rawFolder.FullName, functionNumber, 0, spectrumNumber);
                return exScanStats.TransportRF;
            }
        }
    }
}
