/*
 * Wraps one scan's intensity array with the scan's retention time, and offers an indexer, Count
 * and enumeration directly over that array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The intensities of one scan, together with the scan's retention time.
    /// </summary>
    public class IntensityValues : IEnumerable<float>
    {
        public IntensityValues(TimeSpan retentionTime, float[] intensities)
        {
            RetentionTime = retentionTime;
            // The caller's array is kept, not copied, so later writes to it show through the
            // indexer, Count and enumeration.
            Intensities = intensities;
        }

        public TimeSpan RetentionTime { get; private set; }

        public float[] Intensities { get; private set; }

        public float this[int index]
        {
            // An index outside 0..Count-1 throws IndexOutOfRangeException.
            get { return Intensities[index]; }
        }

        public int Count
        {
            get { return Intensities.Length; }
        }

        public IEnumerator<float> GetEnumerator()
        {
            return ((IEnumerable<float>)Intensities).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
