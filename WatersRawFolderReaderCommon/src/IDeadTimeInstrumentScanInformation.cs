/*
 * Exposes a scan's experiment info text together with the folder's dead-time parameters.
 */
namespace WatersRawFolderReaderCommon
{
    public interface IDeadTimeInstrumentScanInformation
    {
        string ExperimentInfoText { get; }
        DeadTimeCorrectionFolderParameters FolderParameters { get; }
    }
}
