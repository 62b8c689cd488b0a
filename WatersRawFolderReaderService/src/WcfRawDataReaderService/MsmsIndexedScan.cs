namespace WcfRawDataReaderService
{
    /// <summary>
    /// A fragmentation scan with the m/z of its precursor.
    /// </summary>
    public class MsmsIndexedScan : IndexedScan
    {
        public MsmsIndexedScan(ScanDataType dataType, MassValues masses, IntensityValues intensities, double precursorMz, int scanNumber, IonizationPolarity polarity)
            : base(dataType, masses, intensities, scanNumber, polarity)
        {
            PrecursorMZ = precursorMz;
        }

        public double PrecursorMZ { get; private set; }
    }
}
