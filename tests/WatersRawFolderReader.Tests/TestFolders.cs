using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WatersRawFolderReader.Tests
{
    /// <summary>
    /// The sample raw folder from stubs/, and small raw folders in the stand-in's text layout, written
    /// below the test output.
    /// </summary>
    internal static class TestFolders
    {
        public static string Sample
        {
            get
            {
                var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
                {
                    folder = folder.Parent;
                }
                return Path.Combine(folder.FullName, "stubs", "data", "Sample.raw");
            }
        }

        /// <summary>
        /// Each function is its type line followed by its scan lines.
        /// </summary>
        public static string Write(string externInf, params string[] functions)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RawFolders", Guid.NewGuid().ToString("N") + ".raw");
            Directory.CreateDirectory(folder);
            for (int i = 0; i < functions.Length; i++)
            {
                File.WriteAllText(Path.Combine(folder, string.Format("_FUNC{0:000}.DAT", i + 1)), functions[i]);
            }
            if (externInf != null)
            {
                File.WriteAllText(Path.Combine(folder, "_extern.inf"), externInf);
            }
            return folder;
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
