/*
 * Declares the archive side's contracts: a client-side proxy abstraction with start/stop, an
 * online flag and a change event; a session-bound duplex WCF service whose callbacks go through
 * IArchiveServiceCallback; the full field set of one archive entry; and a factory that builds
 * entries from events, meta status updates, comments and other archive entries. Service and
 * callback each expose one one-way operation, so neither side waits for a reply.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.ServiceModel;
using At.Soldera.Sms2.Shared.Base;
using At.Soldera.Sms2.Shared.Interfaces.Exceptions;
using At.Soldera.Sms2.Shared.Utils.WCF;
using At.Soldera.Sms2.Shared.DynamicObjects.Message;
using At.Soldera.Sms2.Shared.DynamicObjects.Element;
using At.Soldera.Sms2.Shared.DynamicObjects.Archive;

namespace At.Soldera.Sms2.Shared.Interfaces
{
    /// <summary>
    /// IsOnline is a property while IsConnected is a method; OnlineChanged is the only
    /// notification, so a consumer reads IsOnline again inside the handler to get the new state.
    /// </summary>
    public interface IArchiveServiceProxy
    {
        string Uri { get; }
        bool IsOnline { get; }
        void Start();
        void Stop();
        bool IsConnected();
        void Method1();
        event EventHandler OnlineChanged;
    }

    /// <summary>
    /// SessionMode.Required makes the host reject bindings without sessions, and CallbackContract
    /// makes the contract duplex; ConfigurationName is the contract name the endpoint configuration
    /// must use.
    /// </summary>
    [ServiceContract(ConfigurationName = "SmsArchiveService", SessionMode = SessionMode.Required, CallbackContract = typeof(IArchiveServiceCallback))]
    public interface IArchiveService : IWcfBase,
                                  IBaseService
    {
        /// <summary>
        /// One-way means the caller returns once the message is sent and gets no result and no
        /// fault back.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Method1();
    }

    /// <summary>
    /// ServiceKnownType registers these exception types with the serializer for the callback
    /// operations, so instances of them can be recognized when they cross the channel.
    /// </summary>
    [ServiceKnownType(typeof(ClientNotFoundException))]
    [ServiceKnownType(typeof(ClientSecurityException))]
    [ServiceKnownType(typeof(ClientAlreadyConnectedException))]
    [ServiceKnownType(typeof(ClientRemovedException))]
    [ServiceKnownType(typeof(ClientRetryLaterException))]
    public interface IArchiveServiceCallback : IBaseNotification
    {
        [OperationContract(IsOneWay = true)]
        void Method1CallBack();
    }

    public interface IArchiveEntry
    {
        ArchiveEntryType MessageType { get; set; }
        DateTime DateUtc { get; set; }
        DateTimeWithTimeZoneInfo DateOriginalLocal { get; set; }
        string User { get; set; }
        string UserItem { get; set; }
        string UserLong { get; set; }
        string InitiatorItem { get; set; }
        string InitiatorLong { get; set; }
        string LocationText { get; set; }
        string StatusText { get; set; }
        string PortText { get; set; }
        string TechnicalText { get; set; }
        int Counter { get; set; }
        int Customer { get; set; }
        int Site { get; set; }
        int Instance { get; set; }
        string Item { get; set; }
        int Subsystem { get; set; }
        int ObjectType { get; set; }
        int Category { get; set; }
        int DisplayCategory { get; set; }
        int Function { get; set; }
        int Status { get; set; }
        MetaStatusBits MetaStatus { get; set; }
        List<string> Tags { get; set; }
        List<string> Mtags { get; set; }
        byte InitiationFlag { get; set; }
        /// <summary>
        /// The flag is a separate settable property; nothing in the interface ties it to the Tags
        /// list, and the same holds for HasMtags, HasAnnex and HasAccessSpecificData.
        /// </summary>
        bool HasTags { get; set; }
        bool HasMtags { get; set; }
        List<KeyValuePair<string, string>> Annexes { get; set; }
        bool HasAnnex { get; set; }
        int DeviceSet { get; set; }
        string EventId { get; set; }
        EnumMessageSemantics Semantic { get; set; }
        bool IsAccess { get; set; }
        List<KeyValuePair<string, string>> AccessSpecificData { get; set; }
        bool HasAccessSpecificData { get; set; }
    }

    /// <summary>
    /// The out modifier makes the factory covariant, so an IArchiveEntryFactory&lt;SomeEntry&gt;
    /// can be used where IArchiveEntryFactory&lt;IArchiveEntry&gt; is expected; this is legal
    /// because T only appears as a return type.
    /// </summary>
    public interface IArchiveEntryFactory<out T> where T : IArchiveEntry
    {
        /// <summary>
        /// Overloads are chosen by the static type of the argument at compile time; archiveaction
        /// is typed object, so its meaning is left to the implementation.
        /// </summary>
        T CreateNewArchiveEntry(IArchiveEntry entry, object archiveaction);
        T CreateNewArchiveEntry(SmsEvent smsevent);
        T CreateNewArchiveEntry(MetaStatusUpdate metastatus);
        T CreateNewArchiveEntry(ArchiveEntryType archivetype, object archiveaction, string addedText, string removedText);
        T CreateNewArchiveEntry(UserCommentMessage usercomment);
        T CreateNewArchiveEntry(ConfigMinutesMessage usercomment, int customer, int site, int instance);
        T CreateNewArchiveEntry(LogbookComment logbookcomment);
    }
}
