/*
 * Runs the reader service's jobs against the sample folder and generated folders. Most tests call
 * WatersRemoteReaderService and the preview service in-process; one goes over net.tcp through the
 * program's Start. A reader is opened with serialized lock mass and dead-time choices, and scans
 * are pulled with MoveNext and Current. A served scan can then be post-processed, and the
 * conversion details read as XML. The DacServer40Run variant is checked for its error text and for
 * its console debugging run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using WatersRawFolderReaderCommon;
using WatersRawFolderReaderService;
using WatersRawFolderReaderService40;
using WatersRawFolderReaderService41;
using WcfRawDataReaderService;
using Xunit;

namespace WatersRawFolderReader.Tests
{
    /// <summary>
    /// The service's jobs, through the services as the programs start them.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Factory handed to every service, opening each folder with a DacServer41Run.
        /// </summary>
        private static readonly Func<DirectoryInfo, IDataAccessRun> Run41 = f => new DacServer41Run(f);

        /// <summary>
        /// Builds the same parameters as the client tests. The dead-time values are always set, and
        /// the flags only request the corrections.
        /// </summary>
        private static byte[] Parameters(bool lockMass, bool deadTime)
        {
            var deadTimeParameters = new DeadTimeCorrectionFolderParameters { UserHasRequestedDeadTimeCorrection = deadTime };
            deadTimeParameters.Lteff.Value = 1800;
            deadTimeParameters.Veff.Value = 7200;
            deadTimeParameters.Resolution.Value = 10000;
            var lockMassParameters = new LockMassCorrectionParameters { DoCorrection = lockMass, ExpectedMz = 785.8426 };
            return new ProcessingParameters(deadTimeParameters, lockMassParameters).Serialize();
        }

        private static WatersRemoteReaderService OpenReader(string folder, bool lockMass, bool deadTime)
        {
            var service = new WatersRemoteReaderService(Run41);
            service.Open(folder, Parameters(lockMass, deadTime));
            return service;
        }

        /// <summary>
        /// Current is read only after MoveNext returns true, and the list ends when it returns
        /// false.
        /// </summary>
        private static List<RemoteSideScanData> ReadAll(RemoteSideReaderService service)
        {
            var scans = new List<RemoteSideScanData>();
            while (service.MoveNext())
            {
                scans.Add(service.Current());
            }
            return scans;
        }

        [Fact]
        public void PreviewTellsLockMassAndDeadTimeParametersOfTheFolder()
        {
            // PreviewFile returns parallel name and value lists, which are zipped into one lookup
            // by name.
            var preview = new WatersRemoteFolderPreviewService(Run41).PreviewFile(TestFolders.Sample);
            var values = preview.ParameterNames.Zip(preview.ParameterValues, (n, v) => new { n, v }).ToDictionary(p => p.n, p => p.v);

            // The sample has a lock mass function, no ADC mark, and all three dead-time values in
            // its instrument text.
            Assert.Equal(true, values["hasALockMass"]);
            Assert.Equal(false, values["IsADC"]);
            Assert.Equal(1800.0, values["Lteff"]);
            Assert.Equal(7200.0, values["Veff"]);
            Assert.Equal(10000.0, values["Resolution"]);
        }

        [Fact]
        public void ReadingMergesFunctionsByTimeWithoutCalibrationScansAndShiftsMasses()
        {
            var scans = ReadAll(OpenReader(TestFolders.Sample, true, false));

            // Scans from both functions come out merged by time every 0.05 minutes, numbered 2 to
            // 8. The calibration scans at 0.05 and 0.45 are not served. Profile MS and centroided
            // MS/MS scans alternate.
            Assert.Equal(new[] { 0.10, 0.15, 0.20, 0.25, 0.30, 0.35, 0.40 }, scans.Select(s => Math.Round(s.RetentionTime.TotalMinutes, 2)));
            Assert.Equal(new[] { 2, 3, 4, 5, 6, 7, 8 }, scans.Select(s => s.ScanNumber));
            Assert.Equal(ScanDataType.Profile, scans[0].IndicatedDataType);
            Assert.Equal(ScanDataType.Centroided, scans[1].IndicatedDataType);
            Assert.True(double.IsNaN(scans[0].PrecursorMz));
            Assert.Equal(IonizationPolarity.PositiveIonizationPolarity, scans[0].IonizationPolarity);
            // The calibration peak is 0.01 high at 0.05 minutes and 0.03 high at 0.45 minutes.
            Assert.Equal(556.2771 - 0.0125, scans[0].Masses[4], 3);
            // The subtracted shift is linear between the two calibration times. At 0.10 it is 0.01
            // + 0.05/0.40 × 0.02 = 0.0125, at 0.15 it is 0.015, and at 0.40 it is 0.0275.
            // Precursor m/z is shifted in the same way as the masses.
            Assert.Equal(556.2771 - 0.015, scans[1].PrecursorMz, 3);
            Assert.Equal(556.2771 - 0.0275, scans[6].Masses[4], 3);

            var uncorrected = ReadAll(OpenReader(TestFolders.Sample, false, false));
            // Without lock mass correction the raw mass 556.2771 comes back.
            Assert.Equal(556.2771, uncorrected[0].Masses[4], 4);
        }

        [Fact]
        public void PostProcessMSScalesAreasOnlyWhenDeadTimeCorrected()
        {
            // A fresh reader is opened for each setting, since each served scan is post-processed
            // once.
            foreach (var deadTime in new[] { false, true })
            {
                var service = OpenReader(TestFolders.Sample, false, deadTime);
                // One MoveNext makes the first scan current. Its retention time is what the
                // post-processing call refers to.
                service.MoveNext();
                var scan = service.Current();

                var result = service.PostProcessMS(new[] { 556.2771f }, new[] { 403f }, new[] { 200f }, new[] { 200f }, scan.RetentionTime);

                var area = result.LowerAreas[0] + result.HigherAreas[0];
                if (deadTime)
                {
                    // With correction, the summed area of 400 is raised into 401 to 500 and split
                    // evenly. Intensity becomes area × 10000 / m/z, where 10000 is the Resolution
                    // set in Parameters.
                    Assert.InRange(area, 401f, 500f);
                    Assert.Equal(area / 2, result.LowerAreas[0]);
                    Assert.Equal(area * 10000 / 556.2771f, result.Intensities[0], 1);
                }
                else
                {
                    // Without correction the areas sum to the 400 sent and the intensity stays
                    // 403.
                    Assert.Equal(400f, area);
                    Assert.Equal(403f, result.Intensities[0]);
                }
                Assert.Equal(scan.RetentionTime, result.RetentionTime);
            }
        }

        [Fact]
        public void PostProcessMsmsCorrectsCentroidIntensities()
        {
            // Only dead-time correction is on. Two MoveNext calls reach the second scan, the first
            // MS/MS scan.
            var service = OpenReader(TestFolders.Sample, false, true);
            service.MoveNext();
            service.MoveNext();
            var scan = service.Current();
            var intensities = scan.Intensities.Select(i => (double)i).ToArray();

            // PostProcessMsms takes doubles, so the float masses and intensities are widened.
            var result = service.PostProcessMsms(scan.Masses.Select(m => (double)m).ToArray(), intensities.ToArray(), scan.RetentionTime, scan.ScanNumber, scan.PrecursorMz);

            Assert.Equal(scan.ScanNumber, result.ScanNumber);
            Assert.Equal(scan.PrecursorMz, result.PrecursorMz);
            Assert.Equal(scan.Masses.Select(m => (double)m), result.Masses);
            for (int i = 0; i < intensities.Length; i++)
            {
                // Every intensity rises by between 0.1% and 20%. Masses, scan number and precursor
                // pass through unchanged.
                Assert.InRange(result.Intensities[i], intensities[i] * 1.001, intensities[i] * 1.2);
            }
            // Each served scan is post-processed once.
            Assert.Throws<KeyNotFoundException>(() => service.PostProcessMsms(new double[0], new double[0], scan.RetentionTime, 1, 0));
        }

        [Fact]
        public void ConversionDetailsDescribeLockMassMissingMsDataAndRepeatedTimes()
        {
            // With both corrections, the first information element holds the lock mass text with
            // its m/z on an indented second line, and the last holds the dead-time note.
            var lockMass = XElement.Parse(OpenReader(TestFolders.Sample, true, true).GetConversionDetails());
            Assert.Equal("Lock mass calibrated" + Environment.NewLine + "    Lock mass m/z: " + 785.8426, lockMass.Elements("information").First().Value);
            Assert.Equal("Dead time corrected", lockMass.Elements("information").Last().Value);

            // A folder with a TOF MS function but no scans yields an error element in place of
            // information.
            var empty = XElement.Parse(OpenReader(TestFolders.Write(null, "TOF MS\n"), false, false).GetConversionDetails());
            Assert.Equal("The data floder does not contain any MS1 data!", empty.Element("error").Value);

            // The 4.0 reader gives its own reason in place of the general message.
            var reader40 = new WatersRemoteReaderService(f => new DacServer40Run(f));
            // The 4.0 reader opens the same kind of empty folder and reports its own error text.
            reader40.Open(TestFolders.Write(null, "TOF MS\n"), Parameters(false, false));
            var error40 = XElement.Parse(reader40.GetConversionDetails()).Element("error").Value;
            Assert.StartsWith("You need to install ", error40);
            Assert.EndsWith(" version 4.1 to read this data.", error40);

            // Two scans share 0.1 minutes, so only the first and the one at 0.2 are served. The
            // dropped repeat is reported as a warning.
            var repeated = OpenReader(TestFolders.Write(null, "TOF MS\n0.1 0 0 0 100:5\n0.1 0 0 0 100:6\n0.2 0 0 0 100:7\n"), false, false);
            Assert.Equal(2, ReadAll(repeated).Count);
            var warning = XElement.Parse(repeated.GetConversionDetails()).Element("warning").Value;
            Assert.Contains("repeat of the previous scan", warning);
        }

        [Fact]
        public void ServerAnswersAClientOverNetTcpUntilTheSessionEnds()
        {
            var address = string.Format("net.tcp://localhost:{0}/reader", TestFolders.FreePort());
            // Start takes the address and the "reader" job and blocks until the session ends, so
            // it runs on its own thread.
            var server = new Thread(() => WatersDataReaderProgram.Start(new[] { address, "reader" }, Run41));
            server.Start();

            // The client uses the binding from Server.CreateBinding so that it matches the
            // listener.
            var factory = new ChannelFactory<IRemoteSideReader>(Server.CreateBinding(), address);
            IRemoteSideReader client = null;
            // The server may not be listening yet, so Open is retried every 100 ms. From attempt
            // 50 on, the filter no longer catches the exception, and it fails the test.
            for (int attempt = 0; client == null; attempt++)
            {
                try
                {
                    client = factory.CreateChannel();
                    client.Open(TestFolders.Sample, Parameters(true, false));
                }
                catch (Exception) when (attempt < 50)
                {
                    client = null;
                    Thread.Sleep(100);
                }
            }
            Assert.True(client.MoveNext());
            var scan = client.Current();
            // The first scan, served over the channel, is the profile scan with 18 masses.
            Assert.Equal(18, scan.Masses.Length);
            Assert.Equal(ScanDataType.Profile, scan.IndicatedDataType);
            Assert.Contains("Lock mass calibrated", client.GetConversionDetails());

            ((ICommunicationObject)client).Close();
            // Closing the channel ends the session. Start must then return and the thread finish
            // within 20 seconds.
            Assert.True(server.Join(TimeSpan.FromSeconds(20)));
        }

        [Fact]
        public void DebugingRunOfThe40ProgramPrintsPreviewAndScans()
        {
            var output = new StringWriter();
            // Console output is captured to check the printed lines and is restored in finally,
            // even on failure.
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Func<DirectoryInfo, IDataAccessRun> run40 = f => new DacServer40Run(f);
                WatersDataReaderProgram.Start(new[] { "DebugingRun", "preview", TestFolders.Sample }, run40);
                // The arguments after the folder carry the same choices as Parameters(true, true):
                // the lock mass flag and m/z, the dead-time flag, then Lteff, Veff and Resolution.
                WatersDataReaderProgram.Start(new[] { "DebugingRun", "reader", TestFolders.Sample, "true", "785.8426", "true", "1800", "7200", "10000" }, run40);
            }
            finally
            {
                Console.SetOut(console);
            }

            // With empty lines removed, the preview prints five lines ending with "Is ADC". One
            // line follows for each of the seven scans, making 12.
            var lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Has lock mass: True", lines[0]);
            Assert.Equal("Is ADC False", lines[4]);
            Assert.Equal("Scan number 2, peakCount 18", lines[5]);
            Assert.Equal(12, lines.Length);
        }
    }
}
