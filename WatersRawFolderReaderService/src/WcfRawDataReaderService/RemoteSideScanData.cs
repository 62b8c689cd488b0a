/*
 * Carries one scan read by the service to the client as a data contract named after the class; the
 * client reads it into its own RemoteSideScanData, so member names must agree. Enum values travel
 * by member name, so the enum members on both sides must share names.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// One scan as it is sent to the client.
    /// </summary>
    [DataContract(Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public class RemoteSideScanData
    {
        [DataMember]
        public float[] Masses { get; set; }

        [DataMember]
        public float[] Intensities { get; set; }

        [DataMember]
        public TimeSpan RetentionTime { get; set; }

        [DataMember]
        public int ScanNumber { get; set; }

        [DataMember]
        public int PercentComplete { get; set; }

        [DataMember]
        public double PrecursorMz { get; set; }

        [DataMember]
        public ScanDataType IndicatedDataType { get; set; }

        [DataMember]
        public IonizationPolarity IonizationPolarity { get; set; }
    }
}
