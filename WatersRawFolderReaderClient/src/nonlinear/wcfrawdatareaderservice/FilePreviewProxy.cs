using System.Runtime.Serialization;
using WcfRawDataReaderClient;

namespace nonlinear.wcfrawdatareaderservice
{
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    [DataContract(Name = "ScanDataType", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    enum ScanDataTypeProxy
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Profiled,
        [EnumMember]
        Centroided
    }

    [DataContract(Name = "IonizationPolarity", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    enum IonizationPolarityProxy
    {
        [EnumMember]
        Unknown,
        [EnumMember]
        Positive,
        [EnumMember]
        Negative
    }

    [DataContract(Name = "RemoteSideFilePreview", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    [System.CodeDom.Compiler.GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
    class FilePreviewProxy
    {
        [DataMember]
        public string[] ParameterNames { get; set; }

        [DataMember]
        public object[] ParameterValues { get; set; }
    }
}
