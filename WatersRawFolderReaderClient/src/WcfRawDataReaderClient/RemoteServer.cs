using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using nonlinear.wcfrawdatareaderservice;

namespace WcfRawDataReaderClient
{
    /// <summary>
    /// Starts a reader service program on a free loopback port and connects to it.
    /// </summary>
    internal static class RemoteServer
    {
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Returns the opened client, or null when the service cannot be started or reached. The
        /// service may take a while to listen: the 4.1 program may hand over to the 4.0 program,
        /// which then serves the same address.
        /// </summary>
        public static RemoteSideReaderClient Start(string fileName, byte[] parameters, string servicePath, string arguments)
        {
            var address = string.Format(CultureInfo.InvariantCulture, "net.tcp://localhost:{0}/RemoteSideReader", FreePort());
            Process service;
            try
            {
                service = Process.Start(new ProcessStartInfo(servicePath, address + " " + arguments) { UseShellExecute = false });
            }
            catch (Win32Exception)
            {
                return null;
            }

            var waited = Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    var client = new RemoteSideReaderClient(CreateBinding(), new EndpointAddress(address));
                    client.Open(fileName, parameters);
                    return client;
                }
                catch (Exception x) when (x is CommunicationException || x is SocketException)
                {
                    // Not listening yet.
                }
                if (waited.Elapsed > StartTimeout)
                {
                    if (!service.HasExited)
                    {
                        service.Kill();
                    }
                    return null;
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The same settings as the service's binding.
        /// </summary>
        private static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return binding;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
