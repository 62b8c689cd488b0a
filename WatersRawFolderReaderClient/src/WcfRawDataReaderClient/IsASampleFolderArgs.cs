using System;
using System.IO;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Asks whether a folder is a sample folder; it is one only when a handler says so.
    /// </summary>
    public class IsASampleFolderArgs : EventArgs
    {
        public IsASampleFolderArgs(DirectoryInfo folder)
        {
            Folder = folder;
        }

        public DirectoryInfo Folder { get; private set; }

        public bool IsASampleFolder { get; set; }
    }
}
