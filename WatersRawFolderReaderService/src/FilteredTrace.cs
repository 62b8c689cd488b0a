/*
 * Removes the background from a scan's intensities and then runs the supplied noise filter on the
 * result, keeping both arrays. Intensity, Mass, Count and RetentionTime expose the
 * background-subtracted scan. Subclasses read the filtered values through FilteredIntensities and
 * supply TurningPointIntensity and Mask.
 */
using System;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    /// <summary>
    /// Base class for a trace: background is removed first, then the noise filter runs on the
    /// background-subtracted intensities.
    /// </summary>
    public abstract class FilteredTrace : IFilteredTraceData
    {
        private readonly double[] filteredIntensities;
        private readonly IndexedScan backgroundSubtracted;

        public abstract double TurningPointIntensity(int index);
        public abstract bool Mask(int index);

        protected FilteredTrace(IndexedScan unfilteredTrace, SignalNoiseFilter signalNoiseFilter)
        {
            this.backgroundSubtracted = BackgroundSubtract(unfilteredTrace);
            // This runs after the subtraction because the filter reads the field assigned on the
            // line above.
            this.filteredIntensities = signalNoiseFilter.FilterDataSet(backgroundSubtracted.Intensities);
        }

        /// <summary>
        /// The background is the smallest non-negative intensity; the result is clamped at zero.
        /// With no non-negative values the background is MaxValue, so every intensity becomes 0.
        /// </summary>
        private static IndexedScan BackgroundSubtract(IndexedScan unfilteredTrace)
        {
            double backgroundLevel = double.MaxValue;
            foreach (var intensity in unfilteredTrace.Intensities)
            {
                // Negative intensities are skipped, so they cannot pull the background below zero.
                if (intensity < backgroundLevel && intensity >= 0.0f)
                {
                    backgroundLevel = intensity;
                }
            }
            var intensityValues = new float[unfilteredTrace.Intensities.Count];
            for (int i = 0; i < intensityValues.Length; i++)
            {
                // For example, intensities 5, 3 and -2 give a background of 3 and results of 2, 0
                // and 0, since -5 is clamped.
                intensityValues[i] = Math.Max(0.0f, unfilteredTrace.Intensities[i] - (float)backgroundLevel);
            }

            // Only the intensities change; masses, retention time, scan number and polarity are
            // carried over unchanged.
            return new IndexedScan(unfilteredTrace.IndicatedDataType, unfilteredTrace.Masses, new IntensityValues(unfilteredTrace.RetentionTime, intensityValues), unfilteredTrace.ScanNumber, unfilteredTrace.Polarity);
        }

        public double Intensity(int index)
        {
            return backgroundSubtracted.Intensities[index];
        }

        public double Mass(int index)
        {
            return backgroundSubtracted.Masses[index];
        }

        public TimeSpan RetentionTime
        {
            get
            {
                return backgroundSubtracted.RetentionTime;
            }
        }

        public int Count
        {
            get
            {
                return backgroundSubtracted.Intensities.Count;
            }
        }

        protected double FilteredIntensities(int index)
        {
            // This uses the same index as Intensity and Mass.
            return filteredIntensities[index];
        }
    }
}
