/*
 * MS/MS function. Each scan is the spectrum read by the base class, rewrapped as an
 * MsmsIndexedScan that also carries the function's CurrentPrecursorMZ. Data type, masses,
 * intensities, scan number and polarity are carried over, and WatersScanDataReader.MoveNext reads
 * the precursor back from this type.
 */
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    internal class WatersMsmsFunction : WatersFunction
    {
        internal WatersMsmsFunction(
            IDataAccessFunction functionInfo,
            ILockMassCorrection lockMassCorrection,
            IDeadTimeInstrumentScanInformation instrumentInformation,
            PolarityParser polarity)
            : base(functionInfo, lockMassCorrection, instrumentInformation, polarity)
        {
        }

        protected override IndexedScan GenerateCurrentScan(int scanNumber)
        {
            IndexedScan scan = ReadCurrentSpectrum(scanNumber);
            return new MsmsIndexedScan(
                scan.IndicatedDataType, 
                scan.Masses,
                scan.Intensities,
                CurrentPrecursorMZ, 
                scan.ScanNumber,
                scan.Polarity);
        }
    }
}
