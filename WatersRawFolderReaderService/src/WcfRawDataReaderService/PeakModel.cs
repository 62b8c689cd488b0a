using System;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// A peak seen as two triangles about its apex: the lower one from LowerMZ up to the apex and
    /// the higher one from the apex down to HigherMZ, holding LowerArea and HigherArea.
    /// </summary>
    public struct PeakModel
    {
        public PeakModel(float mz, float intensity, float lowerArea, float higherArea)
            : this()
        {
            MZ = mz;
            Intensity = intensity;
            LowerArea = lowerArea;
            HigherArea = higherArea;
        }

        public float MZ { get; private set; }

        public float Intensity { get; private set; }

        public float LowerArea { get; private set; }

        public float HigherArea { get; private set; }

        public double LowerMZ
        {
            get { return MZ - 2 * LowerArea / Intensity; }
        }

        public double HigherMZ
        {
            get { return MZ + 2 * HigherArea / Intensity; }
        }

        public double Area
        {
            get { return LowerArea + HigherArea; }
        }

        public double Width
        {
            get { return HigherMZ - LowerMZ; }
        }

        public bool CoversMass(double mz)
        {
            return LowerMZ <= mz && mz <= HigherMZ;
        }

        public bool Surrounds(PeakModel other)
        {
            return LowerMZ <= other.LowerMZ && other.HigherMZ <= HigherMZ;
        }

        /// <summary>
        /// Where this peak's higher side crosses the other peak's lower side.
        /// </summary>
        public LcmsSample EqualAreaIntersectionPoint(PeakModel other)
        {
            var fallingSlope = -Intensity / (HigherMZ - MZ);
            var risingSlope = other.Intensity / (other.MZ - other.LowerMZ);
            var mz = (Intensity - fallingSlope * MZ + risingSlope * other.LowerMZ) / (risingSlope - fallingSlope);
            return new LcmsSample(mz, risingSlope * (mz - other.LowerMZ));
        }

        /// <summary>
        /// The taller peak keeps its apex; the other peak's area joins the side it lies on.
        /// </summary>
        public static PeakModel Merge(PeakModel a, PeakModel b)
        {
            var top = a.Intensity >= b.Intensity ? a : b;
            var other = a.Intensity >= b.Intensity ? b : a;
            var lowerArea = top.LowerArea;
            var higherArea = top.HigherArea;
            if (other.MZ < top.MZ)
            {
                lowerArea += (float)other.Area;
            }
            else if (other.MZ > top.MZ)
            {
                higherArea += (float)other.Area;
            }
            else
            {
                lowerArea += other.LowerArea;
                higherArea += other.HigherArea;
            }
            return new PeakModel(top.MZ, top.Intensity, lowerArea, higherArea);
        }
    }
}
