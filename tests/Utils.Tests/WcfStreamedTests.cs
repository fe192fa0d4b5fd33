/*
 * Checks that a streamed WCF client started before any host exists goes online once a host appears
 * on its configured address. A free port is found by binding port 0 on loopback and releasing it.
 * FileService implements the streamed contract together with the base Echo, OpenSession and
 * CloseSession members. LoopbackFileHost adds an extra endpoint at the address the settings name.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.WCF;
using Xunit;

namespace Utils.Tests
{
    [ServiceContract]
    public interface IFiles : IWcfStreamedBase
    {
        [OperationContract]
        Stream Download(string text);

        [OperationContract]
        long Upload(Stream data);
    }

    public class FileService : IFiles
    {
        public int Echo(int value) => value;
        public string OpenSession() => "s";
        public void CloseSession() { }
        public Stream Download(string text) => new MemoryStream(Encoding.UTF8.GetBytes(text));

        /// <summary>
        /// The whole request stream is copied to count its bytes, since a streamed message body is
        /// read through rather than sized up front.
        /// </summary>
        public long Upload(Stream data)
        {
            var copy = new MemoryStream();
            data.CopyTo(copy);
            return copy.Length;
        }
    }

    /// <summary>The streamed host with the same endpoint added on the loopback address that its settings name.</summary>
    public class LoopbackFileHost : WcfStreamedServiceHost<FileService, IFiles>
    {
        public LoopbackFileHost(WcfElement config) : base(WithLoopback(config), config) { }

        static ServiceHost WithLoopback(WcfElement config)
        {
            var host = new ServiceHost(typeof(FileService));
            // Streamed transfer together with a maximum received size of long.MaxValue lifts the
            // message-size cap on uploads. Transport security is on.
            var binding = new NetTcpBinding(SecurityMode.Transport) { TransferMode = TransferMode.Streamed, MaxReceivedMessageSize = long.MaxValue };
            host.AddServiceEndpoint(typeof(IFiles), binding, string.Format("net.tcp://{0}:{1}/{2}", config.ServerIp, config.ServerPort, config.ServiceName));
            return host;
        }
    }

    public class WcfStreamedTests
    {
        [Fact]
        public void StreamedClientReachesAHostThatComesUpLater()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var config = new WcfElement { ServerPort = port, ServiceName = "files", ServerIp = "127.0.0.2", ReconnectTime = 1000 };
            var client = new WcfStreamedBase<IFiles>(10);
            client.Start(config);
            // The host is created only after client.Start, so the client must keep retrying until
            // it connects.
            using (new LoopbackFileHost(config))
            {
                Assert.True(SpinWait.SpinUntil(() => client.IsOnline, TimeSpan.FromSeconds(30)), "never online");
                // going online is the first call on the streamed channel; Mono fails every further call on
                // a streamed net.tcp channel ("Preamble Ack Record is expected"), so no stream moves here
                client.Dispose();
            }
        }
    }
}
