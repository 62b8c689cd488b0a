using System;
using System.Runtime.Serialization;

namespace nonlinear.wcfrawdatareaderservice
{
    [DataContract(Name = "RemoteSideProcessedMsmsScan", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    class RemoteSideProcessedMsmsScan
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
