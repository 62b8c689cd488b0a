/*
 * Lock mass correction that never shifts m/z and has an empty description.
 */
using System;

namespace WatersRawFolderReaderService
{
    public class NoLockMassCorrection : ILockMassCorrection
    {
        public double MzShift(TimeSpan retentionTime)
        {
            return 0;
        }

        public string LockMassDescription { get { return string.Empty; } }
    }
}
