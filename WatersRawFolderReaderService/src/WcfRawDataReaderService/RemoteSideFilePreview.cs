using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// A folder's preview as parallel arrays of names and values (bools and doubles).
    /// </summary>
    [DataContract(Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public class RemoteSideFilePreview
    {
        [DataMember]
        public string[] ParameterNames { get; set; }

        [DataMember]
        public object[] ParameterValues { get; set; }
    }
}
