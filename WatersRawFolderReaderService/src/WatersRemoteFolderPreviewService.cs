/*
 * Remote service that only answers folder previews. PreviewFile peeks at the raw folder and
 * returns its preview information as parallel arrays of names and values. The reader and
 * post-processing members are placeholders that open nothing and return false or null.
 */
using System;
using System.IO;
using System.Linq;
using WatersRawFolderReaderCommon;
using WcfRawDataReaderService;

namespace WatersRawFolderReaderService
{
    public class WatersRemoteFolderPreviewService : RemoteSideReaderService
    {
        /// <summary>
        /// Factory that opens the data-access run for a folder; it is passed on to
        /// WatersScanDataReader.Peek.
        /// </summary>
        private readonly Func<DirectoryInfo, IDataAccessRun> create;

        public WatersRemoteFolderPreviewService(Func<DirectoryInfo, IDataAccessRun> create)
        {
            this.create = create;
        }

        protected override void OpenReader(string fileName, byte[] parameters)
        {
            /* should not be here */
        }

        protected override bool ReaderMoveNext()
        {
            /* should not be here */
            return false;
        }

        protected override RemoteSideScanData ReaderCurrentScan
        {
            /* should not be here */
            get { return null; }
        }

        protected override void CloseReader()
        {
            /* should not be here */
        }

        public override RemoteSideFilePreview PreviewFile(string fileName)
        {
            // Peek builds the reader without locking the .dat files or building a lock mass
            // corrector.
            var previewInformation = WatersScanDataReader.Peek(new DirectoryInfo(fileName), create);
            var dictionary = previewInformation.ToDictionary();
            // Keys and Values of one Dictionary enumerate in matching order, so index i of each
            // array forms one name/value pair.
            return new RemoteSideFilePreview
            {
                ParameterNames = dictionary.Keys.ToArray(), 
                ParameterValues = dictionary.Values.ToArray()
            };
        }

        public override RemoteSideProcessedMSScan PostProcessMS(
            float[] masses, 
            float[] intensities,
            float[] lowerAreas,
            float[] higherAreas,
            TimeSpan retentionTime)
        {
            // runs not converted, so not relevant.
            return null;
        }

        public override RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ)
        {
            // runs not converted, so not relevant.
            return null;
        }
    }
}
