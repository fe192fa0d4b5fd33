/*
 * Wraps a WCF ServiceHost that exposes TInterface, implemented by TService or by a given
 * singleton, on endpoints built from a WcfElement. The constructor stores the configuration, calls
 * ConfigureService to add endpoints, then raises MaxItemsInObjectGraph on every operation and
 * opens the host unless told not to. ConfigureService adds either a single message queue endpoint,
 * or a net.tcp endpoint (skipped when localOnly) plus a local named pipe endpoint and a throttling
 * behavior. Dispose closes or aborts the host and clears the reference.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.ServiceModel.Security.Tokens;

using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.Security;

using log4net;

using Microsoft.Win32;

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
    public class WcfServiceHost<TService, TInterface> : IDisposable
        where TService : class, TInterface
        where TInterface : class
    {
        /// <summary>
        /// One logger shared by all closed generic forms of this class, named after the declaring
        /// type.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// reference to the host
        /// </summary>
        private ServiceHost host;

        /// <summary>
        /// Returns null after Dispose.
        /// </summary>
        public ServiceHost Host { get { return this.host; } }

        /// <summary>
        /// Must be assigned before ConfigureService runs, because ConfigureService reads
        /// EncryptionMode and ServerCertificate from this field rather than from its parameter.
        /// </summary>
        private readonly WcfElement configurationElement;
        public WcfElement ConfigurationElement { get { return this.configurationElement; } }

        /// <summary>
        /// The order matters: endpoints must exist before their operation behaviors can be
        /// adjusted, and both steps must finish before Open, since a host's description cannot
        /// change once it is opened.
        /// </summary>
        protected WcfServiceHost(ServiceHost serviceHost, WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
        {
            this.host = serviceHost;
            this.configurationElement = configurationElement;
            ConfigureService(configurationElement, localOnly);
            // Only operations that carry a DataContractSerializerOperationBehavior get their
            // object graph limit raised to int.MaxValue; other operations are left alone.
            foreach (var ep in this.host.Description.Endpoints)
            {
                foreach (var op in ep.Contract.Operations)
                {
                    var behavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                    if (behavior != null)
                    {
                        behavior.MaxItemsInObjectGraph = int.MaxValue;
                    }
                }
            }
            // With startimmediately false the caller must call Host.Open itself, which leaves room
            // to add further behaviors first.
            if (!startimmediately) { return; }

            // starting Windows Service Service
            host.Open();
        }

        /// <summary>
        /// The singleton overload makes WCF route every call to the one given instance.
        /// </summary>
        public WcfServiceHost(object singletoninstance, WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
            : this(new ServiceHost(singletoninstance), configurationElement, startimmediately, localOnly) { }

        /// <summary>
        /// The type-based overload lets WCF create TService instances itself.
        /// </summary>
        public WcfServiceHost(WcfElement configurationElement, bool startimmediately = true, bool localOnly = false)
            : this(new ServiceHost(typeof(TService)), configurationElement, startimmediately, localOnly)
        { }
        

        /// <summary>
        /// Builds all endpoints for the host. The message queue mode returns early, so that path
        /// adds no TCP endpoint, no pipe endpoint and no throttling behavior.
        /// </summary>
        private void ConfigureService(WcfElement config, bool localOnly)
        {
            // Does nothing when no host is present.
            if (host == null) { return; }

            // Use MSMQ as Service Channel
            if (WcfHelper.UseMessageQueueBinding(config))
            {
                // The binding and the URI both come from the MessageQueuePeer settings. With
                // ListenUriMode.Explicit the service listens on exactly that URI.
                var binding = WcfHelper.GetMessageQueueBinding(config.MessageQueuePeer);
                var uri = WcfHelper.GetMessageQueueUri(config.MessageQueuePeer);

                Logger.InfoFormat("Open Messagequeue endpoint {0} on {1}", uri.ToString(), WcfHelper.InfoMessageQueueBinding(config.MessageQueuePeer));
                var ep = host.AddServiceEndpoint(typeof(TInterface), binding, uri);
                ep.ListenUriMode = ListenUriMode.Explicit;

                return;
            }
            
            // Check if TCP Port Sharing is enabled
            var usePortSharing = false;
            // The receive timeout is clamped to 60..600 seconds and used for both the receive and
            // send timeouts. For example, 30 becomes 60, 900 becomes 600, and 77 stays 77, which
            // selects the certificate branch below.
            int timeout = config.ReceiveTimeOut;
            if (config.ReceiveTimeOut < 60) { Logger.WarnFormat("Value for Receive Timeout is smaller than 60 second take default of 60 seconds"); timeout = 60; }
            if (config.ReceiveTimeOut > 600) { Logger.WarnFormat("Value for Receive Timeout is bigger than 10 minutes take default of 10 minutes"); timeout = 600; }

            try
            {
                // Port sharing is turned on only if the NetTcpPortSharing service's Start value is
                // 2 (automatic) or 3 (manual). A missing key leaves it off, and so does a read or
                // cast failure, which is logged and then ignored.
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

            // With localOnly set, only the named pipe endpoint below is created.
            if (!localOnly)
            {
                // Add NetTcpBinding
                var netTcpBinding = new NetTcpBinding
                {
                    TransactionFlow = false,
                    Security = {Mode = SecurityMode.None, Transport = { ProtectionLevel = System.Net.Security.ProtectionLevel.None }, Message = { ClientCredentialType = MessageCredentialType.None }},
                    MaxBufferSize = Int32.MaxValue,
                    ReceiveTimeout = TimeSpan.FromSeconds(timeout),
                    SendTimeout = TimeSpan.FromSeconds(timeout),
                    MaxReceivedMessageSize = 2147483647,
                    PortSharingEnabled = usePortSharing,
                    ReaderQuotas = { MaxStringContentLength = Int32.MaxValue},
                    MaxBufferPoolSize = 0,
                    MaxConnections = 1023,
                    ListenBacklog = 1023
                };

                #region CertificatBinding
                /*
                File Pfx with private key and public key on server
                Public Key only in client software
                */
            

                if (timeout == 77) //just set for cert channel only rc26-3 automatic sync and add/delete datamatrix reader/checkweigh/printer
                {
                    // Five hours of allowed clock difference between client and service, applied
                    // at every security layer below.
                    int maxClockSkewMinutes = 300;

                    //Rebinding for certificate: message security, whose symmetric element is tuned below
                    netTcpBinding.Security.Mode = SecurityMode.Message;
                    // The NetTcpBinding is converted to a CustomBinding so its symmetric message
                    // security element can be reached. This relies on Message mode having been set
                    // just before.
                    var messageBinding = new CustomBinding(netTcpBinding);
                    var symmetricSecurity = messageBinding.Elements.Find<SymmetricSecurityBindingElement>();
                    symmetricSecurity.LocalClientSettings.MaxClockSkew = TimeSpan.FromMinutes(maxClockSkewMinutes);
                    symmetricSecurity.LocalServiceSettings.MaxClockSkew = TimeSpan.FromMinutes(maxClockSkewMinutes);

                    // The protection token is cast to a secure conversation token so that the
                    // clock skew can also be set on its bootstrap security element. The cast
                    // throws if the binding produces a different token type.
                    SecureConversationSecurityTokenParameters secConvTokParams =
                            (SecureConversationSecurityTokenParameters)
                            symmetricSecurity.ProtectionTokenParameters;
                    var security = secConvTokParams.BootstrapSecurityBindingElement;
                    security.LocalClientSettings.MaxClockSkew = TimeSpan.FromMinutes(maxClockSkewMinutes);
                    security.LocalServiceSettings.MaxClockSkew = TimeSpan.FromMinutes(maxClockSkewMinutes);


                    var netTcpBindingUri = string.Format("net.tcp://{0}:{1}/{2}", Dns.GetHostName(), config.ServerPort,
                    config.ServiceName);
                    Logger.InfoFormat("Openzz NET.TCP endpoint {0}", netTcpBindingUri);
                    host.AddServiceEndpoint(typeof(TInterface), messageBinding, netTcpBindingUri);
                }
                else
                {
                    // This is the default path: the unsecured NetTcpBinding on the same address
                    // format.
                    var netTcpBindingUri = string.Format("net.tcp://{0}:{1}/{2}", Dns.GetHostName(), config.ServerPort,
                  config.ServiceName);
                    Logger.InfoFormat("Open NET.TCP endpoint {0}", netTcpBindingUri);
                    host.AddServiceEndpoint(typeof(TInterface), netTcpBinding, netTcpBindingUri);
                }

                


                // Encrypted mode switches the same binding object, already attached to the
                // endpoint above, to transport security with EncryptAndSign. It then loads the
                // server certificate.
                if (configurationElement.EncryptionMode == WcfEncryptionMode.Encrypted)
                {
                    var netTcpBindingUri = string.Format("net.tcp://{0}:{1}/{2}", Dns.GetHostName(), config.ServerPort,
                                        config.ServiceName);
                    Logger.InfoFormat("WcfServiceHost {0} running in encrypted Mode !", netTcpBindingUri);
                    // generate a
                    // openssl req -newkey rsa:2048 -nodes -sha256 -keyout xxxx.key -x509 -days xxxx -out xxxx.cert
                    // create pfx from above via winssl
                    // openssl pkcs12 -export -out sms2internal.pfx -inkey xxxx.key -in xxxx.cert -certfile xxxx.cert

                    netTcpBinding.Security.Mode = System.ServiceModel.SecurityMode.Transport;
                    netTcpBinding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
                    netTcpBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;


                    // Client certificates are validated by chain trust without checking
                    // revocation.
                    var ccAuth = host.Credentials.ClientCertificate.Authentication;
                    ccAuth.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;
                    ccAuth.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.NoCheck;


                    // The .pfx file is looked up in a fixed application directory first, then in
                    // the directory of the executing assembly.
                    var certPath = @"C:\CalvaTix\Application\" + configurationElement.ServerCertificate + ".pfx";
                    if (!File.Exists(certPath))
                    {
                        var executingPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        certPath = Path.Combine(executingPath, configurationElement.ServerCertificate + ".pfx");
                    }

                    try
                    {
                        var certx509 = new System.Security.Cryptography.X509Certificates.X509Certificate2();
                        // The certificate password is stored encoded and decoded through
                        // Secu.Decode just before the import.
                        certx509.Import(certPath, Secu.Decode("<ENCODED_CERTIFICATE_PASSWORD>"), System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.DefaultKeySet);
                        host.Credentials.ServiceCertificate.Certificate = certx509;
                    }
                    catch (Exception e)
                    {
                        Logger.Warn("Opening X509Certificate failed at " + certPath, e);
                        // The exception is rethrown after logging, so the constructor fails and
                        // the host is never opened.
                        throw;
                    }


                }
                #endregion

            }
            // Add Named Pipe Binding
            var pipeBinding = new NetNamedPipeBinding()
            {
                MaxReceivedMessageSize = 2147483647,
                MaxBufferSize = Int32.MaxValue,
                TransactionFlow = false,
                ReceiveTimeout = TimeSpan.FromSeconds(timeout),
                Security = { Mode = NetNamedPipeSecurityMode.None, Transport = {ProtectionLevel = System.Net.Security.ProtectionLevel.None}},
                ReaderQuotas = { MaxStringContentLength = Int32.MaxValue},
                MaxBufferPoolSize = 0,
                MaxConnections = 1023
            };

            // The pipe endpoint is local only and is always added outside the message queue mode,
            // whatever the value of localOnly.
            var pipeUri = string.Format("net.pipe://localhost/{0}", config.ServiceName);
            
            Logger.InfoFormat("Open Named PIPE endpoint {0}", pipeUri);
            host.AddServiceEndpoint(typeof(TInterface), pipeBinding, pipeUri);
            
            // The concurrency limits apply to the whole host, across all endpoints.
            var throttlingBehavior = new ServiceThrottlingBehavior();
            throttlingBehavior.MaxConcurrentCalls = 2013;
            throttlingBehavior.MaxConcurrentSessions  = 1023;
            throttlingBehavior.MaxConcurrentInstances = 1023;
            host.Description.Behaviors.Add(throttlingBehavior);
        }

        public void Dispose()
        {
            // Calling Dispose more than once is a no-op, because the host reference is cleared
            // below.
            if (host == null) { return; }
            // a faulted host can't close; it is aborted
            if (host.State == CommunicationState.Faulted) { host.Abort(); } else { host.Close(); }
            host = null;
        }
    }
}
