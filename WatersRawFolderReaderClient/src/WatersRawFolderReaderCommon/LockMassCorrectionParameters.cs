namespace WatersRawFolderReaderCommon
{
    /// <summary>
    /// Lock-mass options passed to the reader service inside the packed processing parameters.
    /// </summary>
    public class LockMassCorrectionParameters
    {
        /// <summary>
        /// Property indicating whether user has requested lock mass correction
        /// </summary>
        public bool DoCorrection { get; set; }
        
        /// <summary>
        /// Expected mz on instrument (Waters instruments) as specified in the instrument method
        /// </summary>
        public double ExpectedMz { get; set; }
    }
}
