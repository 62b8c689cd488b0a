/*
 * Hosts a single existing service object for one client session and blocks until that session
 * ends. Start builds a ServiceHost for the object's type, makes it per-session, and adds an
 * endpoint whose SessionInstanceProvider hands out the given object. The provider's Ended event is
 * set when an instance context closes. Start then aborts the host and has the service close its
 * reader. CreateBinding has to match the client's binding, or the two sides cannot talk.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace WcfRawDataReaderService
{
    /// <summary>
    /// Hosts one service instance at the address given on the command line, until the client
    /// closes its session; then the service closes its reader and Start returns.
    /// </summary>
    public static class Server
    {
        public static void Start(string address, RemoteSideReaderService service)
        {
            var session = new SessionInstanceProvider(service);
            var host = new ServiceHost(service.GetType());
            // PerSession gives each client session its own instance context, and closing that
            // context is what sets Ended.
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.PerSession;
            host.AddServiceEndpoint(typeof(IRemoteSideReader), CreateBinding(), address).Behaviors.Add(session);
            host.Open();
            // Blocks the calling thread until the first instance context closes.
            session.Ended.WaitOne();
            // The host is torn down before SessionEnded runs, so it has stopped dispatching calls
            // when the reader is closed.
            host.Abort();
            service.SessionEnded();
        }

        /// <summary>
        /// No security, and quotas large enough for whole scans.
        /// </summary>
        public static NetTcpBinding CreateBinding()
        {
            var binding = new NetTcpBinding(SecurityMode.None);
            binding.MaxReceivedMessageSize = int.MaxValue;
            binding.MaxBufferSize = int.MaxValue;
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return binding;
        }

        /// <summary>
        /// Hands the one service instance to the session and tells when the session's instance
        /// context closes.
        /// </summary>
        private class SessionInstanceProvider : IInstanceProvider, IEndpointBehavior
        {
            private readonly RemoteSideReaderService service;

            public SessionInstanceProvider(RemoteSideReaderService service)
            {
                this.service = service;
                Ended = new ManualResetEvent(false);
            }

            public ManualResetEvent Ended { get; private set; }

            public object GetInstance(InstanceContext instanceContext)
            {
                // A handler is added for every context that asks for an instance. Ended is a
                // manual-reset event, so it stays set once the first context closes.
                instanceContext.Closed += (sender, e) => Ended.Set();
                return service;
            }

            public object GetInstance(InstanceContext instanceContext, Message message)
            {
                return GetInstance(instanceContext);
            }

            /// <summary>
            /// Nothing is released here, because the same object serves every context.
            /// </summary>
            public void ReleaseInstance(InstanceContext instanceContext, object instance)
            {
            }

            public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
            {
                // Replaces the default instance provider, so WCF hands out the object passed to
                // Start instead of constructing the service type itself.
                endpointDispatcher.DispatchRuntime.InstanceProvider = this;
            }

            public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
            {
            }

            public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
            {
            }

            public void Validate(ServiceEndpoint endpoint)
            {
            }
        }
    }
}
