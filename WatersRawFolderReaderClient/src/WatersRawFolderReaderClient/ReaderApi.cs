/*
 * Adapts the host's data-reader interface to the Waters raw folder helpers. File choice, reader
 * start-up and streams go to WatersRawControl, and the per-scan and post-processing calls go to
 * the reader object. The two empty subclasses only expose this behaviour to two MEF import points,
 * through their Export contract names and metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using WcfRawDataReaderClient;

namespace WatersRawFolderReaderClient
{
    public class ReaderApi : IGenericDataReader
    {
        public IEnumerable<IDictionary<string, object>> OpenFiles(IWin32Window parent)
        {
            return WatersRawControl.ChooseFiles();
        }

        public IDisposable CreateReader(string fileName, byte[] parameters)
        {
            return WatersRawControl.StartReader(fileName, parameters, WatersRawControl.ReaderCommandLineArgument);
        }

        public IEnumerable<Stream> Streams(string fileName)
        {
            return WatersRawControl.Streams(fileName);
        }

        public IDictionary<string, object> ReadNextScan(IDisposable reader)
        {
            // The reader must be an ApplicationSideReader, as the cast here and in the methods
            // below requires. Any other type throws InvalidCastException.
            return ((ApplicationSideReader)reader).TryReadNext();
        }

        public IDictionary<string, object> PostProcessMSMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return ((ApplicationSideReader)reader).PostProcessMS(data);
        }

        public IDictionary<string, object> PostProcessMsmsMethods(IDisposable reader, IDictionary<string, object> data)
        {
            return ((ApplicationSideReader)reader).PostProcessMsms(data);
        }

        public XElement GetConversionDetails(IDisposable reader)
        {
            return ((ApplicationSideReader)reader).GetConversionDetails();
        }
    }

    /// <summary>
    /// Only this export carries OverrideBuiltInMethod metadata. The metabolomics export does not.
    /// </summary>
    [Export("Nonlinear.Rothbury.Lcms.MsDataImportCreateJobMethod")]
    [ExportMetadata("MethodIdentifier", "3D61AF57-977B-4427-B2C2-E1DB99BED546")]
    [ExportMetadata("Name", "Waters .RAW folder")]
    [ExportMetadata("OverrideBuiltInMethod", "4EB3583D-EA01-4773-A2D0-01C30E40C5B8")]
    public class LcmsReaderApi : ReaderApi, ILcmsDataReader
    {}

    [Export("Nonlinear.Rothbury.Metabolomics.MsDataImportCreateJobMethod")]
    [ExportMetadata("MethodIdentifier", "4E65433A-745D-4430-B4E4-BD3972D667A3")]
    [ExportMetadata("Name", "Waters .RAW folder")]
    public class MetabolomicsReaderApi : ReaderApi, IMetabolomicsDataReader
    {}
}
