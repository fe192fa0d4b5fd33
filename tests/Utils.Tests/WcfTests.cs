/*
 * Tests the duplex, sessionful WCF wrappers using a small chat contract. ChatService records
 * session opens and closes in a static log. Its Say method sends the uppercased text back through
 * the callback and returns the caller's source address joined with its client info. One test
 * checks that the certificate-secured host builds a CustomBinding endpoint. The other starts the
 * client before any host exists, then checks going online, a call with its callback and echo,
 * going offline when the host is disposed, reconnecting to a new host, and closing the session on
 * Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.WCF;
using Xunit;

namespace Utils.Tests
{
    /// <summary>
    /// The duplex callback contract needs a session, which SessionMode.Required enforces.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IChatCallback))]
    public interface IChat : IWcfBase
    {
        [OperationContract]
        string Say(string text);
    }

    public interface IChatCallback
    {
        [OperationContract(IsOneWay = true)]
        void Heard(string text);
    }

    /// <summary>
    /// Each client session gets its own service instance. Multiple concurrency lets calls on one
    /// session run at the same time.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ChatService : IChat
    {
        /// <summary>
        /// The log is static because instances are per session. A BlockingCollection lets the test
        /// wait for an entry with Take.
        /// </summary>
        public static readonly BlockingCollection<string> Log = new BlockingCollection<string>();

        public int Echo(int value) => value;

        public string OpenSession()
        {
            Log.Add("open");
            return Guid.NewGuid().ToString();
        }

        public void CloseSession() => Log.Add("close");

        public string Say(string text)
        {
            // The callback is one-way, so Say doesn't wait for the client to handle it before
            // returning.
            OperationContext.Current.GetCallbackChannel<IChatCallback>().Heard(text.ToUpperInvariant());
            // The test checks only that the result contains "127.0.0.", the source address part
            // before the "|".
            return WcfHelper.GetSourceAddress(OperationContext.Current) + "|" + WcfHelper.GetClientInfo(OperationContext.Current);
        }
    }

    public class ChatCallback : IChatCallback
    {
        public readonly BlockingCollection<string> Heard = new BlockingCollection<string>();
        /// <summary>
        /// The explicit implementation lets the field named Heard coexist with the callback method
        /// of the same name.
        /// </summary>
        void IChatCallback.Heard(string text) => Heard.Add(text);
    }

    /// <summary>
    /// Mono resolves this machine's name to its network address, where WcfServiceHost listens; the
    /// test adds the same endpoint on loopback, which its settings name.
    /// </summary>
    public class LoopbackChatHost : WcfServiceHost<ChatService, IChat>
    {
        public LoopbackChatHost(WcfElement config) : base(WithLoopback(config), config) { }

        static ServiceHost WithLoopback(WcfElement config)
        {
            var host = new ServiceHost(typeof(ChatService));
            host.AddServiceEndpoint(typeof(IChat), new NetTcpBinding(SecurityMode.None),
                string.Format("net.tcp://{0}:{1}/{2}", config.ServerIp, config.ServerPort, config.ServiceName));
            return host;
        }
    }

    public class WcfTests
    {
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void CertificateChannelIsBuiltWithMessageSecurity()
        {
            var config = new WcfElement { ServerPort = FreePort(), ServiceName = "cert", ReceiveTimeOut = 77 };
            using (var host = new WcfServiceHost<ChatService, IChat>(config, false))
            {
                // With false as the second constructor argument, the endpoint at /cert must carry
                // a CustomBinding rather than the plain NetTcpBinding.
                Assert.Contains(host.Host.Description.Endpoints, e => e.Address.Uri.AbsolutePath == "/cert" && e.Binding is CustomBinding);
            }
        }

        [Fact]
        public void DuplexClientReachesAServerThatComesUpLaterAndComesBack()
        {
            var config = new WcfElement { ServerPort = FreePort(), ServiceName = "chat", ServerIp = "127.0.0.2", ReconnectTime = 500 };
            var callback = new ChatCallback();
            var client = new WcfBase<IChat>(callback, 10, 10);
            var online = new ManualResetEventSlim();
            var offline = new ManualResetEventSlim();
            var echoed = new ManualResetEventSlim();
            // A single handler sets whichever event matches IsOnline after each change.
            client.OnlineChanged += (s, e) => (client.IsOnline ? online : offline).Set();
            client.EchoReceived += (s, e) => echoed.Set();
            client.Start(config);
            client.EchoTimerValueMax = 1;

            using (new LoopbackChatHost(config))
            {
                Assert.True(online.Wait(TimeSpan.FromSeconds(30)), "client never went online");
                // The first log entry must be "open", written by the OpenSession call made when
                // the client went online.
                Assert.Equal("open", ChatService.Log.Take());
                var answer = Say(client, "hello");
                Assert.Contains("127.0.0.", answer);
                Assert.True(callback.Heard.TryTake(out var heard, 5000));
                Assert.Equal("HELLO", heard);
                // The echo must arrive within 30 seconds after EchoTimerValueMax is set to 1
                // above.
                Assert.True(echoed.Wait(TimeSpan.FromSeconds(30)), "no echo");
                // Both events are reset before the host is disposed. The offline wait then
                // reflects only this disposal, and the next online wait reflects only the
                // reconnect to the second host.
                offline.Reset();
                online.Reset();
            }

            Assert.True(offline.Wait(TimeSpan.FromSeconds(60)), "client stayed online");
            using (new LoopbackChatHost(config))
            {
                Assert.True(online.Wait(TimeSpan.FromSeconds(60)), "client did not come back");
                Assert.Contains("127.0.0.", Say(client, "again"));
                client.Dispose();
                // Contains consumes log entries until "close" appears. If it hasn't appeared
                // within 5 seconds, the token cancels the enumeration and it throws.
                Assert.Contains("close", ChatService.Log.GetConsumingEnumerable(new CancellationTokenSource(5000).Token));
            }
        }

        // Mono's duplex channel doesn't tell the replies of overlapping calls apart, and the open
        // timer calls OpenSession and Echo under the client's lock: the test's calls take it too
        static string Say(WcfBase<IChat> client, string text)
        {
            lock (client) { return client.Server.Say(text); }
        }
    }
}
