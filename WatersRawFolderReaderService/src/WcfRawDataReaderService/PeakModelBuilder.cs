using System.Collections.Generic;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Collects the profile samples of one peak and makes its model: the apex is the highest
    /// sample, and the areas are the trapezoid areas of the samples below and above it.
    /// </summary>
    public class PeakModelBuilder
    {
        private readonly List<LcmsSample> samples = new List<LcmsSample>();

        public PeakModelBuilder(LcmsSample start)
        {
            samples.Add(start);
        }

        /// <summary>
        /// True once a sample that is masked in has been added.
        /// </summary>
        public bool MaskIntensity { get; private set; }

        public LcmsSample LastSample
        {
            get { return samples[samples.Count - 1]; }
        }

        public void Add(LcmsSample sample, bool mask)
        {
            samples.Add(sample);
            MaskIntensity |= mask;
        }

        public PeakModel CreatePeakModel()
        {
            var apex = 0;
            for (int i = 1; i < samples.Count; i++)
            {
                if (samples[i].Intensity > samples[apex].Intensity)
                {
                    apex = i;
                }
            }
            return new PeakModel((float)samples[apex].MZ, (float)samples[apex].Intensity,
                (float)TrapezoidArea(0, apex), (float)TrapezoidArea(apex, samples.Count - 1));
        }

        private double TrapezoidArea(int first, int last)
        {
            double area = 0;
            for (int i = first; i < last; i++)
            {
                area += (samples[i + 1].MZ - samples[i].MZ) * (samples[i].Intensity + samples[i + 1].Intensity) / 2;
            }
            return area;
        }
    }
}
