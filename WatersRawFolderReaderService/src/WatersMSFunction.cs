/*
 * Plain MS function whose scans are spectra read by the base class's ReadCurrentSpectrum and
 * returned unchanged. Polarity comes either from a PolarityParser or from a fixed
 * IonizationPolarity. WatersScanDataReader's CreateMSFunction gives this type only to the first
 * function it is called for, and HasMsScans counts only this type.
 */
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class WatersMSFunction : WatersFunction
    {
        internal WatersMSFunction(IDataAccessFunction functionInfo, ILockMassCorrection lockMassCorrection, IDeadTimeInstrumentScanInformation instrumentInformation, PolarityParser polarity)
            : base(functionInfo, lockMassCorrection, instrumentInformation, polarity)
        {
        }
        internal WatersMSFunction(IDataAccessFunction functionInfo, ILockMassCorrection lockMassCorrection, IDeadTimeInstrumentScanInformation instrumentInformation, WcfRawDataReaderService.IonizationPolarity polarity)
            : base(functionInfo, lockMassCorrection, instrumentInformation, polarity)
        {
        }

        protected override WcfRawDataReaderService.IndexedScan GenerateCurrentScan(int scanNumber)
        {
            return ReadCurrentSpectrum(scanNumber);
        }
    }
}
