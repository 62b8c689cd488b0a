/*
 * Gives the intensity at any m/z on the straight line through two samples, and returns a sample's
 * stored intensity exactly when asked at its m/z.
 */
namespace WatersRawFolderReaderService
{
    class LinearInterpolator : IInterpolator
    {
        private readonly double gradient;
        private readonly double offset;
        private readonly double sample1MZ;
        private readonly double sample2MZ;
        private readonly double sample1Intensity;
        private readonly double sample2Intensity;

        public LinearInterpolator(double sample1X, double sample1Y, double sample2X, double sample2Y)
        {
            // Example: samples (1, 2) and (3, 6) give gradient 2 and offset 0, so Intensity(2) is
            // 4; an m/z outside the samples extrapolates along the same line.
            this.gradient = (sample2Y - sample1Y) / (sample2X - sample1X);
            this.offset = sample1Y - this.gradient * sample1X;
            this.sample1MZ = sample1X;
            this.sample1Intensity = sample1Y;
            this.sample2MZ = sample2X;
            this.sample2Intensity = sample2Y;
        }

        public double Intensity(double mz)
        {
            if (mz == sample1MZ)
            {
                return sample1Intensity;
            }
            else if (mz == sample2MZ)
            {
                return sample2Intensity;
            }
            else
            {
                return gradient * mz + offset;
            }
        }
    }
}
