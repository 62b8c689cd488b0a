using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderService
{
    /// <summary>
    /// Stands in for functions that are not served. Its scans always come back null, and its
    /// polarity is unknown.
    /// </summary>
    internal class WatersIgnoredFunction : WatersFunction
    {
        internal WatersIgnoredFunction(IDataAccessFunction functionInfo, ILockMassCorrection lockMassCorrection, IDeadTimeInstrumentScanInformation instrumentInformation)
            : base(functionInfo, lockMassCorrection, instrumentInformation, WcfRawDataReaderService.IonizationPolarity.UnknownIonizationPolarity)
        {
        }

        protected override WcfRawDataReaderService.IndexedScan GenerateCurrentScan(int scanNumber)
        {
            return null;
        }
    }
}
