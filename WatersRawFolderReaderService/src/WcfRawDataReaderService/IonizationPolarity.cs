/*
 * Declares the ionization polarity sent over the service contract. Each member goes on the wire as
 * its EnumMember value, such as "Positive", and not as its C# name.
 */
using System.Runtime.Serialization;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// On the wire it matches the client's IonizationPolarityProxy.
    /// </summary>
    [DataContract(Name = "IonizationPolarity", Namespace = "http://Nonlinear.WcfRawDataReaderService")]
    public enum IonizationPolarity
    {
        [EnumMember(Value = "Unknown")]
        UnknownIonizationPolarity,
        [EnumMember(Value = "Positive")]
        PositiveIonizationPolarity,
        [EnumMember(Value = "Negative")]
        NegativeIonizationPolarity
    }
}
