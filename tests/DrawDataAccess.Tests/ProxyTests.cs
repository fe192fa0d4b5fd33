/*
 * Runs an in-process DrawDataService host on a free loopback port and drives a
 * DrawDataAccessLayerProxy against it end to end. The test first fills a DrawDataStore for the
 * service. It then writes a throwaway program config with a default section and a machine-named
 * section, so LoadConfiguration picks the one holding the real port. Callback implements the
 * duplex callback contract; only GetSms2ObjectsAsyncReply acts, adding each reply to a queue the
 * test waits on. The proxy must be online and its session present in the store before any calls,
 * and closing the session must remove it again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using DrawDataServer;
using System.IO;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer.Configuration;
using Xunit;

namespace DrawDataAccess.Tests
{
    public class Callback : IDrawDataAccessLayerServiceCallback
    {
        /// <summary>
        /// Replies arrive on a callback thread; the blocking queue lets the test thread wait for
        /// them with a timeout.
        /// </summary>
        public readonly BlockingCollection<SmsObjectsAsyncData> Replies = new BlockingCollection<SmsObjectsAsyncData>();
        public void ObjectChanged() { }
        public void SymbolsChanged() { }
        public void DefaultSymbolChanged(SessionContext sessionContext, Sms2Address sms2Address, Sms2Address defaultSymbol) { }
        public void LayerChanged(SessionContext sessionContext, Sms2Address sms2Address, List<Sms2Address> defaultLayers) { }
        public void StyleSheetsIdsChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID, List<StyleSheetId>[] styleSheetId) { }
        public void StyleSheetChanged(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID, StyleSheet styleSheet) { }
        public void StyleSheetSetChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int cultureLCID, List<StyleSheetSet> styleSheetSet) { }
        public void GetSms2ObjectsAsyncReply(SessionContext sessionContext, SmsObjectsAsyncData data) => Replies.Add(data);
        public void AutoCadBlockMappingChanged(SessionContext sessionContext) { }
        public void XmlImportStatusChanged(SessionContext sessionContext, XmlImportData data) { }
        public void EmptyCallback() { }
        public void AsyncProcessDiagnostic(At.Soldera.Sms2.Shared.DynamicObjects.Diagnostic.DiagnosticMethodInfo info, string text) { }
    }

    public class ProxyTests
    {
        [Fact]
        public void ProxyCallsTheServerAndReceivesCallbacks()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so the service can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var store = new DrawDataStore();
            store.Customers[1] = "Vienna";
            store.Domains[1] = new List<UserDomain> { new UserDomain { Name = "corp", Container = "OU=Users" } };
            store.Objects.Add(new Sms2Address { Customer = 1, Site = 2, AddrSystem = 7, Instance = 3, Item = "cam", LocationText = "Gate", DeviceSet = 1 });
            // A customer 2 object, so the queries for customer 1 must leave it out.
            store.Objects.Add(new Sms2Address { Customer = 2, Site = 2, AddrSystem = 7, Instance = 4, Item = "door" });
            DrawDataService.Store = store;

            // the settings come from a program's config file: the section named after this machine wins over default
            var exe = Path.Combine(Path.GetTempPath(), "drawclient-" + port + ".exe");
            File.WriteAllText(exe, "");
            var section = "<DrawDataAccessLayerService><wcf serverPort=\"{0}\" serverIp=\"127.0.0.1\" name=\"drawdata\" reconnectTime=\"60000\" /></DrawDataAccessLayerService>";
            File.WriteAllText(exe + ".config", "<?xml version=\"1.0\"?><configuration><configSections><sectionGroup name=\"drawDataConfiguration\">"
                + "<section name=\"default\" type=\"" + typeof(DrawDataAccessLayerConfigurationSection).AssemblyQualifiedName + "\" />"
                + "<section name=\"machine\" type=\"" + typeof(DrawDataAccessLayerConfigurationSection).AssemblyQualifiedName + "\" />"
                + "</sectionGroup></configSections><drawDataConfiguration>"
                + "<default>" + string.Format(section, 1) + "</default>"
                + "<machine name=\"" + Environment.MachineName + "\">" + string.Format(section, port) + "</machine>"
                + "</drawDataConfiguration></configuration>");
            var messages = new List<string>();
            var loaded = DrawDataAccessLayerConfigurationSection.LoadConfiguration(messages.Add, exe);
            Assert.Equal("machine", loaded.SectionInformation.Name);
            // The loader reports which section it chose through the message callback.
            Assert.Contains("Using Configuration machine", messages);
            var config = loaded.DrawDataAccessLayerService.Wcf;
            // Hosts on the config's address and service name but the chosen port. Disposing ends
            // the host when the block ends.
            using (var host = DrawDataService.Host(config.ServerIp, port, config.ServiceName))
            {
                var callback = new Callback();
                var proxy = new DrawDataAccessLayerProxy(callback);
                proxy.Start(config);
                // Start connects in the background, so IsOnline is polled for up to 30 seconds.
                Assert.True(SpinWait.SpinUntil(() => proxy.IsOnline, TimeSpan.FromSeconds(30)), "never online");
                // Mono's duplex channel does not tell replies of overlapping calls apart: let the
                // session reply arrive before the next call
                Assert.True(SpinWait.SpinUntil(() => store.Sessions.Count == 1, TimeSpan.FromSeconds(10)));
                Thread.Sleep(500);

                Assert.Equal("Vienna", proxy.GetCustomers()[1]);
                Assert.Equal("corp", Assert.Single(proxy.GetUserDomains(new SessionContext("s"), 1)).Name);
                // Returns a DataTable named Sms2Objects with a single row for customer 1's object.
                // The store's LocationText shows in its Location column.
                var table = proxy.GetSms2Objects(new SessionContext("s"), 1, 1031, false, -1);
                Assert.Equal("Sms2Objects", table.TableName);
                Assert.Equal("Gate", Assert.Single(table.AsEnumerable()).Field<string>("Location"));
                // The async call returns at once with CompleteNr 1; the rows come later through
                // the callback.
                Assert.Equal(1, proxy.GetSms2ObjectsAsync(new SessionContext("s"), 1, 1031, false).CompleteNr);
                Assert.True(callback.Replies.TryTake(out var reply, 10000));
                Assert.Equal("cam", reply.Data.Rows[0]["Item"]);

                proxy.CloseSession();
                // Closing the session is expected to remove it from the store, polled for up to
                // ten seconds.
                Assert.True(SpinWait.SpinUntil(() => store.Sessions.Count == 0, TimeSpan.FromSeconds(10)));
            }
        }
    }
}
