using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// How a scan's points were recorded. On the wire it matches the client's ScanDataTypeProxy.
    /// </summary>
    [DataContract(Name = "ScanDataType", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public enum ScanDataType
    {
        [EnumMember]
        Unknown,
        [EnumMember(Value = "Profiled")]
        Profile,
        [EnumMember]
        Centroided
    }
}
