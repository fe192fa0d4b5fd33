using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace At.Soldera.Sms2.Shared.Utils.WCF
{
    using At.Soldera.Sms2.Shared.Utils.Configuration;
    using At.Soldera.Sms2.Shared.Utils.Extensions;

    /// <summary>
    /// Class WcfBase
    /// Implements the <see cref="IDisposable" />
    /// </summary>
    /// <typeparam name="TClient">The type of the t client.</typeparam>
    /// <seealso cref="IWcfBase" />
    /// <seealso cref="IDisposable" />
    public class WcfBase<TClient> : IDisposable
        where TClient : class, IWcfBase
    {
        /// <summary>
        /// Logger for this class
        /// </summary>
        private static readonly log4net.ILog Logger =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The localhost ip
        /// </summary>
        private const string LocalhostIp = "127.0.0.1";

        /// <summary>
        /// The localhost pipe
        /// </summary>
        private const string LocalhostPipe = "net.pipe";

        /// <summary>
        /// The number of timer callbacks waiting for the instance lock
        /// </summary>
        private static long pending;

        /// <summary>
        /// The dns end point idnetifer
        /// </summary>
        private readonly string dnsEndPointIdentifer = "AvaSys";

        /// <summary>
        /// The context
        /// </summary>
        private readonly InstanceContext context;

        /// <summary>
        /// TThe lock object for the <see cref="onlineChangedHandlerTask"/>
        /// </summary>
        private readonly object onlineChangedHandlerLock = new object();

        /// <summary>
        /// The task processing the <see cref="taskQueue"/>
        /// </summary>
        private readonly Task onlineChangedHandlerTask;

        /// <summary>
        /// The addresses
        /// </summary>
        private readonly List<string> addresses = new List<string>();

        /// <summary>
        /// The server
        /// </summary>
        private TClient server;

        /// <summary>
        /// The open timer
        /// </summary>
        private Timer openTimer;

        /// <summary>
        /// The dispose open timer
        /// </summary>
        private bool disposeOpenTimer;

        /// <summary>
        /// The disposing
        /// </summary>
        private bool disposing;

        /// <summary>
        /// The echo counter
        /// </summary>
        private int echoTimer;

        /// <summary>
        /// The current address index
        /// </summary>
        private int currentAddressIndex;

        /// <summary>
        /// The SVC port
        /// </summary>
        private int svcPort;

        /// <summary>
        /// Name of the SVC
        /// </summary>
        private string svcName;

        /// <summary>
        /// The echo counter value
        /// </summary>
        private int echoCounterValue;

        /// <summary>
        /// The reconnect timeout
        /// </summary>
        private int reconnectTimeout;

        /// <summary>
        /// The encryption mode
        /// </summary>
        private WcfEncryptionMode encryptionMode;

        /// <summary>
        /// The channel factory
        /// </summary>
        private DuplexChannelFactory<TClient> channelFactory;

        /// <summary>
        /// The task queue for online or offline state handling
        /// Use a queue and a single task to process it to maintain order
        /// </summary>
        private Queue<Action> taskQueue = new Queue<Action>();
        
        /// <summary>
        /// The send timeout in seconds for new connections. Also for the NetNamedPipe (so the underlying Write operations should not stall!)
        /// </summary>
        private readonly long sendTimoutSeconds;

        /// <summary>
        /// The open timeout in seconds for new connections
        /// </summary>
        private readonly long openTimeoutSeconds;

        /// <summary>
        /// Shall the channels be created in a own thread?
        /// </summary>
        private bool createChannelInOwnThread = false;

        /// <summary>
        /// The old online state for <see cref="OnlineChanged"/>
        /// </summary>
        private bool? oldOnlineState = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="WcfBase{TClient}" /> class.
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="sendTimoutSeconds">the send timeout in seconds for new connections</param>
        /// <param name="openTimeoutSeconds">the open timeout in seconds for new connections</param>
        public WcfBase(Object callback, long sendTimoutSeconds = 60, long openTimeoutSeconds = 60)
        {
            if (callback != null)
            {
                this.context = new InstanceContext(callback);
            }

            // default settings
            this.ShallReconnect = true;
            this.SendEcho = true;
            this.sendTimoutSeconds = sendTimoutSeconds;
            this.openTimeoutSeconds = openTimeoutSeconds;
            
            this.onlineChangedHandlerTask = Task.Factory.StartNew(this.RunOnlineChangedHandler, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Occurs when the proxy goes online/offline
        /// </summary>
        public event EventHandler OnlineChanged;

        /// <summary>
        /// Occurs when an echo revcieved
        /// </summary>
        public event EventHandler EchoReceived;

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        public WcfElement Config { get; private set; }

        /// <summary>
        /// Gets the end point.
        /// </summary>
        public EndpointAddress Endpoint { get; private set; }

        /// <summary>
        /// Gets the server.
        /// </summary>
        public TClient Server
        {
            get
            {
                return server;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [send echo].
        /// </summary>
        public bool SendEcho { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is online.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                bool online = false;
                if (server != null)
                {
                    online = ((IChannel)server).State == CommunicationState.Opened;
                }

                return online;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [shall reconnect].
        /// </summary>
        public bool ShallReconnect { get; set; }

        /// <summary>
        /// Gets or sets the echo timer value max.
        /// </summary>
        public int EchoTimerValueMax { get; set; }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <param name="wcfConfigurationElement">The WCF configuration element.</param>
        public void Start(WcfElement wcfConfigurationElement)
        {
            // Config
            this.Config = wcfConfigurationElement;

            // Config Values
            this.svcPort = wcfConfigurationElement.ServerPort;
            this.svcName = wcfConfigurationElement.ServiceName;
            this.currentAddressIndex = -1;
            this.reconnectTimeout = Math.Max(1000, wcfConfigurationElement.ReconnectTime);
            this.encryptionMode = wcfConfigurationElement.EncryptionMode;
            this.createChannelInOwnThread = wcfConfigurationElement.ChannelCreationUsingOwnThread;

            // Addresses
            this.addresses.Clear();

            // configured host
            try
            {
                this.addresses.AddRange(new[] { wcfConfigurationElement.ServerIp });
            }
            catch (Exception exc)
            {
                Logger.WarnFormat("{0}", exc.Message);
            }

            if (!this.addresses.Any())
            {
                this.addresses.Add(LocalhostIp);
            }

            // all IPV4 of this machine
            var hostName = Dns.GetHostName();
            var addressesLocalhost = Dns.GetHostAddresses(hostName);

            var curAddresses = addressesLocalhost.Select(ha => ha.ToString())
                .Union(new[] { LocalhostIp, "localhost", hostName }).ToList();

            // Remove my ips (LocalhostIp, localhost, current addresses) from the given ip List
            var ownAddressesInList = this.addresses.Join(curAddresses, ad => ad, own => own, (ad, own) => ad, StringComparer.OrdinalIgnoreCase).ToList();

            // Remove them - we do not need them !!
            if (ownAddressesInList.Any())
            {
                ownAddressesInList.ForEach(ad => this.addresses.Remove(ad));

                // so we should try to connect (NetPipe, LocalhostIp, and so on) ... (to do so, we save first all remaining addreses)
                var remainingAddresses = this.addresses.ToArray();

                this.addresses.Clear();

                // FIRST: now add NetPipe and LocalhostIp from us
                this.addresses.Add(LocalhostPipe);
                this.addresses.Add(LocalhostIp);

                // THEN ADD every aother address which does not belong to me
                foreach (string @own in remainingAddresses)
                {
                    this.addresses.Add(@own);
                    this.addresses.Add(LocalhostPipe);
                    this.addresses.Add(LocalhostIp);
                }
            }

            // Start
            this.EchoTimerValueMax = 3;

            // a channel that can't be created (where CreateChannel connects at once) moves on to the next address;
            // when none can, the open timer creates the proxy again
            for (var tries = this.addresses.Count; ; )
            {
                try { this.CreateProxy(); break; }
                catch (Exception exc) { Logger.WarnFast("Creating the server proxy", exc); if (--tries <= 0) break; }
            }

            if (this.openTimer == null)
            {
                this.openTimer = new Timer(this.OpenTimerCallback, null, 10, Math.Min(20000, this.reconnectTimeout));
                this.disposeOpenTimer = false;
            }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Logger.Info("Disposing server proxy");
            this.disposing = true;

            if (server == null)
            {
                // no proxy to close, but the open timer and the online handler end all the same
                this.disposeOpenTimer = true;
                this.openTimer?.Change(100, 100);
                this.DisposeOnlineChangedHandler();
                return;
            }

            lock (this)
            {
                if (this.openTimer != null)
                {
                    this.openTimer.Change(100, 100);
                }

                this.disposeOpenTimer = true;

                try
                {
                    if (this.IsOnline)
                    {
                        server.CloseSession();
                    }
                }
                catch (Exception exc)
                {
                    Logger.Debug("Exception on disposing", exc);
                }

                this.CloseProxy();
            }

            this.DisposeOnlineChangedHandler();

            this.onlineChangedHandlerTask?.Wait(1000);
        }

        /// <summary>
        /// Closes the proxy.
        /// </summary>
        private void CloseProxy()
        {
            if (this.server == null)
            {
                return;
            }

            // close proxy
            try
            {
                Logger.Info("Closing the server proxy");

                // abort
                var obj = this.server as IChannel;

                if (obj != null)
                {
                    obj.Faulted -= this.InnerChannelFaulted;
                    obj.Opened -= this.InnerChannelOpened;
                    obj.Closed -= this.InnerChannelClosed;

                    obj.Abort();

                    if (obj.State != CommunicationState.Closed && obj.State != CommunicationState.Closing)
                    {
                        obj.Close();
                    }

                    // an aborted channel is closed already; disposing it again waits out the close timeout on Mono
                    var disposable = obj as IDisposable;
                    if (obj.State != CommunicationState.Closed)
                    {
                        disposable?.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.Error("Exception when closing the server proxy", exc);
            }

            this.server = null;
        }

        /// <summary>
        /// Creates the proxy.
        /// </summary>
        private void CreateProxy()
        {
            this.echoCounterValue = 1;

            this.CloseProxy();

            // inc IP index
            this.currentAddressIndex++;
            if (this.currentAddressIndex >= this.addresses.Count)
            {
                this.currentAddressIndex = 0;
            }

            Logger.Trace("Creating the server proxy");

            // built for each proxy: the next address may need another binding, and Mono disposes the inner
            // factory with a channel that failed
            DuplexChannelFactory<TClient> factory = null;

            Binding binding;
            Uri uri;

            // Check if the TClient is proxy MQ
            if (WcfHelper.UseMessageQueueBinding(this.Config))
            {
                binding = WcfHelper.GetMessageQueueBinding(this.Config.MessageQueuePeer);
                uri = WcfHelper.GetMessageQueueUri(this.Config.MessageQueuePeer);
                this.Endpoint = WcfHelper.GetMessageQueueEndpoint(this.Config.MessageQueuePeer);

                Logger.InfoFormat("Open Messagequeue endpoint {0} on {1}",
                                                           uri.ToString(),
                                                           WcfHelper.InfoMessageQueueBinding(this.Config.MessageQueuePeer));

                this.channelFactory = new DuplexChannelFactory<TClient>(this.context, binding, this.Endpoint);
                this.channelFactory.Endpoint.ListenUriMode = ListenUriMode.Explicit;
            }
            else
            {
                EndpointIdentity identity;
                var ownAddresses = new AddressHeader[1];

                if (factory == null)
                {
                    if (this.addresses[this.currentAddressIndex].Equals(LocalhostPipe))
                    {
                        // use .net.pipe

                        // Extra Configuration for Local WCF (use defaults are of NetNamedPipeBinding):
                        // as descriped in http://msdn.microsoft.com/de-de/library/system.servicemodel.namedpipetransportsecurity.aspx
#pragma warning disable 618 // want to use NoSecurity
                        var netPipeBinding = new NetNamedPipeBinding(
                            NetNamedPipeSecurityMode.None);
#pragma warning restore 618
                        netPipeBinding.MaxBufferSize = int.MaxValue;
                        netPipeBinding.MaxReceivedMessageSize = 2147483647; 
                        netPipeBinding.TransferMode = TransferMode.Buffered;
                        netPipeBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netPipeBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netPipeBinding.MaxBufferPoolSize = 0;
                        netPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
                        netPipeBinding.SendTimeout = TimeSpan.FromSeconds(this.sendTimoutSeconds);
                        netPipeBinding.MaxConnections = 1023;                        

                        binding = netPipeBinding;
                        // Set it with IP for real hosting the server with the request addresses 
                        uri = new Uri("net.pipe://localhost/" + this.svcName);
                    }
                    else
                    {
                        // use .net.tcp
                        var netTcpBinding = new NetTcpBinding();
                        netTcpBinding.MaxBufferSize = int.MaxValue;
                        netTcpBinding.MaxReceivedMessageSize = 2147483647;
                        netTcpBinding.TransferMode = TransferMode.Buffered;

                        // Extra Configuration for WCF Silverlight Accesss (use defaults)
                        //
                        // set mode none
                        if (netTcpBinding.ReliableSession != null) netTcpBinding.ReliableSession.Enabled = false;
                        netTcpBinding.Security.Mode = SecurityMode.None;
                        netTcpBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;

                        netTcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netTcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netTcpBinding.MaxBufferPoolSize = 0;

                        // hmm default for new or openend channels
                        netTcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
                        netTcpBinding.SendTimeout = TimeSpan.FromSeconds(this.sendTimoutSeconds);
                        netTcpBinding.OpenTimeout = TimeSpan.FromSeconds(this.openTimeoutSeconds);

                        netTcpBinding.MaxConnections = 1023;
                        netTcpBinding.ListenBacklog = 2013;
                        binding = netTcpBinding;

                        if (this.encryptionMode == WcfEncryptionMode.Encrypted)
                        {
                            ((NetTcpBinding)binding).Security.Mode = SecurityMode.Transport;
                            ((NetTcpBinding)binding).Security.Transport.ClientCredentialType = TcpClientCredentialType.None;
                            ((NetTcpBinding)binding).Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
                        }

                        // Set it with IP for real hosting the server with the request addresses 
                        uri = new Uri(string.Format(
                            "net.tcp://{0}:{1}/{2}",
                            this.addresses[this.currentAddressIndex],
                            this.svcPort,
                            this.svcName));
                    }

                    Logger.InfoFormat(
                        "Creating the server proxy {0}{1}",
                        uri,
                        encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty);

                    // use client identification
                    var asm = ReflectionExtensions.GetEntryAssembly(null);
                    var assemblyName = asm != null ? asm.FullName : "n.A";

                    identity = new DnsEndpointIdentity(this.dnsEndPointIdentifer);

                    ownAddresses[0] = AddressHeader.CreateAddressHeader("ClientProcess", "At.Soldera.Sms2", string.Format("{0}@{1}", assemblyName, Environment.MachineName));

                    this.Endpoint = new EndpointAddress(uri, identity, ownAddresses);

                    this.channelFactory = new DuplexChannelFactory<TClient>(
                        context,
                        binding,
                        this.Endpoint);

                    if (this.encryptionMode == WcfEncryptionMode.Encrypted)
                    {
                        var credentials = new ClientCredentials();
                        credentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
                        credentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;
                        this.channelFactory.Endpoint.Behaviors.Remove(typeof(ClientCredentials));
                        this.channelFactory.Endpoint.Behaviors.Add(credentials);
                    }
                }

                factory = this.channelFactory;
            }

            factory = this.channelFactory;

            // raise the object graph limit for all contract operations
            foreach (var od in factory.Endpoint.Contract.Operations)
            {
                if (od.Behaviors.Find<DataContractSerializerOperationBehavior>() is DataContractSerializerOperationBehavior dcsBehavior)
                {
                    dcsBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }

            if (this.createChannelInOwnThread)
            {
                var task = new Task(() =>
                {
                    this.server = factory.CreateChannel();
                    var obj = this.server as IChannel;

                    if (obj != null)
                    {
                        obj.Opened += this.InnerChannelOpened;
                        obj.Closed += this.InnerChannelClosed;
                        obj.Faulted += this.InnerChannelFaulted;
                    }
                });
                Logger.InfoFormat(
                    "Creating the channel to {1}{2} in own thread {0} ... ",
                    task.Id,
                    this.Endpoint.Uri,
                    this.encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty);
                task.Start(TaskScheduler.Default);
                Logger.TraceFormat("Waiting for {0} to finish starts !", task.Id);
                task.Wait();
                Logger.InfoFormat("Channel creation task {0} finished", task.Id);
            }
            else
            {
                Logger.InfoFormat(
                    "Creating the channel to {1}{2} in 'normal' thread {0} ... ",
                    Thread.CurrentThread.Name,
                    this.Endpoint.Uri,
                    this.encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty);

                this.server = factory.CreateChannel();
                var obj = this.server as IChannel;

                if (obj != null)
                {
                    obj.Opened += this.InnerChannelOpened;
                    obj.Closed += this.InnerChannelClosed;
                    obj.Faulted += this.InnerChannelFaulted;
                }
            }
        }

        /// <summary>
        /// Inner Channel Faulted
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void InnerChannelFaulted(object sender, EventArgs e)
        {
            if (this.disposing)
            {
                return;
            }

            Logger.DebugFormatFast("WCF Channel to {0} faulted", this.Endpoint.Uri);
            // the open timer uses the server under the same lock
            lock (this)
            {
                if (this.ShallReconnect)
                {
                    this.CreateProxy();
                }
                else
                {
                    this.SendEcho = false;
                    this.CloseProxy();
                }
            }

            this.HandleOnlineChanged();
        }

        /// <summary>
        /// Inner Channel Closed
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void InnerChannelClosed(object sender, EventArgs e)
        {
            if (this.disposing)
            {
                return;
            }

            Logger.DebugFormatFast("WCF Channel to {0} closed", this.Endpoint.Uri);
            this.HandleOnlineChanged();

            if (this.ShallReconnect)
            {
                this.CreateProxy();
            }
            else
            {
                this.SendEcho = false;
                this.CloseProxy();
            }
        }

        /// <summary>
        /// Inner Channel Opened
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event args</param>
        private void InnerChannelOpened(object sender, EventArgs e)
        {   
            Logger.DebugFormatFast("WCF Channel to {0} opened", this.Endpoint.Uri);
            this.HandleOnlineChanged();
        }

        /// <summary>
        /// Open the Channel.
        /// </summary>
        /// <param name="obj">the obj</param>
        private void OpenTimerCallback(object obj)
        {
            if (this.disposeOpenTimer && this.openTimer != null)
            {
                this.openTimer.Dispose();
                this.openTimer = null;
            }

            if (this.openTimer == null)
            {
                return;
            }

            this.openTimer.Change(-1, -1);

            Interlocked.Increment(ref pending);

            try
            {
                lock (this)
                {
                    Interlocked.Decrement(ref pending);
                    Logger.TraceFast("Checking WCF Channel ...");

                    var channel = server as IChannel;

                    if (channel == null)
                    {
                        Logger.DebugFast("WCF Channel was empty.");
                        if (!this.ShallReconnect)
                        {
                            return;
                        }

                        try { this.CreateProxy(); }
                        catch (Exception exc) { Logger.DebugFast("Creating the server proxy", exc); return; }
                        channel = (IChannel)server;
                    }

                    Logger.TraceFormatFast("WCF Channel to {0} is in State {1}.", this.Endpoint.Uri, channel.State);

                    if (channel.State == CommunicationState.Opened && this.SendEcho)
                    {
                        if (++this.echoTimer >= this.EchoTimerValueMax)
                        {
                            this.echoTimer = 0;
                            try
                            {
                                int e = server.Echo(this.echoCounterValue++);

                                if (e >= int.MaxValue)
                                {
                                    this.echoCounterValue = 1;
                                }

                                if (this.EchoReceived != null)
                                {
                                    this.EchoReceived(this, new EventArgs());
                                }
                            }
                            catch (Exception exc)
                            {
                                Logger.WarnFast("Server.Echo", exc);

                                // a channel that stays open after a failed call (Mono) reconnects as a faulted one
                                try { this.InnerChannelFaulted(channel, EventArgs.Empty); }
                                catch (Exception exc1) { Logger.DebugFast("Creating the server proxy", exc1); }
                            }
                        }
                    }

                    if (channel.State == CommunicationState.Created)
                    {
                        try
                        {
                            Logger.DebugFormatFast(
                                "Trying to open the session for {0}{1}",
                                this.Endpoint.Uri,
                                encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty);

                            var r = this.server.OpenSession();
                            Logger.InfoFormatFast("WCF session opened: {0}", r);
                        }
                        catch (Exception exc)
                        {
                            Logger.WarnFast(
                                string.Format(
                                "Error while opening session for {0}{1}",
                                this.Endpoint.Uri,
                                encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty),
                                exc);

                            try
                            {
                                channel.Open(TimeSpan.FromMilliseconds(this.reconnectTimeout));

                                var r = this.server.OpenSession();
                                Logger.InfoFormatFast("WCF session opened: {0}", r);
                            }
                            catch (Exception exc1)
                            {
                                Logger.DebugFast("Server.Open", exc1);
                            }
                        }
                    }

                    this.HandleOnlineChanged();
                }
            }
            finally
            {
                if (this.openTimer != null)
                {
                    this.openTimer.Change(
                        TimeSpan.FromMilliseconds(this.reconnectTimeout),
                        TimeSpan.FromMilliseconds(this.reconnectTimeout));
                }
            }
        }

        /// <summary>
        /// Runs the online changed handler.
        /// </summary>
        private void RunOnlineChangedHandler()
        {
            Thread.CurrentThread.Name = "WcfBase-OnlineChangedHandler";
            while (true)
            {
                Action task = null;
                lock (this.onlineChangedHandlerLock)
                {
                    // Wait for action upto be added to the queue
                    while (this.taskQueue.Count == 0)
                    {
                        Monitor.Wait(this.onlineChangedHandlerLock);
                    }

                    task = this.taskQueue.Dequeue();
                }

                // Null means shutdown
                if (task == null)
                {
                    return;
                }

                task();
            }
        }

        /// <summary>
        /// Disposes the online changed handler.
        /// </summary>
        private void DisposeOnlineChangedHandler()
        {
            lock (this.onlineChangedHandlerLock)
            {
                this.taskQueue.Enqueue(null);
                Monitor.PulseAll(this.onlineChangedHandlerLock);
            }
        }

        /// <summary>
        /// Handles the online changed.
        /// </summary>
        private void HandleOnlineChanged()
        {
            if (this.IsOnline == this.oldOnlineState && this.oldOnlineState.HasValue)
            {
                return;
            }

            lock (this.onlineChangedHandlerLock)
            {
                this.taskQueue.Enqueue(
                    () =>
                 {
                     var online = this.IsOnline;
                     Logger.DebugFormatFast(
                         "Session for {0}{2} is now {1}",
                         this.Endpoint.Uri,
                         online ? "online" : "offline",
                         encryptionMode == WcfEncryptionMode.Encrypted ? " E" : string.Empty);

                     // get current state
                     if (online != this.oldOnlineState || !this.oldOnlineState.HasValue)
                     {
                         if (this.OnlineChanged != null)
                         {
                             this.OnlineChanged(this, new EventArgs());
                         }
                     }

                     // save last state
                     this.oldOnlineState = online;
                 });

                Monitor.PulseAll(this.onlineChangedHandlerLock);
            }
        }
    }
}
