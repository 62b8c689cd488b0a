/*
 * Supplies the inputs for dead-time parameters: the extern text stream, where null means ADC, and
 * the user's request.
 */
using System.IO;

namespace WatersRawFolderReaderCommon
{
    public interface IDeadTimeInstrumentInformation
    {
        Stream CreateExternInfStream();
        bool UserHasRequestedDeadTimeCorrection { get;}
    }
    interface IDeadTimeInstrumentScanInformation
    {
        string ExperimentInfoText { get; }

        DeadTimeCorrectionFolderParameters FolderParameters { get; }
    }
}
