/*
 * An immutable pair of m/z and intensity; its default value has both at zero.
 */
namespace WcfRawDataReaderService
{
    /// <summary>
    /// One point of a spectrum.
    /// </summary>
    public struct LcmsSample
    {
        /// <summary>
        /// Calls this() first so the struct's auto-properties may be set inside the constructor.
        /// </summary>
        public LcmsSample(double mz, double intensity)
            : this()
        {
            MZ = mz;
            Intensity = intensity;
        }

        public double MZ { get; private set; }

        public double Intensity { get; private set; }
    }
}
