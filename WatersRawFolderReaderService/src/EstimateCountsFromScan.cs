/*
 * Estimates the counts behind one peak for dead time correction. For centroided scans it returns
 * the peak's own area sum or intensity. Otherwise it sums the scan's raw intensities over an m/z
 * window around the peak. The sum uses a cursor that is kept between calls, so peaks requested in
 * ascending m/z walk the scan once.
 */
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class EstimateCountsFromScan : IEstimateCounts
    {
        private readonly IndexedScan scan;
        /// <summary>
        /// Cursor into scan.Masses shared by all calls; the walks rely on the masses being in
        /// ascending order.
        /// </summary>
        private int index;

        public EstimateCountsFromScan(IndexedScan scan)
        {
            this.scan = scan;
        }

        public float EstimateCounts(float mz, float lowArea, float highArea, float intensity)
        {
            if (scan.IndicatedDataType != ScanDataType.Centroided)
            {
                return TotalCountsOverRangeFromArea(mz, lowArea, highArea, intensity);
            }
            else
            {
                return lowArea + highArea;
            }
        }

        public float EstimateCounts(double mz, double intensity, float fullWidthAtHalfMaximumResolution)
        {
            if (scan.IndicatedDataType != ScanDataType.Centroided)
            {
                return TotalCountsOverRangeFromResolution(mz, fullWidthAtHalfMaximumResolution);
            }
            else
            {
                return (float)intensity;
            }
        }

        private float TotalCountsOverRangeFromResolution(double mz, float fullWidthAtHalfMaximumResolution)
        {
            var mzAsFloat = (float)mz;
            // Example: m/z 1000 at resolution 20000 gives half range 0.05, a window from 999.95 to
            // 1000.05.
            var halfRange = mzAsFloat / fullWidthAtHalfMaximumResolution;
            var minMz = mzAsFloat - halfRange;
            var maxMz = mzAsFloat + halfRange;
            return TotalCountsOverRange(minMz, maxMz);
        }

        private float TotalCountsOverRangeFromArea(float mz, float lowArea, float highArea, float intensity)
        {
            // Example: m/z 500, low and high area 10 and intensity 40 give a window from 499.5 to
            // 500.5.
            var minMz = mz - (2 * lowArea / intensity);
            var maxMz = mz + (2 * highArea / intensity);
            return TotalCountsOverRange(minMz, maxMz);
        }

        private float TotalCountsOverRange(float minMz, float maxMz)
        {
            // Steps back from wherever the cursor is, the end of the scan included, then walks
            // forward to the window, so calls out of order still give a correct sum.
            while (this.index > 0 && (this.index >= scan.Masses.Count || scan.Masses[this.index] > minMz))
            {
                --this.index;
            }
            float total = 0;
            while (this.index < scan.Masses.Count && scan.Masses[this.index] < minMz)
            {
                ++this.index;
            }
            // Sums masses from minMz inclusive up to maxMz exclusive, and leaves the cursor just
            // past the window.
            while (this.index < scan.Masses.Count && scan.Masses[this.index] < maxMz)
            {
                total += scan.Intensities[this.index];
                ++this.index;
            }
            return total;
        }
        
    }
}
