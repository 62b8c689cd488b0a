/*
 * Carries a post-processed MS/MS scan as a data contract, in double precision rather than the
 * float arrays of the MS form. With no explicit Name, the contract takes the class name, so
 * renaming the class breaks matching with the client.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The peaks of an MS/MS scan after post-processing.
    /// </summary>
    [DataContract(Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public class RemoteSideProcessedMsmsScan
    {
        [DataMember]
        public double[] Masses { get; set; }

        [DataMember]
        public double[] Intensities { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }

        [DataMember]
        public int ScanNumber { get; set; }

        [DataMember]
        public double PrecursorMz { get; set; }
    }
}
