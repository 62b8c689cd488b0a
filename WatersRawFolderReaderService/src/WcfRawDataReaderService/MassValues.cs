/*
 * Wraps one scan's m/z array, kept as passed and not copied, with an indexer and Count; unlike
 * IntensityValues, it cannot be enumerated.
 */
namespace WcfRawDataReaderService
{
    /// <summary>
    /// The m/z values of one scan.
    /// </summary>
    public class MassValues
    {
        public MassValues(float[] masses)
        {
            Masses = masses;
        }

        public float[] Masses { get; private set; }

        public float this[int index]
        {
            get { return Masses[index]; }
        }

        public int Count
        {
            get { return Masses.Length; }
        }
    }
}
