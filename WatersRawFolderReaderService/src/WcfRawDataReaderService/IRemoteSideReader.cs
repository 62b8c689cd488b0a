/*
 * Declares the operations the reader service exposes over WCF: opening a file with its parameter
 * bytes, stepping through its scans, post-processing MS and MS/MS peaks, previewing a file and
 * describing the conversion.
 */
using System;
using System.ServiceModel;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The contract that the client's IRemoteSideReader calls: same name, namespace and actions.
    /// </summary>
    [ServiceContract(Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public interface IRemoteSideReader
    {
        /// <summary>
        /// Operation and parameter names, together with the contract namespace, form the messages,
        /// so renaming any of them breaks callers built against them.
        /// </summary>
        [OperationContract]
        void Open(string fileName, byte[] parameters);

        [OperationContract]
        bool MoveNext();

        [OperationContract]
        RemoteSideScanData Current();

        [OperationContract]
        RemoteSideProcessedMSScan PostProcessMS(float[] masses, float[] intensities, float[] lowerAreas, float[] higherAreas, TimeSpan retentionTime);

        [OperationContract]
        RemoteSideProcessedMsmsScan PostProcessMsms(double[] masses, double[] intensities, TimeSpan retentionTime, int scanNumber, double precursorMZ);

        [OperationContract]
        RemoteSideFilePreview PreviewFile(string fileName);

        [OperationContract]
        string GetConversionDetails();
    }
}
