/*
 * Collects one preview result per raw folder and answers, for each dead-time or lock-mass
 * question, whether none, some or all of the examined folders qualify. ExamineFolders opens a
 * single preview reader and previews each folder in turn. For each one it stores the result and
 * then raises ExaminedFolder, so listeners can follow progress. Every coverage property reads the
 * shared dictionary through FindHowMany.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderClient
{
    public class AvailableProcessingOptions
    {
        private Dictionary<FileSystemInfo, WatersFolderPreviewInformation> _folderPreviewInformation =
            new Dictionary<FileSystemInfo, WatersFolderPreviewInformation>();

        public void ExamineFolders(IEnumerable<FileSystemInfo> rawFolders)
        {
            using (var reader = WatersRawControl.StartReader(string.Empty, null, WatersRawControl.PreviewCommandLineArgument))
            {
                // Replaces earlier results, so each call starts from an empty set; if a preview
                // throws partway, folders already handled stay recorded.
                _folderPreviewInformation = new Dictionary<FileSystemInfo, WatersFolderPreviewInformation>();
                foreach (var folder in rawFolders)
                {
                    var information = new WatersFolderPreviewInformation(reader.PreviewFile(folder.FullName));
                    AddFolder(folder, information);
                    RaiseExaminedFolder(new ExaminedFolderEventArgs(folder, information));
                }
            }
        }

        public event System.EventHandler<ExaminedFolderEventArgs> ExaminedFolder;
        private void RaiseExaminedFolder(ExaminedFolderEventArgs eventArgs)
        {
            if (ExaminedFolder != null)
                ExaminedFolder(this, eventArgs);
        }

        public void AddFolder(FileSystemInfo folder, WatersFolderPreviewInformation previewInformation)
        {
            // Dictionary.Add throws if the same folder key is added twice.
            _folderPreviewInformation.Add(folder, previewInformation);
        }



        public Coverage DoFoldersHaveLockMassData
        {
            get { return FindHowMany(f => f.HasALockMassFunction); }
        }

        public Coverage CanFoldersBeDeadTimeCorrected
        {
            get { return FindHowMany(f => !f.DeadTimeParameters.IsAdc); }
        }

        public Coverage AreFoldersMissingLteff
        {
            // ADC folders count neither as correctable nor as missing, so a folder lacks Lteff
            // only when it is not ADC and Lteff is unset.
            get { return FindHowMany(f => !f.DeadTimeParameters.IsAdc && !f.DeadTimeParameters.Lteff.IsSet); }
        }

        public Coverage AreFoldersMissingVeff
        {
            get { return FindHowMany(f => !f.DeadTimeParameters.IsAdc && !f.DeadTimeParameters.Veff.IsSet); }
        }

        public Coverage AreFoldersMissingResolution
        {
            get { return FindHowMany(f => !f.DeadTimeParameters.IsAdc && !f.DeadTimeParameters.Resolution.IsSet); }
        }

        private Coverage FindHowMany(System.Func<WatersFolderPreviewInformation, bool> test)
        {
            var count = _folderPreviewInformation.Values.Count(test);
            // With no folders at all the count is zero, so the answer is None rather than All.
            // Example: 3 folders with 2 matching gives Some; with all 3 matching it gives All.
            if (count == 0)
                return Coverage.None;
            return (count == _folderPreviewInformation.Count) ? Coverage.All : Coverage.Some;
        }

    }
}
