/*
 * Describes one scan: mass and intensity arrays, retention time, scan number, precursor m/z,
 * progress percentage, data type and polarity.
 */
using System;
using nonlinear.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    interface IScanData
    {
        float[] Masses { get; set; }
        float[] Intensities { get; set; }
        TimeSpan RetentionTime { get; set; }
        int ScanNumber { get; set; }
        int PercentComplete { get; set; }
        double PrecursorMz { get; set; }
        ScanDataTypeProxy IndicatedDataType { get; set; }
        IonizationPolarityProxy IonizationPolarity { get; set; }
    }
}
