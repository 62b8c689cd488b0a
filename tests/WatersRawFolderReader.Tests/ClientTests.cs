/*
 * Drives the reader API the way the host calls it, with the service programs started as separate
 * processes. LcmsReaderApi creates a reader for the sample folder from serialized processing
 * parameters and reads scans until it returns null. Later calls on the same reader post-process an
 * MS peak and an MS/MS scan and read the conversion details. Other checks cover the data streams
 * coming back sorted by file name and a service program that cannot start surfacing as an
 * exception. Scans and post-processing results are dictionaries keyed by strings such as "masses"
 * and "retentionTime".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WatersRawFolderReaderClient;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderClient;
using Xunit;

namespace WatersRawFolderReader.Tests
{
    /// <summary>
    /// The reader API as the host calls it, with the service programs started as processes.
    /// </summary>
    public class ClientTests
    {
        /// <summary>
        /// The dead-time values Lteff 1800, Veff 7200 and Resolution 10000 and the lock mass m/z
        /// 785.8426 are set whatever the flags say. The flags decide only whether each correction
        /// is requested.
        /// </summary>
        private static byte[] Parameters(bool lockMass, bool deadTime)
        {
            var deadTimeParameters = new DeadTimeCorrectionFolderParameters { UserHasRequestedDeadTimeCorrection = deadTime };
            deadTimeParameters.Lteff.Value = 1800;
            deadTimeParameters.Veff.Value = 7200;
            deadTimeParameters.Resolution.Value = 10000;
            return new ProcessingParameters(deadTimeParameters, new LockMassCorrectionParameters { DoCorrection = lockMass, ExpectedMz = 785.8426 }).Serialize();
        }

        [Fact]
        public void ReaderApiReadsPostProcessesAndDescribesTheSample()
        {
            var api = new LcmsReaderApi();
            // Both lock mass and dead-time correction are requested here. The reader handle is
            // disposed by the using block once the checks end.
            using (var reader = api.CreateReader(TestFolders.Sample, Parameters(true, true)))
            {
                var scans = new List<IDictionary<string, object>>();
                IDictionary<string, object> scan;
                // ReadNextScan returns null once no scans are left, which is the only way this
                // loop ends.
                while ((scan = api.ReadNextScan(reader)) != null)
                {
                    scans.Add(scan);
                }

                // Seven scans are served, and the first of them carries scan number 2.
                Assert.Equal(7, scans.Count);
                var ms = scans[0];
                Assert.Equal(2, ms["scanNumber"]);
                Assert.Equal("Profiled", ms["indicatedDataType"].ToString());
                Assert.Equal("Positive", ms["ionizationPolarity"].ToString());
                var masses = (float[])ms["masses"];
                Assert.Equal(556.2646, masses[4], 3);

                // Low and high areas of 200 are sent for the peak at the fifth mass of the first
                // scan, with that scan's retention time.
                var areas = new[] { 200f };
                var processed = api.PostProcessMSMethods(reader, new Dictionary<string, object>
                {
                    { "masses", new[] { masses[4] } }, { "intensities", new[] { 403f } }, { "lowAreas", areas }, { "highAreas", areas }, { "retentionTime", ms["retentionTime"] }
                });
                // With dead-time correction requested, the low area of 200 comes back raised into
                // 200.5 to 250. The retention time passes through unchanged.
                Assert.InRange(((float[])processed["lowAreas"])[0], 200.5f, 250f);
                Assert.Equal(ms["retentionTime"], processed["retentionTime"]);

                var msms = scans[1];
                Assert.Equal(556.2621, (double)msms["precursor"], 3);
                // MS/MS post-processing takes doubles, so the scan's float masses and intensities
                // are widened first.
                var msmsResult = api.PostProcessMsmsMethods(reader, new Dictionary<string, object>
                {
                    { "masses", ((float[])msms["masses"]).Select(m => (double)m).ToArray() },
                    { "intensities", ((float[])msms["intensities"]).Select(i => (double)i).ToArray() },
                    { "retentionTime", msms["retentionTime"] }, { "scanNumber", msms["scanNumber"] }, { "precursor", msms["precursor"] }
                });
                // All three intensities come back, and the first one is larger than the value that
                // was read.
                Assert.Equal(3, ((double[])msmsResult["intensities"]).Length);
                Assert.True(((double[])msmsResult["intensities"])[0] > ((float[])msms["intensities"])[0]);
                Assert.Equal(msms["scanNumber"], msmsResult["scanNumber"]);

                // The details are an XElement named conversionDetails, and its first information
                // element reports the lock mass calibration.
                var details = api.GetConversionDetails(reader);
                Assert.Equal("conversionDetails", details.Name.LocalName);
                Assert.StartsWith("Lock mass calibrated", details.Element("information").Value);
            }
        }

        [Fact]
        public void StreamsAreTheDataFilesInNameOrder()
        {
            var api = new LcmsReaderApi();
            var streams = api.Streams(TestFolders.Sample).ToList();
            // Streams opens FileStreams over the three _FUNC data files in name order, and the
            // caller must dispose them.
            Assert.Equal(new[] { "_FUNC001.DAT", "_FUNC002.DAT", "_FUNC003.DAT" }, streams.Select(s => Path.GetFileName(((FileStream)s).Name)));
            streams.ForEach(s => s.Dispose());

            // The call throws as soon as it is made, before any enumeration, because the lambda
            // only returns the sequence.
            Assert.Throws<InvalidOperationException>(() => api.Streams(Path.Combine(TestFolders.Sample, "missing.raw")));
        }

        [Fact]
        public void AServiceThatCannotStartIsReported()
        {
            // ServiceExecutable is static state shared by every reader. It is restored in finally
            // so later tests start the real program.
            var serviceExecutable = WatersRawControl.ServiceExecutable;
            WatersRawControl.ServiceExecutable = "missing.exe";
            try
            {
                // MetabolomicsReaderApi reports the failed start the same way as LcmsReaderApi.
                Assert.Throws<RemoteServerFaileToStartException>(() => new MetabolomicsReaderApi().CreateReader(TestFolders.Sample, Parameters(false, false)));
            }
            finally
            {
                WatersRawControl.ServiceExecutable = serviceExecutable;
            }
        }
    }
}
