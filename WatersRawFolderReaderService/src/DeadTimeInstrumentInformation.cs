/*
 * Describes a raw folder for dead time correction: it carries the user's request flag and opens
 * the folder's _extern.inf file on demand.
 */
using System.IO;
using WatersRawFolderReaderCommon;

namespace WatersRawFolderReaderService
{
    public class DeadTimeInstrumentInformation : IDeadTimeInstrumentInformation
    {
        private readonly DirectoryInfo rawFolder;

        public bool UserHasRequestedDeadTimeCorrection { get; private set; }

        public DeadTimeInstrumentInformation(DirectoryInfo rawFolder, bool userHasRequestedDeadTimeCorrection)
        {
            this.rawFolder = rawFolder;
            this.UserHasRequestedDeadTimeCorrection = userHasRequestedDeadTimeCorrection;
        }

        public Stream CreateExternInfStream()
        {
            // Returns a read-only stream that still lets others read the file, or null when the
            // folder has no such file; the caller owns and must dispose the stream.
            var possibleExternFiles = rawFolder.GetFiles("_extern.inf");
            if (possibleExternFiles.Length > 0)
            {
                return possibleExternFiles[0].Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                return null;
            }
        }
    }
}
