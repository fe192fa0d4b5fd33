// A short program that uses the shared libraries the way a program of the larger system does:
// configuration, serialization, search, DVS messages and the draw-data client.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.Extensions.Serialization;
using At.Soldera.Sms2.Shared.Utils.LuceneEx;
using Dvs.Comm;
using Lucene.Net.Documents;

namespace Example
{
    /// <summary>
    /// Item type for both the JSON round trip and the Lucene index in Main. Its three properties
    /// are the field names that the IndexTypeSettings registration for Camera refers to.
    /// </summary>
    public class Camera
    {
        public string CacheId { get; set; }
        public string Name { get; set; }
        public int Port { get; set; }
    }

    public class CameraIndexer : LuceneIndexerBase<Camera>
    {
        /// <summary>
        /// Builds one Lucene document per camera. It first adds two fixed, unstored StringFields,
        /// which are indexed as single untokenized terms that a query can match but a search result
        /// can't read back. Then each entry of IndexingActions from the base class writes its
        /// property of the item into the same document.
        /// </summary>
        protected override Document IndexItem(Camera item)
        {
            var doc = new Document();
            doc.Add(new StringField(LuceneHelpers.DummyField, LuceneHelpers.DummyValue, Field.Store.NO));
            doc.Add(new StringField("mtag", "n", Field.Store.NO));
            foreach (var action in IndexingActions)
                action.Action(item, doc, action.PropertyName, action.Sort);
            return doc;
        }
    }

