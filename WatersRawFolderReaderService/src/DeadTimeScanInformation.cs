/*
 * Pairs the experiment information text with the folder-wide dead time parameters, so
 * DeadTimeCorrectionFunctionParameters can read both from one object.
 */
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderService
{
    public class DeadTimeScanInformation : IDeadTimeInstrumentScanInformation
    {
        public string ExperimentInfoText { get; private set; }
        public DeadTimeCorrectionFolderParameters FolderParameters { get; private set; }

        public DeadTimeScanInformation(string experimentInfoText, DeadTimeCorrectionFolderParameters folderParameters)
        {
            this.ExperimentInfoText = experimentInfoText;
            this.FolderParameters = folderParameters;
        }
    }
}
