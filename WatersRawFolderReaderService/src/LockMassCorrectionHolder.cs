/*
 * Forwards the lock mass shift and description to a replaceable inner correction, so code holding
 * this object sees whichever correction is assigned at each call.
 */
using System;

namespace WatersRawFolderReaderService
{
    public class LockMassCorrectionHolder : ILockMassCorrection
    {
        public ILockMassCorrection LockMassCorrection { get; set; }

        public LockMassCorrectionHolder(ILockMassCorrection lockMassCorrection)
        {
            this.LockMassCorrection = lockMassCorrection;
        }

        public double MzShift(TimeSpan retentionTime)
        {
            return LockMassCorrection.MzShift(retentionTime);
        }

        public string LockMassDescription { get { return LockMassCorrection.LockMassDescription; } }
    }
}
