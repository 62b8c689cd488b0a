/*
 * Loads WatersRawFolderReaderClient.dll from the executable's folder into a MEF catalog and takes
 * the single export under the import-method contract name. Every call on the export is late-bound.
 * Data passes in and out as dictionaries with string keys. For each chosen file it adds up the
 * lengths of the file's streams and opens a reader. It then reads scans until it gets null,
 * post-processes each scan as MS or MS/MS, and finally prints the conversion details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;

namespace WatersRawFolderReaderExample
{
    /// <summary>
    /// Does what the host application does with the plug-in: finds the LC-MS import method through
    /// MEF, lets the user choose folders in its wizard, and reads and post-processes every scan.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var client = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WatersRawFolderReaderClient.dll");
            using (var container = new CompositionContainer(new AssemblyCatalog(client)))
            {
                // Single throws when no export, or more than one, has this contract name.
                var export = container.GetExports<object, IDictionary<string, object>>("Nonlinear.Rothbury.Lcms.MsDataImportCreateJobMethod").Single();
                Console.WriteLine("Import method: {0}", export.Metadata["Name"]);
                // With dynamic, member names are resolved at run time, so a misspelt method fails
                // only when it is called.
                dynamic api = export.Value;

                // OpenFiles gets null as its argument. An empty result stops the program before
                // any reader is created.
                var files = ((IEnumerable<IDictionary<string, object>>)api.OpenFiles(null)).ToList();
                if (files.Count == 0)
                {
                    Console.WriteLine("Nothing was chosen.");
                    return;
                }

                foreach (var file in files)
                {
                    var fileName = (string)file["fileName"];
                    long bytes = 0;
                    // Each stream is disposed right after its length is read. The file's byte
                    // count is the sum over all of its streams.
                    foreach (Stream stream in api.Streams(fileName))
                    {
                        using (stream)
                        {
                            bytes += stream.Length;
                        }
                    }
                    Console.WriteLine("{0}: identity tag '{1}', {2} bytes", fileName, file["identityTag"], bytes);

                    // The reader is disposed at the end of each file's block, even if reading
                    // throws.
                    using (IDisposable reader = api.CreateReader(fileName, (byte[])file["parameters"]))
                    {
                        IDictionary<string, object> scan;
                        // A null scan marks the end of the file's scans.
                        while ((scan = api.ReadNextScan(reader)) != null)
                        {
                            PrintAndPostProcess(api, reader, scan);
                        }
                        Console.WriteLine(api.GetConversionDetails(reader));
                    }
                }
            }
        }

        private static void PrintAndPostProcess(dynamic api, IDisposable reader, IDictionary<string, object> scan)
        {
            var masses = (float[])scan["masses"];
            var intensities = (float[])scan["intensities"];
            // The cast unboxes and throws if the stored value is not a double.
            var precursor = (double)scan["precursor"];
            Console.Write(string.Format(CultureInfo.InvariantCulture, "Scan {0} at {1:0.###} min: {2} points, {3}, {4}",
                scan["scanNumber"], ((TimeSpan)scan["retentionTime"]).TotalMinutes, masses.Length, scan["indicatedDataType"], scan["ionizationPolarity"]));

            // A NaN precursor takes the MS path. Any other value, for example 500.25, takes the
            // MS/MS path.
            if (double.IsNaN(precursor))
            {
                // As the host's peak picking would give: half of each point's intensity on each side.
                var halves = intensities.Select(i => i / 2).ToArray();
                // With these halves, a point of intensity 10 gets areas of 5 and 5, so before
                // processing the total area equals the summed intensities. The line below prints
                // both totals. The high areas get their own copy, so the two arrays are separate
                // objects.
                IDictionary<string, object> processed = api.PostProcessMSMethods(reader, new Dictionary<string, object>
                {
                    { "masses", masses }, { "intensities", intensities }, { "lowAreas", halves }, { "highAreas", halves.ToArray() }, { "retentionTime", scan["retentionTime"] }
                });
                // Sums the lower and higher areas that come back after processing.
                var areas = ((float[])processed["lowAreas"]).Sum() + ((float[])processed["highAreas"]).Sum();
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "; processed: total area {0:0.#} from {1:0.#}", areas, intensities.Sum()));
            }
            else
            {
                // The MS/MS method takes doubles, so the float masses and intensities are widened
                // first.
                IDictionary<string, object> processed = api.PostProcessMsmsMethods(reader, new Dictionary<string, object>
                {
                    { "masses", masses.Select(m => (double)m).ToArray() }, { "intensities", intensities.Select(i => (double)i).ToArray() },
                    { "retentionTime", scan["retentionTime"] }, { "scanNumber", scan["scanNumber"] }, { "precursor", precursor }
                });
                // Prints the total intensity after processing next to the total before it.
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, ", precursor {0:0.####}; processed: total intensity {1:0.#} from {2:0.#}",
                    precursor, ((double[])processed["intensities"]).Sum(), intensities.Sum()));
            }
        }
    }
}
