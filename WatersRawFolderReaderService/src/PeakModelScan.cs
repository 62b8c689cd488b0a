/*
 * Holds the peaks of one scan at a fixed retention time, building on OrderedPeakModelList. Each
 * incoming peak is compared only with the last stored one and is merged into it when the m/z
 * values are equal or either peak surrounds the other, so peaks are expected to arrive in m/z
 * order. HighestPeak finds the most intense peak inside an m/z window, and MergeNoneDippingPeaks
 * later fuses overlapping neighbours that show no dip between them.
 */
using System;

namespace WatersRawFolderReaderService
{
    public class PeakModelScan : OrderedPeakModelList
    {
        private readonly TimeSpan retentionTime;

        public PeakModelScan(TimeSpan retentionTime)
        {
            this.retentionTime = retentionTime;
        }

        public PeakModelScan(TimeSpan retentionTime, int capacity) : base(capacity)
        {
            this.retentionTime = retentionTime;
        }

        public TimeSpan RetentionTime
        {
            get { return retentionTime; }
        }

        public override void Add(WcfRawDataReaderService.PeakModel model)
        {
            if (ShouldMergeWithLast(model))
                MergeWithLast(model);
            else
                base.Add(model);
        }

        /// <summary>
        /// An empty scan has nothing to merge with, so the first peak is always stored as is.
        /// </summary>
        private bool ShouldMergeWithLast(WcfRawDataReaderService.PeakModel model)
        {
            if (Count == 0)
                return false;
            var lastPeak = this[Count - 1];
            return lastPeak.MZ == model.MZ || lastPeak.Surrounds(model) || model.Surrounds(lastPeak);
        }

        /// <summary>
        /// Both bounds are inclusive and null means no peak lies in the window; on equal
        /// intensities the first peak is kept because the comparison is strict.
        /// </summary>
        public WcfRawDataReaderService.PeakModel? HighestPeak(double mzStart, double mzEnd)
        {
            var maxIntensity = double.MinValue;
            WcfRawDataReaderService.PeakModel? maxPeak = null;
            foreach (var peak in this)
            {
                if (peak.MZ >= mzStart && peak.MZ <= mzEnd && peak.Intensity > maxIntensity)
                {
                    maxIntensity = peak.Intensity;
                    maxPeak = peak;
                }
            }
            return maxPeak;
        }

        public WcfRawDataReaderService.PeakModel? HighestPeak()
        {
            return HighestPeak(0, double.MaxValue);
        }

        /// <summary>
        /// For each adjacent pair whose ranges overlap, the intensity at their equal-area
        /// intersection, divided by factor, is tested against both apex intensities; reaching
        /// either means no dip separates them. After a merge the index stays put, so the merged
        /// peak is compared with its new neighbour and chains can collapse. Example: with factor 1,
        /// apexes of 100 and 80 and an intersection intensity of 85, 85 &gt;= 80 and the pair is
        /// merged.
        /// </summary>
        public void MergeNoneDippingPeaks(double factor)
        {
            int peakIndex = 1;
            while (peakIndex < Count)
            {
                var peak = this[peakIndex - 1];
                var nextPeak = this[peakIndex];
                var merge = false;
                if (peak.HigherMZ > nextPeak.LowerMZ)
                {
                    var intensityOnEqualArealIntersection = peak.EqualAreaIntersectionPoint(nextPeak).Intensity/factor;
                    if (intensityOnEqualArealIntersection >= peak.Intensity ||
                        intensityOnEqualArealIntersection >= nextPeak.Intensity)
                        merge = true;
                }
                if (merge)
                {
                    MergeWith(peakIndex-1, nextPeak);
                    RemoveAt(peakIndex);
                }
                else
                {
                    peakIndex++;
                }
            }          
        }

    }
}
