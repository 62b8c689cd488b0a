/*
 * Carries one folder and its preview result to ExaminedFolder handlers; the result is recorded
 * before the event is raised, so reassigning Information does not change what was stored.
 */
using System;
using System.IO;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderClient
{
    public class ExaminedFolderEventArgs : EventArgs
    {
        public FileSystemInfo Folder { get; private set; }
        public WatersFolderPreviewInformation Information { get; set; }

        public ExaminedFolderEventArgs(FileSystemInfo rawFolder, WatersFolderPreviewInformation information)
        {
            Folder = rawFolder;
            Information = information;
        }
    }
}
