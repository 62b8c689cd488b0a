using System;
using System.Xml.Linq;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The one service instance of a reader process. It passes the contract's calls on to the
    /// reader members of the derived class, collects the conversion details, and closes the
    /// reader when the client's session ends.
    /// </summary>
    public abstract class RemoteSideReaderService : IRemoteSideReader
    {
        private readonly XElement conversionDetails = new XElement("conversionDetails");

        protected abstract void OpenReader(string fileName, byte[] parameters);

        protected abstract bool ReaderMoveNext();

        protected abstract RemoteSideScanData ReaderCurrentScan { get; }

        protected abstract void CloseReader();

        public void Open(string fileName, byte[] parameters)
        {
            OpenReader(fileName, parameters);
        }

        public bool MoveNext()
        {
            return ReaderMoveNext();
        }

        public RemoteSideScanData Current()
        {
            return ReaderCurrentScan;
        }

        public abstract RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);

        public abstract RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ);

        /// <summary>
        /// A reader has nothing to preview.
        /// </summary>
        public virtual RemoteSideFilePreview PreviewFile(string fileName)
        {
            return new RemoteSideFilePreview { ParameterNames = new string[0], ParameterValues = new object[0] };
        }

        public string GetConversionDetails()
        {
            lock (conversionDetails)
            {
                return conversionDetails.ToString();
            }
        }

        protected void AddInformationDetails(ConversionDetailsMessage message)
        {
            AddDetails("information", message);
        }

        protected void AddWarningDetails(ConversionDetailsMessage message)
        {
            AddDetails("warning", message);
        }

        protected void AddErrorDetails(ConversionDetailsMessage message)
        {
            AddDetails("error", message);
        }

        private void AddDetails(string kind, ConversionDetailsMessage message)
        {
            lock (conversionDetails)
            {
                conversionDetails.Add(new XElement(kind, message.Text));
            }
        }

        /// <summary>
        /// Called by the server once the client's session has ended.
        /// </summary>
        internal void SessionEnded()
        {
            CloseReader();
        }
    }
}
