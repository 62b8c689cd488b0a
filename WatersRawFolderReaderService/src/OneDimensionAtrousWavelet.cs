/*
 * Performs a five-level à trous wavelet decomposition of a one-dimensional signal and estimates
 * its Gaussian noise from it. CalculateSignalWaveletDecomposition must run first, because it fills
 * the wavelet planes and the final smoothed signal that PerformMultiscaleNoiseAssessment reads.
 * Each assessment masks points whose wavelet value at any level exceeds three times that level's
 * current noise deviation. It then measures the spread of the remaining residuals and stores it as
 * the new estimate, so repeated calls refine the estimate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WatersRawFolderReaderService
{
    class OneDimensionAtrousWavelet
    {
        private const int numberOfWaveletLevels = 5;
        /// <summary>
        /// Smoothed signal left after the last level; null until the decomposition runs.
        /// </summary>
        private double[] meanSignal;
        private readonly double[] sourceSignal;
        private double waveletPlaneGaussianNoiseMean;
        private readonly double[][] waveletSignals = new double[numberOfWaveletLevels][];
        /// <summary>
        /// Per-level scale factors applied to a single noise estimate to give each plane's
        /// deviation.
        /// </summary>
        private double[] waveletPlaneGaussianNoiseFactors = new double[numberOfWaveletLevels];
        private double[] waveletPlaneGaussianNoiseStdDeviation = new double[numberOfWaveletLevels];


        public OneDimensionAtrousWavelet(IEnumerable<double> inputData)
        {
            this.sourceSignal = inputData.ToArray();
            for (int i = 0; i < numberOfWaveletLevels; i++)
            {
                // Planes start as zeros, which Wavelet returns if the decomposition has not run.
                waveletSignals[i] = new double[sourceSignal.Length];
            }
            SetWaveletPlaneGaussianNoiseFactorsAndInitialiseWaveletNoise();
        }

        private void SetWaveletPlaneGaussianNoiseFactorsAndInitialiseWaveletNoise()
        {
            waveletPlaneGaussianNoiseFactors[0] = 0.723430;
            waveletPlaneGaussianNoiseFactors[1] = 0.285400;
            waveletPlaneGaussianNoiseFactors[2] = 0.177874;
            waveletPlaneGaussianNoiseFactors[3] = 0.122226;
            waveletPlaneGaussianNoiseFactors[4] = 0.085829;
            // With a zero estimate every level's deviation is zero, so the first assessment masks
            // any point with a nonzero wavelet value at any level.
            SetWaveletNoiseEstimate(0.0);
            this.WaveletNoiseMean = 0.0;
        }

        public void CalculateSignalWaveletDecomposition()
        {
            meanSignal = new double[sourceSignal.Length];
            Array.Copy(sourceSignal, meanSignal, sourceSignal.Length);
            for (int i = 0; i < numberOfWaveletLevels; i++)
            {
                // The tap spacing doubles each level: 1, 2, 4, 8, then 16. Each plane is the
                // difference of successive smoothings, so the five planes plus meanSignal add back
                // up to the source signal.
                int delta = 1 << i;
                var convolvedVector = ConvolveVector(delta, meanSignal);
                waveletSignals[i] = WaveletVectorArithmetic.Subtract(meanSignal, convolvedVector);
                meanSignal = convolvedVector;
            }
        }

        private static double[] ConvolveVector(int multiplier, double[] input)
        {
            // The kernel weights 1/16, 1/4, 3/8, 1/4 and 1/16 sum to one. Example: multiplier 2
            // reads offsets -4, -2, 0, 2 and 4 and pads 4 entries on each side.
            int minus2 = multiplier * -2;
            int minus1 = multiplier * -1;
            int plus1 = multiplier;
            int plus2 = multiplier * 2;
            int insetSize = 2 * multiplier;
            var expandedInput = new double[input.Length + (2 * insetSize)];
            // The padding on each side is filled by ReverseCopy from input near that end, so taps
            // that fall outside the signal read values from inside it.
            WaveletVectorArithmetic.ReverseCopy(input, insetSize, insetSize, expandedInput, 0);
            Array.Copy(input, 0, expandedInput, insetSize, input.Length);
            WaveletVectorArithmetic.ReverseCopy(input, input.Length - 2, insetSize, expandedInput, input.Length + insetSize);
            var convolvedVector = new double[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                int expandedInputIndex = i + insetSize;
                convolvedVector[i] = expandedInput[expandedInputIndex + minus2] * .0625 +
                        expandedInput[expandedInputIndex + minus1] * .25 +
                        expandedInput[expandedInputIndex] * .375 +
                        expandedInput[expandedInputIndex + plus1] * .25 +
                        expandedInput[expandedInputIndex + plus2] * .0625;
            }
            return convolvedVector;
        }

        public double PerformMultiscaleNoiseAssessment()
        {
            int[] maskWavelets = new int[sourceSignal.Length];

            for (int level = 0; level < numberOfWaveletLevels; level++)
            {
                for (int i = 0; i < maskWavelets.Length; i++)
                {
                    double waveletValue = waveletSignals[level][i];
                    if (maskWavelets[i] == 0)
                    {
                        if (waveletValue < -3 * waveletPlaneGaussianNoiseStdDeviation[level] ||
                            waveletValue > 3 * waveletPlaneGaussianNoiseStdDeviation[level])
                        {
                            maskWavelets[i] = 1;
                        }
                    }
                }
            }

            double sum = 0.0, sum2 = 0.0, number = 0.0;
            for (int i = 0; i < maskWavelets.Length; i++)
            {
                if (maskWavelets[i] == 0)
                {
                    sum += sourceSignal[i] - meanSignal[i];
                    sum2 += (sourceSignal[i] - meanSignal[i]) * (sourceSignal[i] - meanSignal[i]);
                    number++;
                }
            }
            double noise;
            if (number <= 1.0)
            {
                // With one or no unmasked points the estimate is -1.
                noise = -1.0;
            }
            else
            {
                // Sample standard deviation of the unmasked residuals. For residuals 1 and 3, n is
                // 2, the sum is 4 and the sum of squares is 10, giving sqrt((20 - 16) / 2) ≈
                // 1.414.
                noise = Math.Sqrt((number * sum2 - sum * sum) / (number * (number - 1.0)));
            }
            SetWaveletNoiseEstimate(noise);
            WaveletNoiseMean = sum / number;
            return noise;
        }

        public void SetWaveletNoiseEstimate(double noiseEstimate)
        {
            if (noiseEstimate == 0.0)
            {
                for (int i = 0; i < numberOfWaveletLevels; i++)
                {
                    waveletPlaneGaussianNoiseStdDeviation[i] = 0.0;
                }
                return;
            }

            for (int i = 0; i < numberOfWaveletLevels; i++)
            {
                waveletPlaneGaussianNoiseStdDeviation[i] = noiseEstimate * waveletPlaneGaussianNoiseFactors[i];
            }
        }

        public double GetWaveletNoiseEstimate(int level)
        {
            return waveletPlaneGaussianNoiseStdDeviation[level];
        }

        public double WaveletNoiseMean
        {
            get { return waveletPlaneGaussianNoiseMean; }
            set { waveletPlaneGaussianNoiseMean = value; }
        }

        public double[] Wavelet(int index)
        {
            return waveletSignals[index];
        }
    }
}
