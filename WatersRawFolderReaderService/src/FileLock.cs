/*
 * Holds open read handles on a set of files until Close, so other openers can read them but cannot
 * get write access. Files that cannot be opened are skipped without error, so some files may stay
 * unlocked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;

namespace WatersRawFolderReaderService
{
    public class FileLock
    {
        private readonly List<Stream> lockedFiles;

        public FileLock(IEnumerable<FileInfo> files)
        {
            this.lockedFiles = new List<Stream>();
            foreach (var file in files)
            {
                try
                {
                    lockedFiles.Add(file.Open(FileMode.Open, FileAccess.Read, FileShare.Read));
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (SecurityException)
                {
                }
                catch (ArgumentException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        public void Close()
        {
            // Each stream leaves the list before it is disposed, so a second Close does nothing.
            while (lockedFiles.Count > 0)
            {
                var stream = lockedFiles[0];
                lockedFiles.RemoveAt(0);
                stream.Dispose();
            }
        }
    }
}
