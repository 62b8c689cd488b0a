/*
 * Supplies an m/z shift for a given retention time, plus a description.
 */
using System;

namespace WatersRawFolderReaderService
{
    public interface ILockMassCorrection
    {
        double MzShift(TimeSpan retentionTime);
        string LockMassDescription { get; }
    }
}
