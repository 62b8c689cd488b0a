using System;
using System.Runtime.Serialization;
using WcfRawDataReaderClient;

namespace nonlinear.wcfrawdatareaderservice
{
    [DataContract(Name = "RemoteSideScanData", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    class RemoteSideScanData : IScanData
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
        public ScanDataTypeProxy IndicatedDataType { get; set; }

        [DataMember]
        public IonizationPolarityProxy IonizationPolarity { get; set; }
    }
}
