/*
 * Exercises the rules the reader service rests on directly in-process, without starting a program.
 * One test checks which functions of a folder are served as scans and another how polarity is read
 * from parameter text. Others cover how the lock mass shift is found and interpolated over time,
 * where profile peaks are placed, how dead-time correction rescales areas and intensities, and how
 * a function's scan time is read. Scan and DoublingCorrection build the smallest inputs these
 * rules accept.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DtCorrectWrap;
using WatersRawFolderReaderCommon;
using WatersRawFolderReaderService;
using WatersRawFolderReaderService41;
using WcfRawDataReaderService;
using Xunit;

namespace WatersRawFolderReader.Tests
{
    /// <summary>
    /// The rules that the service's jobs rest on.
    /// </summary>
    public class ServiceRuleTests
    {
        /// <summary>
        /// Doubles every count and leaves masses and masks alone, so each corrected value below is
        /// just twice its estimate.
        /// </summary>
        private class DoublingCorrection : IDeadTimeCorrection
        {
            public void CorrectPeaks(float[] masses, float[] counts, ref bool[] masks)
            {
                for (int i = 0; i < counts.Length; i++)
                {
                    counts[i] *= 2;
                }
            }
        }

        /// <summary>
        /// Builds a scan with retention time one minute and unknown polarity.
        /// </summary>
        private static IndexedScan Scan(ScanDataType type, float[] masses, float[] intensities)
        {
            return new IndexedScan(type, new MassValues(masses), new IntensityValues(TimeSpan.FromMinutes(1), intensities), 1, IonizationPolarity.UnknownIonizationPolarity);
        }

        [Fact]
        public void FunctionsAreServedByTheirTypeAndPlace()
        {
            // Writes a folder with no instrument text and five functions. Of these, only the
            // SURVEY at 0.10 and the DAUGHTER at 0.14 come out as scans. Both TOF MS functions and
            // the UV detector are not served.
            var folder = TestFolders.Write(null,
                "SURVEY\n0.10 0 0 0 100:1\n",
                "TOF MS\n0.12 0 0 0 100:1\n",
                "DAUGHTER\n0.14 1 300 0 100:1\n",
                "UV DETECTOR\n0.16 0 0 0 100:1\n",
                "TOF MS\n0.18 0 0 0 100:1\n");
            // The service opens each folder through the factory it is given, here a
            // DacServer41Run.
            var service = new WatersRemoteReaderService(f => new DacServer41Run(f));
            // Default parameters request no correction, so scans come back as read.
            service.Open(folder, new ProcessingParameters(new DeadTimeCorrectionFolderParameters(), new LockMassCorrectionParameters()).Serialize());

            var scans = new List<RemoteSideScanData>();
            while (service.MoveNext())
            {
                scans.Add(service.Current());
            }

            Assert.Equal(new[] { 0.10, 0.14 }, scans.Select(s => Math.Round(s.RetentionTime.TotalMinutes, 2)));
            // A scan without a precursor reports NaN. The DAUGHTER scan reports 300 from its
            // function line and is marked centroided.
            Assert.True(double.IsNaN(scans[0].PrecursorMz));
            Assert.Equal(300, scans[1].PrecursorMz);
            Assert.Equal(ScanDataType.Centroided, scans[1].IndicatedDataType);
        }

        [Fact]
        public void PolarityComesFromTheFunctionSectionOrTheExperiment()
        {
            var text = "Experimental Instrument Parameters\nPolarity ES-\n\n" +
                       "Function Parameters - Function 1 - TOF MS\nPolarity\tES+\n\n" +
                       "Function 2:\nIon Polarity Negative\n\n" +
                       "Function Parameters - Function 3\nCone 30\n";
            // The parser takes a factory for the text stream. Function 1 has its own section with
            // ES+, so it is positive. Function 2 uses the "Function 2:" form with "Ion Polarity
            // Negative". Function 3 has a section with no polarity, so it falls back to the
            // experiment's ES-. Function 4 has no section at all, so it is unknown rather than
            // taking the experiment value.
            var parser = new PolarityParser(() => new MemoryStream(Encoding.ASCII.GetBytes(text)));

            Assert.Equal(IonizationPolarity.PositiveIonizationPolarity, parser.FunctionPolarity(1));
            Assert.Equal(IonizationPolarity.NegativeIonizationPolarity, parser.FunctionPolarity(2));
            Assert.Equal(IonizationPolarity.NegativeIonizationPolarity, parser.FunctionPolarity(3));
            Assert.Equal(IonizationPolarity.UnknownIonizationPolarity, parser.FunctionPolarity(4));

            // A missing file gives unknown polarity instead of an exception.
            var missing = new PolarityParser(() => { throw new FileNotFoundException(); });
            Assert.Equal(IonizationPolarity.UnknownIonizationPolarity, missing.FunctionPolarity(1));
        }

        [Fact]
        public void LockMassShiftIsInterpolatedBetweenFoundPeaks()
        {
            // Expects the lock mass at 500 and shifts by zero until a point is added.
            var correction = new PiecewiseLinearLockMassCorrection(500);
            Assert.Equal(0, correction.MzShift(TimeSpan.FromMinutes(1)));

            // Nearest peak above a tenth of the strongest within 0.3 m/z.
            correction.AddPoint(new[] { new LcmsSample(500.25, 1000), new LcmsSample(500.02, 150), new LcmsSample(500.005, 50), new LcmsSample(500.4, 5000) }, TimeSpan.FromMinutes(1));
            correction.AddPoint(new[] { new LcmsSample(499.9, 100) }, TimeSpan.FromMinutes(3));
            // 700 is more than 0.3 from 500, so no point is added at 4 minutes.
            correction.AddPoint(new[] { new LcmsSample(700, 100) }, TimeSpan.FromMinutes(4));

            // At 1 minute, 500.4 lies outside the window, so the strongest peak is 1000 and the
            // floor is 100. 500.005 (50) falls below it, and 500.02 (150) is the nearest, giving
            // 500 - 500.02 = -0.02. At 3 minutes the shift is +0.1. At 2 minutes it is halfway,
            // -0.02 + 0.12/2 = 0.04. Before the first point and after the last, the end values are
            // held.
            Assert.Equal(-0.02, correction.MzShift(TimeSpan.FromMinutes(0.5)), 6);
            Assert.Equal(0.04, correction.MzShift(TimeSpan.FromMinutes(2)), 6);
            Assert.Equal(0.1, correction.MzShift(TimeSpan.FromMinutes(5)), 6);
        }

        [Fact]
        public void ProfilePeaksAreFoundAtTheirApexes()
        {
            var random = new Random(3);
            // There are 80 masses from 500.00 to 500.79 in steps of 0.01. Two Gaussian peaks of
            // width 0.02 sit at 500.2 (900) and 500.55 (600) over noise of 5 to 8. The seeded
            // Random(3) keeps the noise the same on every run.
            var masses = Enumerable.Range(0, 80).Select(i => 500 + i * 0.01f).ToArray();
            var intensities = masses.Select(m => (float)(5 + random.Next(4) + 900 * Math.Exp(-Math.Pow((m - 500.2) / 0.02, 2) / 2) + 600 * Math.Exp(-Math.Pow((m - 500.55) / 0.02, 2) / 2))).ToArray();

            // FindPeaks turns the turning points found on the filtered intensities into peaks.
            var peaks = PeakModelTraceBuilderFromProfileData.FindPeaks(new FindTurningPointsUsingFilteredIntensities(Scan(ScanDataType.Profile, masses, intensities), 6, true));

            Assert.Equal(new[] { 500.2, 500.55 }, peaks.Select(p => Math.Round(p.MZ, 2)));
            Assert.All(peaks, p => Assert.True(p.LowerArea > 0 && p.HigherArea > 0));
            Assert.Equal(TimeSpan.FromMinutes(1), peaks.RetentionTime);

            // A mass of 400 at index 40 breaks the ascending mass order, and the call then throws
            // InvalidOperationException.
            masses[40] = 400;
            Assert.Throws<InvalidOperationException>(() => PeakModelTraceBuilderFromProfileData.FindPeaks(new FindTurningPointsUsingFilteredIntensities(Scan(ScanDataType.Profile, masses, intensities), 6, true)));
        }

        [Fact]
        public void DeadTimeCorrectionScalesByCorrectedOverEstimatedCounts()
        {
            var scan = Scan(ScanDataType.Centroided, new[] { 500f, 600f, 700f }, new[] { 10f, 20f, 0f });
            // The estimated counts come from this scan: 10 at 500, 20 at 600 and 0 at 700.
            var correction = new DoDeadTimeCorrection(new DoublingCorrection(), new EstimateCountsFromScan(scan), 1000);

            // Lower plus higher areas are 4, 4 and 0. Each is scaled by corrected over estimated
            // counts (20/10 and 40/20), giving 8, 8 and 0, which are split evenly into lower and
            // higher. Intensity is area times 1000 over mass, so 8 × 1000 / 500, and the input
            // intensities play no part.
            var ms = correction.ProcessMS(new[] { 500f, 600f, 700f }, new[] { 1f, 1f, 1f }, new[] { 1f, 2f, 0f }, new[] { 3f, 2f, 0f }, TimeSpan.Zero);
            Assert.Equal(new[] { 4f, 4f, 0f }, ms.LowerAreas);
            Assert.Equal(ms.LowerAreas, ms.HigherAreas);
            Assert.Equal(new[] { 8 * 1000 / 500f, 8 * 1000 / 600f, 0f }, ms.Intensities);

            // The arguments after the retention time are the scan number and precursor.
            // Intensities double from 10 to 20 and 0 stays 0. The masses go through float, so
            // 500.0001 comes back as its float value.
            var msms = correction.ProcessMsms(new[] { 500.0001, 600 }, new[] { 10.0, 0 }, TimeSpan.Zero, 7, 250);
            Assert.Equal(new[] { 20.0, 0 }, msms.Intensities);
            Assert.Equal((double)500.0001f, msms.Masses[0]);

            // A window past the last mass, then one earlier in a profile scan.
            var profile = new DoDeadTimeCorrection(new DoublingCorrection(), new EstimateCountsFromScan(Scan(ScanDataType.Profile, new[] { 500f, 600f, 700f }, new[] { 10f, 20f, 30f })), 1000);
            // Both windows still find a count ratio of 2, so 3 becomes 6 and 1 becomes 2.
            Assert.Equal(new[] { 6.0, 2.0 }, profile.ProcessMsms(new[] { 700.0, 500.0 }, new[] { 3.0, 1.0 }, TimeSpan.Zero, 7, 250).Intensities);

            // Area arrays of different lengths make ProcessMS throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => correction.ProcessMS(new[] { 1f }, new[] { 1f }, new[] { 1f }, new float[0], TimeSpan.Zero));
        }

        [Fact]
        public void ScanTimeIsReadAfterTheFunctionLine()
        {
            var folder = new DeadTimeCorrectionFolderParameters { UserHasRequestedDeadTimeCorrection = true };
            // Matching ignores case for "function" and "Scan Duration". For function 2 the
            // duration is read from a later line, past the Cone line. Function 20 has no duration
            // after its line, so its scan time stays unset, as it does for null text.
            var text = "Function 1\nScan duration (secs) 0.5\nfunction 2\nCone 30\nScan Duration (secs) 1.25\nFunction 20\n";

            Assert.Equal(1.25, new DeadTimeCorrectionFunctionParameters(new DeadTimeScanInformation(text, folder), 2).ScanTime.Value);
            Assert.False(new DeadTimeCorrectionFunctionParameters(new DeadTimeScanInformation(text, folder), 20).ScanTime.IsSet);
            Assert.False(new DeadTimeCorrectionFunctionParameters(new DeadTimeScanInformation(null, folder), 1).ScanTime.IsSet);

            // Every folder value is set, so scan time is the only missing value when the processor
            // is created for function 3, which the text lacks.
            folder.Lteff.Value = 1;
            folder.Veff.Value = 1;
            folder.Resolution.Value = 1;
            var missing = Assert.Throws<InvalidOperationException>(() => new DeadTimeCorrectionFunctionParameters(new DeadTimeScanInformation(text, folder), 3).CreateDeadTimeCorrectionProcessor(null, null));
            // The exception message names the missing value as 'Scan time'.
            Assert.Contains("'Scan time'", missing.Message);
        }
    }
}
