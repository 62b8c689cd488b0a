/*
 * Array helpers on doubles: a five-point moving average with mirrored edges, in-place
 * accumulation, element-wise difference and a backward copy. Blur keeps a rolling five-slot ring
 * and overwrites its oldest slot before each average.
 */
namespace WatersRawFolderReaderService
{
    internal static class WaveletVectorArithmetic
    {
        /// <summary>
        /// output[k] averages input[k-2..k+2], with out-of-range indices reflected about the ends.
        /// For example, index -1 reads input[1] and index L reads input[L-2]. For {1,2,3,4,5},
        /// output[0] = (3+2+1+2+3)/5 = 2.2 and output[4] = 3.8. The input needs at least three
        /// elements.
        /// </summary>
        public static double[] Blur(double[] input)
        {
            // length 5 window
            var inputs = new[] {input[2], input[1], input[0], input[1], 0 };
            var inputIndex = 4;
            var output = new double[input.Length];
            for (var j = 0; j < input.Length - 2; j++)
            {
                inputs[inputIndex++] = input[j + 2];
                // Wraps the ring index so that the next write replaces the oldest value.
                if (4 < inputIndex)
                {
                    inputIndex = 0;
                }
                output[j] = Average(inputs);
            }
            var outputSetter = input.Length - 2;
            // Past the end, values are read downward from L-2, which supplies the mirrored right
            // edge.
            var wavefront = input.Length - 2;
            while (outputSetter < input.Length)
            {
                inputs[inputIndex++] = input[wavefront--];
                if (4 < inputIndex)
                {
                    inputIndex = 0;
                }
                output[outputSetter++] = Average(inputs);
            }
            return output;
        }

        static double Average(double[] values)
        {
            var inputLength = values.Length;
            var average = 0.0;
            for (var j = 0; j < inputLength; j++)
            {
                average += values[j];
            }
            return average / inputLength;
        }

        public static void AddTo(double[] source, double[] target)
        {
            // The loop runs over target's length, so source must be at least as long.
            for (var j = 0; j < target.Length; j++)
            {
                target[j] += source[j];
            }
        }

        public static double[] Subtract(double[] input1, double[] input2)
        {
            var output = new double[input1.Length];
            for (int i = 0; i < input1.Length; i++)
            {
                output[i] = input1[i] - input2[i];
            }
            return output;
        }

        public static void ReverseCopy(double[] input, int inputIndex, int count, 
            double[] output, int outputIndex)
        {
            // Reads count values downward from inputIndex. For example, inputIndex 3 with count 2
            // writes input[3], then input[2], into output starting at outputIndex.
            for (var inIndex = inputIndex; inIndex > inputIndex - count; --inIndex)
            {
                output[outputIndex++] = input[inIndex];
            }
        }
    }
}