    /// <summary>The program's side of the draw-data callbacks: it prints the objects that arrive.</summary>
    public class DrawDataCallback : IDrawDataAccessLayerServiceCallback
    {
        /// <summary>
        /// Only GetSms2ObjectsAsyncReply has a body. Every other callback of the contract accepts
        /// its notification and drops it.
        /// </summary>
        public void ObjectChanged() { }
        public void SymbolsChanged() { }
        public void DefaultSymbolChanged(SessionContext sessionContext, Sms2Address sms2Address, Sms2Address defaultSymbol) { }
        public void LayerChanged(SessionContext sessionContext, Sms2Address sms2Address, List<Sms2Address> defaultLayers) { }
        public void StyleSheetsIdsChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID, List<StyleSheetId>[] styleSheetId) { }
        public void StyleSheetChanged(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID, StyleSheet styleSheet) { }
        public void StyleSheetSetChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int cultureLCID, List<StyleSheetSet> styleSheetSet) { }
        /// <summary>
        /// Receives the rows that the proxy.GetSms2ObjectsAsync call in Main asks for. With the
        /// stub server's store filled as in Main, that is one row for customer 1. The data object
        /// is printed through string concatenation, so its ToString decides what shows.
        /// </summary>
        public void GetSms2ObjectsAsyncReply(SessionContext sessionContext, SmsObjectsAsyncData data) => Console.WriteLine("draw-data objects arrived: " + data);
        public void AutoCadBlockMappingChanged(SessionContext sessionContext) { }
        public void XmlImportStatusChanged(SessionContext sessionContext, XmlImportData data) { }
        public void EmptyCallback() { }
        public void AsyncProcessDiagnostic(At.Soldera.Sms2.Shared.DynamicObjects.Diagnostic.DiagnosticMethodInfo info, string text) { }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            // Only the central service's WCF server port from this section is used below, as a
            // printout.
            var section = Sms2ConfigurationSection.LoadConfiguration(CommandlineArguments.GetPropertiesForCommandlineArguments(args), Console.WriteLine);
            Console.WriteLine("central service port: " + section.CentralService.Wcf.ServerPort);

            // The ports differ so that the search for Port 81 below can match only the second
            // camera, "Gate 2".
            var cameras = new[] { new Camera { CacheId = "1", Name = "Gate 10", Port = 80 }, new Camera { CacheId = "2", Name = "Gate 2", Port = 81 } };
            // Writes the first camera to JSON and reads a new Camera back from that text. Printing
            // Name and Port shows whether both values survived the round trip.
            var copy = cameras[0].ToNetJson().FromNetJson<Camera>();
            Console.WriteLine("read back: " + copy.Name + " on port " + copy.Port);

            IndexingBootStrapper.Boot();
            // Name gets two flags at once (Exact and Sort) through the bitwise or. Port is
            // declared with type int, while the query below passes its value as the string "81".
            IndexTypeSettings.Add<Camera>(new IndexTypeSettings(typeof(Camera), Sorting.OrderBy("Name"))
                .AddFieldInfo("CacheId", IndexSearchTypes.Key)
                .AddFieldInfo("Name", IndexSearchTypes.Exact | IndexSearchTypes.Sort)
                .AddFieldInfo("Port", IndexSearchTypes.Exact, typeof(int)));
            var indexer = new CameraIndexer();
            indexer.WriteIndex(cameras, null, null);
            // The filter holds a single exact criterion, Port equal to "81". With the two cameras
            // written above, only CacheId "2" carries that value.
            var found = indexer.Search(SearchRequest.Create(Filter.Create().And().Add(Criterion.Exact("Port", "81")).Query));
            Console.WriteLine("search Port=81: " + string.Join(", ", found.Value));

            var process = new DvsProcess();
            // Hands the event arguments from whatever thread raises MessageEmAscii over to Main,
            // which waits on them with TryTake below.
            var received = new BlockingCollection<MessageEmAsciiEventArgs>();
            // The handler is attached before StartProcess, so it is already in place when the
            // first message can arrive.
            process.MessageEmAscii += (s, e) => received.Add(e);
            process.StartProcess("127.0.0.1", 4000, 1, LSS_T_Process_ID.PRC_DVS_HI, 1, LSS_T_Process_ID.PRC_DVS_CENTRAL, 1);
            // The session is addressed with the same process ID and unit that were given as the
            // last two arguments of StartProcess.
            var session = process.GetSession(new DVS_T_SessionID { ID = LSS_T_Process_ID.PRC_DVS_CENTRAL, Unit = 1 });
            session.QueueMessage(session.NewMessage(DVS_T_Message_Type.MSG_DVS_EM_ASCII));
            // Waits at most 10000 ms. If no message comes, nothing is printed and the program
            // still goes on to StopProcess.
            if (received.TryTake(out var message, 10000))
                Console.WriteLine("DVS message received: " + message.EmAscii.MessageType + " from " + message.Message.Header.Source_ID);
            process.StopProcess();

            // Binding to port 0 lets the operating system pick a free port. Its number is read
            // from the local endpoint, and the listener is stopped so the service host can bind
            // that port next.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Store is static, so every per-session DrawDataService instance answers from these
            // entries. It must be filled before the proxy asks, and then GetCustomers returns
            // 1=Vienna.
            DrawDataServer.DrawDataService.Store.Customers[1] = "Vienna";
            // In GetSms2Objects this object passes every filter for customer 1. Its Customer is 1,
            // site -1 accepts any Site, and graphicsDeviceSetsOnly is false. So the async reply
            // carries one row.
            DrawDataServer.DrawDataService.Store.Objects.Add(new Sms2Address { Customer = 1, Item = "camera", LocationText = "Gate" });
            // Disposing the ServiceHost at the end of the using block closes the service.
            using (DrawDataServer.DrawDataService.Host("127.0.0.1", port, "drawdata"))
            {
                var proxy = new DrawDataAccessLayerProxy(new DrawDataCallback());
                // Address, port and service name match the Host call above.
                proxy.Start(new WcfElement { ServerIp = "127.0.0.1", ServerPort = port, ServiceName = "drawdata", ReconnectTime = 60000 });
                // SpinUntil returns false after 30000 ms, but its result is not checked, so the
                // calls below run even if the proxy never came online.
                SpinWait.SpinUntil(() => proxy.IsOnline, 30000);
                Thread.Sleep(1000);
                Console.WriteLine("draw-data customers: " + string.Join(", ", proxy.GetCustomers().Select(c => c.Key + "=" + c.Value)));
                // The stub server returns its answer at once and sends the rows later from a Task,
                // through the callback channel of this session.
                proxy.GetSms2ObjectsAsync(new SessionContext("example"), 1, 1031, false);
                // Gives that callback time to arrive before CloseSession ends the session.
                Thread.Sleep(1000);
                proxy.CloseSession();
            }
            // Environment.Exit ends the process with code 0, even if other foreground threads are
            // still running.
            Environment.Exit(0);
        }
    }
}
