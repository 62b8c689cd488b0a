/*
 * Holds the scans of one run, each a list of peaks with a retention time, and answers questions
 * across them: the scan nearest a time, the highest intensity inside an m/z and scan-index window,
 * the total area and the peak count. As an IPeakModelTile it spans every scan, with
 * StartTraceIndex 0 and EndTraceIndex Count used as an exclusive end.
 */
using System;
using System.Collections.Generic;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class PeakModelRun : List<PeakModelScan>, IPeakModelTile
    {
        public PeakModelRun()
        {
        }

        public PeakModelRun(int capacity) : base(capacity)
        {
        }

        public IEnumerable<TimeSpan> RetentionTimes
        {
            get
            {
                foreach (var trace in this)
                    yield return trace.RetentionTime;
            }
        }
        
        /// <summary>
        /// Walks forward while the time difference keeps shrinking and stops at the first increase,
        /// returning the previous index, so scans must be in ascending time order. Example: times
        /// 1, 2 and 3 s with a target of 2.2 s give differences 1.2, 0.2 and 0.8, so index 1 is
        /// returned. An empty run returns -1.
        /// </summary>
        public int ClosestIndex(TimeSpan retentionTime)
        {
            var minDifference = double.MaxValue;
            for(int i=0;i<Count;i++)
            {
                var difference = Math.Abs(retentionTime.TotalSeconds - this[i].RetentionTime.TotalSeconds);
                if (difference > minDifference)
                    return i-1;
                else
                    minDifference = difference;
            }
            return Count-1;
        }

        /// <summary>
        /// The end index is exclusive; when no scan in the range has a peak inside the m/z window,
        /// double.MinValue is returned rather than 0.
        /// </summary>
        public double MaximumPeakInArea(double mzStart, double mzEnd, int traceIndexStart, int traceIndexEnd)
        {
            var maxIntensity = double.MinValue;
            for (var i = traceIndexStart; i < traceIndexEnd; i++)
            {
                var peakMaybe = this[i].HighestPeak(mzStart, mzEnd);
                if (peakMaybe != null)
                {
                    if (peakMaybe.Value.Intensity > maxIntensity)
                        maxIntensity = peakMaybe.Value.Intensity;
                }
            }
            return maxIntensity;
        }

        public double TotalArea()
        {
            var totalArea = 0.0;
            // Each scan contributes the summed Area of its own peaks.
            foreach (var trace in this)
                totalArea += trace.TotalArea();
            return totalArea;
        }

        public int StartTraceIndex
        {
            get { return 0; }
        }

        public int EndTraceIndex
        {
            get { return Count; }
        }

        /// <summary>
        /// Throws on an empty run because the index would be -1.
        /// </summary>
        public PeakModelScan LastTrace
        {
            get { return this[Count - 1]; }
        }

        public IEnumerable<PeakModel> Spectrum(int traceIndex)
        {
            return this[traceIndex];
        }

        /// <summary>
        /// Counts the peaks as stored, after any merging done by each scan's Add.
        /// </summary>
        public int PeakCount()
        {
            var result = 0;
            foreach (var trace in this)
                result += trace.Count;
            return result;
        }
    }
}
