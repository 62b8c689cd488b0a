/*
 * Exposes one trace at a retention time as indexed mass, intensity, turning-point intensity and
 * mask values.
 */
using System;

namespace WatersRawFolderReaderService
{
    public interface IFilteredTraceData
    {
        double TurningPointIntensity(int index);
        double Intensity(int index);
        double Mass(int index);
        bool Mask(int index);

        TimeSpan RetentionTime { get; }
        int Count { get; }
    }
}
