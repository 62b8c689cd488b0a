namespace WatersRawFolderReaderService
{
    /// <summary>
    /// An implementation of IEstimateCounts is expected to be able to work out the count of ions observed if the m/z
    /// of the ion is known and the full-width at half-maximum intensity is known in fwhm.
    /// </summary>
    public interface IEstimateCounts
    {
        /// <summary>
        /// Calculate the count of ions in a peak.
        /// </summary>
        /// <param name="mz">
        /// The value of <paramref name="mz"/> at which the estimate will be calculated.
        /// </param>
        /// <param name="lowArea">
        /// The intensity over the m/z bin of lower mass by edge of MZ bin 
        /// </param>
        /// <param name="highArea">
        /// The intensity over the m/z bin of higher mass by edge of MZ bin 
        /// </param>
        /// <param name="intensity">
        /// The height of the peak being estimated
        /// </param>
        /// <returns>
        /// The estimated ion count.
        /// </returns>
        float EstimateCounts(float mz, float lowArea, float highArea, float intensity);

        /// <summary>
        /// Alternative estimate from peak height and resolution instead of the two bin-edge areas.
        /// </summary>
        float EstimateCounts(double mz, double intensity,
            float fullWidthAtHalfMaximumResolution);
    }
}
