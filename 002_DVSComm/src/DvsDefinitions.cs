using System;
using System.Runtime.InteropServices;

namespace Dvs.Comm
{
    // generated from comm\dvs\DvsErrors.h line 36
    public enum DVS_T_Error_Type : Int32
    {
        DVS_ERR_OK = 0,
        DVS_ERR_ARCV = 1,
        DVS_ERR_ARCV_DAY = 2,
        DVS_ERR_ARCV_FILE = 3,
        DVS_ERR_ARCV_INVAL = 4,
        DVS_ERR_ARCV_FULL = 5,
        DVS_ERR_ARCV_SEG_FULL = 6,
        DVS_ERR_ARCV_SEG_NOT_FOUND = 7,
        DVS_ERR_TOO_MANY_CHUNKS = 8,
        DVS_ERR_TOO_MANY_SEQS = 9,
        DVS_ERR_REASK = 10,
        DVS_ERR_REJECT = 11,
        DVS_ERR_VID_DRIV = 12,
        DVS_ERR_BAD_FRAME = 13,
        DVS_ERR_TIMEOUT = 14,
        DVS_ERR_ARCV_RECOVERING = 15,
        DVS_ERR_INSUFF_MEM = 16,
        DVS_ERR_ARCV_INCOMPLETE = 17,
        DVS_ERR_PROTOCOL = 18,
        DVS_ERR_ARCV_AUTORIZATION_MISSING = 19,
        DVS_ERR_UNKNOWN = 20
    }

    // generated from comm\dvs\DvsEvent.h line 44
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct DVS_T_Event                          /* bin vissa strukters… */
    {
        public UInt32 SeqNr;                           /* … inte använder tomt */
        /* DVS_T_SysComp */
        public DVS_T_SysComp Generator;                /* fält. anledningen är */
        public UInt16 Inca;                            /* h. förm. packning? */
        public DVS_T_TimeB Time;                       /* sizeof 32-bitars */
        public DVS_T_Address Source;
        public LSS_T_Event_ID CSS_Event;
        /* DVS_T_EventType? */
        public Byte mTyp;
        public Byte Prio;
        public UInt16 Category;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public String Reserved;
    }

    // generated from comm\dvs\DvsFrame.h line 39
    public enum DVS_T_FmtType : UInt16
    {
        DVS_FMT_JPEG = 0x0000,
        DVS_FMT_JPEG_GENERIC = 0x0001,
        DVS_FMT_JPEG_TRANSCODED = 0x0009,
        DVS_FMT_JVS = 0x000a,
        DVS_FMT_MXPEG = 0x0014,
        DVS_FMT_PCM = 0x2774,
        DVS_FMT_ADPCM_ARCS_4BIT = 0x27d8,
        DVS_FMT_G711_MU = 0x283c,
        DVS_FMT_G711_A = 0x2846,
        DVS_FMT_MPEG4 = 0x4fb0,
        DVS_FMT_H264 = 0x4fba,
        DVS_FMT_H264_ES = 0x4fbb,
        DVS_FMT_UNKNOWN = 0xf000,
    }

    // generated from comm\dvs\DvsFrame.h line 55
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct DVS_T_FrameExt
    {
        public DVS_T_FmtType Format;
        public UInt32 DurMsec;
        public UInt16 NumAddFrm;
        public UInt32 SerialNo;
        // CSS P3/P4 fields:
        public Byte ChunkInd;       // 0 == unset
        public Byte StreamId;       // 0 == unset or one stream
        // flags:
        public UInt16 Flags;
    }

