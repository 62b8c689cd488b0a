using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using nonlinear.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Reader objects are opaque IDisposable handles made by CreateReader and passed back to each
    /// call. Callers own and dispose them.
    /// </summary>
    interface IGenericDataReader
    {
        /// <summary>
        /// Parameters are the bytes produced by ProcessingParameters.Serialize.
        /// </summary>
        IDisposable CreateReader(string fileName, byte[] parameters);
        IEnumerable<Stream> Streams(string fileName);
        /// <summary>
        /// When called, should cause the reader to read the data values for the current scan.
        /// The values would normally returned from the 'current' property until the next call to ReadNextScan.
        /// </summary>
        /// <returns>A dictionary containing the values for the current scan</returns>
        IDictionary<string, object> ReadNextScan(IDisposable reader);

        /// <summary>
        /// This method causes the centroiding or profiling to occur (whichever has been indicated in the data);
        /// </summary>
        IDictionary<string, object> PostProcessMSMethods(IDisposable reader, IDictionary<string, object> data);
        /// <summary>
        /// Same as PostProcessMSMethods, but for fragmentation scans.
        /// </summary>
        IDictionary<string, object> PostProcessMsmsMethods(IDisposable reader, IDictionary<string, object> data);

        /// <summary>
        /// Returns the 'conversion details' xml representation
        /// </summary>
        XElement GetConversionDetails(IDisposable reader);
    }

    internal interface IMetabolomicsDataReader : IGenericDataReader
    {
        /// <summary>
        /// Shows file selection owned by the parent window and returns one dictionary per chosen
        /// file.
        /// </summary>
        IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent);
    }


    internal interface ILcmsDataReader : IGenericDataReader
    {
        IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent); 
    }
}
