using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using log4net;

namespace Dvs.Comm
{
    /// <summary>
    /// Provides access to a DVS session object.
    /// Used to communicate with a component using the Dvs protocoll
    /// </summary>
    [DebuggerDisplay("{sessionID}")]
    public class DvsSession
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(DvsSession));
        private DVS_T_SessionID sessionID;
        private int reconnectPeriode;
        private IntPtr _this = IntPtr.Zero;
        private volatile bool isShutDown;
        private volatile bool clientThreadStarted;
        private bool reconnectPeriodeProgression = true;

        /// <summary>
        /// Creates a session using the shared libary wrapper API
        /// based on the provided parameters.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="in_FrmQueueSize"></param>
        /// <param name="in_MsgQueueSize"></param>
        /// <param name="in_NodeName"></param>
        /// <param name="in_Port"></param>
        /// <param name="in_IsDependent"></param>
        /// <param name="in_ReconnectPeriode"></param>
        /// <returns></returns>
        #region shared library access - 32Bit
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "createClient", CallingConvention = CallingConvention.StdCall)]
        private static extern bool createClient_32(IntPtr Session, Int32 in_FrmQueueSize, Int32 in_MsgQueueSize,
            IntPtr in_NodeName, Int32 in_Port, bool in_IsDependent, Int32 in_ReconnectPeriode);

        /// <summary>
        /// Stops the internal client thread of the given session
        /// (if there is!. It is starte explicit by the application)
        /// waiting in_WaitTime ms for the threads close.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="in_WaitTime"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "stopClientThread", CallingConvention = CallingConvention.StdCall)]
        private static extern bool stopClientThread_32(IntPtr Session, UInt32 in_WaitTime);

        /// <summary>
        /// Starts the internal client thread of the given session
        /// (if there is!. It is starte explicit by the application)
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "startClientThread", CallingConvention = CallingConvention.StdCall)]
        private static extern bool startClientThread_32(IntPtr Session);

        /// <summary>
        /// Queues a message to the process of the session.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "queueMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern bool queueMessage2_32(IntPtr Session, LSS_T_Message_Header Msg);

        /// <summary>
        /// Registers a init message to the DVS session. This message 
        /// will be send right after the process is connected to the
        /// component.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "registerInitMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern void registerInitMessage2_32(IntPtr Session, LSS_T_Message_Header Msg);

        /// <summary>
        /// Sets the keep alive period/timestamp of the DVS session.
        /// </summary>
        /// <param name="period"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "setKeepAlivePeriod2", CallingConvention = CallingConvention.StdCall)]
        private static extern void setKeepAlivePeriod2_32(IntPtr Session, int period);

        /// <summary>
        /// Set the source id for the DVS session.
        /// </summary>
        /// <param name="sourcePrc"></param>
        /// <param name="sourceId"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "setSourceID2", CallingConvention = CallingConvention.StdCall)]
        private static extern void setSourceID2_32(IntPtr Session, LSS_T_Process_ID sourcePrc, UInt32 sourceId);

        /// <summary>
        /// Sets the internal sequence number for the given message based
        /// on the incremental counter in the DVS session. Also then client
        /// source id info is written into the given Msg header.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg">the message destination buffer</param>
        /// <param name="MsgType">the message type</param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "prepareMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern void prepareMessage2_32(IntPtr Session, ref LSS_T_Message_Header Msg, LSS_T_Message_Type MsgType);

        /// <summary>
        /// Returns the current dvs connection state.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getClientConnState", CallingConvention = CallingConvention.StdCall)]
        private static extern T_SessionState getClientConnState_32(IntPtr Session);

        /// <summary>
        /// Returns the current dvs connection state.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getServerConnState", CallingConvention = CallingConvention.StdCall)]
        private static extern T_SessionState getServerConnState_32(IntPtr Session);

        /// <summary>
        /// Returns the DNS name of the server.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet.dll", EntryPoint = "getServerNodeName", CallingConvention = CallingConvention.StdCall)]
        private static extern UInt32 getServerNodeName_32(IntPtr Session);
        #endregion

        /// <summary>
        /// Creates a session using the shared libary wrapper API
        /// based on the provided parameters.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="in_FrmQueueSize"></param>
        /// <param name="in_MsgQueueSize"></param>
        /// <param name="in_NodeName"></param>
        /// <param name="in_Port"></param>
        /// <param name="in_IsDependent"></param>
        /// <param name="in_ReconnectPeriode"></param>
        /// <returns></returns>
        #region shared library access 64Bit
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "createClient", CallingConvention = CallingConvention.StdCall)]
        private static extern bool createClient_64(IntPtr Session, Int32 in_FrmQueueSize, Int32 in_MsgQueueSize,
            IntPtr in_NodeName, Int32 in_Port, bool in_IsDependent, Int32 in_ReconnectPeriode);

        /// <summary>
        /// Stops the internal client thread of the given session
        /// (if there is!. It is starte explicit by the application)
        /// waiting in_WaitTime ms for the threads close.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="in_WaitTime"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "stopClientThread", CallingConvention = CallingConvention.StdCall)]
        private static extern bool stopClientThread_64(IntPtr Session, UInt32 in_WaitTime);

        /// <summary>
        /// Starts the internal client thread of the given session
        /// (if there is!. It is starte explicit by the application)
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "startClientThread", CallingConvention = CallingConvention.StdCall)]
        private static extern bool startClientThread_64(IntPtr Session);

        /// <summary>
        /// Queues a message to the process of the session.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "queueMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern bool queueMessage2_64(IntPtr Session, LSS_T_Message_Header Msg);

        /// <summary>
        /// Registers a init message to the DVS session. This message 
        /// will be send right after the process is connected to the
        /// component.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "registerInitMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern void registerInitMessage2_64(IntPtr Session, LSS_T_Message_Header Msg);

        /// <summary>
        /// Sets the keep alive period/timestamp of the DVS session.
        /// </summary>
        /// <param name="period"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "setKeepAlivePeriod2", CallingConvention = CallingConvention.StdCall)]
        private static extern void setKeepAlivePeriod2_64(IntPtr Session, int period);

        /// <summary>
        /// Set the source id for the DVS session.
        /// </summary>
        /// <param name="sourcePrc"></param>
        /// <param name="sourceId"></param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "setSourceID2", CallingConvention = CallingConvention.StdCall)]
        private static extern void setSourceID2_64(IntPtr Session, LSS_T_Process_ID sourcePrc, UInt32 sourceId);

        /// <summary>
        /// Sets the internal sequence number for the given message based
        /// on the incremental counter in the DVS session. Also then client
        /// source id info is written into the given Msg header.
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="Msg">the message destination buffer</param>
        /// <param name="MsgType">the message type</param>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "prepareMessage2", CallingConvention = CallingConvention.StdCall)]
        private static extern void prepareMessage2_64(IntPtr Session, ref LSS_T_Message_Header Msg, LSS_T_Message_Type MsgType);

        /// <summary>
        /// Returns the current dvs connection state.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getClientConnState", CallingConvention = CallingConvention.StdCall)]
        private static extern T_SessionState getClientConnState_64(IntPtr Session);

        /// <summary>
        /// Returns the current dvs connection state.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getServerConnState", CallingConvention = CallingConvention.StdCall)]
        private static extern T_SessionState getServerConnState_64(IntPtr Session);

        /// <summary>
        /// Returns the DNS name of the server.
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        [DllImport("At.Soldera.Sms2.DVS.CommDotNet64.dll", EntryPoint = "getServerNodeName", CallingConvention = CallingConvention.StdCall)]
        private static extern UInt32 getServerNodeName_64(IntPtr Session);
        #endregion


        private static bool createClient(IntPtr Session, Int32 in_FrmQueueSize, Int32 in_MsgQueueSize,
            IntPtr in_NodeName, Int32 in_Port, bool in_IsDependent, Int32 in_ReconnectPeriode)
        {
            if (IntPtr.Size < 8)
            {
                return createClient_32(Session, in_FrmQueueSize, in_MsgQueueSize, in_NodeName, in_Port, in_IsDependent, in_ReconnectPeriode);
            }
            else
            {
                return createClient_64(Session, in_FrmQueueSize, in_MsgQueueSize, in_NodeName, in_Port, in_IsDependent, in_ReconnectPeriode);
            }
        }

        private static bool stopClientThread(IntPtr Session, UInt32 in_WaitTime)
        {
            if (IntPtr.Size < 8)
            {
                return stopClientThread_32(Session, in_WaitTime);
            }
            else
            {
                return stopClientThread_64(Session, in_WaitTime);
            }
        }

        private static bool startClientThread(IntPtr Session)
        {
            if (IntPtr.Size < 8)
            {
                return startClientThread_32(Session);
            }
            else
            {
                return startClientThread_64(Session);
            }
        }

        private static bool queueMessage2(IntPtr Session, LSS_T_Message_Header Msg)
        {
            if (IntPtr.Size < 8)
            {
                return queueMessage2_32(Session, Msg);
            }
            else
            {
                return queueMessage2_64(Session, Msg);
            }
        }

        private static void registerInitMessage2(IntPtr Session, LSS_T_Message_Header Msg)
        {
            if (IntPtr.Size < 8)
            {
                registerInitMessage2_32(Session, Msg);
            }
            else
            {
                registerInitMessage2_64(Session, Msg);
            }
        }

        private static void setKeepAlivePeriod2(IntPtr Session, int period)
        {
            if (IntPtr.Size < 8)
            {
                setKeepAlivePeriod2_32(Session, period);
            }
            else
            {
                setKeepAlivePeriod2_64(Session, period);
            }
        }

        private static void setSourceID2(IntPtr Session, LSS_T_Process_ID sourcePrc, UInt32 sourceId)
        {
            if (IntPtr.Size < 8)
            {
                setSourceID2_32(Session, sourcePrc, sourceId);
            }
            else
            {
                setSourceID2_64(Session, sourcePrc, sourceId);
            }
        }

        private static void prepareMessage2(IntPtr Session, ref LSS_T_Message_Header Msg, LSS_T_Message_Type MsgType)
        {
            if (IntPtr.Size < 8)
            {
                prepareMessage2_32(Session, ref Msg, MsgType);
            }
            else
            {
                prepareMessage2_64(Session, ref Msg, MsgType);
            }
        }

        private static T_SessionState getClientConnState(IntPtr Session)
        {
            if (IntPtr.Size < 8)
            {
                return getClientConnState_32(Session);
            }
            else
            {
                return getClientConnState_64(Session);
            }
        }

        private static T_SessionState getServerConnState(IntPtr Session)
        {
            if (IntPtr.Size < 8)
            {
                return getServerConnState_32(Session);
            }
            else
            {
                return getServerConnState_64(Session);
            }
        }

        private static UInt32 getServerNodeName(IntPtr Session)
        {
            if (IntPtr.Size < 8)
            {
                return getServerNodeName_32(Session);
            }
            else
            {
                return getServerNodeName_64(Session);
            }
        }

        /// <summary>
        /// Creates a new DVS session using the shared library DvsCommWrapper. It
        /// works based on an existing native session handle, provided as IntPtr.
        /// </summary>
        /// <param name="in_SessionID"></param>
        /// <param name="in_this"></param>
        public DvsSession(DVS_T_SessionID in_SessionID, IntPtr in_this)
        {
            sessionID = in_SessionID;
            _this = in_this;
        }

        /// <summary>
        /// Creates a new DVS session using the shared library DvsCommWrapper. It
        /// works based on an existing native session handle, provided as IntPtr.
        /// </summary>
        /// <param name="in_SessionID"></param>
        /// <param name="in_this"></param>
        /// <param name="sourcPrcId"></param>
        /// <param name="sourceUnit"></param>
        public DvsSession(DVS_T_SessionID in_SessionID, IntPtr in_this, LSS_T_Process_ID sourcPrcId, UInt32 sourceUnit)
        {
            sessionID = in_SessionID;
            _this = in_this;
            SetSourceId(sourcPrcId, sourceUnit);
        }

        public DVS_T_SessionID SessionId
        {
            get
            {
                return sessionID;
            }
        }

        /// <summary>
        /// Gets and sets  the reconnect period for the session. Must be a value above zero.
        /// </summary>
        public int ReconnectPeriode
        {
            get
            {
                return this.reconnectPeriode;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentException("invalid reconnect period");
                }
                else
                {
                    this.reconnectPeriode = value;
                }
            }
        }

        /// <summary>
        /// Gets and sets a valuable if the reconnection period should be increased if 
        /// the connection event failed. Default is true
        /// </summary>
        public bool ReconnectPeriodeProgression
        {
            get { return reconnectPeriodeProgression; }
            set { reconnectPeriodeProgression = value; }
        }

        /// <summary>
        /// Creates a DVS client, indepenent client. Using the IP address of the server.
        /// </summary>
        /// <param name="in_FrmQueueSize"></param>
        /// <param name="in_MsgQueueSize"></param>
        /// <param name="in_NodeName"></param>
        /// <param name="in_Port"></param>
        /// <param name="in_IsDependent"></param>
        /// <returns></returns>
        public bool CreateClient(int in_FrmQueueSize, int in_MsgQueueSize, string in_NodeName, int in_Port, bool in_IsDependent)
        {
            if (isShutDown)
            {
                return false;
            }
            if (in_NodeName == null)
            {
                return false;
            }

            //Implement with node name
            var stringPtr = Marshal.StringToHGlobalAnsi(in_NodeName);
            var ret = createClient(_this, in_FrmQueueSize, in_MsgQueueSize, stringPtr, in_Port, in_IsDependent, reconnectPeriodeProgression ? reconnectPeriode : -reconnectPeriode);
            Marshal.FreeHGlobal(stringPtr);
            return ret;
        }

        /// <summary>
        /// Creates a DVS client, user provided configuration data.
        /// </summary>
        /// <param name="in_FrmQueueSize"></param>
        /// <returns></returns>
        public bool CreateClient(int in_FrmQueueSize)
        {
            return CreateClient(in_FrmQueueSize, -1, "", 0, false);
        }

        /// <summary>
        /// Creates a DVS client, dependent client.
        /// </summary>
        /// <param name="in_FrmQueueSize"></param>
        /// <param name="in_MsgQueueSize"></param>
        /// <param name="in_Port"></param>
        /// <returns></returns>
        public bool CreateDependentClient(int in_FrmQueueSize, int in_MsgQueueSize, int in_Port)
        {
            if (isShutDown)
            {
                return false;
            }
            return createClient(_this, in_FrmQueueSize, in_MsgQueueSize, IntPtr.Zero, in_Port, true, reconnectPeriodeProgression ? reconnectPeriode : -reconnectPeriode);
        }

        /// <summary>
        /// Registers a initial message with the session. This message will be send right
        /// after a successfull connect to the component.
        /// </summary>
        /// <param name="in_Msg"></param>
        public void RegisterInitMessage(LSS_T_Message in_Msg)
        {
            if (isShutDown)
            {
                return;
            }
            in_Msg.Data.StoreData();
            registerInitMessage2(_this, in_Msg.Header);
        }

        /// <summary>
        /// Sets a specific keep alive period with the session. This period is in timer ticks.
        /// </summary>
        /// <param name="period"></param>
        public void SetKeepAlivePeriod(int period)
        {
            if (isShutDown)
            {
                return;
            }
            setKeepAlivePeriod2(_this, period);
        }

        /// <summary>
        /// Sets/updates the source id information used in all subsequent messages.
        /// </summary>
        /// <param name="prcid"></param>
        /// <param name="unit"></param>
        public void SetSourceId(LSS_T_Process_ID prcid, uint unit)
        {
            if (isShutDown)
            {
                return;
            }
            setSourceID2(_this, prcid, unit);
        }

        /// <summary>
        /// Queues a message within the connected server.
        /// </summary>
        /// <param name="in_Msg"></param>
        /// <returns></returns>
        public bool QueueMessage(LSS_T_Message in_Msg)
        {
            if (isShutDown)
            {
                return false;
            }
            in_Msg.Data.StoreData();
            return queueMessage2(_this, in_Msg.Header);
        }

        /// <summary>
        /// Startsthe local rececive/transmit thread.
        /// </summary>
        /// <returns></returns>
        public bool StartClientThread()
        {
            if (isShutDown)
            {
                return false;
            }
            clientThreadStarted = startClientThread(_this);
            return clientThreadStarted;
        }

        /// <summary>
        /// Stops the local receive/transport thread with an undefined
        /// timeout until closing.
        /// </summary>
        /// <returns></returns>
        public bool StopClientThread()
        {
            return StopClientThread(-1);
        }

        /// <summary>
        /// Stops the local receive/transport threadwith the given
        /// timeout. Values for the wait time of -1 stands for infinit waiting.
        /// </summary>
        /// <param name="in_WaitTime"></param>
        /// <returns></returns>
        public bool StopClientThread(int in_WaitTime)
        {
            if (isShutDown)
            {
                return true;
            }

            UInt32 waitTime;
            if (in_WaitTime == -1)
            {
                //infinite
                waitTime = UInt32.MaxValue;
            }
            else
            {
                if (in_WaitTime < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                waitTime = (UInt32)in_WaitTime;
            }

            return stopClientThread(_this, waitTime);
        }

        /// <summary>
        /// Gets the current client connection state. Either connected/not conected or terminating.
        /// </summary>
        /// <returns></returns>
        public T_SessionState GetClientConnState()
        {
            if (isShutDown)
            {
                return T_SessionState.SESSION_TERMINATING;
            }
            return getClientConnState(_this);
        }

        /// <summary>
        /// Gets the server connection state. Either connected/not conected or terminating.
        /// </summary>
        /// <returns></returns>
        public T_SessionState GetServerConnState()
        {
            if (isShutDown)
            {
                return T_SessionState.SESSION_TERMINATING;
            }
            return getServerConnState(_this);
        }

        /// <summary>
        /// Gets the DNS name of the server the client is cinnected to.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetServerNodeName()
        {
            return getServerNodeName(_this);
        }

        /// <summary>
        /// Prepares the given message eg. sets the correct sequence 
        /// number for transport.
        /// </summary>
        /// <param name="io_Msg"></param>
        /// <param name="MsgType"></param>
        public void PrepareMessage(LSS_T_Message io_Msg, LSS_T_Message_Type MsgType)
        {
            if (isShutDown)
            {
                return;
            }
            prepareMessage2(_this, ref io_Msg.Header, MsgType);
        }

        /// <summary>
        /// Prepares the given message eg. sets the correct sequence 
        /// number for transport.
        /// </summary>
        /// <param name="io_Msg"></param>
        /// <param name="DvsMsgType"></param>
        public void PrepareMessage(LSS_T_Message io_Msg, DVS_T_Message_Type DvsMsgType)
        {
            if (isShutDown)
            {
                return;
            }
            PrepareMessage(io_Msg, LSS_T_Message_Type.MSG_DVS_INTERNAL);
            switch (DvsMsgType)
            {
                case DVS_T_Message_Type.MSG_DVS_EM_ASCII:
                    io_Msg.Data.EmAscii.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_TRANSMIT_REQUEST:
                case DVS_T_Message_Type.MSG_DVS_SET_SINK_PARAMETER:
                    io_Msg.Data.TransmitRequest.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_CONNECT_SINK:
                case DVS_T_Message_Type.MSG_DVS_CONNECT_SOURCE:
                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SINK:
                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SOURCE:
                    io_Msg.Data.TransmitCommand.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_CONNECT_SINK_ACK:
                case DVS_T_Message_Type.MSG_DVS_CONNECT_SOURCE_ACK:
                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SINK_ACK:
                case DVS_T_Message_Type.MSG_DVS_DISCONNECT_SOURCE_ACK:
                    io_Msg.Data.TransmitResponse.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_PING:
                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DEFINE:
                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_QUERY:
                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_DELETE:
                case DVS_T_Message_Type.MSG_DVS_SCHEDULE_ENABLE:
                    io_Msg.Data.Schedule.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_ADD_SUBSCRIPTION:
                case DVS_T_Message_Type.MSG_DVS_REMOVE_SUBSCRIPTION:
                    io_Msg.Data.Subscription.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_DB_REPL_REQUEST:
                    io_Msg.Data.DB_Repl_Request.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_DB_REPL_RESPONSE:
                    io_Msg.Data.DB_Repl_Response.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_DB_VERSION:
                    io_Msg.Data.DB_Version.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_STORE_EVENTLINE:
                    io_Msg.Data.Eventline.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_CMD_CONTROL:
                    io_Msg.Data.CmdControl.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_CMD_REPLY:
                    io_Msg.Data.CmdReply.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_HI_CONNECT:
                    io_Msg.Data.Hi.MessageType = DvsMsgType;
                    break;
                case DVS_T_Message_Type.MSG_DVS_FRAME_REQUEST:
                case DVS_T_Message_Type.MSG_DVS_FRAME_AUTORIZATION:
                    io_Msg.Data.FrameRequest.MessageType = DvsMsgType;
                    break;
                default:
                    io_Msg.Data.DvsInternal.MessageType = DvsMsgType;
                    break;
            }
        }

        /// <summary>
        /// Returns a new prepared message.
        /// </summary>
        /// <param name="MsgType"></param>
        /// <returns></returns>
        public LSS_T_Message NewMessage(LSS_T_Message_Type MsgType)
        {
            LSS_T_Message msg = new LSS_T_Message();
            PrepareMessage(msg, MsgType);
            return msg;
        }

        /// <summary>
        /// Creates a new messege as usable in the client.
        /// </summary>
        /// <param name="DvsMsgType"></param>
        /// <returns></returns>
        public LSS_T_Message NewMessage(DVS_T_Message_Type DvsMsgType)
        {
            LSS_T_Message msg = new LSS_T_Message();
            PrepareMessage(msg, DvsMsgType);
            return msg;
        }

        /// <summary>
        /// Gets the local pointer value of the instance.
        /// </summary>
        /// <returns></returns>
        public IntPtr GetIntPtr()
        {
            return _this;
        }

        /// <summary>
        /// Shut down the session.
        ///
        /// Not exposed to the public API as shutting down means that the 
        /// thread is stopped in the native code. If the a session is 
        /// restarted a new (non-native) thread is created and we get 
        /// unhandles execeptions as the shut down thread has gone with it.
        /// </summary>
        internal void Shutdown()
        {
            if (clientThreadStarted)
            {
                logger.DebugFormat("Stopping client thread for session {0}", SessionId);
                if (!StopClientThread(5000))
                {
                    logger.ErrorFormat("Stopping ClientThread on DvsSession timed out (5000ms)");
                }
            }
            else
            {
                logger.DebugFormat("Skipping StopClientThread for session {0} (Session was never started)", SessionId);
            }
            isShutDown = true;
        }
    }
}
