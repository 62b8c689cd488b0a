/*
 * Turns one scan of profile data into a PeakModelScan by feeding its points, in order, to a state
 * object that looks for turning points and returns the next state after each point. The first
 * point seeds the initial state, which searches for the start of a peak, and FinishSearch closes
 * any peak still open after the last point. Masses must not decrease and masses and intensities
 * must be finite; otherwise an InvalidOperationException names the scan's retention time in
 * minutes.
 */
using System;
using System.Globalization;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public sealed class PeakModelTraceBuilderFromProfileData
    {
        /// <summary>
        /// The private constructor prevents instances, since the class only offers static methods.
        /// </summary>
        private PeakModelTraceBuilderFromProfileData()
        {
        }

        public static PeakModelScan FindPeaks(IFilteredTraceData trace) 
        {
            var lastMz = double.MinValue;
            var scan = new PeakModelScan(trace.RetentionTime);
            // An empty trace yields a scan with no peaks.
            if (trace.Count > 0)
            {
                ILookForTurningPoint lookForTurningPoint = new LookForStartOfPeak(trace.Mass(0), trace.Intensity(0),trace.TurningPointIntensity(0), scan);
                for (int pointNumber = 1; pointNumber < trace.Count; pointNumber++)
                {
                    var mz = trace.Mass(pointNumber);
                    var intensity = trace.Intensity(pointNumber);
                    var turningPointIntensity = trace.TurningPointIntensity(pointNumber);
                    // Equal consecutive masses pass; only a decrease is rejected.
                    if (mz < lastMz)
                    {
                        var message = string.Format(CultureInfo.CurrentCulture, "The file contains invalid mass values for the scan at {0:f3} minutes.", trace.RetentionTime.TotalMinutes);
                        throw new InvalidOperationException(message);
                    }
                    Validate(mz, trace);
                    Validate(intensity, trace);                    
                    lastMz = mz;
                    // The state object may hand back a different state, so the returned instance
                    // must be kept for the next point.
                    lookForTurningPoint = lookForTurningPoint.LookAtPoint(mz, intensity, turningPointIntensity, trace.Mask(pointNumber));
                }
                lookForTurningPoint.FinishSearch();
            }
            return scan;
        }

        private static void Validate(double value, IFilteredTraceData trace)
        {
            if (double.IsInfinity(value) || double.IsNaN(value))
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                                                                  "The file contains invalid measurements for the scan at {0:f3} minutes.",
                                                                  trace.RetentionTime.TotalMinutes));
        }
    }
}
