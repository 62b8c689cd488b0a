/*
 * Builds and reads the string-keyed dictionaries passed between this reader and its host: one per
 * imported file and one per scan.
 */
using System.Collections.Generic;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// The dictionaries that carry chosen folders and scans to the host, and back.
    /// </summary>
    internal static class ImportExportHelper
    {
        /// <summary>
        /// The cast unboxes exactly, so a missing key throws KeyNotFoundException, and a value
        /// stored as int but read as Get&lt;long&gt; throws InvalidCastException.
        /// </summary>
        public static T Get<T>(this IDictionary<string, object> data, string key)
        {
            return (T)data[key];
        }

        /// <summary>
        /// The key strings are what readers look up; note that PrecursorMz goes out under
        /// "precursor".
        /// </summary>
        public static IDictionary<string, object> FormatForOutput(IScanData scan)
        {
            return new Dictionary<string, object>
            {
                {"masses", scan.Masses},
                {"intensities", scan.Intensities},
                {"retentionTime", scan.RetentionTime},
                {"scanNumber", scan.ScanNumber},
                {"precursor", scan.PrecursorMz},
                {"percentComplete", scan.PercentComplete},
                {"indicatedDataType", scan.IndicatedDataType},
                {"ionizationPolarity", scan.IonizationPolarity}
            };
        }

        public static IDictionary<string, object> ImportedFile(string fileName, string importIdentityTag, byte[] parameters)
        {
            return new Dictionary<string, object>
            {
                {"fileName", fileName},
                {"identityTag", importIdentityTag},
                {"parameters", parameters}
            };
        }
    }
}
