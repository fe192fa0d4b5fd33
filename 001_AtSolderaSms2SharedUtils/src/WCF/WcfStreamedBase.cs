/*
 * Keeps a streamed WCF client channel of type TClient connected to a configured service, moving
 * through a list of candidate addresses. Start builds that list from the configuration, creates
 * the first proxy and starts a timer. Each timer tick takes the instance lock, recreates a dead
 * channel, opens a session and sends periodic echoes, and these steps set IsOnline. Channel fault
 * and close events either rebuild or drop the proxy. Changes of online state are queued to a
 * dedicated long-running task, which raises OnlineChanged only when the state differs from the
 * last one reported. Dispose stops the timer, closes the session and proxy, and ends that task.
 */
namespace At.Soldera.Sms2.Shared.Utils.WCF
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;


    using Extensions;

    using log4net;

    using Configuration;
    using System.Threading;

    public class WcfStreamedBase<TClient> : IDisposable where TClient : class, IWcfStreamedBase
    {
        #region Static Fields

        private const string LocalhostIp = "127.0.0.1";

        private const string LocalhostPipe = "net.pipe";

        private const string DnsEndPointIdentifer = "AvaSys";

        /// <summary>
        /// Candidate hosts, tried in turn. An entry equal to LocalhostPipe selects a named-pipe
        /// binding; any other entry selects TCP.
        /// </summary>
        private readonly List<string> addresses = new List<string>();

        private TClient server;

        private Timer openTimer;

        /// <summary>
        /// Set by Dispose. The next timer tick then disposes the timer and nulls openTimer, which
        /// stops all later ticks.
        /// </summary>
        private bool disposeOpenTimer;

        private bool disposing;

        /// <summary>
        /// Counts ticks that find an open channel. When it reaches EchoTimerValueMax an echo is
        /// sent and the count resets to zero.
        /// </summary>
        private int echoTimer;

        /// <summary>
        /// Index into addresses for the current proxy. Start sets it to -1 so that the first
        /// CreateProxy uses entry 0.
        /// </summary>
        private int currentAddressIndex;

        private int svcPort;

        private string svcName;

        /// <summary>
        /// Value sent with the next Echo and incremented on each one. CreateProxy resets it to 1.
        /// </summary>
        private int echoCounterValue;

        private int reconnectTimeout;

        /// <summary>
        /// CloseProxy clears this at the start of every CreateProxy, so each proxy gets a factory
        /// built for its own address.
        /// </summary>
        private ChannelFactory<TClient> channelFactory;

        private readonly long openTimeoutSeconds;

        private bool createChannelInOwnThread;

        private EventHandler onlineChanged;

        private EventHandler echoReceived;

        /// <summary>
        /// Shared by all instances. It is raised before a timer callback waits for the instance
        /// lock and lowered once the lock is held.
        /// </summary>
        private static long pending;

        private readonly Task onlineChangedHandlerTask;

        private object onlineChangedHandlerLock = new object();

        /// <summary>
        /// Pending online-change notifications, guarded by onlineChangedHandlerLock. A null entry
        /// tells the consumer to stop.
        /// </summary>
        private Queue<Action> taskQueue = new Queue<Action>();

        /// <summary>
        /// Last state reported to OnlineChanged. It stays null until the first report, so the first
        /// HandleOnlineChanged call always queues a notification.
        /// </summary>
        private bool? oldOnlineState;

        #endregion

        #region Constructors and Destructors

        public WcfStreamedBase(long openTimeoutSeconds = 60)
        {
            this.ShallReconnect = true;
            this.SendEcho = true;
            this.openTimeoutSeconds = openTimeoutSeconds;

            // The notification consumer starts at construction, even if Start is never called. It
            // ends only after Dispose queues the stop marker.
            this.onlineChangedHandlerTask = Task.Factory.StartNew(
                RunOnlineChangedHandler,
                CancellationToken.None,
                TaskCreationOptions.LongRunning,
                TaskScheduler.Default);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Add and remove swap the delegate with a compare-exchange loop. If another thread changed
        /// the field between the read and the swap, the loop retries, so no subscription is lost
        /// and no lock is needed.
        /// </summary>
        public event EventHandler OnlineChanged
        {
            add
            {
                EventHandler handler;
                EventHandler newValue;

                do
                {
                    handler = onlineChanged;
                    newValue = (EventHandler)Delegate.Combine(handler, value);
                }
                while (Interlocked.CompareExchange(ref onlineChanged, newValue, handler) != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler newValue;

                do
                {
                    handler = onlineChanged;
                    newValue = (EventHandler)Delegate.Remove(handler, value);
                }
                while (Interlocked.CompareExchange(ref onlineChanged, newValue, handler) != handler);
            }
        }

        /// <summary>
        /// Uses the same lock-free pattern as OnlineChanged. It is raised from the timer callback
        /// after each successful echo.
        /// </summary>
        public event EventHandler EchoReceived
        {
            add
            {
                EventHandler handler;
                EventHandler newValue;

                do
                {
                    handler = echoReceived;
                    newValue = (EventHandler)Delegate.Combine(handler, value);
                }
                while (Interlocked.CompareExchange(ref echoReceived, newValue, handler) != handler);
            }

            remove
            {
                EventHandler handler;
                EventHandler newValue;

                do
                {
                    handler = echoReceived;
                    newValue = (EventHandler)Delegate.Remove(handler, value);
                }
                while (Interlocked.CompareExchange(ref echoReceived, newValue, handler) != handler);
            }
        }
        #endregion

        #region Properties

        private static readonly ILog Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public EndpointAddress Endpoint { get; private set; }

        public TClient Server
        {
            get
            {
                return this.server;
            }
        }

        public bool SendEcho { get; set; }

        public bool IsOnline { get; private set; }

        public bool ShallReconnect { get; set; }

        public int EchoTimerValueMax { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Resets the address index and rebuilds the address list. A timer that already exists is
        /// kept rather than replaced.
        /// </summary>
        public void Start(WcfElement wcfConfigurationElement)
        {
            this.svcPort = wcfConfigurationElement.ServerPort;
            this.svcName = wcfConfigurationElement.ServiceName;
            this.currentAddressIndex = -1;
            // The reconnect interval is at least 1000 ms, so a configured 200 becomes 1000.
            this.reconnectTimeout = Math.Max(1000, wcfConfigurationElement.ReconnectTime);
            this.createChannelInOwnThread = wcfConfigurationElement.ChannelCreationUsingOwnThread;

            this.addresses.Clear();
            try
            {
                this.addresses.AddRange(new[] { wcfConfigurationElement.ServerIp });
            }
            catch (Exception ex)
            {
                Logger.WarnFormat("{0}", ex.Message);
            }

            // Falls back to loopback when the configuration added nothing.
            if (!this.addresses.Any())
            {
                this.addresses.Add(LocalhostIp);
            }

            var hostName = Dns.GetHostName();
            var ownAddresses = Dns.GetHostAddresses(hostName);

            var allMyIpAddresses = ownAddresses.Select(ha => ha.ToString()).Union(new[] { LocalhostIp, "localhost", hostName }).ToList();

            // Configured addresses that match one of these names, compared case-insensitively.
            var myIpAddressesWithinWcfConfig = this.addresses.Join(
                allMyIpAddresses,
                ad => ad,
                own => own,
                (ad, own) => ad,
                StringComparer.OrdinalIgnoreCase).ToList();

            if (myIpAddressesWithinWcfConfig.Any())
            {
                myIpAddressesWithinWcfConfig.ForEach(ad => this.addresses.Remove(ad));
                
                var myAdressesCopy = this.addresses.ToArray();
                this.addresses.Clear();
                this.addresses.Add(LocalhostPipe);
                this.addresses.Add(LocalhostIp);

                foreach (var a in myAdressesCopy)
                {
                    this.addresses.Add(a);
                    this.addresses.Add(LocalhostPipe);
                    this.addresses.Add(LocalhostIp);
                }
            }

            this.EchoTimerValueMax = 3;
            
           
            this.CreateProxy();
            if (this.openTimer == null)
            {
                // The first tick comes after 10 ms, with a period of at most 20 s. The callback
                // itself reschedules to reconnectTimeout after each run.
                this.openTimer = new Timer(this.OpenTimerCallback, null, 10, Math.Min(20000, this.reconnectTimeout));
                this.disposeOpenTimer = false;
            }
        }

        public void Dispose()
        {
            Logger.Info("Disposing server proxy");
            // Set first so that fault and close events raised while shutting down do not rebuild
            // the proxy.
            this.disposing = true;
            if (this.server == null)
            {
                // no proxy to close, but the open timer and the online handler end all the same
                this.disposeOpenTimer = true;
                // Making the timer fire soon lets its callback see disposeOpenTimer and dispose
                // the timer.
                this.openTimer?.Change(100, 100);
                DisposeOnlineChangedHandler();
                return;
            }

            // Taken so that closing cannot overlap a running timer callback, which holds the same
            // lock.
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
                        // The server session is closed only while IsOnline is set. A failure here
                        // is logged, and the proxy is closed anyway.
                        this.server.CloseSession();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Debug("Exception on disposing", ex);
                }

                this.CloseProxy();
            }

            DisposeOnlineChangedHandler();

            if (onlineChangedHandlerTask != null)
            {
                // Waits at most one second for the consumer to run what is already queued and then
                // exit.
                onlineChangedHandlerTask.Wait(1000);
            }
        }

        private void CloseProxy()
        {
            // the factory goes with its channel (Mono disposes it), and one whose channel could not be created
            // is bound to the last address: the next proxy builds its own
            this.channelFactory = null;
            if (this.server == null)
            {
                return;
            }

            try
            {
                Logger.Info("Closing the server proxy");
                // Handlers are detached before Abort so that closing this channel does not
                // re-enter InnerChannelClosed or InnerChannelFaulted.
                if (this.server is IChannel ch)
                {
                    ch.Faulted -= this.InnerChannelFaulted;
                    ch.Opened -= this.InnerChannelOpened;
                    ch.Closed -= this.InnerChannelClosed;
                    ch.Abort();
                    // Close runs only if Abort left the channel in some other state.
                    if (ch.State != CommunicationState.Closed && ch.State != CommunicationState.Closing)
                    {
                        ch.Close();
                    }
                    if (ch is IDisposable)
                    {
                        ((IDisposable)ch).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Exception when closing the server proxy", ex);
            }

            this.server = null;
        }

        /// <summary>
        /// Closes the current proxy and moves to the next address, wrapping to 0 past the end. With
        /// two addresses the index runs 0, 1, 0.
        /// </summary>
        private void CreateProxy()
        {
            this.echoCounterValue = 1;
            this.CloseProxy();
            if (++this.currentAddressIndex >= this.addresses.Count)
            {
                this.currentAddressIndex = 0;
            }

            Logger.Trace("Creating the server proxy");
            if (this.channelFactory == null)
            {
                Binding binding;
                string address;
                if (this.addresses[this.currentAddressIndex].Equals(LocalhostPipe))
                {
                    var namedPipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
                    {
                        MaxReceivedMessageSize = long.MaxValue,
                        TransferMode = TransferMode.Streamed,
                        ReaderQuotas = { MaxStringContentLength = int.MaxValue, MaxArrayLength = int.MaxValue }
                    };
                    // No buffer pooling, and unlimited send and receive timeouts, so long streamed
                    // transfers are never cut off by time.
                    namedPipeBinding.MaxBufferPoolSize = 0;
                    namedPipeBinding.ReceiveTimeout = TimeSpan.MaxValue;
                    namedPipeBinding.SendTimeout = TimeSpan.MaxValue;

                    binding = namedPipeBinding;
                    address = string.Format(
                        "{0}://{1}/{2}",
                        LocalhostPipe,
                        "localhost",
                        this.svcName);
                }
                else
                {
                    var tcpBinding = new NetTcpBinding
                    {
                        MaxReceivedMessageSize = long.MaxValue,
                        TransferMode = TransferMode.Streamed,
                        Security = { Mode = SecurityMode.Transport, Transport = { ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign } }
                    };
                    if (tcpBinding.ReliableSession != null) tcpBinding.ReliableSession.Enabled = false;

                    tcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                    tcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                    tcpBinding.MaxBufferPoolSize = 0;
                    tcpBinding.ReceiveTimeout = TimeSpan.MaxValue;
                    tcpBinding.SendTimeout = TimeSpan.MaxValue;
                    // Only the TCP binding limits how long opening may take, using the
                    // constructor's openTimeoutSeconds (60 by default).
                    tcpBinding.OpenTimeout = TimeSpan.FromSeconds(openTimeoutSeconds);
                    binding = tcpBinding;
                    address = string.Format(
                        "{0}://{1}:{2}/{3}",
                        "net.tcp",
                        this.addresses[this.currentAddressIndex],
                        this.svcPort,
                        this.svcName);
                }

                Logger.InfoFormat("Creating the server proxy {0}", address);

                var entryAssembly = ReflectionExtensions.GetEntryAssembly(null);
                var entryAssemblyName = entryAssembly != null ? entryAssembly.FullName : "n.A";
                
                // The endpoint carries a ClientProcess header of the form
                // entry-assembly-full-name@machine, or "n.A"@machine when no entry assembly is
                // found.
                this.Endpoint = new EndpointAddress(
                    new Uri(address),
                    new DnsEndpointIdentity(DnsEndPointIdentifer),
                    AddressHeader.CreateAddressHeader(
                        "ClientProcess",
                        "At.Soldera.Sms2",
                        string.Format("{0}@{1}", entryAssemblyName, Environment.MachineName)));
                this.channelFactory = new ChannelFactory<TClient>(binding, this.Endpoint);
            }

            var factory = this.channelFactory;

            // Raises the object-graph limit for each operation that uses the data-contract
            // serializer. Other operations are skipped.
            foreach (var op in factory.Endpoint.Contract.Operations)
            {
                var dataContractBehavior =
                                        op.Behaviors.Find<DataContractSerializerOperationBehavior>();

                if (dataContractBehavior == null)
                {
                    continue;
                }

                dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
            }

            // Creates the channel and subscribes to its state events. This is the only place
            // server gets a new value.
            Action runChannelCreation = () =>
                                            {
                                                this.server = factory.CreateChannel();

                                                if (this.server is IChannel ch)
                                                {
                                                    ch.Opened += this.InnerChannelOpened;
                                                    ch.Closed += this.InnerChannelClosed;
                                                    ch.Faulted += this.InnerChannelFaulted;
                                                }
                                            };

            // In own-thread mode the channel is built on a pool task, but the caller still blocks
            // until that task finishes.
            if (this.createChannelInOwnThread)
            {
                var task = new Task(runChannelCreation);
                Logger.InfoFormat("Creating the channel to {1} in own thread {0} ... ", task.Id, this.Endpoint.Uri);
                task.Start(TaskScheduler.Default);
                Logger.TraceFormat("Waiting for {0} to finish starts !", task.Id);
                task.Wait();
                Logger.InfoFormat("Channel creation task {0} finished", task.Id);
            }
            else
            {
                Logger.InfoFormat("Creating the channel to {1} in 'normal' thread {0} ... ", Thread.CurrentThread.Name, this.Endpoint.Uri);
                runChannelCreation();
            }
        }

        private void InnerChannelFaulted(object sender, EventArgs e)
        {
            // Ignored once disposing, so shutdown cannot restart the proxy.
            if (this.disposing)
            {
                return;
            }

            Logger.DebugFormatFast("WCF Channel to {0} faulted", this.Endpoint.Uri);
            // the open timer uses the server under the same lock
            lock (this)
            {
                // Reconnecting moves on to the next address. Otherwise echoes stop and the proxy
                // is dropped, and the timer will not recreate it.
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
            // Queued only after the instance lock is released.
            HandleOnlineChanged();
        }

        /// <summary>
        /// Unlike the fault handler, this one reports the state first and rebuilds without taking
        /// the instance lock.
        /// </summary>
        private void InnerChannelClosed(object sender, EventArgs e)
        {
            if (this.disposing)
            {
                return;
            }

            Logger.DebugFormatFast("WCF Channel to {0} closed", this.Endpoint.Uri);
            HandleOnlineChanged();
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

        private void InnerChannelOpened(object sender, EventArgs e)
        {
            Logger.DebugFormatFast("WCF Channel to {0} opened", this.Endpoint.Uri);
            HandleOnlineChanged();
        }

        /// <summary>
        /// Each tick stops the timer, does its work under the instance lock and reschedules in
        /// finally, so ticks never overlap.
        /// </summary>
        private void OpenTimerCallback(object obj)
        {
            // The first tick after Dispose disposes the timer and returns.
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

                    // a channel that is gone, or that neither waits to open nor is open (Mono leaves one in
                    // Opening when the server is not up), is created again
                    var ch = this.server as IChannel;
                    if (ch == null || (ch.State != CommunicationState.Created && ch.State != CommunicationState.Opened))
                    {
                        Logger.DebugFast("WCF Channel was empty or could not open.");
                        if (!this.ShallReconnect)
                        {
                            return;
                        }

                        // If CreateProxy fails, the tick ends early; finally still reschedules the
                        // timer.
                        try { this.CreateProxy(); }
                        catch (Exception ex) { Logger.DebugFast("Creating the server proxy", ex); return; }
                        ch = (IChannel)this.server;
                    }

                    Logger.TraceFormatFast("WCF Channel to {0} is in State {1}.", this.Endpoint.Uri, ch.State);

                    if (ch.State == CommunicationState.Opened && this.SendEcho)
                    {
                        // With EchoTimerValueMax 3 (as Start sets it) and a reconnectTimeout of
                        // 5000 ms, an echo goes out on every third tick that finds an open
                        // channel, which is every 15 s.
                        if (++this.echoTimer >= this.EchoTimerValueMax)
                        {
                            this.echoTimer = 0;

                            try
                            {
                                var res = this.server.Echo(this.echoCounterValue++);

                                // Wraps the counter back to 1 once the reply reaches int.MaxValue.
                                if (res >= int.MaxValue)
                                {
                                    this.echoCounterValue = 1;
                                }
                                this.IsOnline = true;

                                if (this.echoReceived != null)
                                {
                                    this.echoReceived(this, new EventArgs());
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.WarnFast("Server.Echo", ex);
                                this.IsOnline = false;
                            }
                        }
                    }

                    // A new channel is opened implicitly by the first OpenSession call. If that
                    // fails, the channel is opened explicitly within reconnectTimeout and the
                    // session is tried once more.
                    if (ch.State == CommunicationState.Created)
                    {
                        try
                        {
                            Logger.DebugFormatFast("Trying to open the session for {0}", this.Endpoint.Uri);
                            var session = this.server.OpenSession();
                            Logger.InfoFormatFast("WCF session opened: {0}", session);
                            this.IsOnline = true;
                        }
                        catch (Exception ex)
                        {
                            this.IsOnline = false;
                            Logger.WarnFast(string.Format("Error while opening session for {0}", this.Endpoint.Uri), ex);
                            try
                            {
                                ch.Open(TimeSpan.FromMilliseconds(this.reconnectTimeout));
                                var session = this.server.OpenSession();
                                Logger.InfoFormatFast("WCF session opened: {0}", session);
                                this.IsOnline = true;
                            }
                            catch (Exception ex2)
                            {
                                this.IsOnline = false;
                                Logger.DebugFast("Server.Open", ex2);
                            }
                        }
                    }

                    // Called on every tick. HandleOnlineChanged itself skips queuing when the
                    // state has not changed.
                    HandleOnlineChanged();
                }
            }
            finally
            {
                // The next tick follows reconnectTimeout after this one ends. This step is skipped
                // once the timer has been disposed.
                if (this.openTimer != null)
                {
                    this.openTimer.Change(
                    TimeSpan.FromMilliseconds(this.reconnectTimeout),
                    TimeSpan.FromMilliseconds(this.reconnectTimeout));
                }
            }
        }

        /// <summary>
        /// Runs queued notifications one at a time on its own thread. OnlineChanged handlers
        /// therefore run in order and never on a timer or channel thread.
        /// </summary>
        private void RunOnlineChangedHandler()
        {
            Thread.CurrentThread.Name = "WcfStreamedBase-OnlineChangedHandler";

            while (true)
            {
                Action task;
                lock (onlineChangedHandlerLock)
                {
                    // Waits in a loop so that a wakeup with an empty queue goes back to waiting.
                    while (taskQueue.Count == 0)
                    {
                        Monitor.Wait(onlineChangedHandlerLock);
                    }

                    task = taskQueue.Dequeue();
                }

                if (task == null)
                {
                    // We were asked to quit
                    return;
                }

                task();
            }
        }

        /// <summary>
        /// Queues the stop marker behind any pending notifications, so those still run before the
        /// consumer exits.
        /// </summary>
        private void DisposeOnlineChangedHandler()
        {
            lock (onlineChangedHandlerLock)
            {
                taskQueue.Enqueue(null);
                Monitor.PulseAll(onlineChangedHandlerLock);
            }
        }

        /// <summary>
        /// A quick check to skip queuing when nothing changed. The queued action checks again
        /// because several actions may be queued before any of them runs.
        /// </summary>
        private void HandleOnlineChanged()
        {
            if (IsOnline == oldOnlineState)
            {
                return;
            }

            lock (onlineChangedHandlerLock)
            {
                taskQueue.Enqueue(() =>
                {
                    // State is read when the action runs, not when it was queued. Example: old is
                    // false and IsOnline becomes true, then HandleOnlineChanged is called twice
                    // before either action runs, so A and B are queued. A raises the event and
                    // sets old to true. B then finds true equal to true and raises nothing.
                    var isOnline = this.IsOnline;
                    Logger.DebugFormatFast("Session for {0} is now {1}", this.Endpoint.Uri, (isOnline ? "online" : "offline"));
                    if (isOnline != oldOnlineState)
                    {
                        if (this.onlineChanged != null)
                        {
                            this.onlineChanged(this, new EventArgs());
                        }
                    }
                    oldOnlineState = isOnline;
                });

                Monitor.PulseAll(onlineChangedHandlerLock);
            }
        }

        #endregion
    }
}
