/*
 * Holds one scan's type, m/z values, intensities, scan number and polarity, all set only in the
 * constructor.
 */
using System;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// One scan with its number in the merged scan stream; the retention time comes from the
    /// intensities.
    /// </summary>
    public class IndexedScan
    {
        public IndexedScan(ScanDataType dataType, MassValues masses, IntensityValues intensities, int scanNumber, IonizationPolarity polarity)
        {
            IndicatedDataType = dataType;
            Masses = masses;
            Intensities = intensities;
            ScanNumber = scanNumber;
            Polarity = polarity;
        }

        public ScanDataType IndicatedDataType { get; private set; }

        public MassValues Masses { get; private set; }

        public IntensityValues Intensities { get; private set; }

        public int ScanNumber { get; private set; }

        public IonizationPolarity Polarity { get; private set; }

        /// <summary>
        /// Counted from the masses alone, so this assumes both value arrays have the same length; a
        /// null masses argument makes this throw NullReferenceException.
        /// </summary>
        public int Count
        {
            get { return Masses.Count; }
        }

        public TimeSpan RetentionTime
        {
            // Delegated, so the time is stored only with the intensities.
            get { return Intensities.RetentionTime; }
        }
    }
}
