/*
 * Defines the duplex WCF contract through which draw clients reach the drawing data layer: a
 * session-bound service interface, the callback interface the service uses to push changes back,
 * and two small enums. Almost every operation takes a SessionContext first and declares
 * SessionAuthenticationError as a typed fault. Many operations come in Get, Subscribe and
 * Unsubscribe families whose key parameters reappear in the matching callback signatures.
 * Overloaded methods carry distinct OperationContract names so each has its own wire name, and
 * callbacks are one way, so the service does not wait on the client while notifying it.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.ServiceModel;
using At.Soldera.Sms2.Shared.Interfaces;
using At.Soldera.Sms2.Shared.Utils;
using At.Soldera.Sms2.Shared.Utils.WCF;

namespace At.Soldera.Sms2.Shared.DrawDataAccessLayer
{
    /// <summary>
    /// Members have no explicit values, so they number 0 to 3 in declaration order and
    /// SessionContextNull is what default(SessionCheckResult) or an unset field yields; reordering
    /// the members changes any stored or compared numbers.
    /// </summary>
    public enum SessionCheckResult
    {
        SessionContextNull,
        NoSession,
        SessionNotLoggedIn,
        SessionCheckOk
    }

    /// <summary>
    /// Values are set explicitly and do not follow declaration order (OBJECT_IMPORT is 21,
    /// GRAFIK_IMPORT 22, CUSTOMIZED_IMPORT 23). ImportXml takes the import type as a plain int, so
    /// a caller passes for example (int)ImportType.GRAFIK_IMPORT, which sends 22; changing a value
    /// here changes what is sent without any compile error.
    /// </summary>
    public enum ImportType
    {
        GRAFIK_IMPORT = 22,
        OBJECT_IMPORT = 21,
        CUSTOMIZED_IMPORT = 23
    }

    /// <summary>
    /// SessionMode.Required makes WCF refuse any binding that cannot carry a session, and
    /// CallbackContract needs a duplex binding so the service can call
    /// IDrawDataAccessLayerServiceCallback back over the same channel. The interface also inherits
    /// the members of the async, diagnostic and base interfaces listed after the colon.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IDrawDataAccessLayerServiceCallback))]
    public interface IDrawDataAccessLayerService : IDrawDataAccessLayerAsyncService, IGenericProcessDiagnosticService, IWcfBase
    {
        /// <summary>
        /// The FaultContract lets the service send a typed fault that a client catches as
        /// FaultException&lt;SessionAuthenticationError&gt; instead of a generic fault; the same
        /// attribute pair is repeated on every operation except GetCustomers and GetSites.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool InitDraw(SessionContext sessionContext);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool CloseDraw(SessionContext sessionContext);

        /// <summary>
        /// The UserDomain values returned here are the type LoginDrawUserDomain takes as its extra
        /// argument; otherwise that call takes the same customer, user and password as LoginDraw.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<UserDomain> GetUserDomains(SessionContext sessionContext, int customer);

        /// <summary>
        /// User name and password travel as plain string parameters, so whether they are protected
        /// on the wire depends on the transport or message security of the binding.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool LoginDraw(SessionContext sessionContext, int customer, string user, string pass);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool LoginDrawUserDomain(SessionContext sessionContext, int customer, string user, string pass, UserDomain domain);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool LogoutDraw(SessionContext sessionContext);

        /// <summary>
        /// GetCustomers and GetSites are the only operations that take no SessionContext and
        /// declare no SessionAuthenticationError fault, so a client can call them with nothing but
        /// an open channel.
        /// </summary>
        [OperationContract]
        Dictionary<int, string> GetCustomers();

        [OperationContract]
        Dictionary<int, string> GetSites(int customer);

        /// <summary>
        /// The result is written with its full System.Tuple name; callers read the pair
        /// positionally as Item1 (int) and Item2 (string).
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        System.Tuple<int, string> GetSms1Customer(SessionContext context, int customer, int site);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsF3003System(SessionContext context, int customer, int site);

        /// <summary>
        /// Name gives the operation a wire name different from the method name; generated proxies
        /// and non-.NET clients see GetSystemLocaleWithContext, so changing the Name breaks
        /// existing clients even when the C# method name stays the same.
        /// </summary>
        [OperationContract(Name = "GetSystemLocaleWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        CultureInfo GetSystemLocale(SessionContext sessionContext, int customer, int site);

        /// <summary>
        /// cultureLCID is the numeric Windows locale identifier, as in CultureInfo.LCID, passed as
        /// an int rather than a CultureInfo; en-US, for example, is 1033.
        /// </summary>
        [OperationContract(Name = "GetSubsystemsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<int, string> GetSubsystems(SessionContext context, int customer, int cultureLCID);

        /// <summary>
        /// GetSubsystems needs only customer and culture, GetObjectTypes adds a system id, and
        /// GetDeviceSets adds an objectTypeId on top of that, so each call takes one more filter
        /// than the one before.
        /// </summary>
        [OperationContract(Name = "GetObjectTypesWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<int, string> GetObjectTypes(SessionContext context, int system, int customer, int cultureLCID);

        [OperationContract(Name = "GetDeviceSetsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<int, string> GetDeviceSets(SessionContext context, int system, int objectTypeId, int customer, int cultureLCID);

        [OperationContract(Name = "GetPictureNameWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        string GetPictureName(SessionContext context, int customer, int site, string pictureItem, string clipItem, int cultureLCID);

        [OperationContract(Name = "GetPictureInfoWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        PictureInfo GetPictureInfo(SessionContext context, int customer, int site, string pictureItem, string clipItem, int cultureLCID);

        /// <summary>
        /// Batch form of GetPictureInfo: one pictureItem with several clipItems in a single round
        /// trip, returning a list instead of one PictureInfo.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<PictureInfo> GetPictureInfos(SessionContext sessionContext, int customer, int site, string pictureItem, string[] clipItems, int cultureLCID);

        /// <summary>
        /// site defaults to -1 here. Default parameter values are inserted by the C# compiler at
        /// each call site, so they only apply to callers compiled against this interface, and the
        /// value is then sent like any other argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        DataTable GetSms2Objects(SessionContext sessionContext, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);

        /// <summary>
        /// Overload filtered by a list of subsystems; WCF needs a unique operation name within a
        /// contract, so this overload is published as GetSms2ObjectsWithSubsystemList.
        /// </summary>
        [OperationContract(Name = "GetSms2ObjectsWithSubsystemList")]
        [FaultContract(typeof(SessionAuthenticationError))]
        DataTable GetSms2Objects(SessionContext sessionContext, List<int> subsystem, int customer, int cultureLCID, bool graphicsDeviceSetsOnly, int site = -1);

        /// <summary>
        /// Obsolete makes the compiler warn at each use, but the operation stays on the contract
        /// and existing clients can still call it; the replacement returns Sms2Address values
        /// instead of strings.
        /// </summary>
        [OperationContract(Name = "GetLayerMappingsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        [Obsolete("GetLayerMappings is deprecated, please use GetLayerMappingAdresses instead. See Test Report Nr. 4720")]
        Dictionary<int, string> GetLayerMappings(SessionContext context, int customer, int site = 0);

        /// <summary>
        /// site defaults to 0 here and in GetSms2Address and GetSms2Addresses, but to -1 in
        /// GetSms2Objects and the AutoCAD mapping calls, so omitting site does not send the same
        /// value everywhere.
        /// </summary>
        [OperationContract(Name = "GetLayerMappingAdressesWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<int, Sms2Address> GetLayerMappingAdresses(SessionContext context, int customer, int site = 0);

        [OperationContract(Name = "GetSms2AddressWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Sms2Address GetSms2Address(SessionContext context, int customer, int party, int subsystem, int unit, int device, int deviceSet, int site = 0);

        /// <summary>
        /// Batch counterpart of GetSms2Address: takes Sms1Address values where that call takes
        /// separate party, subsystem, unit, device and deviceSet numbers, and returns a list.
        /// </summary>
        [OperationContract(Name = "GetSms2Addresses")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetSms2Addresses(SessionContext context, int customer, Sms1Address[] addresses, int site = 0);

        /// <summary>
        /// The return type is a nullable KeyValuePair, so the result can be null and callers must
        /// check HasValue before reading Key or Value; GetProperties returns the whole set as a
        /// dictionary.
        /// </summary>
        [OperationContract(Name = "GetPropertyWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        KeyValuePair<string, string>? GetProperty(SessionContext context, string key);

        [OperationContract(Name = "GetPropertiesWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<string, string> GetProperties(SessionContext context);

        [OperationContract(Name = "GetDefaultSymbolTypeWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Sms2Address GetDefaultSymbolType(SessionContext context, Sms2Address sms2Address);

        /// <summary>
        /// Same argument and result types as GetDefaultSymbolType; the subscribe form is paired
        /// with the Unsubscribe calls below and with the DefaultSymbolChanged callback, which
        /// carries the same Sms2Address together with the new default symbol.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        Sms2Address SubscribeDefaultSymbolType(SessionContext sessionContext, Sms2Address sms2Address);

        /// <summary>
        /// Array forms handle several addresses in one round trip; UnsubscribeAllDefaultSymbolTypes
        /// takes only the session and no addresses.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> SubscribeDefaultSymbolTypes(SessionContext sessionContext, Sms2Address[] sms2Addresses);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeDefaultSymbolType(SessionContext sessionContext, Sms2Address sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeDefaultSymbolTypes(SessionContext sessionContext, Sms2Address[] sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAllDefaultSymbolTypes(SessionContext sessionContext);

        [OperationContract(Name = "GetLayersWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetLayers(SessionContext context, int customer, int site, int cultureLCID);

        /// <summary>
        /// F3003 layers, expand segments, F3003 segments and F3003 symbols each pair a list query
        /// by customer, site and culture with an Is test on a single Sms2Address; GetSegments has
        /// no such test.
        /// </summary>
        [OperationContract(Name = "GetF3003LayersWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetF3003Layers(SessionContext context, int customer, int site, int cultureLCID);

        [OperationContract(Name = "IsF3003LayerWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsF3003Layer(SessionContext context, Sms2Address sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetSegments(SessionContext context, int customer, int site, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetExpandSegment(SessionContext context, int customer, int site, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsExpandSegment(SessionContext context, Sms2Address sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetF3003Segment(SessionContext context, int customer, int site, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsF3003Segment(SessionContext context, Sms2Address sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetF3003Symbol(SessionContext context, int customer, int site, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsF3003Symbol(SessionContext context, Sms2Address sms2Address);

        [OperationContract(Name = "GetDefaultLayersWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetDefaultLayers(SessionContext context, Sms2Address sms2Address, int cultureLCID);

        /// <summary>
        /// Paired with UnsubscribeDefaultLayers and with the LayerChanged callback, which carries
        /// the same Sms2Address plus the new list of default layers.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> SubscribeDefaultLayers(SessionContext sessionContext, Sms2Address sms2Address, int cultureLCID);

        /// <summary>
        /// The array overload returns a list of address lists where the single form returns one
        /// list, and is published as SubscribeDefaultLayersList because it shares its method name.
        /// </summary>
        [OperationContract(Name = "SubscribeDefaultLayersList")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<List<Sms2Address>> SubscribeDefaultLayers(SessionContext sessionContext, Sms2Address[] sms2Address, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeDefaultLayers(SessionContext sessionContext, Sms2Address sms2Address);

        [OperationContract(Name = "UnsubscribeDefaultLayersList")]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeDefaultLayers(SessionContext sessionContext, Sms2Address[] sms2Address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAllDefaultLayers(SessionContext sessionContext);

        /// <summary>
        /// The result is an array of StyleSheetId lists; the StyleSheetsIdsChanged callback has
        /// exactly these key parameters (customer, system, objectTypeId, deviceSet, cultureLCID)
        /// plus a value of the same array type.
        /// </summary>
        [OperationContract(Name = "GetStyleSheetIdsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<StyleSheetId>[] GetStyleSheetIds(SessionContext context, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<StyleSheetId>[] SubscribeStyleSheetsIds(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID);

        /// <summary>
        /// Takes StyleSheetId values in place of the customer, system, objectTypeId and deviceSet
        /// numbers and returns a list of the arrays the single form returns; published under its
        /// own name because it shares the method name.
        /// </summary>
        [OperationContract(Name = "SubscribeStyleSheetsIdsList")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<List<StyleSheetId>[]> SubscribeStyleSheetsIds(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeStyleSheetsIds(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID);

        [OperationContract(Name = "UnsubscribeStyleSheetsIdsList")]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeStyleSheetsIds(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAllStyleSheetsIds(SessionContext sessionContext);

        [OperationContract(Name = "GetStyleSheetWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        StyleSheet GetStyleSheet(SessionContext context, StyleSheetId styleSheetId, int deviceSet, int cultureLCID);

        /// <summary>
        /// Paired with UnsubscribeStyleSheet and with the StyleSheetChanged callback, which carries
        /// the same styleSheetId, deviceSet and cultureLCID plus the new StyleSheet; the array
        /// forms below take no deviceSet argument.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        StyleSheet SubscribeStyleSheet(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<StyleSheet> SubscribeStyleSheets(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeStyleSheet(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeStyleSheets(SessionContext sessionContext, StyleSheetId[] styleSheetIds, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAllStyleSheet(SessionContext sessionContext);

        [OperationContract(Name = "GetBackgroundColorWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        int GetBackgroundColor(SessionContext context, int customer, int site);

        /// <summary>
        /// Results are sent as a DataTable, so callers read columns by name from the table rather
        /// than through typed members.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        DataTable GetSymbols(SessionContext sessionContext, int customer, int site, int cultureLCID);

        [OperationContract(Name = "GetAutoCadLayerMappingsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        [Obsolete("GetAutoCadLayerMappings is deprecated, please use GetAutoCadLayerMappingAddresses instead. See Test Report Nr. 4720")]
        Dictionary<string, string> GetAutoCadLayerMappings(SessionContext context, int customer, int site = -1);

        /// <summary>
        /// Replacement for the obsolete call above: keys stay strings but values are Sms2Address
        /// instead of strings.
        /// </summary>
        [OperationContract(Name = "GetAutoCadLayerMappingAddressesWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<string, Sms2Address> GetAutoCadLayerMappingAddresses(SessionContext context, int customer, int site = -1);

        /// <summary>
        /// Takes one dictionary of CAD blocks and returns addresses; the overload below takes an
        /// array of such dictionaries plus a subscribeDefSymbolType flag, returns AcadBlockMapping
        /// values and is published as GetAutoCadBlockMappingsSubsc.
        /// </summary>
        [OperationContract(Name = "GetAutoCadBlockMappingsWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetAutoCadBlockMappings(SessionContext context, int customer, Dictionary<string, string> cadBlocks, int site = -1);

        [OperationContract(Name = "GetAutoCadBlockMappingsSubsc")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<AcadBlockMapping> GetAutoCadBlockMappings(SessionContext sessionContext, int customer, Dictionary<string, string>[] cadBlocksArray, bool subscribeDefSymbolType, int site = -1);

        [OperationContract(Name = "CheckForDeletionWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool CheckForDeletion(SessionContext context, int customer, int site, string pictureItem, string clipItem);
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool CheckAcl(SessionContext context, int customer, AclName acl);

        /// <summary>
        /// GetPictureZoomLevel returns a single ZoomLevel while GetZoomLevels returns a ZoomLevels
        /// value for the same picture and clip arguments.
        /// </summary>
        [OperationContract(Name = "GetPictureZoomLevelWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        ZoomLevel GetPictureZoomLevel(SessionContext context, int customer, int site, string pictureItem, string clipItem);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        ZoomLevels GetZoomLevels(SessionContext context, int customer, int site, string pictureItem, string clipItem);

        /// <summary>
        /// Returns nothing; XmlImportStatusChanged on the callback contract is the only member
        /// shown that carries XmlImportData.
        /// </summary>
        [OperationContract(Name = "ImportXmlWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        void ImportXml(SessionContext context, int importType, Sms2Address importSource, string importUser, string importNode, string importData);

        /// <summary>
        /// Same import as above with a caller-supplied Guid in front; published as
        /// ImportXmlWithContextAndGuid because it shares the method name.
        /// </summary>
        [OperationContract(Name = "ImportXmlWithContextAndGuid")]
        [FaultContract(typeof(SessionAuthenticationError))]
        void ImportXml(SessionContext sessionContext, Guid guid, int importType, Sms2Address importSource, string importUser, string importNode, string importData);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void ResetPicture(SessionContext context, int customer, int site, string pictureItem, string clipItem, Dictionary<string, string> values);

        [OperationContract(Name = "GetObjectPropertiesWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        Dictionary<string, string> GetObjectProperties(SessionContext context, int customer, int site, string pictureItem, string clipItem);

        [OperationContract(Name = "GetLayerOrderWithContext")]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<LayerOrder> GetLayerOrder(SessionContext context, int customer, int site);

        /// <summary>
        /// Array in, array out: a string array of CAD block names yields a bool array here and an
        /// Sms2Address array in GetAutoCadBlockNameSegment, each in one round trip.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool[] CheckMappedAutoCadBlockNames(SessionContext context, int customer, int site, string[] cadBlockNames);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        Sms2Address[] GetAutoCadBlockNameSegment(SessionContext context, int customer, int site, string[] cadBlockNames);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetClips(SessionContext context, int customer, int site, string pictureName);

        /// <summary>
        /// filterF3003 defaults to true, so a caller that omits it sends true.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<MapContent> GetMapContents(SessionContext context, int customer, int site, string pictureItem, string clipItem, bool filterF3003 = true);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsF3003Address(SessionContext context, Sms2Address address);
        
        /// <summary>
        /// Batch form of IsF3003Address, returning one bool array for a whole address array;
        /// IsExistingAddresses below follows the same shape.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool[] IsF3003Addresses(SessionContext context, Sms2Address[] address);

        /// <summary>
        /// subsystemFilter defaults to null, so a caller that omits it sends null rather than an
        /// empty list.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2Address> GetF3003Addresses(SessionContext context, int customer, List<int> subsystemFilter = null);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool IsExistingAddress(SessionContext context, Sms2Address address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        bool[] IsExistingAddresses(SessionContext context, Sms2Address[] address);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2DrawObject> GetSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID);

        /// <summary>
        /// Paired with UnsubscribeSms2DrawObject, which takes the same addresses and cultureLCID,
        /// so a caller must pass the culture it subscribed with.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<Sms2DrawObject> SubscribeSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeSms2DrawObject(SessionContext sessionContext, Sms2Address[] sms2Addresses, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAll(SessionContext sessionContext);

        /// <summary>
        /// Takes the segment as a string and returns an Sms2Segment.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        Sms2Segment GetSms2Segment(SessionContext sessionContext, int customer, int site, string sms1Segment);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<StyleSheetSet> GetStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID);

        /// <summary>
        /// Paired with UnsubscribeStyleSheetSets and with the StyleSheetSetChanged callback, whose
        /// system parameter takes the value passed here as addrSystem.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        List<StyleSheetSet> SubscribeStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeStyleSheetSets(SessionContext sessionContext, int customer, int addrSystem, int objectTypeId, int cultureLCID);

        [OperationContract]
        [FaultContract(typeof(SessionAuthenticationError))]
        void UnsubscribeAllStyleSheetSets(SessionContext sessionContext);
    }

    /// <summary>
    /// Implemented by the client. Every member is IsOneWay, so each returns void, the service does
    /// not wait for the client to process it, and an exception thrown in the client handler does
    /// not come back to the service as a reply.
    /// </summary>
    public interface IDrawDataAccessLayerServiceCallback : IGenericProcessDiagnosticServiceCallback
    {
        /// <summary>
        /// ObjectChanged and SymbolsChanged carry no arguments at all, so a client only learns that
        /// something changed and has to query again for the new data.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ObjectChanged();
        [OperationContract(IsOneWay = true)]
        void SymbolsChanged();
        [OperationContract(IsOneWay = true)]
        void DefaultSymbolChanged(SessionContext sessionContext, Sms2Address sms2Address, Sms2Address defaultSymbol);
        [OperationContract(IsOneWay = true)]
        void LayerChanged(SessionContext sessionContext, Sms2Address sms2Address, List<Sms2Address> defaultLayers);
        [OperationContract(IsOneWay = true)]
        void StyleSheetsIdsChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int deviceSet, int cultureLCID, List<StyleSheetId>[] styleSheetId);
        [OperationContract(IsOneWay = true)]
        void StyleSheetChanged(SessionContext sessionContext, StyleSheetId styleSheetId, int deviceSet, int cultureLCID, StyleSheet styleSheet);
        [OperationContract(IsOneWay = true)]
        void StyleSheetSetChanged(SessionContext sessionContext, int customer, int system, int objectTypeId, int cultureLCID, List<StyleSheetSet> styleSheetSet);
        /// <summary>
        /// Carries SmsObjectsAsyncData back to the client through the callback channel, since a
        /// one-way call cannot return a value.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetSms2ObjectsAsyncReply(SessionContext sessionContext, SmsObjectsAsyncData data);
        /// <summary>
        /// Carries only the session and no mapping data, so a client has to call
        /// GetAutoCadBlockMappings or GetAutoCadLayerMappingAddresses again to see what changed.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AutoCadBlockMappingChanged(SessionContext sessionContext);
        [OperationContract(IsOneWay = true)]
        void XmlImportStatusChanged(SessionContext sessionContext, XmlImportData data);
    }
}
