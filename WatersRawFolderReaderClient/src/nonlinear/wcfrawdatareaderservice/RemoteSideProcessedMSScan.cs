using System;
using System.Runtime.Serialization;

namespace nonlinear.wcfrawdatareaderservice
{
    [DataContract(Name = "RemoteSideProcessedMSScan", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    class RemoteSideProcessedMSScan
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