    // generated from comm\dvs\DvsFrame.h line 69
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_Frame
    {
        public UInt16 CamNum;
        public UInt16 RecNum;
        public DVS_T_Event Event;
        public DVS_T_TimeB Time;
        public UInt32 Size;
        [MarshalAs(UnmanagedType.Struct)]
        public DVS_T_FrameExt Ext;
        // Prefix with '#pragma pack(1)' => char Frame[DVS_FRAME_SIZE]
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 262144)]
        public string Frame;
    }

    // generated from comm\dvs\DvsFrame.h line 85
    public enum DVS_T_Frame_Delete_Type : Int32
    {
        /* NOTE: must be in the right order */
        DELETE_TIME = 1,
        DELETE_FRAMES = 2,
        DELETE_SEQUENCE = 4,
        DELETE_SEQU_ALL = 8,
        DELETE_HOUR = 16,
        DELETE_DAY = 32,
        DELETE_SEGMENT = 64
    }

    // generated from comm\dvs\DvsFrame.h line 108
    [Flags]
    public enum DVS_T_Frame_Msg_Type : UInt16
    {
        FRAME_ASBEFORE = 0x0001,
        FRAME_TIME = 0x0002,
        FRAME_CAMNUM = 0x0004,
        FRAME_EVENT = 0x0008,
        FRAME_PEREVENT = 0x0010,
        FRAME_REVERSE = 0x0020,
        FRAME_EXTEND = 0x0040,
        FRAME_1CAMSEQ = 0x0080,
        FRAME_SENDFRM = 0x0100,
        FRAME_CAUSE = 0x0200,
        FRAME_CAUSE_CAT = 0x0400,
        FRAME_EVENT_CAT = 0x0800,
        FRAME_USERTEXT = 0x1000,
        FRAME_APPLDATA = 0x2000,
        FRAME_PERREQUEST = 0x4000,
        FRAME_NORETRIGGER = 0x8000,
    }

    // generated from comm\dvs\DvsFrame.h line 130
    [Flags]
    public enum DVS_T_Frame_Msg_TypeEx : UInt32
    {
        FRAME_NOFRAMES = 0x0001,
        FRAME_MORE = 0x0002,
        FRAME_PERSTREAM = 0x0004,
        FRAME_LASTRESPONSE = 0x0008,
        FRAME_AUTORIZATION = 0x0010,
    }

    // generated from comm\dvs\DvsHi.h line 36
    [Serializable]
    public enum DVS_T_HiType : Int32
    {
        DVS_HI_CHOOSER = 0,
        DVS_HI_MGR = 1,
        // a pre-M2-311 alias
        DVS_HI_CTRL = 2,
        DVS_HI_DHSX = 2,
        DVS_HI_PLAY = 3,
        DVS_HI_MON = 4,
        DVS_HI_TRACE = 5,
        // aliases (as of M2-264)
        DVS_HI_ALARM = 6,
        DVS_HI_WALL = 6,
        DVS_HI_GRAPH = 7,
        DVS_HI_WEBAPI = 7,
        DVS_HI_DOME = 8,
        DVS_HI_WEBCLIENT = 8,
        DVS_HI_XENON = 9,
        DVS_HI_BURN = 9
    }

    // generated from comm\dvs\DvsMessageType.h line 37
    public enum DVS_T_Message_Type : Int32
    {
        MSG_DVS_CAP_INIT = 0,
        MSG_DVS_RELEASE_DISK = 1,
        MSG_DVS_FILE_WRITTEN = 2,
        MSG_DVS_FILE_PROCESSED = 3,
        MSG_DVS_CAMERA_RECORD = 4,
        MSG_DVS_SINGLE_FRAME = 5,
        MSG_DVS_STOP_RECORD = 6,
        MSG_DVS_STOP_LIFE = 7,
        MSG_DVS_MONITOR_ON = 8,
        MSG_DVS_MONITOR_OFF = 9,
        MSG_DVS_FRAME = 10,
        MSG_DVS_FRAME_REQUEST = 11,
        MSG_DVS_FRAME_RESPONSE = 12,
        MSG_DVS_FRAME_STOP = 13,
        MSG_DVS_FRAME_COPY = 14,
        MSG_DVS_FRAME_DELETE = 15,
        MSG_DVS_FRAME_CONFIRM = 16,
        MSG_DVS_HI_CONNECT = 17,
        MSG_DVS_HI_DISCONNECT = 18,
        MSG_DVS_CAMERA_CONNECT = 19,
        MSG_DVS_CAMERA_DISCONNECT = 20,
        MSG_DVS_START_DISPLAY = 21,
        MSG_DVS_STOP_DISPLAY = 22,
        MSG_DVS_ARCSEG_INFO = 23,
        MSG_DVS_ARCSEG_STAT_REQUEST = 24,
        MSG_DVS_ARCSEG_STAT_RESPONSE = 25,
        MSG_DVS_DB_UPDATED = 26,
        MSG_DVS_ERROR = 27,
        MSG_DVS_MD_REQUEST = 28,
        MSG_DVS_MD_RESPONSE = 29,
        MSG_DVS_CAMERA_MD_SET = 30,
        MSG_DVS_FRAME_KEEP = 31,
        MSG_DVS_ACTION_LOG = 32,
        MSG_DVS_ARCPATH_REQUEST = 33,
        MSG_DVS_ARCPATH_RESPONSE = 34,
        MSG_DVS_ARCSEG_SET_ATTR = 35,
        MSG_DVS_ARCSEG_ATTR_SET = 36,
        MSG_DVS_FRAME_RESPONSE_IM = 37,
        MSG_DVS_FRAME_CONFIRM_IM = 38,
        MSG_DVS_DOWNLINK_REQUEST = 39,
        MSG_DVS_CAMERA_LIVE_DISPLAY = 40,
        MSG_DVS_CAMERA_ALARM_DISPLAY = 41,
        MSG_DVS_CAMERA_LIVE_MARK = 42,
        MSG_DVS_CAMERA_ALARM_MARK = 43,
        MSG_DVS_FRAMERATE_ON = 44,
        MSG_DVS_FRAMERATE_OFF = 45,
        MSG_DVS_CAMERA_LIVE_STOP = 46,
        MSG_DVS_CAMERA_ALARM_STOP = 47,
        MSG_DVS_FRAMERATE_INC_ON = 48,
        MSG_DVS_FRAMERATE_INC_OFF = 49,
        MSG_DVS_FRAMERATE_DEC_ON = 50,
        MSG_DVS_FRAMERATE_DEC_OFF = 51,
        MSG_DVS_BOUNDING_BOX = 52,
        MSG_DVS_CAMERA_ALARM_HANDLED = 53,
        MSG_DVS_MATRIX_CONNECT = 54,
        MSG_DVS_MATRIX_DISCONNECT = 55,
        MSG_DVS_MATRIX_CONNECTED = 56,
        MSG_DVS_CAMERA_CONTROL = 57,
        MSG_DVS_PLAYER_CONNECT = 58,
        MSG_DVS_PLAYER_DISCONNECT = 59,
        MSG_DVS_PLAYER_STATUS_REQUEST = 60,
        MSG_DVS_PLAYER_STATUS_RESPONSE = 61,
        MSG_DVS_PLAYER_PLAY = 62,
        MSG_DVS_PLAYER_POSITION = 63,
        MSG_DVS_PLAYER_LOOPING = 64,
        MSG_DVS_PLAYER_ERASE = 65,
        MSG_DVS_PLAYER_EXTEND = 66,  // not used anymore
        MSG_DVS_START_STREAMING = 67,  // not used anymore
        MSG_DVS_STOP_STREAMING = 68,  // not used anymore
        MSG_DVS_ARCBROKER_STATUS = 69,  // not used anymore
        MSG_DVS_LANDEV_LOCALCONFIG_UPDATED = 70,  // UNUSED
        MSG_DVS_TRANSMIT_REQUEST = 71,  // CSS
        MSG_DVS_TRANSMIT_REQUEST_ACK = 72,  // CSS
        MSG_DVS_TRANSMIT_CANCEL = 73,  // CSS
        MSG_DVS_TRANSMIT_CANCEL_ACK = 74,  // CSS
        MSG_DVS_CONNECT_SINK = 75,  // CSS
        MSG_DVS_CONNECT_SINK_ACK = 76,  // CSS
        MSG_DVS_CONNECT_SOURCE = 77,  // CSS
        MSG_DVS_CONNECT_SOURCE_ACK = 78,  // CSS
        MSG_DVS_DISCONNECT_SINK = 79,  // CSS
        MSG_DVS_DISCONNECT_SINK_ACK = 80,  // CSS
        MSG_DVS_DISCONNECT_SOURCE = 81,  // CSS
        MSG_DVS_DISCONNECT_SOURCE_ACK = 82,  // CSS
        MSG_DVS_STORE_EVENTLINE = 83,  // CSS
        MSG_DVS_STORE_ARCHIVEACTION = 84,  // CSS
        MSG_DVS_INIT_SMSCOMM = 85,  // EM, to allow Xenon to init its SmsComm
        MSG_DVS_EM_ASCII = 86,  // AP
        MSG_DVS_OSD = 87,  // AP
        MSG_DVS_TRANSMIT_REQUEST_EM = 88,  // EM
        MSG_DVS_TRANSMIT_CANCEL_EM = 89,  // EM
        MSG_DVS_SCHEDULE_PING = 90,  // CSS
        MSG_DVS_SCHEDULE_PING_ACK = 91,  // CSS
        MSG_DVS_SCHEDULE_DEFINE = 92,  // CSS
        MSG_DVS_SCHEDULE_DEFINE_ACK = 93,  // CSS
        MSG_DVS_SCHEDULE_QUERY = 94,  // CSS
        MSG_DVS_SCHEDULE_QUERY_ACK = 95,  // CSS
        MSG_DVS_SCHEDULE_DELETE = 96,  // CSS
        MSG_DVS_SCHEDULE_DELETE_ACK = 97,  // CSS
        MSG_DVS_ADD_SUBSCRIPTION = 98,  // CSS
        MSG_DVS_REMOVE_SUBSCRIPTION = 99,  // CSS
        MSG_DVS_DB_REPL_REQUEST = 100, // arcclean dvsarc
        MSG_DVS_DB_REPL_RESPONSE = 101, // arcclean dvsarc
        MSG_DVS_DB_VERSION = 102, // CSS
        MSG_DVS_PURGE_ARCHIVEACTION = 103,  // CSS
        MSG_DVS_SCHEDULE_ENABLE = 104,  // CSS
        MSG_DVS_SCHEDULE_ENABLE_ACK = 105,  // CSS
        MSG_DVS_CMD_CONTROL = 106, // CSS
        MSG_DVS_CMD_REPLY = 107,  // CSS
        MSG_DVS_STORE_ARCHIVEACTION2 = 108,  // CSS
        MSG_DVS_FRAME_AUTORIZATION = 109, // DVS CSS
        MSG_DVS_SET_SINK_PARAMETER = 110, // CSS
        MSG_DVS_SOURCESTREAM_QUERY = 111, // CSS
        MSG_DVS_SOURCESTREAM_RESPONSE = 112, // RH
        MSG_DVS_LAST = 113
    }

    // generated from comm\dvs\DvsMessageType.h line 119
    [Flags]
    public enum DVS_T_OSDFlag : Int32
    {
        OSD_DISABLED = 0x00000000, // default for backward comp
        OSD_ENABLE_ENCODER = 0x00000001, // add text on decoder PCB
    }

    // generated from comm\dvs\DvsMessageType.h line 214
    public enum DVS_T_ProtType : Int32
    {
        PROTTYPE_UNKNOWN = 0, // Type UNKNOWN
        PROTTYPE_DVS_TCP = 1, // Videomanager/DVS
        PROTTYPE_RTP_UDP_UNICAST = 2, // RTP over UDP, unicast
        PROTTYPE_RTP_UDP_MULTICAST = 3, // RTP over UDP, multicast
        PROTTYPE_RTP_RTSP = 4, // RTP over UDP, RTSP accessability
        PROTTYPE_LAST
    };
    // generated from comm\dvs\DvsMessageType.h line 223
    public enum DVS_T_RequestType : Int32
    {
        REQUESTTYPE_UNKNOWN = 0, // Type UNKNOWN
        REQUESTTYPE_LIVE = 1, // Live video
        REQUESTTYPE_RETRIEVE = 2, // Retrieve, shall be ignored in LandEv
        REQUESTTYPE_RECORDING = 3, // Recording
        REQUESTTYPE_PREEVENT_RECORDING = 4, // Preevent recording
        REQUESTTYPE_LAST
    }


    // generated from comm\dvs\DvsSdt.h line 46
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct DVS_T_ipv4
    {
        [FieldOffset(0)]
        public DVS_T_S_un_b S_un_b;
        [FieldOffset(0)]
        public DVS_T_S_un_w S_un_w;
        [FieldOffset(0)]
        public UInt32 S_addr;
    }

    // generated from comm\dvs\DvsSdt.h line 55
    [StructLayout(LayoutKind.Explicit, Pack = 1)]
    public struct DVS_T_ipv6
    {
        [FieldOffset(0)]
        
        public Byte Byte1;
        [FieldOffset(1)]
        public Byte Byte2;
        [FieldOffset(2)]
        public Byte Byte3;
        [FieldOffset(3)]
        public Byte Byte4;
        [FieldOffset(4)]
        public Byte Byte5;
        [FieldOffset(5)]
        public Byte Byte6;
        [FieldOffset(6)]
        public Byte Byte7;
        [FieldOffset(7)]
        public Byte Byte8;
        [FieldOffset(8)]
        public Byte Byte9;
        [FieldOffset(9)]
        public Byte Byte10;
        [FieldOffset(10)]
        public Byte Byte11;
        [FieldOffset(11)]
        public Byte Byte12;
        [FieldOffset(12)]
        public Byte Byte13;
        [FieldOffset(13)]
        public Byte Byte14;
        [FieldOffset(14)]
        public Byte Byte15;
        [FieldOffset(15)]
        public Byte Byte16;
        [FieldOffset(0)]
        public UInt16 Word1;
        [FieldOffset(2)]
        public UInt16 Word2;
        [FieldOffset(4)]
        public UInt16 Word3;
        [FieldOffset(6)]
        public UInt16 Word4;
        [FieldOffset(8)]
        public UInt16 Word5;
        [FieldOffset(10)]
        public UInt16 Word6;
        [FieldOffset(12)]
        public UInt16 Word7;
        [FieldOffset(14)]
        public UInt16 Word8;
    }

    // generated from comm\dvs\DvsSdt.h line 98
    public enum DVS_T_SDT_ActionOption_DataType : Int32
    {
        SCHEDULE_OPTION_SET_AEM_CAUSEID = 1,
    }

    // generated from comm\dvs\DvsSdt.h line 103
    public enum DVS_T_SDT_ScheduleState_DataType : Int32
    {
        SCHEDULE_STATE_ACTIVE = 0x0001,
        SCHEDULE_STATE_INACTIVE = 0x0002,
        SCHEDULE_STATE_TRIGGER = 0x0004
    }

    // generated from comm\dvs\DvsSdt.h line 55
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_S_un_w
    {
        public Int16 s_w1;
        public Int16 s_w2;
    }

    // generated from comm\dvs\DvsSdt.h line 104
    public enum DVS_T_Schedule_Ack : Int32
    {
        SCHEDULE_ACK_OK = 0,
        SCHEDULE_ACK_PARAM_ERROR = 1,  // Internal parameter format error
        SCHEDULE_ACK_MSG_MISSING = 2   // .. data node missing in Query 
    }

    // generated from comm\dvs\DvsSdt.h line 108
    public enum DVS_T_Schedule_DataType : Int32
    {
        DVS_SDT_None = 0,
        DVS_SDT_TimeSpan = 1,        // DvsSpan
        DVS_SDT_ExclusionSpan = 2, // DvsSpan
        // Option: 4 Byte data combined with Action, Es..
         DVS_SDT_Action = 3, // Option:  AP Cause ID
         DVS_SDT_Enable = 4,        // (Option: State)
         DVS_SDT_Ack = 5,   // Option: SCHEDULE_ACK
         DVS_SDT_Ping = 6,  // Option_Name: timestamp, =SC_TIME_OptionName
         DVS_SDT_Query = 7,     // Option_Name: username, =SC_USER_OptionName
    }

    // generated from comm\dvs\DvsSdt.h line 55
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_S_un_b
    {
        public Byte s_b1;
        public Byte s_b2;
        public Byte s_b3;
        public Byte s_b4;
    }

    // generated from comm\dvs\DvsSegment.h line 33
    [Flags]
    public enum DVS_T_SegAttr_Type : Int32
    {
        SEGATTR_NAME = 0x00000001,
        SEGATTR_ENABLE = 0x00000002,
        SEGATTR_TYPE = 0x00000004,
        SEGATTR_WARN = 0x00000008,
        SEGATTR_SEGSIZE = 0x00000010,
        SEGATTR_FRMBLKSZ = 0x00000020,
        // Not configurable by normal CSS user
        SEGATTR_FRMIDXSZ = 0x00000040,
        SEGATTR_EVTIDXSZ = SEGATTR_FRMIDXSZ,
        SEGATTR_CAMIDXSZ = SEGATTR_FRMIDXSZ,
        SEGATTR_MAXHOURS = 0x00000080,
        SEGATTR_PATH = 0x00000100,
    }

    // generated from comm\dvs\DvsSession.h line 25
    public enum DVS_T_SessionState : Int32
    {
        SESSION_ONLINE = 0, /* fully connected to destination server or HI management */
        SESSION_OFFLINE = 1, /* only opened session, not connected yet */
        SESSION_TERMINATING = 2, /* session is about to terminate */
    }

    // generated from comm\dvs\DvsSink.h line 28
    public enum DVS_T_SinkConnected : Int32
    {
        SINK_CONN_UNKNOWN = 0, /* Initial value */
        SINK_CONN_YES = 1, /* Connected */
        SINK_CONN_NO = 2, /* Not connected */
        SINK_CONN_LAST = 3
    }

    // generated from comm\dvs\DvsSysComp.h line 8
    public enum DVS_T_SysComp : UInt16
    {
        DVS_COMP_CENTRAL = 1,
        DVS_COMP_DB,
        DVS_COMP_ARC,
        DVS_COMP_HI,
        DVS_COMP_REC,
        DVS_COMP_CAP,
        DVS_COMP_LANDEV,
        DVS_COMP_EM,
        DVS_COMP_SSDHOST,
        DVS_COMP_OPC,
        DVS_COMP_RELAYHOST,
        DVS_COMP_WEB,

        DVS_COMP_AVASYS = 253,
        DVS_COMP_CSS = 254,
        DVS_COMP_UNKNOWN = 255,
        DVS_COMP_UNINITIALIZED = 0
    }

    // generated from comm\dvs\DvsTransmit.h line 34
    public enum DVS_T_TransmitAck : Int32
    {
        TRANSMIT_ACK_OK
        , TRANSMIT_ACK_INTERR /* Internal error */
        , TRANSMIT_ACK_INVPROT /* Invalid protocol */
        , TRANSMIT_ACK_INVENC /* Invalid encoding */
        , TRANSMIT_ACK_INVADDR /* Invalid address */
        , TRANSMIT_ACK_INVAVINPUT /* Invalid A/V input */
        , TRANSMIT_ACK_INVAVOUTPUT /* Invalid A/V output */
        , TRANSMIT_ACK_INVSOURCE /* Invalid source */
        , TRANSMIT_ACK_INVSINK /* Invalid sink */
        , TRANSMIT_ACK_SOURCE_OFFLINE /* Online check of source failed */
        , TRANSMIT_ACK_SINK_OFFLINE /* Online check of sink failed*/
        , TRANSMIT_ACK_SOURCE_ERROR /* Activation of source / creation of source SDP failed */
        , TRANSMIT_ACK_SINK_ERROR /* Activation of sink / Setting sink SDP failed */
        , TRANSMIT_ACK_NODATA /* No data from source */
        , TRANSMIT_ACK_INVPORT /* Invalid port number */
        , TRANSMIT_ACK_INVSDP /* Invalid SDP */
        , TRANSMIT_ACK_INVPORTANDSDP /* Sink provided both port and SDP info */
        , TRANSMIT_ACK_LAST
    } ;

    // generated from comm\dvs\TimeTrigger.h line 26
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_Trigger
    {
        public LSS_T_Event_ID Event;
        public Int32 Party;
        public Int32 System;
        public Int32 Unit;
        public Int32 Device;
        public Int32 DeviceSet;
        public Int32 Func;
        public Int32 Status;
        public Int32 FsSet;
        public Int32 State;
        public Int32 Zone;
        public Int32 Semantics;
        public Byte Rating;
        public UInt32 GeneralPurpose;
    }

    // generated from comm\tools\dvsdump.c line 940
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DataStorage
    {
        public Int32 _pl000;
        public Int32 _pl001;
        public Int32 _pl002;
        public Int32 _pl003;
        public Int32 _pl004;
        public Int32 _pl005;
        public Int32 _pl006;
        public Int32 _pl007;
        public Int32 _pl008;
        public Int32 _pl009;
        public Int32 _pl010;
        public Int32 _pl011;
        public Int32 _pl012;
        public Int32 _pl013;
        public Int32 _pl014;
        public Int32 _pl015;
        public Int32 _pl016;
        public Int32 _pl017;
        public Int32 _pl018;
        public Int32 _pl019;
        public Int32 _pl020;
        public Int32 _pl021;
        public Int32 _pl022;
        public Int32 _pl023;
        public Int32 _pl024;
        public Int32 _pl025;
        public Int32 _pl026;
        public Int32 _pl027;
        public Int32 _pl028;
        public Int32 _pl029;
        public Int32 _pl030;
        public Int32 _pl031;
        public Int32 _pl032;
        public Int32 _pl033;
        public Int32 _pl034;
        public Int32 _pl035;
        public Int32 _pl036;
        public Int32 _pl037;
        public Int32 _pl038;
        public Int32 _pl039;
        public Int32 _pl040;
        public Int32 _pl041;
        public Int32 _pl042;
        public Int32 _pl043;
        public Int32 _pl044;
        public Int32 _pl045;
        public Int32 _pl046;
        public Int32 _pl047;
        public Int32 _pl048;
        public Int32 _pl049;
        public Int32 _pl050;
        public Int32 _pl051;
        public Int32 _pl052;
        public Int32 _pl053;
        public Int32 _pl054;
        public Int32 _pl055;
        public Int32 _pl056;
        public Int32 _pl057;
        public Int32 _pl058;
        public Int32 _pl059;
        public Int32 _pl060;
        public Int32 _pl061;
        public Int32 _pl062;
        public Int32 _pl063;
        public Int32 _pl064;
        public Int32 _pl065;
        public Int32 _pl066;
        public Int32 _pl067;
        public Int32 _pl068;
        public Int32 _pl069;
        public Int32 _pl070;
        public Int32 _pl071;
        public Int32 _pl072;
        public Int32 _pl073;
        public Int32 _pl074;
        public Int32 _pl075;
        public Int32 _pl076;
        public Int32 _pl077;
        public Int32 _pl078;
        public Int32 _pl079;
        public Int32 _pl080;
        public Int32 _pl081;
        public Int32 _pl082;
        public Int32 _pl083;
        public Int32 _pl084;
        public Int32 _pl085;
        public Int32 _pl086;
        public Int32 _pl087;
        public Int32 _pl088;
        public Int32 _pl089;
        public Int32 _pl090;
        public Int32 _pl091;
        public Int32 _pl092;
        public Int32 _pl093;
        public Int32 _pl094;
        public Int32 _pl095;
        public Int32 _pl096;
        public Int32 _pl097;
        public Int32 _pl098;
        public Int32 _pl099;
        public Int32 _pl100;
        public Int32 _pl101;
        public Int32 _pl102;
        public Int32 _pl103;
        public Int32 _pl104;
        public Int32 _pl105;
        public Int32 _pl106;
        public Int32 _pl107;
        public Int32 _pl108;
        public Int32 _pl109;
        public Int32 _pl110;
        public Int32 _pl111;
        public Int32 _pl112;
        public Int32 _pl113;
        public Int32 _pl114;
        public Int32 _pl115;
        public Int32 _pl116;
        public Int32 _pl117;
        public Int32 _pl118;
        public Int32 _pl119;
        public Int32 _pl120;
        public Int32 _pl121;
        public Int32 _pl122;
        public Int32 _pl123;
        public Int32 _pl124;
        public Int32 _pl125;
        public Int32 _pl126;
        public Int32 _pl127;
        public Int32 _pl128;
        public Int32 _pl129;
        public Int32 _pl130;
        public Int32 _pl131;
        public Int32 _pl132;
        public Int32 _pl133;
        public Int32 _pl134;
        public Int32 _pl135;
        public Int32 _pl136;
        public Int32 _pl137;
        public Int32 _pl138;
        public Int32 _pl139;
        public Int32 _pl140;
        public Int32 _pl141;
        public Int32 _pl142;
        public Int32 _pl143;
        public Int32 _pl144;
        public Int32 _pl145;
        public Int32 _pl146;
        public Int32 _pl147;
        public Int32 _pl148;
        public Int32 _pl149;
        public Int32 _pl150;
        public Int32 _pl151;
        public Int32 _pl152;
        public Int32 _pl153;
        public Int32 _pl154;
        public Int32 _pl155;
        public Int32 _pl156;
        public Int32 _pl157;
        public Int32 _pl158;
        public Int32 _pl159;
        public Int32 _pl160;
        public Int32 _pl161;
        public Int32 _pl162;
        public Int32 _pl163;
        public Int32 _pl164;
        public Int32 _pl165;
        public Int32 _pl166;
        public Int32 _pl167;
        public Int32 _pl168;
        public Int32 _pl169;
        public Int32 _pl170;
        public Int32 _pl171;
        public Int32 _pl172;
        public Int32 _pl173;
        public Int32 _pl174;
        public Int32 _pl175;
        public Int32 _pl176;
        public Int32 _pl177;
        public Int32 _pl178;
        public Int32 _pl179;
        public Int32 _pl180;
        public Int32 _pl181;
        public Int32 _pl182;
        public Int32 _pl183;
        public Int32 _pl184;
        public Int32 _pl185;
        public Int32 _pl186;
        public Int32 _pl187;
        public Int32 _pl188;
        public Int32 _pl189;
        public Int32 _pl190;
        public Int32 _pl191;
        public Int32 _pl192;
        public Int32 _pl193;
        public Int32 _pl194;
        public Int32 _pl195;
        public Int32 _pl196;
        public Int32 _pl197;
        public Int32 _pl198;
        public Int32 _pl199;
        public Int32 _pl200;
        public Int32 _pl201;
        public Int32 _pl202;
        public Int32 _pl203;
        public Int32 _pl204;
        public Int32 _pl205;
        public Int32 _pl206;
        public Int32 _pl207;
        public Int32 _pl208;
        public Int32 _pl209;
        public Int32 _pl210;
        public Int32 _pl211;
        public Int32 _pl212;
        public Int32 _pl213;
        public Int32 _pl214;
        public Int32 _pl215;
        public Int32 _pl216;
        public Int32 _pl217;
        public Int32 _pl218;
        public Int32 _pl219;
        public Int32 _pl220;
        public Int32 _pl221;
        public Int32 _pl222;
        public Int32 _pl223;
        public Int32 _pl224;
        public Int32 _pl225;
        public Int32 _pl226;
        public Int32 _pl227;
        public Int32 _pl228;
        public Int32 _pl229;
        public Int32 _pl230;
        public Int32 _pl231;
        public Int32 _pl232;
        public Int32 _pl233;
        public Int32 _pl234;
        public Int32 _pl235;
        public Int32 _pl236;
        public Int32 _pl237;
        public Int32 _pl238;
        public Int32 _pl239;
        public Int32 _pl240;
        public Int32 _pl241;
        public Int32 _pl242;
        public Int32 _pl243;
        public Int32 _pl244;
        public Int32 _pl245;
        public Int32 _pl246;
        public Int32 _pl247;
        public Int32 _pl248;
        public Int32 _pl249;
        public Int32 _pl250;
        public Int32 _pl251;
        public Int32 _pl252;
        public Int32 _pl253;
        public Int32 _pl254;
        public Int32 _pl255;
        public Int32 _pl256;
        public Int32 _pl257;
        public Int32 _pl258;
    }

    // generated from comm\dvs\DvsDeviceSet.h
    public struct DvsDeviceSets
    {
        public const int DVS_DS = 1; /* dummy */
        public const int DVS_DS_RECORDER = 2; /* recorders */
        public const int DVS_DS_ARC4 = 3; /* Arc 4 arc broker */
        public const int DVS_DS_ARCBUFFER = 4; /* Arc Buffer system in an arc broker */
        public const int DVS_DS_MONITOR = 5; /* monitors */
        public const int DVS_DS_QUADRANT = 6; /* quadrants */
        public const int DVS_DS_HI = 7; /* host instances */
        public const int DVS_DS_CAMERA = 9; /* cameras */
        public const int DVS_DS_RECALARM = 11; /* recorder alarm function */
        public const int DVS_DS_RECMD = 12; /* recorder motion detect function */
        public const int DVS_DS_RECHOTSPOT = 13; /* recorder hotspot function */
        public const int DVS_DS_RECBLACK = 14; /* recorder black function */
        public const int DVS_DS_RECNOSYNC = 15; /* recorder no sync function */
        public const int DVS_DS_RECSWITCH = 16; /* recorder switch function */
        public const int DVS_DS_RECNOCHAN = 17; /* recorder no channel function */
        public const int DVS_DS_RECNOMUX = 18; /* recorder no mux function */
        public const int DVS_DS_CAMCONNECTION = 19; /* camera connections */
        public const int DVS_DS_CSSTRIGGER = 20; /* General trigger from CSS */
        public const int DVS_DS_TIMETABLE = 21; /* general timetable, --> info in DVS_T_Schedule memory structures */
        public const int DVS_DS_ALARMOUTPUT = 22; /* alarm outputs for action cause notification to AM_API */
        public const int DVS_DS_TIMETRIGGER = 23; /* General trigger from timetables */
        public const int DVS_DS_ARCSEG = 30; /* arc segments */
        public const int DVS_DS_ARCSEGMINDUR = 31; /* arc segment minimal time in hours */
        public const int DVS_DS_ARCSEGFILLLEVEL = 32; /* arc segment fill level */
        public const int DVS_DS_ARCENCRYPT = 35;
        public const int DVS_DS_RECMDLAYER0 = 12; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER1 = 41; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER2 = 42; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER3 = 43; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER4 = 44; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER5 = 45; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER6 = 46; /* recorder motion detection sub function */
        public const int DVS_DS_RECMDLAYER7 = 47; /* recorder motion detection sub function */
        public const int DVS_DS_PRIVACYMASK = 49; /* area on a camera image to be masked */
        public const int DVS_DS_SMS = 50; /* SMS parameters that change dynamically --> info in DvsSmsParameter structs */
        public const int DVS_DS_SUMCAMERA = 60; /* sum cameras */
        public const int DVS_DS_CENTRAL = 70; /* central parameters */
        public const int DVS_DS_ARC3 = 71; /* Arc 3 */
        public const int DVS_DS_PCIBOARD = 72; /* PCI boards */
        public const int DVS_DS_MUX = 73; /* muxes   */
        public const int DVS_DS_MUXINPUT = 74; /* mux inputs   */
        public const int DVS_DS_DSP = 75; /* DSPs   */
        public const int DVS_DS_VIDEODECODER = 76; /* Video decoders ready to be connected to a device.
                 Used for DSPs, alarm recorders, normal recorders and others. 30 max
              */
        public const int DVS_DS_VIDEOINPUT = 77; /* The physical inputs on a DVS_DS_VIDEODECODER card. 300 max
                 The state is updated by the physical installation, i.e from MUX_SDT_VIDEOINPUT.
                 MCS is responsible for propagating the state info to other components
                 such as GUIs.
              */
        public const int DVS_DS_EM = 80; /* Event Manager */
        public const int DVS_DS_SCENEGROUP = 81; /* Group of linked sequences by an LSS event */
        public const int DVS_DS_TIMEDSEQUENCE = 82; /* a quadrant sequence determined by its dwell time */
        public const int DVS_DS_OBJGRAPHELEM = 83; /* graphical object elements in an obj graph (sequence) */
        public const int DVS_DS_DONGLECONN = 88; /* Dongle eth connection */
        public const int DVS_DS_LICENSEEXP = 89; /* License will expire */
        public const int DVS_DS_SERVICEPROC = 90; /* Active service processes (Service Manager) */
        public const int DVS_DS_SUBHI = 91; /* Sub Host Instance */
        public const int DVS_DS_RTSPSINK = 92; /* Connected RTSP/RTP viewers */
        public const int DVS_DS_SUBHI_WINDOW = 93; /* Windows on Sub Host Instances */
        public const int DVS_DS_REDUGROUP = 94; /* Redundant HIs and Subs */
        public const int DVS_DS_RELAYHOST_VIDEOINPUT = 95; /* NOT USED */
        public const int DVS_DS_ACTION = 99; /* Actions in DB */
        public const int DVS_DS_AUDIOSOURCE = 101; /* NOT USED */
        public const int DVS_DS_QUADVISIBILITY = 160; /* Visibility of quadrants in GUI (for configuration i GUI) */
        public const int DVS_DS_HIMONLAYOUT = 174; /* Layout for monitor, HI id in stateFormat */
        public const int DVS_DS_HIAQLAYOUT = 176; /* Layout for aqlive, HI id in stateFormat */
        public const int DVS_DS_PHYSMON = 180; /* Physical monitor handled by vw */
        public const int DVS_DS_SUBHI_FIRST = 200;
        public const int DVS_DS_SUBHI_CHOOSER = DVS_DS_SUBHI_FIRST;
        public const int DVS_DS_SUBHI_MGR = DVS_DS_SUBHI_FIRST + 1;
        public const int DVS_DS_SUBHI_CTRL = DVS_DS_SUBHI_FIRST + 2;
        public const int DVS_DS_SUBHI_PLAY = DVS_DS_SUBHI_FIRST + 3;
        public const int DVS_DS_SUBHI_MON = DVS_DS_SUBHI_FIRST + 4;
        public const int DVS_DS_SUBHI_TRACE = DVS_DS_SUBHI_FIRST + 5;
        public const int DVS_DS_SUBHI_ALARM = DVS_DS_SUBHI_FIRST + 6;
        public const int DVS_DS_SUBHI_WEBAPI = DVS_DS_SUBHI_FIRST + 7;
        public const int DVS_DS_SUBHI_XENON = DVS_DS_SUBHI_FIRST + 9;
        public const int DVS_DS_SUBHI_LAST = DVS_DS_SUBHI_FIRST + 9;
    }
}
