/*
 * Wraps a native communication library as one managed process object. StartProcess fills a
 * settings record shared with native code, hands it to native code along with a table of callback
 * delegates, and starts the native process. Native threads then call static methods here, which
 * turn each incoming message, session state change or thread lifecycle step into a .NET event. An
 * incoming message goes first to the general Message event and reaches a typed event, chosen by
 * message type and internal subtype, only if Message leaves it unhandled. Sessions are created on
 * first use and cached until StopProcess, which takes a write lock so that no dispatch is running
 * while the native process stops.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using log4net;
using System.Threading;
using System.Data.SqlClient;

namespace Dvs.Comm
{
    /// <summary>
    /// Subclasses can override the protected On methods to change the result sent back to native
    /// code without subscribing to any event. Only one instance may exist, because every static
    /// callback reaches the object through the static instance field.
    /// </summary>
    public class DvsProcess
    {
        static readonly ILog logger = LogManager.GetLogger(typeof(DvsProcess));

        /// <summary>
        /// Set by the constructor and read by every static callback. Nothing in this class clears
        /// it, so once constructed it stays set for the life of the application domain, even after
        /// StopProcess.
        /// </summary>
        static DvsProcess instance = null;
        /// <summary>
        /// Managed session wrappers keyed by session id. GetSession and GetSessionEx fill it under
        /// lock(sessions), and StopProcess empties it after shutting down each entry.
        /// </summary>
        readonly Dictionary<DVS_T_SessionID, DvsSession> sessions = new Dictionary<DVS_T_SessionID, DvsSession>();

        /// <summary>
        /// Passed by reference to initProcess3, where the five delegates are marshalled as function
        /// pointers in declaration order. Sequential layout with Pack = 1 fixes that order, so
        /// reordering or inserting fields changes what native code finds at each position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        class Delegates
        {
            public HandleMessageDelegate HandleMessage;
            public PrepareProcessDelegate PrepareProcess;
            public StartThreadsDelegate StartThreads;
            public StopThreadsDelegate StopThreads;
            public SessionStateDelegate SessionState;
        }

        /// <summary>
        /// Handle of the native process object returned by initProcess3. It is Zero before the
        /// first start and again after StopProcess, and it is passed to every native call that
        /// works on the process.
        /// </summary>
        IntPtr internalObject = IntPtr.Zero;
        /// <summary>
        /// Settings record shared with native code. The setters and StartProcess overloads fill it,
        /// getInfoFromDb and initProcess3 take it by reference, and setInfo sends it again after
        /// PrepareProcess handlers run or ProcessId changes.
        /// </summary>
        DvsCommInit commInit = new DvsCommInit();
        /// <summary>
        /// Native callback threads read this without a lock, so volatile ensures that they see a
        /// write from StartProcess or StopProcess without a stale cached value.
        /// </summary>
        volatile bool isRunning;
        /// <summary>
        /// Static so that the static DispatchMessage can use it. Dispatches hold it for reading,
        /// several at once if needed, and StopProcess takes it for writing to wait until none is in
        /// progress.
        /// </summary>
        static readonly ReaderWriterLockSlim rwLock = new ReaderWriterLockSlim( LockRecursionPolicy.SupportsRecursion );

        /// <summary>
        /// The delegates are kept in instance fields so they stay reachable for as long as native
        /// code holds function pointers to them. A delegate referenced only by the temporary
        /// Delegates record could be garbage collected, and a later native callback would then jump
        /// into freed code.
        /// </summary>
        HandleMessageDelegate handleMessage = new HandleMessageDelegate( DispatchMessage );
        PrepareProcessDelegate prepareProcess = new PrepareProcessDelegate( PrepareProcessCallback );
        StartThreadsDelegate startThreads = new StartThreadsDelegate( StartThreadsCallback );
        StopThreadsDelegate stopThreads = new StopThreadsDelegate( StopThreadsCallback );
        SessionStateDelegate sessionState = new SessionStateDelegate( SessionStateCallback );

        /// <summary>
        /// These lifecycle events and all the message events below are raised from native
        /// callbacks. Their handlers therefore run on the calling native thread, not on the thread
        /// that called StartProcess.
        /// </summary>
        public event EventHandler PrepareProcess;
        public event EventHandler StartThreads;
        public event EventHandler StopThreads;
        public event EventHandler<SessionStateChangedEventArgs> SessionStateChanged;

        /// <summary>
        /// Offered every incoming message first. If a handler sets Result to anything but
        /// UNHANDLED, none of the typed events below is raised for that message.
        /// </summary>
        public event EventHandler<MessageEventArgs> Message;
        public event EventHandler<MessageBinaryEventArgs> MessageBinary;

        public event EventHandler<MessageEventArgs> MessageSSDUp;
        public event EventHandler<MessageDeviceEventArgs> MessageSSDCommand;
        public event EventHandler<MessageDeviceEventArgs> MessageSSDEvent;
        public event EventHandler<MessageDeviceEventArgs> MessageSSDStatusUpdate;
        public event EventHandler<MessageEventArgs> MessageSSDStatusRequest;
        public event EventHandler<MessageEventArgs> MessageSSDDisconnect;

        public event EventHandler<MessageLicenseEventArgs> MessageLicenseRequest;
        public event EventHandler<MessageLicenseEventArgs> MessageLicenseResponse;

        public event EventHandler<MessageTransmitCommandEventArgs> MessageConnectSink;
        public event EventHandler<MessageTransmitResponseEventArgs> MessageConnectSinkAck;
        public event EventHandler<MessageTransmitCommandEventArgs> MessageDisconnectSink;
        public event EventHandler<MessageTransmitResponseEventArgs> MessageDisconnectSinkAck;

        public event EventHandler<MessageTransmitCommandEventArgs> MessageConnectSource;
        public event EventHandler<MessageTransmitResponseEventArgs> MessageConnectSourceAck;
        public event EventHandler<MessageTransmitCommandEventArgs> MessageDisconnectSource;
        public event EventHandler<MessageTransmitResponseEventArgs> MessageDisconnectSourceAck;

        public event EventHandler<MessageTransmitRequestEventArgs> MessageTransmitRequest;
        public event EventHandler<MessageTransmitRequestAckEventArgs> MessageTransmitRequestAck;
        public event EventHandler<MessageTransmitRequestEventArgs> MessageTransmitCancel;
        public event EventHandler<MessageTransmitRequestAckEventArgs> MessageTransmitCancelAck;
        public event EventHandler<MessageEmAsciiEventArgs> MessageEmAscii;

        public event EventHandler<MessageScheduleEventArgs> MessageScheduleQueryAck;
        public event EventHandler<MessageScheduleEventArgs> MessageSchedulePingAck;
        public event EventHandler<MessageScheduleEventArgs> MessageScheduleDefineAck;
        public event EventHandler<MessageScheduleEventArgs> MessageScheduleQuery;
        public event EventHandler<MessageScheduleEventArgs> MessageScheduleDelete;

        public event EventHandler<MessageDbReplRequestEventArgs> MessageDbReplRequest;
        public event EventHandler<MessageDbReplResponseEventArgs> MessageDbReplResponse;
        public event EventHandler<MessageDbVersionEventArgs> MessageDbVersion;
        public event EventHandler<MessageDbUpdatedEventArgs> MessageDbUpdated;

        public event EventHandler<MessageStoreEventlineEventArgs> MessageStoreEventline;
        /// <summary>
        /// Raised by OnMessageStoreArchiveAction for MSG_DVS_STORE_ARCHIVEACTION messages, under
        /// this exact spelling.
        /// </summary>
        public event EventHandler<MessageStoreArchiveActionEventArgs> MessageStoreArchvieAction;

        public event EventHandler<MessageInitSmsCommEventArgs> MessageInitSmsComm;

        public event EventHandler<MessageFrameResponseEventArgs> MessageFrameResponse;
        public event EventHandler<MessageFrameConfirmEventArgs> MessageFrameConfirm;
        public event EventHandler<MessageFrameResponseIntermediateEventArgs> MessageFrameResponseIntermediate;
        public event EventHandler<MessageFrameConfirmIntermediateEventArgs> MessageFrameConfirmIntermediate;

        public event EventHandler<MessageErrorEventArgs> MessageError;

        public event EventHandler<MessageArcSegStatEventArgs> MessageArcSegStatRequest;
        public event EventHandler<MessageArcSegStatEventArgs> MessageArcSegStatResponse;

        public event EventHandler<MessageCmdControlEventArgs> MessageCommandControl;
        public event EventHandler<MessageCmdReplyEventArgs> MessageCommandReply;
        public event EventHandler<MessageCameraControlEventArgs> MessageCameraControl;


        /// <summary>
        /// The StartProcess overloads that take a central host overwrite both the ID and the Unit
        /// of this id, so a value set here is kept only by the database-backed start.
        /// </summary>
        public DVS_T_SessionID ProcessId
        {
            get { return commInit.OwnSessionID; }
            set
            {
                if( isRunning )
                {
                    throw new Exception( "ProcessId may not be modified when already started" );
                }

                commInit.OwnSessionID = value;

                // Pushes the new id to native code only when a native process object exists.
                // Before the first start, the value waits in commInit until initProcess3 reads it.
                if( internalObject != IntPtr.Zero )
                {
                    setInfo( internalObject, ref commInit );
                }
            }
        }

        /// <summary>
        /// Read-only here. In this class only the central-host StartProcess overloads write it,
        /// though getInfoFromDb also receives commInit by reference.
        /// </summary>
        public int SiteId
        {
            get { return commInit.SiteID; }
        }

        public string PropertiesFileName
        {
            get { return commInit.PropertiesFileName; }
            set
            {
                if( isRunning )
                {
                    throw new Exception( "PropertiesFileName may not be modified when already started" );
                }

                // Unlike ProcessId, this is not pushed through setInfo. It reaches native code
                // only with the whole record at the next initProcess3 or setInfo call.
                commInit.PropertiesFileName = value;
            }
        }

        /// <summary>
        /// Returns the stored connection string with every Provider part removed, so the result can
        /// be used with SqlClient-style connections that do not accept that keyword.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                string newCS = string.Empty;
                string cs = commInit.ConnectionString;

                // The match is case-insensitive and only at the start of a part: "Provider=X;Data
                // Source=a;Initial Catalog=b" becomes "Data Source=a;Initial Catalog=b". Empty
                // parts are kept, so "a;;b" comes back unchanged. If the stored string is null,
                // Split throws.
                foreach( string part in cs.Split( ';' ) )
                {
                    string lowerString = part.ToLower();
                    if( !lowerString.StartsWith( "provider=" ) )
                    {
                        if( newCS.Length > 0 )
                        {
                            newCS += ";";
                        }

                        newCS += part;
                    }
                }

                return newCS;
            }
            // Stored exactly as given, Provider part included. Only the getter filters.
            set { commInit.ConnectionString = value; }
        }

        public string RegPath
        {
            get { return commInit.RegPath; }
        }

        /// <summary>
        /// The central-host StartProcess overloads overwrite this with their centralPort argument.
        /// </summary>
        public int PortBase
        {
            get { return commInit.PortBase; }
            set { commInit.PortBase = value; }
        }

        /// <summary>
        /// Written only by the central-host StartProcess overloads, which store centralHost here.
        /// </summary>
        public string OtherNodeName
        {
            get { return commInit.OthernodeName; }
        }

        public bool IsMasterNode
        {
            get { return true; }
        }

        public bool IsRedundant
        {
            get { return true; }
        }

        public int NodeCount
        {
            get { return 1; }
        }

        /// <summary>
        /// Registers this object as the target of the static native callbacks. Constructing a
        /// second object throws, even after the first has been stopped.
        /// </summary>
        public DvsProcess()
        {
            if( instance != null )
            {
                throw new Exception( "DvsProcess may be instantiated only once" );
            }

            instance = this;
        }

		/// <summary>
		/// Returns the cached wrapper for the id, or asks native code for a session handle on the
		/// current process object and caches a new wrapper around it. DispatchMessage and
		/// SessionStateCallback call this on every callback, so ids that are already known cost
		/// only a dictionary lookup.
		/// </summary>
		public DvsSession GetSession( DVS_T_SessionID inSessionId )
        {
            // callbacks of several native threads may ask for a new session at once
            lock( sessions )
            {
                DvsSession dvsSession;

                if( sessions.TryGetValue( inSessionId, out dvsSession ) )
                {
                    return dvsSession;
                }

                IntPtr internalSessionObject = getSession( internalObject, inSessionId.ID, inSessionId.Unit );
                dvsSession = new DvsSession( inSessionId, internalSessionObject );
                // Add cannot find a duplicate key here, because the lookup and the insert happen
                // under the same lock.
                sessions.Add( inSessionId, dvsSession );

                return dvsSession;
            }
        }

        /// <summary>
        /// Same lookup as GetSession, but a newly created wrapper also receives the source process
        /// id and unit. If the id is already cached by either method, those extra arguments are
        /// ignored and the existing wrapper is returned unchanged.
        /// </summary>
        public DvsSession GetSessionEx( DVS_T_SessionID inSessionId, LSS_T_Process_ID sourcePrcId, uint sourceUnit )
        {
            // callbacks of several native threads may ask for a new session at once
            lock( sessions )
            {
                DvsSession dvsSession;

                if( sessions.TryGetValue( inSessionId, out dvsSession ) )
                {
                    return dvsSession;
                }

                IntPtr internalSessionObject = getSession( internalObject, inSessionId.ID, inSessionId.Unit );
                dvsSession = new DvsSession( inSessionId, internalSessionObject, sourcePrcId, sourceUnit ); // included exstension to STATUSREQUEST message 
                sessions.Add( inSessionId, dvsSession );

                return dvsSession;
            }
        }

        /// <summary>
        /// Database-backed start with a frame queue size of 0 for both queues.
        /// </summary>
        public void StartProcess()
        {
            StartProcess( 0 );
        }

        /// <summary>
        /// Lets native getInfoFromDb fill commInit first. It then sets both frame queue sizes to
        /// framequeueSize, replacing whatever the lookup stored in those two fields.
        /// </summary>
        public void StartProcess( int framequeueSize )
        {
            if( isRunning )
            {
                throw new Exception( "DVS process is already running" );
            }

            int rc = getInfoFromDb( ref commInit );
            // Clears all ADO.NET connection pools right after the native lookup and before rc is
            // checked, so this happens whether or not the lookup succeeded.
            SqlConnection.ClearAllPools();
            // A non-zero code aborts before any native process object is created. isRunning stays
            // false, so the call can be retried.
            if( rc != 0 )
            {
                throw new Exception( string.Format( "failed to get info from db (error {0} '{1}')", rc, commInit.ConnectionString ) );
            }

            commInit.FrameQueueSize = framequeueSize;
            commInit.FrameQueueSizeRelay = framequeueSize;

            // StartInternal runs before isRunning is set. Any message native code delivers before
            // StartInternal returns is therefore dropped by DispatchMessage's isRunning check, and
            // an exception from native setup leaves the object not running.
            StartInternal();

            isRunning = true;
        }

        /// <summary>
        /// Start that skips the database and builds the identity from the arguments: this process
        /// as a DVS_HI unit talking to a DVS_CENTRAL unit numbered by siteId.
        /// </summary>
        public void StartProcess( int hiId, string centralHost, int centralPort, int siteId, int frameQueueSize = 50, int frameQueueSizeRelay = 50, int encrypt = 0 )
        {
            if( isRunning )
            {
                throw new Exception( "DVS process is already running" );
            }

            commInit.OthernodeName = centralHost;
            commInit.PortBase = centralPort;
            commInit.SiteID = siteId;
            commInit.OwnSessionID.ID = LSS_T_Process_ID.PRC_DVS_HI;
            commInit.OwnSessionID.Unit = hiId * 10 + ( ProcessId.Unit % 10 );
            commInit.OtherSessionID.ID = LSS_T_Process_ID.PRC_DVS_CENTRAL;
            commInit.OtherSessionID.Unit = siteId;
            commInit.FrameQueueSize = frameQueueSize;
            commInit.FrameQueueSizeRelay = frameQueueSizeRelay;
            // Only this overload sets Encryption. The other starts leave whatever commInit already
            // holds.
            commInit.Encryption = encrypt;

            StartInternal();

            isRunning = true;
        }

        /// <summary>
        /// Start with fully explicit own and peer ids. The queue sizes are fixed at 50 and 30 and
        /// cannot be chosen by the caller.
        /// </summary>
        public void StartProcess( string centralHost, int centralPort, int siteId, LSS_T_Process_ID ownProcId, int ownUnit, LSS_T_Process_ID otherProcId, int otherUnit )
        {
            if( isRunning )
            {
                throw new Exception( "DVS process is already running" );
            }

            commInit.OthernodeName = centralHost;
            commInit.PortBase = centralPort;
            commInit.SiteID = siteId;
            commInit.OwnSessionID.ID = ownProcId;
            commInit.OwnSessionID.Unit = ownUnit;
            commInit.OtherSessionID.ID = otherProcId;
            commInit.OtherSessionID.Unit = otherUnit;
            commInit.FrameQueueSize = 50;
            commInit.FrameQueueSizeRelay = 30;

            StartInternal();

            isRunning = true;
        }

        public void StopProcess()
        {
            // Stopping an object that is not running is a no-op, so repeated calls are harmless.
            if (!isRunning)
               return;

                // Waits up to 30 seconds for running dispatches, which hold the read lock, to
                // finish. New dispatches block on the read lock meanwhile and, once they get it,
                // see isRunning false and drop their message.
                if( rwLock.TryEnterWriteLock( TimeSpan.FromSeconds( 30 ) ) )
                {
                    try
                    {
                        // Every cached session is shut down before the native process is stopped.
                        // This happens while the write lock is held, so no dispatch can use a
                        // session during its shutdown.
                        foreach( KeyValuePair<DVS_T_SessionID, DvsSession> item in sessions )
                        {
                            item.Value.Shutdown();
                        }

                        stopProcess( internalObject );
                        // With the handle zeroed, ProcessId's setter no longer calls setInfo on
                        // the stopped object, and a later StartProcess creates a new native
                        // object.
                        internalObject = IntPtr.Zero;
                        isRunning = false;
                        // Emptying the cache makes sessions requested after a restart fetch fresh
                        // native handles from the new process object.
                        sessions.Clear();
                        logger.DebugFormat( "All Sessions cleared {0} IntPtr:{1}", (sessions.Any() ? "N.O.K" : "o.k"), internalObject );
                    }
                    finally
                    {
                        rwLock.ExitWriteLock();
                    }
                }
                else
                {
                    logger.ErrorFormat( "Entering Critical Section to stop DVS Process timed out! (30 seconds)" );
                    // the native process still runs: it stays running, to be stopped again
                    return;
                }

                isRunning = false;
        }

        /// <summary>
        /// Returns the raw native process handle, which is Zero unless the process is started.
        /// </summary>
        public IntPtr GetIntPtr()
        {
            return internalObject;
        }

        /// <summary>
        /// Needs no process object, so it can be called before StartProcess.
        /// </summary>
        public int GetVersionHex()
        {
            return getVersionHex();
        }

        /// <summary>
        /// Passes internalObject as it is at the moment of the call, which is Zero before
        /// StartProcess and after StopProcess.
        /// </summary>
        public bool InitCipher( string featureId )
        {
            return initCipher( internalObject, featureId );
        }

        /// <summary>
        /// Raises PrepareProcess and always reports success. An override that returns false passes
        /// false back to native code through PrepareProcessCallback.
        /// </summary>
        protected virtual bool OnPrepareProcess()
        {
            EventHandler h = PrepareProcess;
            if( h != null ) h( this, EventArgs.Empty );

            return true;
        }

        /// <summary>
        /// Result goes to native code through StartThreadsCallback. The base version always returns
        /// true.
        /// </summary>
        protected virtual bool OnStartThreads()
        {
            EventHandler h = StartThreads;
            if( h != null ) h( this, EventArgs.Empty );

            return true;
        }

        /// <summary>
        /// Result goes to native code through StopThreadsCallback. The base version always returns
        /// true.
        /// </summary>
        protected virtual bool OnStopThreads()
        {
            EventHandler h = StopThreads;
            if( h != null ) h( this, EventArgs.Empty );

            return true;
        }

        /// <summary>
        /// Reached through SessionStateCallback, and the session in the args is created on demand
        /// if it was not cached yet.
        /// </summary>
        protected virtual void OnSessionStateChanged( SessionStateChangedEventArgs e )
        {
            EventHandler<SessionStateChangedEventArgs> h = SessionStateChanged;
            if( h != null ) h( this, e );
        }

        /// <summary>
        /// Copying the event into a local first means that a handler removed on another thread
        /// between the check and the call cannot cause a NullReferenceException. Every On method
        /// below uses the same pattern. When nobody subscribes, e.Result comes back as the args
        /// class initialised it, and DispatchMessage uses that to decide whether the message was
        /// handled.
        /// </summary>
        protected virtual T_ReturnCode OnMessage( MessageEventArgs e )
        {
            EventHandler<MessageEventArgs> h = Message;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for MSG_BINARY_DATA. The args carry msg.Data.Binary next to the whole message.
        /// </summary>
        protected virtual T_ReturnCode OnMessageBinary( MessageBinaryEventArgs e )
        {
            EventHandler<MessageBinaryEventArgs> h = MessageBinary;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for MSG_SSD_UP. The args carry no payload beyond the message itself.
        /// </summary>
        protected virtual T_ReturnCode OnMessageSSDUp( MessageEventArgs e )
        {
            EventHandler<MessageEventArgs> h = MessageSSDUp;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for MSG_SSD_EVENT. Event, status update and command messages all expose
        /// msg.Data.DEVICE as Device.
        /// </summary>
        protected virtual T_ReturnCode OnMessageSSDEvent( MessageDeviceEventArgs e )
        {
            EventHandler<MessageDeviceEventArgs> h = MessageSSDEvent;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageSSDStatusUpdate( MessageDeviceEventArgs e )
        {
            EventHandler<MessageDeviceEventArgs> h = MessageSSDStatusUpdate;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for MSG_SSD_STATUS_REQUEST, with plain message args and no extracted payload.
        /// </summary>
        protected virtual T_ReturnCode OnMessageSSDStatusRequest( MessageEventArgs e )
        {
            EventHandler<MessageEventArgs> h = MessageSSDStatusRequest;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageSSDCommand( MessageDeviceEventArgs e )
        {
            EventHandler<MessageDeviceEventArgs> h = MessageSSDCommand;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageSSDDisconnect( MessageEventArgs e )
        {
            EventHandler<MessageEventArgs> h = MessageSSDDisconnect;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Request and response both expose msg.Data.LIC_FEATURE as License. Only the event raised
        /// differs.
        /// </summary>
        protected virtual T_ReturnCode OnMessageLicenseRequest( MessageLicenseEventArgs e )
        {
            EventHandler<MessageLicenseEventArgs> h = MessageLicenseRequest;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageLicenseResponse( MessageLicenseEventArgs e )
        {
            EventHandler<MessageLicenseEventArgs> h = MessageLicenseResponse;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// The four sink and four source methods are reached through MSG_DVS_INTERNAL subtypes.
        /// Commands carry msg.Data.TransmitCommand, and acknowledgements carry
        /// msg.Data.TransmitResponse.
        /// </summary>
        protected virtual T_ReturnCode OnMessageConnectSink( MessageTransmitCommandEventArgs e )
        {
            EventHandler<MessageTransmitCommandEventArgs> h = MessageConnectSink;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageConnectSinkAck( MessageTransmitResponseEventArgs e )
        {
            EventHandler<MessageTransmitResponseEventArgs> h = MessageConnectSinkAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDisconnectSink( MessageTransmitCommandEventArgs e )
        {
            EventHandler<MessageTransmitCommandEventArgs> h = MessageDisconnectSink;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDisconnectSinkAck( MessageTransmitResponseEventArgs e )
        {
            EventHandler<MessageTransmitResponseEventArgs> h = MessageDisconnectSinkAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageConnectSource( MessageTransmitCommandEventArgs e )
        {
            EventHandler<MessageTransmitCommandEventArgs> h = MessageConnectSource;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageConnectSourceAck( MessageTransmitResponseEventArgs e )
        {
            EventHandler<MessageTransmitResponseEventArgs> h = MessageConnectSourceAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDisconnectSource( MessageTransmitCommandEventArgs e )
        {
            EventHandler<MessageTransmitCommandEventArgs> h = MessageDisconnectSource;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDisconnectSourceAck( MessageTransmitResponseEventArgs e )
        {
            EventHandler<MessageTransmitResponseEventArgs> h = MessageDisconnectSourceAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Request and cancel both carry msg.Data.TransmitRequest, and their acknowledgements carry
        /// msg.Data.TransmitReply.
        /// </summary>
        protected virtual T_ReturnCode OnMessageTransmitRequest( MessageTransmitRequestEventArgs e )
        {
            EventHandler<MessageTransmitRequestEventArgs> h = MessageTransmitRequest;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageTransmitCancel( MessageTransmitRequestEventArgs e )
        {
            EventHandler<MessageTransmitRequestEventArgs> h = MessageTransmitCancel;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageTransmitCancelAck( MessageTransmitRequestAckEventArgs e )
        {
            EventHandler<MessageTransmitRequestAckEventArgs> h = MessageTransmitCancelAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageTransmitRequestAck( MessageTransmitRequestAckEventArgs e )
        {
            EventHandler<MessageTransmitRequestAckEventArgs> h = MessageTransmitRequestAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// The schedule methods are reached through MSG_DVS_INTERNAL subtypes, and each exposes
        /// msg.Data.Schedule.
        /// </summary>
        protected virtual T_ReturnCode OnMessageScheduleQueryAck( MessageScheduleEventArgs e )
        {
            EventHandler<MessageScheduleEventArgs> h = MessageScheduleQueryAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for the MSG_DVS_EM_ASCII subtype, with msg.Data.EmAscii as the payload.
        /// </summary>
        protected virtual T_ReturnCode OnMessageEmAscii( MessageEmAsciiEventArgs e )
        {
            EventHandler<MessageEmAsciiEventArgs> h = MessageEmAscii;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageSchedulePingAck( MessageScheduleEventArgs e )
        {
            EventHandler<MessageScheduleEventArgs> h = MessageSchedulePingAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageScheduleDefineAck( MessageScheduleEventArgs e )
        {
            EventHandler<MessageScheduleEventArgs> h = MessageScheduleDefineAck;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageScheduleQuery( MessageScheduleEventArgs e )
        {
            EventHandler<MessageScheduleEventArgs> h = MessageScheduleQuery;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageScheduleDelete( MessageScheduleEventArgs e )
        {
            EventHandler<MessageScheduleEventArgs> h = MessageScheduleDelete;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// The four database methods each extract a different member of msg.Data: DB_Repl_Request,
        /// DB_Repl_Response, DB_Version or Db_Updated.
        /// </summary>
        protected virtual T_ReturnCode OnMessageDbReplRequest( MessageDbReplRequestEventArgs e )
        {
            EventHandler<MessageDbReplRequestEventArgs> h = MessageDbReplRequest;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDbReplResponse( MessageDbReplResponseEventArgs e )
        {
            EventHandler<MessageDbReplResponseEventArgs> h = MessageDbReplResponse;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDbVersion( MessageDbVersionEventArgs e )
        {
            EventHandler<MessageDbVersionEventArgs> h = MessageDbVersion;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageDbUpdated( MessageDbUpdatedEventArgs e )
        {
            EventHandler<MessageDbUpdatedEventArgs> h = MessageDbUpdated;
            if( h != null ) h( this, e );

            return e.Result;
        }


        /// <summary>
        /// Reached for MSG_DVS_STORE_EVENTLINE, with msg.Data.Eventline as the payload.
        /// </summary>
        protected virtual T_ReturnCode OnMessageStoreEventline( MessageStoreEventlineEventArgs e )
        {
            EventHandler<MessageStoreEventlineEventArgs> h = MessageStoreEventline;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Raises the event declared with the spelling MessageStoreArchvieAction. The payload is
        /// msg.Data.ArchiveAction.
        /// </summary>
        protected virtual T_ReturnCode OnMessageStoreArchiveAction( MessageStoreArchiveActionEventArgs e )
        {
            EventHandler<MessageStoreArchiveActionEventArgs> h = MessageStoreArchvieAction;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for MSG_DVS_INIT_SMSCOMM, with msg.Data.InitSmsComm as the payload.
        /// </summary>
        protected virtual T_ReturnCode OnMessageInitSmsComm( MessageInitSmsCommEventArgs e )
        {
            EventHandler<MessageInitSmsCommEventArgs> h = MessageInitSmsComm;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// The final and intermediate variants share the FrameResponse and FrameConfirm payloads
        /// but raise separate events, so a subscriber to the final event never sees intermediate
        /// ones.
        /// </summary>
        protected virtual T_ReturnCode OnMessageFrameResponse( MessageFrameResponseEventArgs e )
        {
            EventHandler<MessageFrameResponseEventArgs> h = MessageFrameResponse;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageFrameConfirm( MessageFrameConfirmEventArgs e )
        {
            EventHandler<MessageFrameConfirmEventArgs> h = MessageFrameConfirm;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageFrameResponseIntermediate( MessageFrameResponseIntermediateEventArgs e )
        {
            EventHandler<MessageFrameResponseIntermediateEventArgs> h = MessageFrameResponseIntermediate;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageFrameConfirmIntermediate( MessageFrameConfirmIntermediateEventArgs e )
        {
            EventHandler<MessageFrameConfirmIntermediateEventArgs> h = MessageFrameConfirmIntermediate;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Reached for the MSG_DVS_ERROR subtype, with msg.Data.Error as the payload.
        /// </summary>
        protected virtual T_ReturnCode OnMessageError( MessageErrorEventArgs e )
        {
            EventHandler<MessageErrorEventArgs> h = MessageError;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Request and response both carry msg.Data.ArcSegStat and differ only in the event raised.
        /// </summary>
        protected virtual T_ReturnCode OnMessageArcSegStatRequest( MessageArcSegStatEventArgs e )
        {
            EventHandler<MessageArcSegStatEventArgs> h = MessageArcSegStatRequest;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageArcSegStatResponse( MessageArcSegStatEventArgs e )
        {
            EventHandler<MessageArcSegStatEventArgs> h = MessageArcSegStatResponse;
            if( h != null ) h( this, e );

            return e.Result;
        }

        /// <summary>
        /// Command control, command reply and camera control each copy their own member of msg.Data
        /// into the args.
        /// </summary>
        protected virtual T_ReturnCode OnMessageCommandControl( MessageCmdControlEventArgs e )
        {
            EventHandler<MessageCmdControlEventArgs> h = MessageCommandControl;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageCommandReply( MessageCmdReplyEventArgs e )
        {
            EventHandler<MessageCmdReplyEventArgs> h = MessageCommandReply;
            if( h != null ) h( this, e );

            return e.Result;
        }

        protected virtual T_ReturnCode OnMessageCameraControl( MessageCameraControlEventArgs e )
        {
            EventHandler<MessageCameraControlEventArgs> h = MessageCameraControl;
            if( h != null ) h( this, e );

            return e.Result;
        }

        #region Internal Ptr call wrappers
        /// <summary>
        /// Builds the callback table from the delegate fields, creates the native process object,
        /// then starts it. The handle is stored before startProcess3 runs, so callbacks made during
        /// startup that use internalObject, such as GetSession and PrepareProcessCallback, already
        /// find it.
        /// </summary>
        void StartInternal()
        {
            // This record is temporary. The instance fields it copies from are what keep the
            // delegates alive after the call.
            Delegates del = new Delegates();
            del.HandleMessage = handleMessage;
            del.PrepareProcess = prepareProcess;
            del.StartThreads = startThreads;
            del.StopThreads = stopThreads;
            del.SessionState = sessionState;

            internalObject = initProcess3( ref commInit, ref del );
            startProcess3( internalObject );
        }

        // static method to assure that it's instance can be garbage collected
        static bool DispatchMessage( IntPtr Msg, LSS_T_Process_ID ID, int Unit, bool IsOptMsg )
        {
            T_ReturnCode rc = T_ReturnCode.HANDLE_OK;

            // Checks without the lock, so messages that arrive after a stop are dropped without
            // queuing behind StopProcess's write lock. Returning false gives the same answer as an
            // unhandled message.
            if(!instance.isRunning)
            {
                logger.WarnFormat("Received DVS Message although DvsProcess is already stopped. Skipping processing.");
                return false;
            }

            // The 30000 ms timeout matches the 30 seconds StopProcess waits for its write lock.
            if( rwLock.TryEnterReadLock( 30000 ) )
            {
                // Checks again under the lock, because StopProcess may have finished between the
                // first check and getting the lock. The lock is released by hand here because the
                // try/finally starts only below.
                if( !instance.isRunning )
                {
                    rwLock.ExitReadLock();
                    logger.WarnFormat( "Received DVS Message although DvsProcess is already stopped. Skipping processing." );
                    return false;
                }

                try
                {
                    // Only the header is copied out of native memory with PtrToStructure. The
                    // LSS_T_Message built from it is what every handler receives as Message.
                    LSS_T_Message msg = new LSS_T_Message( (LSS_T_Message_Header) Marshal.PtrToStructure( Msg, typeof( LSS_T_Message_Header ) ) );
                    // The first message from an unknown id creates and caches its session here.
                    DvsSession session = instance.GetSession( new DVS_T_SessionID() { ID = ID, Unit = Unit } );

                    // if the message is registered as message interest callback, we assume this message is handled 
                    // has to be called before the 'general' handlers because these callbacks may
                    // decide to ignore messages
                    rc = instance.OnMessage( new MessageEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                    // Any result other than UNHANDLED, including an error code, ends dispatch with
                    // true here. The finally block still releases the read lock.
                    if( rc != T_ReturnCode.UNHANDLED )
                    {
                        return true;
                    }

                    // From here on rc is UNHANDLED. A case that does not assign rc, such as
                    // MSG_ETH_HELLO, therefore still makes the method return false.
                    switch( msg.Header.Message_Type )
                    {
                        case LSS_T_Message_Type.MSG_SSD_UP:
                            rc = instance.OnMessageSSDUp( new MessageEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                            break;

                        case LSS_T_Message_Type.MSG_SSD_EVENT:
                            rc = instance.OnMessageSSDEvent( new MessageDeviceEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Device = msg.Data.DEVICE } );
                            break;
                        case LSS_T_Message_Type.MSG_SSD_COMMAND:
                            rc = instance.OnMessageSSDCommand( new MessageDeviceEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Device = msg.Data.DEVICE } );
                            break;
                        case LSS_T_Message_Type.MSG_SSD_DISCONNECT:
                            rc = instance.OnMessageSSDDisconnect( new MessageEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                            break;

                        case LSS_T_Message_Type.MSG_SSD_STATUS_REQUEST:
                            rc = instance.OnMessageSSDStatusRequest( new MessageEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                            break;

                        case LSS_T_Message_Type.MSG_SSD_STATUS_UPDATE:
                            rc = instance.OnMessageSSDStatusUpdate( new MessageDeviceEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Device = msg.Data.DEVICE } );
                            break;

                        case LSS_T_Message_Type.MSG_LIC_REQ:
                            rc = instance.OnMessageLicenseRequest( new MessageLicenseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, License = msg.Data.LIC_FEATURE } );
                            break;
                        case LSS_T_Message_Type.MSG_LIC_RESP:
                            rc = instance.OnMessageLicenseResponse( new MessageLicenseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, License = msg.Data.LIC_FEATURE } );
                            break;

                        case LSS_T_Message_Type.MSG_BINARY_DATA:
                            rc = instance.OnMessageBinary( new MessageBinaryEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Binary = msg.Data.Binary } );
                            break;

                        // Internal messages carry a second type in msg.Data.DvsInternal, and that
                        // type picks the handler.
                        case LSS_T_Message_Type.MSG_DVS_INTERNAL:
                            switch( msg.Data.DvsInternal.MessageType )
                            {
                                case DVS_T_Message_Type.MSG_DVS_CONNECT_SINK:
                                    rc = instance.OnMessageConnectSink( new MessageTransmitCommandEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitCommand = msg.Data.TransmitCommand } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_CONNECT_SINK_ACK:
                                    rc = instance.OnMessageConnectSinkAck( new MessageTransmitResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitResponse = msg.Data.TransmitResponse } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SINK:
                                    rc = instance.OnMessageDisconnectSink( new MessageTransmitCommandEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitCommand = msg.Data.TransmitCommand } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SINK_ACK:
                                    rc = instance.OnMessageDisconnectSinkAck( new MessageTransmitResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitResponse = msg.Data.TransmitResponse } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_CONNECT_SOURCE:
                                    rc = instance.OnMessageConnectSource( new MessageTransmitCommandEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitCommand = msg.Data.TransmitCommand } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_CONNECT_SOURCE_ACK:
                                    rc = instance.OnMessageConnectSourceAck( new MessageTransmitResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitResponse = msg.Data.TransmitResponse } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SOURCE:
                                    rc = instance.OnMessageDisconnectSource( new MessageTransmitCommandEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitCommand = msg.Data.TransmitCommand } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SOURCE_ACK:
                                    rc = instance.OnMessageDisconnectSourceAck( new MessageTransmitResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitResponse = msg.Data.TransmitResponse } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST:
                                    rc = instance.OnMessageTransmitRequest( new MessageTransmitRequestEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitRequest = msg.Data.TransmitRequest } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST_ACK:
                                    rc = instance.OnMessageTransmitRequestAck( new MessageTransmitRequestAckEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitReply = msg.Data.TransmitReply } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_CANCEL:
                                    rc = instance.OnMessageTransmitCancel( new MessageTransmitRequestEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitRequest = msg.Data.TransmitRequest } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_CANCEL_ACK:
                                    rc = instance.OnMessageTransmitCancelAck( new MessageTransmitRequestAckEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, TransmitReply = msg.Data.TransmitReply } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_EM_ASCII:
                                    rc = instance.OnMessageEmAscii( new MessageEmAsciiEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, EmAscii = msg.Data.EmAscii } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_PING_ACK:
                                    rc = instance.OnMessageSchedulePingAck( new MessageScheduleEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Schedule = msg.Data.Schedule } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_QUERY_ACK:
                                    rc = instance.OnMessageScheduleQueryAck( new MessageScheduleEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Schedule = msg.Data.Schedule } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DEFINE_ACK:
                                    rc = instance.OnMessageScheduleDefineAck( new MessageScheduleEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Schedule = msg.Data.Schedule } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_QUERY:
                                    rc = instance.OnMessageScheduleQuery( new MessageScheduleEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Schedule = msg.Data.Schedule } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DELETE_ACK:
                                    rc = instance.OnMessageScheduleDelete( new MessageScheduleEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Schedule = msg.Data.Schedule } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_DB_REPL_REQUEST:
                                    rc = instance.OnMessageDbReplRequest( new MessageDbReplRequestEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, DbReplRequest = msg.Data.DB_Repl_Request } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DB_REPL_RESPONSE:
                                    rc = instance.OnMessageDbReplResponse( new MessageDbReplResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, DbReplResponse = msg.Data.DB_Repl_Response } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DB_VERSION:
                                    rc = instance.OnMessageDbVersion( new MessageDbVersionEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, DbVersion = msg.Data.DB_Version } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_DB_UPDATED:
                                    rc = instance.OnMessageDbUpdated( new MessageDbUpdatedEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, DbUpdated = msg.Data.Db_Updated } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_STORE_EVENTLINE:
                                    rc = instance.OnMessageStoreEventline( new MessageStoreEventlineEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Eventline = msg.Data.Eventline } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_STORE_ARCHIVEACTION:
                                    rc = instance.OnMessageStoreArchiveAction( new MessageStoreArchiveActionEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, ArchiveAction = msg.Data.ArchiveAction } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_INIT_SMSCOMM:
                                    rc = instance.OnMessageInitSmsComm( new MessageInitSmsCommEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, InitSmsComm = msg.Data.InitSmsComm } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_FRAME_RESPONSE:
                                    rc = instance.OnMessageFrameResponse( new MessageFrameResponseEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, FrameResponse = msg.Data.FrameResponse } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_FRAME_CONFIRM:
                                    rc = instance.OnMessageFrameConfirm( new MessageFrameConfirmEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, FrameConfirm = msg.Data.FrameConfirm } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_FRAME_RESPONSE_IM:
                                    rc = instance.OnMessageFrameResponseIntermediate( new MessageFrameResponseIntermediateEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, FrameResponse = msg.Data.FrameResponse } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_FRAME_CONFIRM_IM:
                                    rc = instance.OnMessageFrameConfirmIntermediate( new MessageFrameConfirmIntermediateEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, FrameConfirm = msg.Data.FrameConfirm } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_ERROR:
                                    rc = instance.OnMessageError( new MessageErrorEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, Error = msg.Data.Error } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_ARCSEG_STAT_REQUEST:
                                    rc = instance.OnMessageArcSegStatRequest( new MessageArcSegStatEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, ArcSegStat = msg.Data.ArcSegStat } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_ARCSEG_STAT_RESPONSE:
                                    rc = instance.OnMessageArcSegStatResponse( new MessageArcSegStatEventArgs() { Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg, ArcSegStat = msg.Data.ArcSegStat } );
                                    break;

                                case DVS_T_Message_Type.MSG_DVS_CMD_CONTROL:
                                    rc = instance.OnMessageCommandControl( new MessageCmdControlEventArgs() { CmdControl = msg.Data.CmdControl, Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_CMD_REPLY:
                                    rc = instance.OnMessageCommandReply( new MessageCmdReplyEventArgs() { CmdReply = msg.Data.CmdReply, Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                                    break;
                                case DVS_T_Message_Type.MSG_DVS_CAMERA_CONTROL:
                                    rc = instance.OnMessageCameraControl( new MessageCameraControlEventArgs() { CamControl = msg.Data.CamControl, Session = session, Message = msg, IsOptionalMessageToFrame = IsOptMsg } );
                                    break;

                                // no need to explicitly ignore, just don't handle
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_CONNECT:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_DISCONNECT:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_STATUS_REQUEST:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_STATUS_RESPONSE:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_PLAY:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_POSITION:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_LOOPING:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_ERASE:
                                case DVS_T_Message_Type.MSG_DVS_PLAYER_EXTEND:
                                case DVS_T_Message_Type.MSG_DVS_START_STREAMING:
                                case DVS_T_Message_Type.MSG_DVS_STOP_STREAMING:
                                case DVS_T_Message_Type.MSG_DVS_ARCBROKER_STATUS:
                                case DVS_T_Message_Type.MSG_DVS_LANDEV_LOCALCONFIG_UPDATED:
                                case DVS_T_Message_Type.MSG_DVS_OSD:
                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST_EM:
                                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_CANCEL_EM:
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_PING:
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DEFINE:
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DELETE:
                                case DVS_T_Message_Type.MSG_DVS_ADD_SUBSCRIPTION:
                                case DVS_T_Message_Type.MSG_DVS_REMOVE_SUBSCRIPTION:
                                case DVS_T_Message_Type.MSG_DVS_PURGE_ARCHIVEACTION:
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_ENABLE:
                                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_ENABLE_ACK:
                                default:
                                    rc = T_ReturnCode.UNHANDLED;
                                    break;
                            }
                            break;

                        case LSS_T_Message_Type.MSG_ETH_HELLO:
                            break;

                        default:
                            rc = T_ReturnCode.UNHANDLED;
                            break;
                    }
                }
                finally
                {
                    // Runs even when a handler throws, so the read lock is never left held. The
                    // exception itself still propagates out of DispatchMessage.
                    rwLock.ExitReadLock();
                }
            }
            else
            {
                logger.ErrorFormat( "Entering ReadLock in DispatchMessage not possible! (TIMEOUT)" );
            }

            // For example, if Message leaves UNHANDLED and an MSG_SSD_UP handler sets HANDLE_OK,
            // the result is true. If the subtype is MSG_DVS_PLAYER_PLAY, rc stays UNHANDLED and
            // the result is false.
            return (rc != T_ReturnCode.UNHANDLED);
        }


        /// <summary>
        /// After the PrepareProcess handlers have run, the whole settings record is sent to native
        /// code again, so changes they made to commInit reach the native process. The handlers'
        /// success result is returned even though setInfo runs regardless.
        /// </summary>
        static bool PrepareProcessCallback()
        {
            bool success = instance.OnPrepareProcess();
            setInfo( instance.internalObject, ref instance.commInit );

            return success;
        }

        /// <summary>
        /// Forwards to the overridable OnStartThreads, whose result goes back to native code.
        /// </summary>
        static bool StartThreadsCallback()
        {
            return instance.OnStartThreads();
        }

        /// <summary>
        /// Forwards to the overridable OnStopThreads, whose result goes back to native code.
        /// </summary>
        static bool StopThreadsCallback()
        {
            return instance.OnStopThreads();
        }

        /// <summary>
        /// Unlike DispatchMessage, this takes neither rwLock nor an isRunning check. It creates the
        /// session on demand, so the first state report for an id also caches its wrapper.
        /// </summary>
        static void SessionStateCallback( LSS_T_Process_ID id, int unit, DVS_T_ConnectionType type, DVS_T_SessionState state )
        {
            DvsSession session = instance.GetSession( new DVS_T_SessionID() { ID = id, Unit = unit } );
            instance.OnSessionStateChanged( new SessionStateChangedEventArgs() { Session = session, ConnectionType = type, SessionState = state } );
        }

        #endregion

        #region Native dll wrappers

        /// <summary>
        /// The five delegate types give the signatures that native code calls through the Delegates
        /// record. Without MarshalAs attributes, bool is marshalled by default as a 4-byte BOOL.
        /// </summary>
        delegate bool HandleMessageDelegate( IntPtr Msg, LSS_T_Process_ID ID, int Unit, bool IsOptMsg );
        delegate bool PrepareProcessDelegate();
        delegate bool StartThreadsDelegate();
        delegate bool StopThreadsDelegate();
        delegate void SessionStateDelegate( LSS_T_Process_ID id, int unit, DVS_T_ConnectionType type, DVS_T_SessionState state );

        /// <summary>
        /// Each entry point below is declared twice, once against the 32-bit library and once
        /// against the 64-bit one, all with StdCall and ANSI string marshalling. The wrapper
        /// methods further down choose between the pair.
        /// </summary>
        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getInfoFromDb", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern int getInfoFromDb_32( ref DvsCommInit init );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "initProcess3", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern IntPtr initProcess3_32( ref DvsCommInit init, ref Delegates del );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "setInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void setInfo_32( IntPtr process, ref DvsCommInit init );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "startProcess3", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void startProcess3_32( IntPtr process );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "stopProcess", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void stopProcess_32( IntPtr process );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getSession", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern IntPtr getSession_32( IntPtr process, LSS_T_Process_ID id, int unit );

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getVersionHex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern int getVersionHex_32();

        [DllImport( "At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "initCipher", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern bool initCipher_32( IntPtr process, DvsCipher cipher );

		/// <summary>
		/// The 64-bit declarations use the same entry point names as the 32-bit ones, so both
		/// libraries must export identical functions.
		/// </summary>
		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getInfoFromDb", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern int getInfoFromDb_64( ref DvsCommInit init );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "initProcess3", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern IntPtr initProcess3_64( ref DvsCommInit init, ref Delegates del );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "setInfo", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void setInfo_64( IntPtr process, ref DvsCommInit init );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "startProcess3", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void startProcess3_64( IntPtr process );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "stopProcess", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern void stopProcess_64( IntPtr process );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getSession", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern IntPtr getSession_64( IntPtr process, LSS_T_Process_ID id, int unit );

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getVersionHex", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern int getVersionHex_64();

		[DllImport( "At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "initCipher", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		static extern bool initCipher_64( IntPtr process, DvsCipher cipher );

		/// <summary>
		/// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, so this sends the call to
		/// the library matching the running process. Every wrapper below uses the same test.
		/// </summary>
		static int getInfoFromDb( ref DvsCommInit init )
		{
			if( IntPtr.Size < 8 )
			{
				return getInfoFromDb_32( ref init );
			}

			return getInfoFromDb_64( ref init );
		}

		/// <summary>
		/// Returns the native process handle that StartInternal stores in internalObject.
		/// </summary>
		static IntPtr initProcess3( ref DvsCommInit init, ref Delegates del )
		{
			if( IntPtr.Size < 8 )
			{
				return initProcess3_32( ref init, ref del );
			}

			return initProcess3_64( ref init, ref del );
		}

		/// <summary>
		/// Sends the current settings record to an existing native process object. Callers pass the
		/// stored handle, and ProcessId's setter calls this only when that handle is not Zero.
		/// </summary>
		static void setInfo( IntPtr process, ref DvsCommInit init )
		{
			if( IntPtr.Size < 8 )
			{
				setInfo_32( process, ref init );
            }
			else
			{
				setInfo_64( process, ref init );
            }
		}

		static void startProcess3( IntPtr process )
		{
			if( IntPtr.Size < 8 )
			{
				startProcess3_32( process );
            }
			else
			{
				startProcess3_64( process );
            }
		}

		/// <summary>
		/// Called by StopProcess while it holds the write lock, after all sessions are shut down
		/// and before the handle is zeroed.
		/// </summary>
		static void stopProcess( IntPtr process )
		{
			if( IntPtr.Size < 8 )
			{
				stopProcess_32( process );
            }
			else
			{
				stopProcess_64( process );
            }
		}

		/// <summary>
		/// Returns a native session handle for the id and unit. GetSession and GetSessionEx call
		/// this only on a cache miss.
		/// </summary>
		static IntPtr getSession( IntPtr process, LSS_T_Process_ID id, int unit )
		{
			if( IntPtr.Size < 8 )
			{
				return getSession_32( process, id, unit );
			}

			return getSession_64( process, id, unit );
		}

		/// <summary>
		/// Takes no process handle and returns the native library's version as an integer.
		/// </summary>
		static int getVersionHex()
		{
			if( IntPtr.Size < 8 )
			{
				return getVersionHex_32();
			}

			return getVersionHex_64();
		}

		/// <summary>
		/// Wraps the feature id in a DvsCipher record, which is passed by value to the native call
		/// for the current architecture.
		/// </summary>
		static bool initCipher( IntPtr process, string featureId )
		{
			DvsCipher cipher = new DvsCipher();
			cipher.FeatureId = featureId;

			if( IntPtr.Size < 8 )
			{
				return initCipher_32( process, cipher );
			}

			return initCipher_64( process, cipher );
		}
		#endregion
    }
}
