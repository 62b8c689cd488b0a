/*
 * Remote service that converts one raw folder. OpenReader decodes the processing parameters and
 * opens a WatersScanDataReader. The base service then pulls scans through ReaderMoveNext and
 * ReaderCurrentScan, and PostProcessMS and PostProcessMsms hand peaks back for dead-time
 * processing by that same reader. OpenReader must run first, because the reading and
 * post-processing members use the reader it stores.
 */
using System;
using System.IO;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class WatersRemoteReaderService : RemoteSideReaderService
    {
        private WatersScanDataReader reader;
        private readonly Func<DirectoryInfo, IDataAccessRun> create;

        public WatersRemoteReaderService(Func<DirectoryInfo, IDataAccessRun> create)
        {
            this.create = create;
        }

        protected override void OpenReader(string fileName, byte[] parameters)
        {
            var rawDataFolder = new DirectoryInfo(fileName);
            var processing = new ProcessingParameters(parameters);
            reader = WatersScanDataReader.Open(rawDataFolder, processing, create);
            // HasMsScans is checked right after opening, before reading removes finished
            // functions. A folder without MS scans is reported as an error with the diagnosed
            // reason, and the helpers drop empty descriptions.
            if (!reader.HasMsScans)
            {
                AddConversionError(reader.DiagnoseNoMsScansReason);
            }
            AddConversionInformation(reader.LockMassDescription);
            AddConversionInformation(reader.DeadTimeDescription);
        }


        private void AddConversionInformation(string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                AddInformationDetails(new ConversionDetailsMessage(info));
            }
        }

        private void AddConversionError(string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                AddErrorDetails(new ConversionDetailsMessage(info));
            }
        }

        protected override bool ReaderMoveNext()
        {
            bool result = reader.MoveNext();
            // Warnings raised while finding the next scan are forwarded, then cleared so that each
            // one is reported only once.
            foreach (var detailsMessage in reader.ConversionWarnings)
            {
                AddWarningDetails(detailsMessage);
            }

            reader.ClearConversionWarnings();
            return result;
        }

        protected override RemoteSideScanData ReaderCurrentScan
        {
            get { return reader.Current; }
        }

        protected override void CloseReader()
        {
            // The null check and reset make a second close, or a close after a failed first open,
            // do nothing.
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        public override RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities,
            float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime)
        {
            return reader.PostProcessMS(masses, intensities, lowerAreas, higherAreas, retentionTime);
        }

        public override RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            return reader.PostProcessMsms(masses, intensities, retentionTime, scanNumber, precursorMZ);
        }
    }
}
