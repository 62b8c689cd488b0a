/*
 * Denoises one series of intensities with a five-level wavelet decomposition. The values are
 * square-rooted, a noise level is estimated from the data minus a blurred copy and refined through
 * the wavelet object, and each level's coefficients below a sigma-scaled threshold are zeroed
 * before the levels are added together. Short inputs are first padded by mirroring to the minimum
 * length, and runs of three or fewer positive values can optionally be removed. The wavelet must
 * be built before the noise estimate, because refinement and thresholding both read its state, and
 * that state is replaced on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WatersRawFolderReaderService
{
    public class SignalNoiseFilter
    {
        private const int waveletLevels = 5;
        private double noiseEstimate;
        private OneDimensionAtrousWavelet atrousWavelet;
        /// <summary>
        /// Multiplier on each level's noise estimate when coefficients are thresholded.
        /// </summary>
        private readonly double sigma;
        private readonly bool removeSingletonPeaks;

        public SignalNoiseFilter(double sigma, bool removeSingletonPeaks)
        {
            this.sigma = sigma;
            this.removeSingletonPeaks = removeSingletonPeaks;
        }

        public double[] FilterDataSet(IEnumerable<float> inputValues)
        {
            // Apply a square root transform
            var intensities = inputValues.Select(v => Math.Sqrt(v)).ToArray();
            var minimumDataLength = MinimumDataLength();
            // Fewer than 3 values are returned square-rooted but unfiltered; padding below needs
            // at least 3.
            if (intensities.Length < 3)
                return intensities;
            var result = intensities.Length < minimumDataLength ? FilterPaddedData(intensities, minimumDataLength) : FilterDataSetUnchecked(intensities);
            if (removeSingletonPeaks)
                RemoveSingletonPeaks(result);
            return result;
        }

        /// <summary>
        /// 2^5 + 1 = 33 points for the five levels.
        /// </summary>
        public static int MinimumDataLength()
        {
            return (int)Math.Pow(2, waveletLevels) + 1;
        }

        /// <summary>
        /// Mirrors the data without repeating its end points and tiles data, mirror, data and so on
        /// until the minimum length is reached, then keeps only the first original-length values of
        /// the result. Example: 1, 2, 3, 4 gives the mirror 3, 2, so the padded series is 1, 2, 3,
        /// 4, 3, 2, 1, 2, 3, 4, which continues smoothly at each seam. Whole blocks are appended,
        /// so the padded length may exceed the minimum.
        /// </summary>
        private double[] FilterPaddedData(IList<double> intensities, int minimumDataLength)
        {
            var doubledIntensity = new List<double>(minimumDataLength);
            var tailHalf = new List<double>(intensities);
            tailHalf.Reverse();
            tailHalf.RemoveAt(0);
            tailHalf.RemoveAt(tailHalf.Count - 1);
            while (doubledIntensity.Count < minimumDataLength)
            {
                doubledIntensity.AddRange(intensities);
                if (doubledIntensity.Count < minimumDataLength)
                    doubledIntensity.AddRange(tailHalf);
            }
            var filteredIntensities = FilterDataSetUnchecked(doubledIntensity.ToArray());
            var result = new double[intensities.Count];
            Array.Copy(filteredIntensities, result, intensities.Count);
            return result;
        }

        private double[] FilterDataSetUnchecked(double[] intensities)
        {
            atrousWavelet = new OneDimensionAtrousWavelet(intensities);
            atrousWavelet.CalculateSignalWaveletDecomposition();

            AutomaticNoiseEstimate(intensities);
            return Filter(intensities.Length);
        }

        /// <summary>
        /// The leading positive run starting at index 0 is skipped and kept. Zeroing the last value
        /// guarantees every later run ends inside the array, so the inner scan needs no bounds
        /// check. Example: in 0, 5, 6, 0 the run of length 2 is cleared, while a run of four
        /// positives is kept.
        /// </summary>
        private static void RemoveSingletonPeaks(double[] filteredTrace)
        {
            int i = 0;
            while (i < filteredTrace.Length && filteredTrace[i] > 0)
                i++;
            filteredTrace[filteredTrace.Length - 1] = 0;
            while (i < filteredTrace.Length)
            {
                if (filteredTrace[i] > 0)
                {
                    int i1 = i;
                    while (filteredTrace[i1++] > 0)
                    {
                    }
                    var nonZeroLength = i1 - i - 1;
                    if (nonZeroLength <= 3)
                        for (int j = i; j < i1 - 1; j++)
                            filteredTrace[j] = 0;
                    i = i1 - 1;
                }
                i++;
            }
        }

        /// <summary>
        /// Adds each of the five thresholded levels into a zeroed array of the signal's length.
        /// </summary>
        private double[] Filter(int signalLength)
        {
            var intensities = new double[signalLength];
            for (int level = 0; level < waveletLevels; level++)
            {
                var filtered = FilterCoefficients(level);
                WaveletVectorArithmetic.AddTo(filtered, intensities);
            }
            return intensities;
        }

        /// <summary>
        /// A coefficient below the wavelet's noise mean plus sigma times that level's noise
        /// estimate is zeroed. With the mean set to 0 and a non-negative sigma, every negative
        /// coefficient is removed.
        /// </summary>
        private double[] FilterCoefficients(int level)
        {
            var filteredCoefficients = atrousWavelet.Wavelet(level).ToArray();
            var threshold = atrousWavelet.WaveletNoiseMean +
                            sigma * atrousWavelet.GetWaveletNoiseEstimate(level);
            for (int i = 0; i < filteredCoefficients.Length; i++)
                if (filteredCoefficients[i] < threshold)
                    filteredCoefficients[i] = 0;
            return filteredCoefficients;
        }

        private void AutomaticNoiseEstimate(double[] inputData)
        {
            EstimateDataNoise(inputData);
            atrousWavelet.SetWaveletNoiseEstimate(NoiseEstimate);
            // The mean is reset after estimation, so thresholds depend only on the per-level noise
            // estimates.
            atrousWavelet.WaveletNoiseMean = 0;
        }

        private void EstimateDataNoise(double[] inputData)
        {
            var defaultBlurData = WaveletVectorArithmetic.Blur(inputData);
            var dataDifference = WaveletVectorArithmetic.Subtract(inputData, defaultBlurData);
            SetNoiseProperties(CalculateNoiseStdDeviation(dataDifference));
            RefineNoiseEstimate();
        }

        private void SetNoiseProperties(double signalNoiseEstimate)
        {
            NoiseEstimate = signalNoiseEstimate;
        }


        /// <summary>
        /// Computes a sample standard deviation, then repeats it over only the values strictly
        /// within three deviations of the mean, so large excursions such as real peaks do not
        /// inflate the noise figure. With a single value the n-1 divisor is zero and the result is
        /// not finite.
        /// </summary>
        public static double CalculateNoiseStdDeviation(double[] inputData)
        {
            double sum = 0.0;
            double sumSqr = 0.0;
            double total = 0.0;
            for (int i = 0; i < inputData.Length; i++)
            {
                var val = inputData[i];
                sum += val;
                sumSqr += val*val;
                total++;
            }
            var avgDiff = sum/total;
            var sdDiff = Math.Sqrt((total*sumSqr - sum*sum)/(total*(total - 1.0)));
            var minDiff = avgDiff - (3 * sdDiff);
            var maxDiff = avgDiff + (3 * sdDiff);
            sum = 0;
            sumSqr = 0;
            total = 0;
            for (int i = 0; i < inputData.Length; i++)
            {
                var d = inputData[i];
                if (d > minDiff && d < maxDiff)
                {
                    sum += d;
                    sumSqr += d * d;
                    total++;
                }
            }
            sdDiff = Math.Sqrt((total * sumSqr - sum * sum) / (total * (total - 1)));
            return sdDiff;
        }

        /// <summary>
        /// Starts from the first estimate, sets a floor at 60% of it, and asks the wavelet for up
        /// to 30 new estimates. In the first two iterations, a lower estimate above the floor
        /// becomes the fallback. The loop stops when an estimate drops below the floor (the floor
        /// is used), exceeds 1.5 times the first estimate (the fallback is used), changes by under
        /// 1% (the smaller of it and the fallback is used), or when earlier estimates alternate
        /// between two values (the mean of the last two, capped by the fallback). Example: a start
        /// of 10 gives a floor of 6, and a next estimate of 5 ends with 6.
        /// </summary>
        private void RefineNoiseEstimate()
        {
            var toleranceFixed = CalculateFixedTolerance();
            var oldEpsilon = NoiseEstimate;
            var newEpsilon = oldEpsilon;
            var validPreviousNoiseEstimate = oldEpsilon;
            atrousWavelet.SetWaveletNoiseEstimate(newEpsilon);
            var convergence = new double[31];
            convergence[0] = validPreviousNoiseEstimate;
            convergence[0] = newEpsilon;
            int iterator = 0;
            var continueEstimating = true;
            while (continueEstimating && iterator < 30)
            {
                var oldEpsilon2 = newEpsilon;
                newEpsilon = atrousWavelet.PerformMultiscaleNoiseAssessment();
                if (iterator <= 1)
                {
                    if (newEpsilon > toleranceFixed && newEpsilon < oldEpsilon)
                    {
                        validPreviousNoiseEstimate = newEpsilon;
                        SetNoiseProperties(validPreviousNoiseEstimate);
                    }
                    else if (newEpsilon > oldEpsilon)
                    {
                        SetNoiseProperties(validPreviousNoiseEstimate);
                    }
                    else
                    {
                        SetNoiseProperties(toleranceFixed);
                    }
                }
                convergence[iterator + 1] = newEpsilon;
                if (newEpsilon < toleranceFixed)
                {
                    SetNoiseProperties(toleranceFixed);
                    continueEstimating = false;
                }
                else if (newEpsilon > oldEpsilon * 1.5)
                {
                    SetNoiseProperties(validPreviousNoiseEstimate);
                    continueEstimating = false;
                }
                else if (Math.Abs(oldEpsilon2 - newEpsilon) / newEpsilon < 0.01)
                {
                    SetNoiseProperties(Math.Min(validPreviousNoiseEstimate, newEpsilon));
                    continueEstimating = false;
                }
                else if (iterator >= 3 && convergence[iterator] == convergence[iterator - 2] && convergence[iterator - 1] == convergence[iterator - 3])
                {
                    SetNoiseProperties(Math.Min(validPreviousNoiseEstimate, (oldEpsilon2 + newEpsilon) / 2.0));
                    continueEstimating = false;
                }
                iterator++;
            }
        }

        /// <summary>
        /// Reads the current NoiseEstimate, so it has to run before refinement changes that value.
        /// </summary>
        private double CalculateFixedTolerance()
        {
            return 0.6 * NoiseEstimate;
        }

        public double NoiseEstimate
        {
            get { return noiseEstimate; }
            set { noiseEstimate = value; }
        }
    }
}
