/*
 * Carries a post-processed MS scan back to the client as a WCF data contract named after the
 * class. Member names must match the client's contract, because a member the other side lacks
 * arrives there as null or zero.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// The peaks of an MS scan after post-processing.
    /// </summary>
    [DataContract(Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public class RemoteSideProcessedMSScan
    {
        [DataMember]
        public float[] Masses { get; set; }

        [DataMember]
        public float[] Intensities { get; set; }

        [DataMember]
        public float[] LowerAreas { get; set; }

        [DataMember]
        public float[] HigherAreas { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }
    }
}
