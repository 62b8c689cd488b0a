/*
 * Client-side wrapper around a WCF proxy to a reader service that runs in its own process for one
 * file. The constructor starts the service and throws RemoteServerFaileToStartException if no
 * proxy comes back. TryReadNext pulls scans one at a time by pairing the remote MoveNext and
 * Current calls. The post-processing methods send one scan's arrays to the service and rebuild a
 * dictionary with the same keys. Communication failures are rethrown as InvalidOperationException
 * when reading scans, and give an empty element when asking for conversion details. Dispose closes
 * the channel, or aborts it if closing fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.ServiceModel;
using System.Xml.Linq;
using nonlinear.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Reads raw data through a reader service running in a separate process.
    /// </summary>
    public sealed class ApplicationSideReader : IDisposable
    {
        /// <summary>
        /// Never null once construction has succeeded.
        /// </summary>
        private readonly RemoteSideReaderClient reader;

        /// <summary>
        /// Creates a new reader for the given file.
        /// </summary>
        /// <param name="filename">File to be read</param>
        /// <param name="parameters">Values to be passed to the reader service</param>
        /// <param name="servicePath">Executable of the reader service</param>
        /// <param name="additionalCommandLineArguments">Command line argument used in Process startup info to specify which kind of service to start (normal or preview).</param>
        public ApplicationSideReader(string filename, byte[] parameters, FileSystemInfo servicePath, string additionalCommandLineArguments)
        {
            reader = RemoteServer.Start(filename, parameters, servicePath.FullName, additionalCommandLineArguments);
            if (reader == null)
                throw new RemoteServerFaileToStartException("Could not open reader");
        }

        public ApplicationSideReader(string filename, byte[] parameters, FileSystemInfo servicePath) :
            this(filename, parameters, servicePath, string.Empty)
        {
        }

        /// <summary>
        /// Returns null when the service reports no more scans. Current is fetched only after
        /// MoveNext has returned true.
        /// </summary>
        public IDictionary<string, object> TryReadNext()
        {
            IDictionary<string, object> scanData = null;
            if (MoveNext())
                scanData = Current;
            return scanData;
        }

        public IDictionary<string, object> PreviewFile(string fileName)
        {
            var serviceResult = reader.PreviewFile(fileName);
            var preview = new Dictionary<string, object>();
            // Names and values are parallel arrays matched by index, and a repeated name makes
            // Dictionary.Add throw ArgumentException.
            for (int i = 0; i < serviceResult.ParameterNames.Length; i++)
                preview.Add(serviceResult.ParameterNames[i], serviceResult.ParameterValues[i]);
            return preview;
        }

        public IDictionary<string, object> PostProcessMS(IDictionary<string, object> data)
        {
            // The MS path requests float arrays plus low and high areas. PostProcessMsms instead
            // requests double arrays, a scan number and a precursor.
            var result = reader.PostProcessMS(
                    data.Get<float[]>("masses"),
                    data.Get<float[]>("intensities"),
                    data.Get<float[]>("lowAreas"),
                    data.Get<float[]>("highAreas"),
                    data.Get<TimeSpan>("retentionTime"));
            // The output reuses the input keys, so the result can be handled like any other scan
            // dictionary.
            return new Dictionary<string, object>
            {
                {"masses", result.Masses},
                {"intensities", result.Intensities},
                {"lowAreas", result.LowerAreas},
                {"highAreas", result.HigherAreas},
                {"retentionTime", result.RetentionTime}
            };
        }

        public IDictionary<string, object> PostProcessMsms(IDictionary<string, object> data)
        {
            var result = reader.PostProcessMsms(
                    data.Get<double[]>("masses"),
                    data.Get<double[]>("intensities"),
                    data.Get<TimeSpan>("retentionTime"),
                    data.Get<int>("scanNumber"),
                    data.Get<double>("precursor")
                );
            return new Dictionary<string, object>
            {
                {"masses", result.Masses},
                {"intensities", result.Intensities},
                {"retentionTime", result.RetentionTime},
                {"scanNumber", result.ScanNumber},
                {"precursor", result.PrecursorMz}
            };
        }

        public void Dispose()
        {
            if (reader != null)
            {
                try
                {
                    // Close shuts the channel down gracefully. If it throws
                    // CommunicationException, Abort is called instead.
                    reader.Close();
                }
                catch (CommunicationException)
                {
                    // the server may have already shut down, for instance. Abort releases the
                    // channel that Close could not.
                    reader.Abort();
                }
            }
        }

        bool MoveNext()
        {
            try
            {
                return reader.MoveNext();
            }
            catch (CommunicationException x)
            {
                // The service's message is kept as the message, and the WCF exception is kept as
                // the inner exception.
                throw new InvalidOperationException(x.Message, x);
            }
        }

        IDictionary<string, object> Current
        {
            get
            {
                try
                {
                    RemoteSideScanData scanData = reader.Current();
                    return ImportExportHelper.FormatForOutput(scanData);
                }
                catch (CommunicationException x)
                {
                    throw new InvalidOperationException(x.Message, x);
                }
            }
        }

        public XElement GetConversionDetails()
        {
            try
            {
                // The service returns the details as XML text, which is parsed here into an
                // element.
                return XElement.Parse(reader.GetConversionDetails());
            }
            catch (CommunicationException)
            {
                // A communication failure gives an empty conversionDetails element instead of an
                // exception.
                return new XElement("conversionDetails");
            }
        }
    }
}
