/*
 * Carries whether lock-mass correction runs and the m/z value it expects.
 */
namespace WatersRawFolderReaderCommon
{
    public class LockMassCorrectionParameters
    {
        public bool DoCorrection { get; set; }

        public double ExpectedMz { get; set; }
    }
}
