/*
 * Declares the central service contracts: a client proxy abstraction, the session-bound duplex WCF
 * contract that combines several service interfaces, and the callback contract the central side
 * uses to push states, downlinks, comments and meta status changes to clients. Proxy methods take
 * filters as expression trees over SmsObjectId and a parameter array, while the wire contract
 * carries the filter as a string with the same parameter array. Most operations on both sides are
 * one-way, so the sender gets no result and no fault; GetVersion, the subscribe calls and the
 * callback ErrorMessage are request-reply.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ServiceModel;
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using At.Soldera.Sms2.Shared.DynamicObjects.Scheduler;
using At.Soldera.Sms2.Shared.DynamicObjects.Subsystem;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    /// <summary>
    /// Besides IsOnline, the proxy exposes IsReady; only OnlineChanged is raised, so readiness has
    /// to be polled.
    /// </summary>
    public interface ICentralServiceProxy
    {
        string Uri { get; }
        bool IsOnline { get; }
        bool IsReady { get; }
        void Start();
        void Stop();
        bool IsConnected();

        void ExitApplication(string reason, bool restart);

        void GenerateUplink(Uplink uplink);

        void GenerateUplinkSequence(List<Uplink> uplinks);
        void GenerateDownlink(Downlink downlink, UserComment userComment = null, LogbookComment logbookComment = null);
        void UnsubscribeAllAddressStates();
        /// <summary>
        /// The filter receives each object id plus the parameters array, so values used inside the
        /// expression are passed separately in parameters rather than captured; the call returns
        /// the matching states directly.
        /// </summary>
        ICollection<SmsState> Subscribe(string id, Expression<Func<SmsObjectId, object[], bool>> filter,
                                        object[] parameters,
                                        bool subscribeAddressStateChanges, bool enableConnectionElements,
                                        bool enableDownlinks, SubscribeStrategy strategy);
        /// <summary>
        /// Takes the same arguments as Subscribe but returns only a bool instead of the state
        /// collection.
        /// </summary>
        bool SubscribeAsynchronously(string id, Expression<Func<SmsObjectId, object[], bool>> filter, object[] parameters, bool subscribeAddressStateChanges,
                                     bool enableConnectionElements,
                                     bool enableDownlinks, SubscribeStrategy strategy);

        void Init(SmsObjectId obj);
        void SetReady(List<int> listofsubsystems = null, bool isInError = false, string annex = null, bool restart = false);

 
        SmsState GetStatus(SmsObjectId id);

        void SetFollowUpTime(Uplink uplink, DateTimeWithTimeZoneInfo date, SmsObjectId workstation, SmsObjectId user);
        void SetEchoTimeOut(int timervalue);
        void AddUserComment(SmsObjectId objId, int deviceset, EventId eventId, UserComment userComment);

        void AddLogbookComment(LogbookComment logbookComment);

        void Remove(Expression<Func<SmsObjectId, object[], bool>> filter, object[] parameters);
        void RemoveSingleObject(SmsObjectId obj);

        /// <summary>
        /// The two masks let one call set some bits and clear others; initiationData is optional.
        /// </summary>
        void SetMetaStatusBit(SmsObjectId obj, MetaStatusBits setMask, MetaStatusBits resetMask, InitiationData initiationData = null);
        void SetMetaStatusBit4DeviceSet(SmsObjectId obj, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, EventId eventId = null, InitiationData initiationData = null);
        /// <summary>
        /// Applies the same set and reset masks to every object matched by the filter for one
        /// device set.
        /// </summary>
        void SetMetaStatusBitByFilter(Expression<Func<SmsObjectId, object[], bool>> filter, object[] parameters, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, InitiationData initiationData = null);

        void ScheduleStatusRequest(SubsystemCode subsystem, SchedulerMode mode, int prio, SchedulerDriverContext context);
        void StatusRequestFinished(SchedulerContext context);

        event EventHandler OnlineChanged;
    }

    /// <summary>
    /// The contract also includes the operations declared in the interfaces it extends;
    /// ConfigurationName is the name endpoint configuration must use, and the session requirement
    /// excludes session-less bindings.
    /// </summary>
    [ServiceContract(ConfigurationName = "SmsCentralService", SessionMode = SessionMode.Required, CallbackContract = typeof(ICentralServiceCallback))]
    public interface ICentralService : IWcfBase,
                           IBaseService,
                           IEventNotificationService,
                           IDownlinkService,
                           ISchedulerService,
                           IMetaStatusService,
                           IObjectService
    {
        [OperationContract]
        String GetVersion();

        [OperationContract(IsOneWay = true)]
        void Init(SmsObjectId obj);
        /// <summary>
        /// Default values on an operation are a C# compile-time feature and are not part of the
        /// service description, so callers through generated proxies supply every argument.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SetReady(List<int> listofsubsystems = null, bool isInError = false, string annex = null, bool restart = false);
 
        [OperationContract(IsOneWay = true)]
        void ExitApplication(string reason, bool restart);

        /// <summary>
        /// Request-reply, returning the state of one object for one device set.
        /// </summary>
        [OperationContract()]
        SmsState SubscribeSingleAddressState(SmsObjectId system, int deviceSet, SubscribeStrategy strategy);

        /// <summary>
        /// Same as the proxy's Subscribe, but the filter travels as a string because an expression
        /// tree is not sent over the wire here.
        /// </summary>
        [OperationContract()]
        ICollection<SmsState> Subscribe(string id, string filter, object[] parameters,
                                        bool subscribeAddressStateChanges, bool enableConnectionElements,
                                        bool enableDownlinks, SubscribeStrategy strategy);

        [OperationContract()]
        
        bool SubscribeAsynchronously(string id, string filter, object[] parameters, bool subscribeAddressStateChanges,
                                     bool enableConnectionElements,
                                     bool enableDownlinks, SubscribeStrategy strategy);

        /// <summary>
        /// One-way, so the caller cannot tell whether the unsubscribe succeeded.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void UnsubscribeAllAddressStates();
    }


    /// <summary>
    /// Registers the client exceptions with the serializer for callback operations so they can be
    /// recognized on the channel.
    /// </summary>
    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientRetryLaterException))]
    public interface ICentralServiceCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void Start();
        
        [OperationContract(IsOneWay = true)]
        void ExitApplication(string reason, bool restart);

        [OperationContract(IsOneWay = true)]
        void DownlinkReceived(Downlink downlink);

        [OperationContract(IsOneWay = true)]
        void StatusUpdate(Uplink uplink);

        /// <summary>
        /// Delivers many states in one message; the flag tells the receiver what kind of
        /// subscription update it is.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void StatusUpdateSequence(ICollection<SmsState> smsState, SubscriptionUpdateFlag flag);

        [OperationContract(IsOneWay = true)]
        void UserCommentAdded(SmsObjectId smsObjectId, int deviceset, EventId eventId, UserComment userComment, DateTimeWithTimeZoneInfo centralTimeStamp, bool forDownlink);        

        [OperationContract(IsOneWay = true)]
        void LogbookCommentAdded(LogbookComment logbookComment);

        /// <summary>
        /// The one two-way callback: the central side waits until the client returns the Boolean.
        /// </summary>
        [OperationContract(IsOneWay = false)]
        Boolean ErrorMessage(String reason, Exception exception);

        [OperationContract(IsOneWay = true)]
        void RemovedObject(SmsObjectId id);

        [OperationContract(IsOneWay = true)]
        void MetaStatusUpdate(string filter, object[] parameters, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, DateTimeWithTimeZoneInfo centralTimeStamp, InitiationData initiationData);

        /// <summary>
        /// Carries a second filter with its own parameters and a bool beside the first pair.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void MetaStatusUpdateEx(string filter, object[] parameters, string filteraddon, object[] parametersaddon, bool filteroperationand, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, DateTimeWithTimeZoneInfo centralTimeStamp, InitiationData initiationData);

        [OperationContract(IsOneWay = true)]
        void MetaStatusUpdateDeviceSet(SmsObjectId id, int deviceset, MetaStatusBits setMask, MetaStatusBits resetMask, EventId eventId, DateTimeWithTimeZoneInfo centralTimeStamp, InitiationData initiationData);

        /// <summary>
        /// One-way, so the central side does not wait for the status request to run.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void DoStatusRequest(SchedulerDriverContext drivercontext, SchedulerContext context, int prio);

        [OperationContract(IsOneWay = true)]
        void InitStatusRequest(DateTimeWithTimeZoneInfo timestamp);
    }
}
