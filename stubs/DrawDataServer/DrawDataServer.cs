// Stand-in for the draw-data server of the larger system, which reads drawing data from its
// database and can't be had here. It serves a part of IDrawDataAccessLayerService under the same
// contract names, session mode and callback contract, answering from a small in-memory store that
// its host fills, and is hosted on net.tcp at the address it is given.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using At.Soldera.Sms2.Shared.DrawDataAccessLayer;
using At.Soldera.Sms2.Shared.Utils.WCF;

namespace DrawDataServer
{
    [ServiceContract(Name = "IDrawDataAccessLayerAsyncService", CallbackContract = typeof(IDrawDataAccessLayerServiceCallback), SessionMode = SessionMode.Required)]
    public interface IDrawDataAsyncPart
    {
        [OperationContract]
        SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);
    }

    [ServiceContract(Name = "IDrawDataAccessLayerService", CallbackContract = typeof(IDrawDataAccessLayerServiceCallback), SessionMode = SessionMode.Required)]
    public interface IDrawDataServer : IDrawDataAsyncPart, IWcfBase
    {
        [OperationContract]
        Dictionary<int, string> GetCustomers();

        [OperationContract]
        List<UserDomain> GetUserDomains(SessionContext sessionContext, int customer);

        [OperationContract]
        DataTable GetSms2Objects(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);
    }

    /// <summary>The data the server answers from.</summary>
    public class DrawDataStore
    {
        public Dictionary<int, string> Customers { get; } = new Dictionary<int, string>();
        public Dictionary<int, List<UserDomain>> Domains { get; } = new Dictionary<int, List<UserDomain>>();
        public List<Sms2Address> Objects { get; } = new List<Sms2Address>();
        public List<string> Sessions { get; } = new List<string>();
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class DrawDataService : IDrawDataServer
    {
        public static DrawDataStore Store { get; set; } = new DrawDataStore();

        public int Echo(int value) => value;

        public string OpenSession()
        {
            var id = OperationContext.Current.SessionId;
            lock (Store) Store.Sessions.Add(id);
            return id;
        }

        public void CloseSession()
        {
            lock (Store) Store.Sessions.Remove(OperationContext.Current.SessionId);
        }

        public Dictionary<int, string> GetCustomers() => new Dictionary<int, string>(Store.Customers);

        public List<UserDomain> GetUserDomains(SessionContext sessionContext, int customer) =>
            Store.Domains.TryGetValue(customer, out var domains) ? domains.ToList() : new List<UserDomain>();

        public DataTable GetSms2Objects(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
        {
            var table = new DataTable("Sms2Objects");
            table.Columns.Add("System", typeof(int));
            table.Columns.Add("Site", typeof(int));
            table.Columns.Add("Instance", typeof(int));
            table.Columns.Add("Item", typeof(string));
            table.Columns.Add("Location", typeof(string));
            foreach (var o in Store.Objects.Where(o => o.Customer == customer && (site == -1 || o.Site == site) && (!graphicsDeviceSetsOnly || o.HasDeviceSet)))
                table.Rows.Add(o.AddrSystem, o.Site, o.Instance, o.Item, o.LocationText);
            return table;
        }

        public SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
        {
            var table = GetSms2Objects(sessionContext, customer, cultureLCID, graphicsDeviceSetsOnly, site);
            var data = new SmsObjectsAsyncData(table.Rows.Count);
            var callback = OperationContext.Current.GetCallbackChannel<IDrawDataAccessLayerServiceCallback>();
            Task.Run(() =>
            {
                var reply = new SmsObjectsAsyncData(table.Rows.Count);
                reply.SetDataPart(table, 0);
                callback.GetSms2ObjectsAsyncReply(sessionContext, reply);
            });
            return data;
        }

        /// <summary>Hosts the service on net.tcp at the given address, port and name.</summary>
        public static ServiceHost Host(string address, int port, string name)
        {
            var host = new ServiceHost(typeof(DrawDataService));
            host.AddServiceEndpoint(typeof(IDrawDataServer), new NetTcpBinding(SecurityMode.None), string.Format("net.tcp://{0}:{1}/{2}", address, port, name));
            host.Open();
            return host;
        }
    }
}
