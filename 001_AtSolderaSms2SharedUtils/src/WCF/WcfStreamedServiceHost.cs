/*
 * Hosts a WCF service for TInterface with streamed transfer, meant for large payloads. The
 * endpoints are a net.tcp endpoint with transport security (skipped when localOnly) and a local
 * named pipe endpoint without security. The constructor stores the configuration, builds the
 * endpoints, raises MaxItemsInObjectGraph on each data contract operation, and then opens the host
 * unless told not to. Unlike the buffered host, there is no message queue mode, no timeout
 * clamping and no throttling behavior.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;

using At.Soldera.Sms2.Shared.Utils.Configuration;

using log4net;

using Microsoft.Win32;

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
    public class WcfStreamedServiceHost<TService, TInterface> : IDisposable
        where TService : class, TInterface
        where TInterface : class
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private readonly WcfElement configurationElement;

        /// <summary>
        /// reference to the host
        /// </summary>
        public ServiceHost Host { get; private set; }

        public WcfElement ConfigurationElement { get { return this.configurationElement; } }

        /// <summary>
        /// Endpoints are added before operation behaviors are adjusted and before Open, because the
        /// description is fixed once the host opens.
        /// </summary>
        protected WcfStreamedServiceHost(ServiceHost serviceHost, WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
        {
            Host = serviceHost;
            this.configurationElement = configurationElement;
            ConfigureService(configurationElement, localOnly);
            // Operations without a DataContractSerializerOperationBehavior return null from Find,
            // and OfType drops those nulls.
            var operationBehaviors = (from ep in Host.Description.Endpoints
                                      from op in ep.Contract.Operations
                                      select op.Behaviors.Find<DataContractSerializerOperationBehavior>())
                                     .OfType<DataContractSerializerOperationBehavior>();
            foreach (var dataContractSerializerOperationBehavior in operationBehaviors)
            {
                dataContractSerializerOperationBehavior.MaxItemsInObjectGraph = int.MaxValue;
            }

            // With startimmediately false, the caller opens Host.
            if (!startimmediately) { return; }

            // starting Windows Service Service
            Host.Open();
        }

        /// <summary>
        /// All calls are served by the given singleton instance.
        /// </summary>
        public WcfStreamedServiceHost(object singletoninstance, WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
            : this(new ServiceHost(singletoninstance), configurationElement, startimmediately, localOnly) { }

        /// <summary>
        /// WCF creates TService instances itself.
        /// </summary>
        public WcfStreamedServiceHost(WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
            : this(new ServiceHost(typeof(TService)), configurationElement, startimmediately, localOnly)
        { }

        /// <summary>
        /// Adds the endpoints. The timeouts are infinite and the message size limit is
        /// Int64.MaxValue, so streams of any length and duration are accepted.
        /// </summary>
        private void ConfigureService(WcfElement config, bool localOnly)
        {
            // Does nothing when no host is present.
            if (Host == null) { return; }
            // Port sharing is on only if the NetTcpPortSharing service's Start value is 2 or 3.
            // Failures are logged and leave it off.
            var usePortSharing = false;
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(@"System\CurrentControlSet\Services\NetTcpPortSharing"))
                {
                    if (key != null)
                    {
                        var startType = (int)key.GetValue("Start", 0);
                        usePortSharing = startType == 2 || startType == 3;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WarnFast("Trying to get start mode of the TCP port sharing service", e);
            }

            if (!localOnly)
            {
                // Add NetTcpBinding
                var netTcpBinding = new NetTcpBinding
                {
                    TransferMode = TransferMode.Streamed,
                    TransactionFlow = false,
                    Security = { Mode = SecurityMode.Transport, Transport = { ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign }, Message = { ClientCredentialType = MessageCredentialType.None } },
                    ReceiveTimeout = TimeSpan.MaxValue,
                    SendTimeout = TimeSpan.MaxValue,
                    MaxReceivedMessageSize = Int64.MaxValue,
                    PortSharingEnabled = usePortSharing,
                    ReaderQuotas = { MaxStringContentLength = Int32.MaxValue },
                    MaxBufferPoolSize = 0,
                };
                // Reliable sessions are turned off. Streamed transfer does not work together with
                // them.
                if (netTcpBinding.ReliableSession != null) netTcpBinding.ReliableSession.Enabled = false;

                // The address is the local host name, the configured port and the service name.
                var netTcpBindingUri = string.Format("net.tcp://{0}:{1}/{2}", Dns.GetHostName(), config.ServerPort,
                    config.ServiceName);
                Logger.InfoFormat("Opening NET.TCP endpoint {0}", netTcpBindingUri);
                Host.AddServiceEndpoint(typeof(TInterface), netTcpBinding, netTcpBindingUri);
            }

            // Add Named Pipe Binding
            var pipeBinding = new NetNamedPipeBinding()
            {
                TransferMode = TransferMode.Streamed,
                MaxReceivedMessageSize = Int64.MaxValue,
                TransactionFlow = false,
                ReceiveTimeout = TimeSpan.MaxValue,
                Security = { Mode = NetNamedPipeSecurityMode.None, Transport = { ProtectionLevel = System.Net.Security.ProtectionLevel.None } },
                ReaderQuotas = { MaxStringContentLength = Int32.MaxValue },
                MaxBufferPoolSize = 0
            };

            // Local pipe endpoint, added even when localOnly is set.
            var pipeUri = string.Format("net.pipe://localhost/{0}", config.ServiceName);
            Logger.InfoFormat("Opening Named PIPE endpoint {0}", pipeUri);
            Host.AddServiceEndpoint(typeof(TInterface), pipeBinding, pipeUri);
        }

        /// <summary>
        /// The host is aborted if faulted, otherwise closed. Clearing Host makes repeat calls
        /// no-ops.
        /// </summary>
        public void Dispose()
        {
            if (Host == null) { return; }
            // a faulted host can't close; it is aborted
            if (Host.State == CommunicationState.Faulted) { Host.Abort(); } else { Host.Close(); }
            Host = null;
        }
    }
}
