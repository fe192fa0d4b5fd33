/*
 * Gives client code access to a WCF draw data access service. Each public operation passes its
 * arguments unchanged to the operation of the same kind on the server channel of a WcfBase wrapper
 * and returns the server's answer. Start must run before calls go out, so the wrapper can connect
 * with the supplied configuration element. Every call catches exceptions and hands them to one of
 * two private handlers. Each handler logs a warning that names the calling proxy method and then
 * rethrows, so failures still reach the caller. While the handlers keep throwing, callers never
 * receive the typed default written after each catch block; only GetZoomLevels recovers, by
 * falling back to an older server call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.Interfaces;
using At.Soldera.Sms2.Shared.Utils.Configuration;
using At.Soldera.Sms2.Shared.Utils.WCF;
using log4net;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
  /// <summary>
  /// Implements the synchronous, asynchronous, diagnostic and WcfBase-facing interfaces together,
  /// so one instance serves callers holding any of them, and all of them share the single wrapped
  /// client and its connection state.
  /// </summary>
  public class DrawDataAccessLayerProxy : IDrawDataAccessLayerAsyncService, IDrawDataAccessLayerService, IGenericProcessDiagnosticService, IWcfBase
  {
    /// <summary>
    /// Holds the only connection this proxy uses; it is created in the constructor and never
    /// replaced, so every forwarded call and every IsOnline read go through the same wrapper.
    /// </summary>
    private readonly WcfBase<IDrawDataAccessLayerService> client;
    /// <summary>
    /// Passed to the WcfBase constructor as its second argument, next to the literal 60 as the
    /// third; both stay fixed for the lifetime of the proxy.
    /// </summary>
    private const long WCF_SEND_TMO = 600L;
    /// <summary>
    /// Makes Start run at most once per proxy; it becomes true only after a start that did not
    /// throw.
    /// </summary>
    private bool startCalled;
    /// <summary>
    /// Resolved by reflection to this class's type, so log entries are named after the proxy; it is
    /// static and shared by every instance.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Exposes the wrapper itself, so callers reach the same client instance that every forwarded
    /// call uses.
    /// </summary>
    public WcfBase<IDrawDataAccessLayerService> Client
    {
      get
      {
        return this.client;
      }
    }

    /// <summary>
    /// Reads the connection flag straight from the wrapper; the proxy keeps no copy, so the value
    /// is the wrapper's state at the moment of the read.
    /// </summary>
    public bool IsOnline
    {
      get
      {
        return this.client.IsOnline;
      }
    }

    /// <summary>
    /// Builds the wrapper at once but does not connect; callers must still call Start before any
    /// operation goes through Server.
    /// </summary>
    public DrawDataAccessLayerProxy(IDrawDataAccessLayerServiceCallback callback)
    {
      // The callback object goes into the same wrapper that sends requests, so server-side
      // callbacks and outgoing calls share one client.
      this.client = new WcfBase<IDrawDataAccessLayerService>(callback, WCF_SEND_TMO, 60L);
      // A new proxy counts as not started, so the first Start call always reaches the wrapper.
      this.startCalled = false;
    }

    /// <summary>
    /// Later calls return at once, so the configuration from the first successful call stays in
    /// effect and WcfElement arguments passed afterwards are ignored.
    /// </summary>
    public void Start(WcfElement wcf)
    {
      if (this.startCalled)
        return;
      // Runs before the flag is set: if the wrapper throws, startCalled stays false and a retry
      // with corrected settings tries the start again.
      this.client.Start(wcf);
      this.startCalled = true;
    }

    /// <summary>
    /// Sends a number to the server and back; the server's reply is returned as it comes.
    /// </summary>
    public int Echo(int value)
    {
      try
      {
        return this.client.Server.Echo(value);
      }
      catch (Exception ex)
      {
        // Logs a communication warning and rethrows, so control never moves past this catch.
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // Reached only if the handler returned normally; it would then give back the caller's own
      // value, so Echo(7) would yield 7 as if the round trip had worked.
      return value;
    }

    /// <summary>
    /// Asks the server for a session and returns the identifier string it sends back.
    /// </summary>
    public string OpenSession()
    {
      try
      {
        return this.client.Server.OpenSession();
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // An empty string would appear only if the error handler stopped rethrowing.
      return string.Empty;
    }

    /// <summary>
    /// Has no result, so a failure shows only as the rethrown exception.
    /// </summary>
    public void CloseSession()
    {
      try
      {
        this.client.Server.CloseSession();
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Sends the session context to the server's InitDraw; false is only the typed default after a
    /// failure.
    /// </summary>
    public bool InitDraw(SessionContext sessionContext)
    {
      try
      {
        return this.client.Server.InitDraw(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Counterpart of InitDraw, taking the same session context.
    /// </summary>
    public bool CloseDraw(SessionContext sessionContext)
    {
      try
      {
        return this.client.Server.CloseDraw(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Returns the domains the server lists for the given customer.
    /// </summary>
    public List<UserDomain> GetUserDomains(SessionContext sessionContext, int customer)
    {
      try
      {
        return this.client.Server.GetUserDomains(sessionContext, customer);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // This default is not empty: it holds exactly one entry, UserDomain.Local, so if the handler
      // ever returned, callers would still get one choice.
      return new List<UserDomain>() { UserDomain.Local };
    }

    /// <summary>
    /// The proxy passes the credentials and the chosen domain through as they are and does not
    /// inspect them; the warning on failure names only the exception and the method.
    /// </summary>
    public bool LoginDrawUserDomain(SessionContext sessionContext, int customer, string user, string pass, UserDomain domain)
    {
      try
      {
        return this.client.Server.LoginDrawUserDomain(sessionContext, customer, user, pass, domain);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Version without a domain argument, sent to the server's own LoginDraw operation.
    /// </summary>
    public bool LoginDraw(SessionContext sessionContext, int customer, string user, string pass)
    {
      try
      {
        return this.client.Server.LoginDraw(sessionContext, customer, user, pass);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Ends the login for the session context; on failure the exception is rethrown rather than
    /// false being returned.
    /// </summary>
    public bool LogoutDraw(SessionContext sessionContext)
    {
      try
      {
        return this.client.Server.LogoutDraw(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Takes no session context; the map is returned exactly as the server builds it.
    /// </summary>
    public Dictionary<int, string> GetCustomers()
    {
      try
      {
        return this.client.Server.GetCustomers();
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// Gets the sites for one customer, also without a session context.
    /// </summary>
    public Dictionary<int, string> GetSites(int customer)
    {
      try
      {
        return this.client.Server.GetSites(customer);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// The default pairs 0 with a null string, so a caller reading Item2 must allow for null if
    /// this value is ever returned.
    /// </summary>
    public Tuple<int, string> GetSms1Customer(SessionContext context, int customer, int site)
    {
      try
      {
        return this.client.Server.GetSms1Customer(context, customer, site);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Tuple<int, string>(0, null);
    }

    /// <summary>
    /// First method with two catch clauses: session faults are logged as session errors and all
    /// other exceptions as communication errors.
    /// </summary>
    public bool IsF3003System(SessionContext context, int customer, int site)
    {
      try
      {
        return this.client.Server.IsF3003System(context, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        // Logs with the "Session Error" prefix and rethrows the same fault object, so callers can
        // tell authentication failures apart by their type.
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Returns the culture the server reports for a customer's site.
    /// </summary>
    public System.Globalization.CultureInfo GetSystemLocale(SessionContext sessionContext, int customer, int site)
    {
      try
      {
        return this.client.Server.GetSystemLocale(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // The default is the calling thread's current culture, not one from the server, so it would
      // differ from one client machine to another.
      return System.Globalization.CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// cultureLCID is passed on unchanged as an integer locale identifier; the proxy does not check
    /// it.
    /// </summary>
    public Dictionary<int, string> GetSubsystems(SessionContext sessionContext, int customer, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetSubsystems(sessionContext, customer, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// Same error handling as GetSubsystems, with an extra system argument passed through.
    /// </summary>
    public Dictionary<int, string> GetObjectTypes(SessionContext sessionContext, int system, int customer, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetObjectTypes(sessionContext, system, customer, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// Adds objectTypeId to the arguments of GetObjectTypes; all five values go to the server
    /// unchanged.
    /// </summary>
    public Dictionary<int, string> GetDeviceSets(SessionContext sessionContext, int system, int objectTypeId, int customer, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetDeviceSets(sessionContext, system, objectTypeId, customer, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// pictureItem and clipItem are passed as they are; an empty string is the typed default.
    /// </summary>
    public string GetPictureName(SessionContext sessionContext, int customer, int site, string pictureItem, string clipItem, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetPictureName(sessionContext, customer, site, pictureItem, clipItem, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return string.Empty;
    }

    /// <summary>
    /// The default is a newly constructed PictureInfo rather than null.
    /// </summary>
    public PictureInfo GetPictureInfo(SessionContext sessionContext, int customer, int site, string pictureItem, string clipItem, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetPictureInfo(sessionContext, customer, site, pictureItem, clipItem, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new PictureInfo();
    }

    /// <summary>
    /// Batch version taking several clipItems; it has no session-fault clause, so a
    /// SessionAuthenticationError fault is logged with the communication prefix instead.
    /// </summary>
    public List<PictureInfo> GetPictureInfos(SessionContext sessionContext, int customer, int site, string pictureItem, string[] clipItems, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetPictureInfos(sessionContext, customer, site, pictureItem, clipItems, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<PictureInfo>();
    }

    /// <summary>
    /// Here site defaults to -1. C# takes optional values from the static type at the call site, so
    /// callers holding an interface reference get that interface's default instead.
    /// </summary>
    public DataTable GetSms2Objects(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
    {
      try
      {
        return this.client.Server.GetSms2Objects(sessionContext, customer, cultureLCID, graphicsDeviceSetsOnly, site);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // The default is an empty DataTable with no columns, so code that reads named columns would
      // fail on it.
      return new DataTable();
    }

    /// <summary>
    /// Overload that adds a list of subsystems. The logged MethodBase text includes the parameter
    /// types, so warnings from the two overloads can still be told apart.
    /// </summary>
    public DataTable GetSms2Objects(SessionContext sessionContext, List<int> subsystem, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
    {
      try
      {
        return this.client.Server.GetSms2Objects(sessionContext, subsystem, customer, cultureLCID, graphicsDeviceSetsOnly, site);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new DataTable();
    }

    /// <summary>
    /// Marked obsolete, so callers compile with a warning that points to GetLayerMappingAdresses;
    /// the call itself still works and forwards as usual.
    /// </summary>
    [Obsolete("GetLayerMappings is deprecated, please use GetLayerMappingAdresses instead. See Test Report Nr. 4720")]
    public Dictionary<int, string> GetLayerMappings(SessionContext sessionContext, int customer, int site = 0)
    {
      try
      {
        return this.client.Server.GetLayerMappings(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, string>();
    }

    /// <summary>
    /// Keys stay integers, but the values are Sms2Address objects instead of strings; session
    /// faults are handled separately, as in GetLayerMappings.
    /// </summary>
    public Dictionary<int, Sms2Address> GetLayerMappingAdresses(SessionContext sessionContext, int customer, int site = 0)
    {
      try
      {
        return this.client.Server.GetLayerMappingAdresses(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<int, Sms2Address>();
    }

    /// <summary>
    /// Sends seven numeric parts plus site in one server call; site defaults to 0 here, while the
    /// GetSms2Objects overloads default to -1.
    /// </summary>
    public Sms2Address GetSms2Address(SessionContext sessionContext, int customer, int party, int subsystem, int unit, int device, int deviceSet, int site = 0)
    {
      try
      {
        return this.client.Server.GetSms2Address(sessionContext, customer, party, subsystem, unit, device, deviceSet, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Sms2Address();
    }

    /// <summary>
    /// Sends a batch of Sms1Address values in one round trip and returns the server's Sms2Address
    /// list; with no session-fault clause, every failure is logged as a communication error.
    /// </summary>
    public List<Sms2Address> GetSms2Addresses(SessionContext context, int customer, Sms1Address[] addresses, int site = 0)
    {
      try
      {
        return this.client.Server.GetSms2Addresses(context, customer, addresses, site);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// The nullable result is passed through, so a null from the server reaches the caller
    /// unchanged.
    /// </summary>
    public KeyValuePair<string, string>? GetProperty(SessionContext sessionContext, string key)
    {
      try
      {
        return this.client.Server.GetProperty(sessionContext, key);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // This default is not null: it wraps a pair whose Key and Value are both null, so HasValue
      // is true.
      return new KeyValuePair<string, string>?(new KeyValuePair<string, string>());
    }

    /// <summary>
    /// Returns every property for the session as a map of strings.
    /// </summary>
    public Dictionary<string, string> GetProperties(SessionContext sessionContext)
    {
      try
      {
        return this.client.Server.GetProperties(sessionContext);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<string, string>();
    }

    /// <summary>
    /// Lookup with a session check; SubscribeDefaultSymbolType below sends the same arguments but
    /// has no session-fault clause.
    /// </summary>
    public Sms2Address GetDefaultSymbolType(SessionContext sessionContext, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.GetDefaultSymbolType(sessionContext, sms2Address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Sms2Address();
    }

    /// <summary>
    /// Subscribing version; every fault, authentication faults included, is logged with the
    /// communication prefix.
    /// </summary>
    public Sms2Address SubscribeDefaultSymbolType(SessionContext sessionContext, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.SubscribeDefaultSymbolType(sessionContext, sms2Address);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Sms2Address();
    }

    /// <summary>
    /// Array form of the subscription; the server answers with a list.
    /// </summary>
    public List<Sms2Address> SubscribeDefaultSymbolTypes(SessionContext sessionContext, Sms2Address[] sms2Addresses)
    {
      try
      {
        return this.client.Server.SubscribeDefaultSymbolTypes(sessionContext, sms2Addresses);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Cancels one subscription; it returns nothing, so the only sign of failure is the rethrown
    /// exception.
    /// </summary>
    public void UnsubscribeDefaultSymbolType(SessionContext sessionContext, Sms2Address sms2Address)
    {
      try
      {
        this.client.Server.UnsubscribeDefaultSymbolType(sessionContext, sms2Address);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Array form of the unsubscribe; the array goes to the server as given.
    /// </summary>
    public void UnsubscribeDefaultSymbolTypes(SessionContext sessionContext, Sms2Address[] sms2Address)
    {
      try
      {
        this.client.Server.UnsubscribeDefaultSymbolTypes(sessionContext, sms2Address);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Cancels all default-symbol-type subscriptions for the given session context in one call.
    /// </summary>
    public void UnsubscribeAllDefaultSymbolTypes(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAllDefaultSymbolTypes(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// List of layers for one customer site in the requested culture.
    /// </summary>
    public List<Sms2Address> GetLayers(SessionContext sessionContext, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetLayers(sessionContext, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Same arguments as GetLayers, sent to the server's GetF3003Layers operation.
    /// </summary>
    public List<Sms2Address> GetF3003Layers(SessionContext sessionContext, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetF3003Layers(sessionContext, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Tests a single address. False is also the typed default, so only the rethrow keeps a failure
    /// apart from a real false answer.
    /// </summary>
    public bool IsF3003Layer(SessionContext sessionContext, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.IsF3003Layer(sessionContext, sms2Address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// List of segments for a customer site; the session context parameter is named context here.
    /// </summary>
    public List<Sms2Address> GetSegments(SessionContext context, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetSegments(context, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Same arguments as GetSegments, sent to GetExpandSegment.
    /// </summary>
    public List<Sms2Address> GetExpandSegment(SessionContext context, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetExpandSegment(context, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Boolean test that goes with GetExpandSegment, for a single address.
    /// </summary>
    public bool IsExpandSegment(SessionContext context, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.IsExpandSegment(context, sms2Address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Same form as GetSegments, for the server's GetF3003Segment call.
    /// </summary>
    public List<Sms2Address> GetF3003Segment(SessionContext context, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetF3003Segment(context, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Boolean test that goes with GetF3003Segment.
    /// </summary>
    public bool IsF3003Segment(SessionContext context, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.IsF3003Segment(context, sms2Address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// List of symbols for a customer site, following the same pattern as the segment calls.
    /// </summary>
    public List<Sms2Address> GetF3003Symbol(SessionContext context, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetF3003Symbol(context, customer, site, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Boolean test that goes with GetF3003Symbol.
    /// </summary>
    public bool IsF3003Symbol(SessionContext context, Sms2Address sms2Address)
    {
      try
      {
        return this.client.Server.IsF3003Symbol(context, sms2Address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Starts from an address and a culture rather than from a customer and a site.
    /// </summary>
    public List<Sms2Address> GetDefaultLayers(SessionContext sessionContext, Sms2Address sms2Address, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetDefaultLayers(sessionContext, sms2Address, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Subscribes one address and returns a list; the array overload below takes several addresses.
    /// </summary>
    public List<Sms2Address> SubscribeDefaultLayers(SessionContext sessionContext, Sms2Address sms2Address, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeDefaultLayers(sessionContext, sms2Address, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// The array form returns a list of lists straight from the server; the proxy does not compare
    /// its length with the input array.
    /// </summary>
    public List<List<Sms2Address>> SubscribeDefaultLayers(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeDefaultLayers(sessionContext, sms2Addresses, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // The default is an empty outer list, not one empty list per address.
      return new List<List<Sms2Address>>();
    }

    /// <summary>
    /// Unsubscribes one address; the C# compiler picks this overload or the array form from the
    /// type of the second argument.
    /// </summary>
    public void UnsubscribeDefaultLayers(SessionContext sessionContext, Sms2Address sms2Address)
    {
      try
      {
        this.client.Server.UnsubscribeDefaultLayers(sessionContext, sms2Address);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Array form; the parameter name is singular, but it takes several addresses.
    /// </summary>
    public void UnsubscribeDefaultLayers(SessionContext sessionContext, Sms2Address[] sms2Address)
    {
      try
      {
        this.client.Server.UnsubscribeDefaultLayers(sessionContext, sms2Address);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Cancels all default-layer subscriptions for the session context.
    /// </summary>
    public void UnsubscribeAllDefaultLayers(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAllDefaultLayers(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Returns an array of lists. The default is an array of length zero, so indexing any slot of
    /// it would throw.
    /// </summary>
    public List<StyleSheetId>[] GetStyleSheetIds(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetStyleSheetIds(sessionContext, customer, system, objectTypeId, deviceSet, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheetId>[0];
    }

    /// <summary>
    /// Subscribing counterpart of GetStyleSheetIds, with identical arguments and no session-fault
    /// clause.
    /// </summary>
    public List<StyleSheetId>[] SubscribeStyleSheetsIds(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeStyleSheetsIds(sessionContext, customer, system, objectTypeId, deviceSet, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheetId>[0];
    }

    /// <summary>
    /// Batch form keyed by StyleSheetId values; the list of arrays of lists comes back exactly as
    /// the server built it.
    /// </summary>
    public List<List<StyleSheetId>[]> SubscribeStyleSheetsIds(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeStyleSheetsIds(sessionContext, styleSheetIds, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<List<StyleSheetId>[]>();
    }

    /// <summary>
    /// Unsubscribes the set selected by the same five numbers and culture that the subscribe
    /// overload takes.
    /// </summary>
    public void UnsubscribeStyleSheetsIds(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeStyleSheetsIds(sessionContext, customer, system, objectTypeId, deviceSet, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Batch unsubscribe by an array of StyleSheetId values.
    /// </summary>
    public void UnsubscribeStyleSheetsIds(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeStyleSheetsIds(sessionContext, styleSheetIds, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Cancels every style sheet id subscription for the session context.
    /// </summary>
    public void UnsubscribeAllStyleSheetsIds(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAllStyleSheetsIds(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Looks up a single style sheet; the default is a newly constructed StyleSheet.
    /// </summary>
    public StyleSheet GetStyleSheet(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetStyleSheet(sessionContext, styleSheetId, deviceSet, cultureLCID);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new StyleSheet();
    }

    /// <summary>
    /// Subscribing version with the same four arguments; it has no session-fault clause.
    /// </summary>
    public StyleSheet SubscribeStyleSheet(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeStyleSheet(sessionContext, styleSheetId, deviceSet, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new StyleSheet();
    }

    /// <summary>
    /// Batch subscribe that returns one flat list of style sheets.
    /// </summary>
    public List<StyleSheet> SubscribeStyleSheets(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeStyleSheets(sessionContext, styleSheetIds, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheet>();
    }

    /// <summary>
    /// Counterpart of SubscribeStyleSheet, with the same four arguments.
    /// </summary>
    public void UnsubscribeStyleSheet(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeStyleSheet(sessionContext, styleSheetId, deviceSet, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Batch counterpart of SubscribeStyleSheets.
    /// </summary>
    public void UnsubscribeStyleSheets(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeStyleSheets(sessionContext, styleSheetIds, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Cancels every style sheet subscription for the session context; the method name uses the
    /// singular, unlike UnsubscribeAllStyleSheetsIds.
    /// </summary>
    public void UnsubscribeAllStyleSheet(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAllStyleSheet(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Returns the colour as a plain int. The default 0 would look the same as a real 0, which is
    /// one more reason the handlers rethrow.
    /// </summary>
    public int GetBackgroundColor(SessionContext sessionContext, int customer, int site)
    {
      try
      {
        return this.client.Server.GetBackgroundColor(sessionContext, customer, site);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return 0;
    }

    /// <summary>
    /// Table of symbols for a customer site; the default is an empty DataTable.
    /// </summary>
    public DataTable GetSymbols(SessionContext sessionContext, int customer, int site, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetSymbols(sessionContext, customer, site, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new DataTable();
    }

    /// <summary>
    /// Obsolete like GetLayerMappings, and names GetAutoCadLayerMappingAddresses as its
    /// replacement; its site default is -1, while GetLayerMappings uses 0.
    /// </summary>
    [Obsolete("GetAutoCadLayerMappings is deprecated, please use GetAutoCadLayerMappingAddresses instead. See Test Report Nr. 4720")]
    public Dictionary<string, string> GetAutoCadLayerMappings(SessionContext sessionContext, int customer, int site = -1)
    {
      try
      {
        return this.client.Server.GetAutoCadLayerMappings(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<string, string>();
    }

    /// <summary>
    /// Keys stay strings; the values become Sms2Address objects.
    /// </summary>
    public Dictionary<string, Sms2Address> GetAutoCadLayerMappingAddresses(SessionContext sessionContext, int customer, int site = -1)
    {
      try
      {
        return this.client.Server.GetAutoCadLayerMappingAddresses(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<string, Sms2Address>();
    }

    /// <summary>
    /// Sends one map of block strings and returns the addresses the server matches.
    /// </summary>
    public List<Sms2Address> GetAutoCadBlockMappings(SessionContext sessionContext, int customer, Dictionary<string, string> cadBlocks, int site = -1)
    {
      try
      {
        return this.client.Server.GetAutoCadBlockMappings(sessionContext, customer, cadBlocks, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Array overload. The subscribeDefSymbolType flag goes through unchanged, so the server
    /// decides what it does during the lookup.
    /// </summary>
    public List<AcadBlockMapping> GetAutoCadBlockMappings(SessionContext sessionContext, int customer, Dictionary<string, string>[] cadBlocksArray, bool subscribeDefSymbolType, int site = -1)
    {
      try
      {
        return this.client.Server.GetAutoCadBlockMappings(sessionContext, customer, cadBlocksArray, subscribeDefSymbolType, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<AcadBlockMapping>();
    }

    /// <summary>
    /// Asks the server about the picture given by pictureItem and clipItem; false is the default.
    /// </summary>
    public bool CheckForDeletion(SessionContext sessionContext, int customer, int site, string pictureItem, string clipItem)
    {
      try
      {
        return this.client.Server.CheckForDeletion(sessionContext, customer, site, pictureItem, clipItem);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Permission check for an AclName; a session fault reaches the caller as the rethrown
    /// FaultException, not as false.
    /// </summary>
    public bool CheckAcl(SessionContext context, int customer, AclName acl)
    {
      try
      {
        return this.client.Server.CheckAcl(context, customer, acl);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// GetZoomLevels calls this same server operation directly as its fallback.
    /// </summary>
    public ZoomLevel GetPictureZoomLevel(SessionContext sessionContext, int customer, int site, string pictureItem, string clipItem)
    {
      try
      {
        return this.client.Server.GetPictureZoomLevel(sessionContext, customer, site, pictureItem, clipItem);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new ZoomLevel();
    }

    /// <summary>
    /// The only method that recovers instead of rethrowing: when the newer server call fails, it
    /// asks the older GetPictureZoomLevel operation and converts that result.
    /// </summary>
    public ZoomLevels GetZoomLevels(SessionContext context, int customer, int site, string pictureItem, string clipItem)
    {
      try
      {
        return this.client.Server.GetZoomLevels(context, customer, site, pictureItem, clipItem);
      }
      catch (Exception ex)
      {
        // Logged at Info level rather than through the warning handlers, and the exception is not
        // rethrown.
        Logger.InfoFormat("GetZoomLevels... caused exception - will use old method GetPictureZoomLevel - E:{0}", ex);
        // Calls the server directly rather than this class's GetPictureZoomLevel, so if this
        // second call also fails, its exception propagates without the proxy's warning log.
        var z = client.Server.GetPictureZoomLevel(context, customer, site, pictureItem, clipItem);
        // No render level is read from the older result, so MaxRenderLevel copies MaxZoomLevel;
        // for example, a zoom range of 1 to 5 gives Min 1, Max 5 and MaxRenderLevel 5.
        return new ZoomLevels{ 
          MinZoomLevel = z.MinZoomLevel, 
          MaxZoomLevel = z.MaxZoomLevel, 
          MaxRenderLevel = z.MaxZoomLevel };
      }
    }

    /// <summary>
    /// Returns nothing; all six arguments, including the raw importData string, go to the server
    /// unchanged.
    /// </summary>
    public void ImportXml(SessionContext sessionContext, int importType, Sms2Address importSource, string importUser, string importNode, string importData)
    {
      try
      {
        this.client.Server.ImportXml(sessionContext, importType, importSource, importUser, importNode, importData);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Overload with an extra Guid before the other arguments; C# picks it from the type of the
    /// second argument.
    /// </summary>
    public void ImportXml(SessionContext sessionContext, Guid guid, int importType, Sms2Address importSource, string importUser, string importNode, string importData)
    {
      try
      {
        this.client.Server.ImportXml(sessionContext, guid, importType, importSource, importUser, importNode, importData);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Sends a map of string values together with the picture identity; it has no session-fault
    /// clause.
    /// </summary>
    public void ResetPicture(SessionContext context, int customer, int site, string pictureItem, string clipItem, Dictionary<string, string> values)
    {
      try
      {
        this.client.Server.ResetPicture(context, customer, site, pictureItem, clipItem, values);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Returns the properties of one picture object as a map of strings.
    /// </summary>
    public Dictionary<string, string> GetObjectProperties(SessionContext sessionContext, int customer, int site, string pictureItem, string clipItem)
    {
      try
      {
        return this.client.Server.GetObjectProperties(sessionContext, customer, site, pictureItem, clipItem);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Dictionary<string, string>();
    }

    /// <summary>
    /// Returns the LayerOrder entries for a customer site in the order the server sends them.
    /// </summary>
    public List<LayerOrder> GetLayerOrder(SessionContext sessionContext, int customer, int site)
    {
      try
      {
        return this.client.Server.GetLayerOrder(sessionContext, customer, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<LayerOrder>();
    }

    /// <summary>
    /// The flags come back as the server produced them; the default is an empty array, so callers
    /// pairing it with cadBlockNames would see no entries.
    /// </summary>
    public bool[] CheckMappedAutoCadBlockNames(SessionContext context, int customer, int site, string[] cadBlockNames)
    {
      try
      {
        return this.client.Server.CheckMappedAutoCadBlockNames(context, customer, site, cadBlockNames);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new bool[0];
    }

    /// <summary>
    /// Array result for the given block names; the default is an empty array.
    /// </summary>
    public Sms2Address[] GetAutoCadBlockNameSegment(SessionContext context, int customer, int site, string[] cadBlockNames)
    {
      try
      {
        return this.client.Server.GetAutoCadBlockNameSegment(context, customer, site, cadBlockNames);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Sms2Address[0];
    }

    /// <summary>
    /// Looks up clips by picture name rather than by pictureItem and clipItem.
    /// </summary>
    public List<Sms2Address> GetClips(SessionContext context, int customer, int site, string pictureName)
    {
      try
      {
        return this.client.Server.GetClips(context, customer, site, pictureName);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// filterF3003 is passed on for the server to apply; the proxy filters nothing itself.
    /// </summary>
    public List<MapContent> GetMapContents(SessionContext context, int customer, int site, string pictureItem, string clipItem, bool filterF3003)
    {
      try
      {
        return this.client.Server.GetMapContents(context, customer, site, pictureItem, clipItem, filterF3003);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<MapContent>();
    }

    /// <summary>
    /// Checks a single address and returns false as the typed default.
    /// </summary>
    public bool IsF3003Address(SessionContext context, Sms2Address address)
    {
      try
      {
        return this.client.Server.IsF3003Address(context, address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Batch form of IsF3003Address; the parameter address is an array despite its singular name.
    /// </summary>
    public bool[] IsF3003Addresses(SessionContext context, Sms2Address[] address)
    {
      try
      {
        return this.client.Server.IsF3003Addresses(context, address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new bool[0];
    }

    /// <summary>
    /// subsystemFilter defaults to null and goes through as given, so the server receives null when
    /// the caller leaves it out.
    /// </summary>
    public List<Sms2Address> GetF3003Addresses(SessionContext context, int customer, List<int> subsystemFilter = null)
    {
      try
      {
        return this.client.Server.GetF3003Addresses(context, customer, subsystemFilter);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2Address>();
    }

    /// <summary>
    /// Existence check for one address.
    /// </summary>
    public bool IsExistingAddress(SessionContext context, Sms2Address address)
    {
      try
      {
        return this.client.Server.IsExistingAddress(context, address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Batch form of IsExistingAddress; the default is an empty array.
    /// </summary>
    public bool[] IsExistingAddresses(SessionContext context, Sms2Address[] address)
    {
      try
      {
        return this.client.Server.IsExistingAddresses(context, address);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new bool[0];
    }

    /// <summary>
    /// Fetches draw objects for a batch of addresses in one culture; it has no session-fault
    /// clause.
    /// </summary>
    public List<Sms2DrawObject> GetSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetSms2DrawObject(sessionContext, sms2Addresses, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2DrawObject>();
    }

    /// <summary>
    /// Subscribing form of GetSms2DrawObject, with the same arguments.
    /// </summary>
    public List<Sms2DrawObject> SubscribeSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeSms2DrawObject(sessionContext, sms2Addresses, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<Sms2DrawObject>();
    }

    /// <summary>
    /// The unsubscribe call also takes the culture, matching the arguments of the subscribe call.
    /// </summary>
    public void UnsubscribeSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeSms2DrawObject(sessionContext, sms2Addresses, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Sends a general unsubscribe for the session context; the proxy adds nothing but logging on
    /// failure.
    /// </summary>
    public void UnsubscribeAll(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAll(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Takes the segment as a string and returns an Sms2Segment object; the default is a newly
    /// constructed one.
    /// </summary>
    public Sms2Segment GetSms2Segment(SessionContext sessionContext, int customer, int site, string sms1Segment)
    {
      try
      {
        return this.client.Server.GetSms2Segment(sessionContext, customer, site, sms1Segment);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new Sms2Segment();
    }

    /// <summary>
    /// Selects by addrSystem and objectTypeId; every failure is logged as a communication error.
    /// </summary>
    public List<StyleSheetSet> GetStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetStyleSheetSets(sessionContext, customer, addrSystem, objectTypeId, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheetSet>();
    }

    /// <summary>
    /// Not a direct pass-through: it calls the server's GetStyleSheetSets with addrSystem and
    /// objectTypeId both fixed at -1, so customer 12 sends (context, 12, -1, -1, cultureLCID).
    /// </summary>
    public List<StyleSheetSet> GetAllStyleSheetSets(SessionContext sessionContext, int customer, int cultureLCID)
    {
      try
      {
        return this.client.Server.GetStyleSheetSets(sessionContext, customer, -1, -1, cultureLCID);
      }
      catch (Exception ex)
      {
        // The warning names GetAllStyleSheetSets, because GetCurrentMethod reports this proxy
        // method rather than the server operation it called.
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheetSet>();
    }

    /// <summary>
    /// Subscribing version with the same five arguments as GetStyleSheetSets.
    /// </summary>
    public List<StyleSheetSet> SubscribeStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID)
    {
      try
      {
        return this.client.Server.SubscribeStyleSheetSets(sessionContext, customer, addrSystem, objectTypeId, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return new List<StyleSheetSet>();
    }

    /// <summary>
    /// Counterpart of SubscribeStyleSheetSets, with the same arguments.
    /// </summary>
    public void UnsubscribeStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID)
    {
      try
      {
        this.client.Server.UnsubscribeStyleSheetSets(sessionContext, customer, addrSystem, objectTypeId, cultureLCID);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Cancels all style sheet set subscriptions for the session context.
    /// </summary>
    public void UnsubscribeAllStyleSheetSets(SessionContext sessionContext)
    {
      try
      {
        this.client.Server.UnsubscribeAllStyleSheetSets(sessionContext);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
    }

    /// <summary>
    /// Shared by every forwarded call: it logs the exception and the proxy method as a warning,
    /// then rethrows the same exception object, so it never returns normally.
    /// </summary>
    private void HandleCommunicationError(Exception exception, MethodBase method)
    {
      // The method argument is shown as its signature text, which keeps overloaded proxy methods
      // apart in the log.
      Logger.WarnFormatFast("Communication Error: {0} when calling {1}", exception, method);
      // This rethrow is why callers receive the exception rather than the typed default written
      // after each catch block.
      throw exception;
    }

    /// <summary>
    /// Works like HandleCommunicationError but uses the "Session Error" prefix; it is called only
    /// from catch clauses for FaultException&lt;SessionAuthenticationError&gt;.
    /// </summary>
    private void HandleSessionError(Exception exception, MethodBase method)
    {
      Logger.WarnFormatFast("Session Error: {0} when calling {1}", exception, method);
      throw exception;
    }

    /// <summary>
    /// Version from the async interface that returns an SmsObjectsAsyncData result; unlike the
    /// synchronous GetSms2Objects, it handles session faults separately.
    /// </summary>
    public SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
    {
      try
      {
        return this.client.Server.GetSms2ObjectsAsync(sessionContext, customer, cultureLCID, graphicsDeviceSetsOnly, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      // The default here is null, not an empty object, so callers would need a null check if it
      // were ever returned.
      return null;
    }

    /// <summary>
    /// Overload of the async request that adds a list of subsystems.
    /// </summary>
    public SmsObjectsAsyncData GetSms2ObjectsAsync(SessionContext sessionContext, List<int> subsystem, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1)
    {
      try
      {
        return this.client.Server.GetSms2ObjectsAsync(sessionContext, subsystem, customer, cultureLCID, graphicsDeviceSetsOnly, site);
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return null;
    }

    /// <summary>
    /// Diagnostic interface method; it takes no session context but still has the session-fault
    /// clause.
    /// </summary>
    public bool InitProcessDiagnostic()
    {
      try
      {
        return this.client.Server.InitProcessDiagnostic();
      }
      catch (System.ServiceModel.FaultException<SessionAuthenticationError> ex)
      {
        this.HandleSessionError(ex, MethodInfo.GetCurrentMethod());
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return false;
    }

    /// <summary>
    /// Returns the process id object from the server; the default is null.
    /// </summary>
    public SmsObjectId GetProcessId()
    {
      try
      {
        return this.client.Server.GetProcessId();
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return null;
    }

    /// <summary>
    /// Returns the list of diagnostic method descriptions that the server publishes.
    /// </summary>
    public List<At.Soldera.Sms2.Shared.DynamicObjects.Diagnostic.DiagnosticMethodInfo> GetProcessDiagnosticMethods()
    {
      try
      {
        return this.client.Server.GetProcessDiagnosticMethods();
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return null;
    }

    /// <summary>
    /// Generic call by name: methodName and the parm array go to the server untouched and the
    /// string reply is returned; the proxy does no lookup or argument checking of its own.
    /// </summary>
    public string CallMethod(string methodName, object[] parm)
    {
      try
      {
        return this.client.Server.CallMethod(methodName, parm);
      }
      catch (Exception ex)
      {
        this.HandleCommunicationError(ex, MethodInfo.GetCurrentMethod());
      }
      return null;
    }
  }
}
