/*
 * Defines the message envelope and the fixed-layout structures passed to native code, and turns
 * messages into bytes and back. An LSS_T_Message owns a header whose internal _dataStorage block
 * holds the payload. LSS_T_Message_Data_DATA reads that block as whichever payload type a property
 * asks for and caches the result, while a setter only replaces the cached object. The cached
 * object reaches _dataStorage only when StoreData runs, which LSS_T_Message.ToByteArray calls
 * before it serializes the header with BinaryFormatter. The byte-array constructor reverses this
 * and uses MessageTypeBinder to limit which types may be built.
 */
namespace Dvs.Comm
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// Typed view over one message's payload storage that holds at most one decoded or assigned
    /// payload object at a time. Reading a property as a different type first writes the held
    /// object back, so an object assigned through one setter is not lost when another property is
    /// read.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_Message_Data_DATA
    {
        /// <summary>
        /// Set by the constructor that takes a message, and dereferenced by StoreData and every
        /// getter, so it must be assigned before either is used.
        /// </summary>
        internal LSS_T_Message _msg;
        /// <summary>
        /// The payload object currently decoded or assigned; null until a payload property is first
        /// read or set.
        /// </summary>
        private Object _msgObject;

        internal LSS_T_Message_Data_DATA()
        {
        }

        internal LSS_T_Message_Data_DATA(LSS_T_Message msg)
        {
            _msg = msg;
        }

        /// <summary>
        /// Marshals the cached payload into _dataStorage, starting at its first field _pl000. When
        /// nothing is cached it does nothing, and the storage keeps its current bytes. A payload
        /// whose marshaled size exceeds the storage by even one byte throws
        /// InvalidOperationException, and nothing is written.
        /// </summary>
        internal unsafe void StoreData()
        {
            if (null != _msgObject)
            {
                int dataSize = Marshal.SizeOf(_msgObject);
                // Both sizes are unmanaged marshaled sizes, so strings and arrays count at their
                // MarshalAs sizes, not at their managed lengths.
                int storeSize = Marshal.SizeOf(_msg.Header._dataStorage);
                if (dataSize > storeSize)
                    throw new InvalidOperationException(
                        string.Format("sizeof msg object greater than {0} bytes", storeSize));

                // Pinning the storage's first field keeps its address fixed while StructureToPtr
                // copies. fDeleteOld is false, so nothing the storage previously pointed to is
                // freed first.
                fixed (int* p = &_msg.Header._dataStorage._pl000)
                {
                    Marshal.StructureToPtr(_msgObject, (IntPtr)p, false);
                }
            }
        }

        /// <summary>
        /// Returns the cached payload when it already has the requested type. Otherwise it writes
        /// back any cached payload of another type and decodes the storage as the requested type,
        /// which becomes the new cache. Example: after CamControl is set, reading Error stores the
        /// CamControl bytes first and then reads those same bytes as DVS_T_Error_Data.
        /// </summary>
        private unsafe object getObjectAs(Type type)
        {
            // This branch also runs on first access, when nothing is cached, so the storage is
            // decoded even if no payload was ever written into it.
            if (_msgObject == null || _msgObject.GetType() != type)
            {
                if (_msgObject != null && _msgObject.GetType() != type)
                {
                    StoreData();
                }

                fixed (int* p = &_msg.Header._dataStorage._pl000)
                {
                    _msgObject = Marshal.PtrToStructure((IntPtr)p, type);
                }
            }
            return _msgObject;
        }

        /// <summary>
        /// When the decoded binary has no Data yet, initData is called on it before it is returned.
        /// SsdInternal and Schedule follow the same pattern.
        /// </summary>
        public binary Binary
        {
            get
            {
                binary b = ((binary)getObjectAs(typeof(binary)));
                if (b.Data == null)
                {
                    b.initData();
                }
                return b;
            }
            // Like every setter in this class, this only replaces the cached object. _dataStorage
            // changes on the next StoreData call, or when a property of another type is read.
            set { _msgObject = value; }
        }
        public ssdInternal SsdInternal
        {
            get
            {
                ssdInternal ssd = ((ssdInternal)getObjectAs(typeof(ssdInternal)));
                if (ssd.Data == null)
                {
                    ssd.initData();
                }
                return ssd;
            }
            set { _msgObject = value; }
        }
        public DVS_T_INTERNAL DvsInternal
        {
            get { return ((DVS_T_INTERNAL)getObjectAs(typeof(DVS_T_INTERNAL))); }
            set { _msgObject = value; }
        }
        public LSS_T_DEVICE DEVICE
        {
            get { return ((LSS_T_DEVICE)getObjectAs(typeof(LSS_T_DEVICE))); }
            set { _msgObject = value; }
        }
        public LSS_T_CONNECT CONNECT
        {
            get { return ((LSS_T_CONNECT)getObjectAs(typeof(LSS_T_CONNECT))); }
            set { _msgObject = value; }
        }
        public LSS_T_LIC_FEATURE LIC_FEATURE
        {
            get { return ((LSS_T_LIC_FEATURE)getObjectAs(typeof(LSS_T_LIC_FEATURE))); }
            set { _msgObject = value; }
        }
        public DVS_T_EmAscii EmAscii
        {
            get { return ((DVS_T_EmAscii)getObjectAs(typeof(DVS_T_EmAscii))); }
            set { _msgObject = value; }
        }
        public DVS_T_CamControl CamControl
        {
            get { return ((DVS_T_CamControl)getObjectAs(typeof(DVS_T_CamControl))); }
            set { _msgObject = value; }
        }
        public DVS_T_Transmit_Command TransmitCommand
        {
            get { return ((DVS_T_Transmit_Command)getObjectAs(typeof(DVS_T_Transmit_Command))); }
            set { _msgObject = value; }
        }
        public DVS_T_Transmit_Request TransmitRequest
        {
            get { return ((DVS_T_Transmit_Request)getObjectAs(typeof(DVS_T_Transmit_Request))); }
            set { _msgObject = value; }
        }
        public DVS_T_Transmit_Reply TransmitReply
        {
            get { return ((DVS_T_Transmit_Reply)getObjectAs(typeof(DVS_T_Transmit_Reply))); }
            set { _msgObject = value; }
        }
        public DVS_T_Transmit_Response TransmitResponse
        {
            get { return ((DVS_T_Transmit_Response)getObjectAs(typeof(DVS_T_Transmit_Response))); }
            set { _msgObject = value; }
        }
        public DVS_T_InitSmsComm InitSmsComm
        {
            get { return ((DVS_T_InitSmsComm)getObjectAs(typeof(DVS_T_InitSmsComm))); }
            set { _msgObject = value; }
        }
        public DVS_T_Frame_Response FrameResponse
        {
            get { return (DVS_T_Frame_Response)getObjectAs(typeof(DVS_T_Frame_Response)); }
            set { _msgObject = value; }
        }
        public DVS_T_Frame_Request FrameRequest
        {
            get { return (DVS_T_Frame_Request)getObjectAs(typeof(DVS_T_Frame_Request)); }
            set { _msgObject = value; }
        }

        public DVS_T_Frame_Confirm FrameConfirm
        {
            get { return (DVS_T_Frame_Confirm)getObjectAs(typeof(DVS_T_Frame_Confirm)); }
            set { _msgObject = value; }
        }

        public DVS_T_Frame_Delete FrameDelete
        {
            get { return (DVS_T_Frame_Delete)getObjectAs(typeof(DVS_T_Frame_Delete)); }
            set { _msgObject = value; }
        }

        public DVS_T_Frame_Stop FrameStop
        {
            get { return (DVS_T_Frame_Stop)getObjectAs(typeof(DVS_T_Frame_Stop)); }
            set { _msgObject = value; }
        }

        public DVS_T_Error_Data Error
        {
            get { return (DVS_T_Error_Data)getObjectAs(typeof(DVS_T_Error_Data)); }
            set { _msgObject = value; }
        }

        public DVS_T_ArcSeg_Stat ArcSegStat
        {
            get { return (DVS_T_ArcSeg_Stat)getObjectAs(typeof(DVS_T_ArcSeg_Stat)); }
            set { _msgObject = value; }
        }

        /// <summary>
        /// The same lazy initData step as Binary, applied to the schedule's Data before it is
        /// returned.
        /// </summary>
        public DVS_T_Schedule Schedule
        {
            get {
                DVS_T_Schedule tSchedule = (DVS_T_Schedule)getObjectAs(typeof(DVS_T_Schedule));
                if (tSchedule.Data == null)
                {
                    tSchedule.initData();
                }
                return tSchedule;
            }
            set { _msgObject = value; }
        }

        public DVS_T_Subscription Subscription
        {
            get { return (DVS_T_Subscription)getObjectAs(typeof(DVS_T_Subscription)); }
            set { _msgObject = value; }
        }

        public DVS_T_DB_Repl_Request DB_Repl_Request
        {
            get { return (DVS_T_DB_Repl_Request)getObjectAs(typeof(DVS_T_DB_Repl_Request)); }
            set { _msgObject = value; }
        }

        public DVS_T_DB_Repl_Response DB_Repl_Response
        {
            get { return (DVS_T_DB_Repl_Response)getObjectAs(typeof(DVS_T_DB_Repl_Response)); }
            set { _msgObject = value; }
        }


        public DVS_T_DB_Version DB_Version
        {
            get { return (DVS_T_DB_Version)getObjectAs(typeof(DVS_T_DB_Version)); }
            set { _msgObject = value; }
        }

        public DVS_T_Db_Updated Db_Updated
        {
            get { return (DVS_T_Db_Updated)getObjectAs(typeof(DVS_T_Db_Updated)); }
            set { _msgObject = value; }
        }

        ////MSG_Event_Line
        public DVS_T_EventLine Eventline
        {
            get { return (DVS_T_EventLine)getObjectAs(typeof(DVS_T_EventLine)); }
            set { _msgObject = value; }
        }

        public DVS_T_ArchiveAction ArchiveAction
        {
            get { return (DVS_T_ArchiveAction)getObjectAs(typeof(DVS_T_ArchiveAction)); }
            set { _msgObject = value; }

        }

        public DVS_T_ArchiveAction2 ArchiveAction2
        {
            get { return (DVS_T_ArchiveAction2)getObjectAs(typeof(DVS_T_ArchiveAction2)); }
            set { _msgObject = value; }

        }
        public DVS_T_Cmd_Control CmdControl
        {
            get { return (DVS_T_Cmd_Control)getObjectAs(typeof(DVS_T_Cmd_Control)); }
            set { _msgObject = value; }
        }

        public DVS_T_Cmd_Reply CmdReply
        {
            get { return (DVS_T_Cmd_Reply)getObjectAs(typeof(DVS_T_Cmd_Reply)); }
            set { _msgObject = value; }
        }

        public DVS_T_Hi Hi
        {
            get { return (DVS_T_Hi)getObjectAs(typeof(DVS_T_Hi)); }
            set { _msgObject = value; }
        }
    }

    /// <summary>
    /// Header laid out with 1-byte packing, so its fields sit back to back when marshaled.
    /// BinaryFormatter serializes fields whatever their access, so the internal _dataStorage is
    /// included when the header is serialized.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_Message_Header
    {
        public Int32 Protocol_Version;
        public LSS_T_Binary_DateTime Time_Stamp;
        public UInt32 Site_PWD;
        /// <summary>
        /// Marshaled as one byte each instead of the default four-byte Win32 BOOL, which keeps the
        /// packed layout.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool Multicasted;
        [MarshalAs(UnmanagedType.I1)]
        public bool DTA;
        public DTH_T_Number DT_Handle;
        public LSS_T_Message_Type Message_Type;
        public LSS_T_Process_ID Source_ID;
        public UInt32 Source_Unit;
        /// <summary>
        /// Fixed six-character inline buffer. When marshaled, a longer string is cut to five
        /// characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Source_Node;
        public LSS_T_System_State Source_State;
        public LSS_T_Process_ID Destination_ID;
        public UInt32 Destination_Unit;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6)]
        public string Destination_Node;
        public Int32 Current_Message_Number;
        public Int32 Expected_Message_Number;
        public UInt32 Message_Data_Length;
        public LSS_T_Message_Data Message_Data;
        /// <summary>
        /// Raw payload block that LSS_T_Message_Data_DATA reads and writes; its marshaled size is
        /// the upper bound for every payload type.
        /// </summary>
        internal DataStorage _dataStorage;

        /// <summary>
        /// Serializes the header object graph with BinaryFormatter, not its marshaled layout, and a
        /// serialization failure returns null. Marshal.SizeOf runs outside the try, so a layout
        /// that cannot be marshaled throws here; LSS_T_Message.ToByteArray turns that into null as
        /// well.
        /// </summary>
        internal byte[] ToByteArray()
        {
            // ReSharper disable UnusedVariable
            int intPtrSize = Marshal.SizeOf(this);
            // ReSharper restore UnusedVariable
            var serObj = new BinaryFormatter();
            using (var fileStream = new MemoryStream())
            {
                try
                {
                    serObj.Serialize(fileStream, this);
                }
                catch (Exception)
                {
                    return null;
                }

                return fileStream.ToArray();
            }
        }

    }

    /// <summary>
    /// Binds only the message types of this library and the primitives and strings they hold, so received bytes build
    /// no other object.
    /// </summary>
    internal sealed class MessageTypeBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the named type, then strips any array ranks and checks the element type. The
        /// type is accepted only if it comes from this assembly, is a primitive, or is string.
        /// Example: System.Int32[][] reduces to Int32 and passes, while a framework collection type
        /// such as List&lt;T&gt; is rejected.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Type.GetType returns null for a name it cannot resolve, and the null check below
            // turns that into a SerializationException.
            var type = Type.GetType(typeName + ", " + assemblyName);
            var element = type;
            while (element != null && element.IsArray)
                element = element.GetElementType();
            if (element == null || (element.Assembly != typeof(MessageTypeBinder).Assembly && !element.IsPrimitive && element != typeof(string)))
                throw new SerializationException(string.Format("Type {0}, {1} is not a message type", typeName, assemblyName));
            return type;
        }
    }

    /// <summary>
    /// Message wrapper in which Header carries the routing fields and the payload storage, and Data
    /// is the typed view of that storage.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_Message
    {
        public LSS_T_Message_Header Header;

        internal LSS_T_Message_Data_DATA _msgData;
        public LSS_T_Message_Data_DATA Data
        {
            // Created on first access and bound to this message, so repeated Data reads share one
            // view and its cached payload.
            get { return _msgData ?? (_msgData = new LSS_T_Message_Data_DATA(this)); }
        }

        public LSS_T_Message()
        {
            this.Header = new LSS_T_Message_Header();
            this.Header.Message_Type = LSS_T_Message_Type.MSG_Unspecified;
        }

        public LSS_T_Message(LSS_T_Message_Type MsgType)
        {
            this.Header = new LSS_T_Message_Header();
            this.Header.Message_Type = MsgType;
        }

        /// <summary>
        /// The header type is fixed to MSG_DVS_INTERNAL. The assignment below compiles only because
        /// DVS_T_INTERNAL is a reference type, so MsgType lands on the cached payload object and
        /// reaches storage on the next StoreData.
        /// </summary>
        public LSS_T_Message(DVS_T_Message_Type MsgType)
        {
            this.Header = new LSS_T_Message_Header();
            this.Header.Message_Type = LSS_T_Message_Type.MSG_DVS_INTERNAL;
            this.Data.DvsInternal.MessageType = MsgType;
        }

        /// <summary>
        /// Rebuilds a message from bytes made by ToByteArray. Only the header is deserialized, with
        /// MessageTypeBinder restricting the types built, and Data decodes the payload from its
        /// storage when first read. Any deserialization failure, including a rejected type or
        /// truncated input, leaves an empty header of type MSG_Unspecified instead of throwing, so
        /// callers should check Message_Type. A null array throws before the try.
        /// </summary>
        public LSS_T_Message(Byte[] data)
        {
            var ms = new MemoryStream(data);
            var serObj = new BinaryFormatter { Binder = new MessageTypeBinder() };
            try
            {
                Header = (LSS_T_Message_Header)serObj.Deserialize(ms);
            }
            catch (Exception)
            {
                Header = new LSS_T_Message_Header()
                {
                    Message_Type = LSS_T_Message_Type.MSG_Unspecified
                };
            }
        }

        internal LSS_T_Message(LSS_T_Message_Header Msg)
        {
            this.Header = Msg;
        }

        /// <summary>
        /// Only SSD events get a readable form: the device address fields read through Data.DEVICE,
        /// with System as eight hex digits. Reading them makes LSS_T_DEVICE the cached payload
        /// type, after any other cached payload is written back. Every other message type falls
        /// back to the type's full name.
        /// </summary>
        public override string ToString()
        {
            // ReSharper disable CSharpWarnings::CS0618
            if (Header.Message_Type == LSS_T_Message_Type.MSG_SSD_EVENT)
                return string.Format("Event {0}/{1:X8}/{2}/{3}/{4}-{5}/{6}/{7}", Data.DEVICE.Party, Data.DEVICE.System,
                    Data.DEVICE.Unit,
                    Data.DEVICE.Device, Data.DEVICE.Device_Set, Data.DEVICE.fs_set, Data.DEVICE.Func,
                    Data.DEVICE.Status);
            // ReSharper restore CSharpWarnings::CS0618
            return base.ToString();
        }

        /// <summary>
        /// Stores the cached payload into the header's storage before serializing, so a value set
        /// through a Data property is included. An oversize payload or any other failure returns
        /// null.
        /// </summary>
        public Byte[] ToByteArray()
        {
            try
            {
                Data.StoreData();
                return Header.ToByteArray();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_SessionID
    {
        public LSS_T_Process_ID ID;
        public int Unit;

        public override string ToString()
        {
            return String.Format("{0}:{1}", ID, Unit);
        }
    }

    /// <summary>
    /// Every string is a fixed-size inline buffer, so the marshaled size never changes, and a
    /// string longer than its SizeConst minus one is cut when marshaled.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DvsCommInit
    {
        public int Size;
        public DVS_T_SessionID OwnSessionID;
        public DVS_T_SessionID OtherSessionID;
        public int SiteID;
        public int PortBase;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string OthernodeName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string ConnectionString;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string PropertiesFileName = "DvsCommDotNet.properties";
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string LoggingNamespace = "at.soldera.dvs.dotnet";
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string RegPath;
        public int FrameQueueSize;
        public int Encryption;
        public int FrameQueueSizeRelay;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DvsCipher
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string FeatureId;
    }

    /// <summary>
    /// Eight Int32 fields with 1-byte packing, 32 bytes marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_Address
    {
        public Int32 Party;
        public Int32 System;
        public Int32 Unit;
        public Int32 Device_Set;
        public Int32 Device;
        public Int32 FS_Set;
        public Int32 Func;
        public Int32 Status;
    }

    /// <summary>
    /// Unlike the other structs here, this one uses 4-byte packing. With the default ANSI strings,
    /// CauseId takes bytes 0–3, CauseGenerator 4–5 and CauseName 6–133; two padding bytes follow,
    /// so Unit starts at 136.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct DVS_T_Cause
    {
        public UInt32            CauseId;
        /// <summary>
        /// The enum is marshaled as a 2-byte unsigned value instead of its default size.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public DVS_T_SysComp     CauseGenerator;  /* Who generated this cause? */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string            CauseName;       /* The cause */
        public Int32             Unit;
        public DVS_T_Event       StartEvent;      /* By this event the cause were applied */
        public DVS_T_Event       StopEvent;       /* By this event the cause were removed */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string            UserText;        /* The userentered reason for the cause */
        public UInt32            CauseCategory;   /* bundle-id for all causes that must be removed by one operator action */
        public Byte              ApplData;
        public Byte              Dummy1;
        public UInt32            Value;           /* i.e. used for axis-control-commands the user-entered value or velocity */
    }
    /// <summary>
    /// With 1-byte packing, the five one-byte flags take bytes 0–4, so User_Id starts at offset 5
    /// and Info_Kind at offset 9.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CSS_T_SEC_INFO
    {
        [MarshalAs(UnmanagedType.I1)]
        public bool A; /* app. write */
        [MarshalAs(UnmanagedType.I1)]
        public bool C; /* app. create */
        [MarshalAs(UnmanagedType.I1)]
        public bool D; /* app. delete */
        [MarshalAs(UnmanagedType.I1)]
        public bool E; /* evt. write */
        [MarshalAs(UnmanagedType.I1)]
        public bool R; /* app. read */
        public UInt32 User_Id; /* clID which holds this security information CDB */
        public CSS_T_SEC_INFO_KIND Info_Kind;
        public _U_SEC_INFO u; /* contains infos defined according to Info_Kind */
    }
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DTH_T_Number
    {
        public uint run;
        public uint seq;
    }

    /// <summary>
    /// Video starts at offset 0, and Size pads the block to at least 256 bytes. The video fields
    /// total 200 marshaled bytes, 60 of them in the fifteen leading uints, so 56 bytes of padding
    /// follow.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 256)]
    public struct DVS_T_EncParam_Param
    {
        [FieldOffset(0)] public DVS_T_EncParam_ParamVideo Video;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_EncParam
    {
        public DVS_T_FmtType Format;
        public DVS_T_EncParam_Param Param;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_EncParam_ParamVideo
    {
        public uint NomSampleTime;
        public uint MaxSampleTime;
        public uint NomHorizontalResolution;
        public uint MinHorizontalResolution;
        public uint NomVerticalResolution;
        public uint MinVerticalResolution;
        public uint NomBitrate;
        public uint MinBitrate;
        public uint MaxBitrate;
        public uint BitrateControl;
        public uint NomGOPSize;
        public uint MaxGOPSize;
        public uint NomQuality;
        public uint MinQuality;
        public uint FilterSampleTime;
        public DVS_T_EncType EncoderType;
        /// <summary>
        /// The length byte is separate from the 127-character inline buffer. When marshaled,
        /// SDPinfo keeps at most 126 characters plus the terminator, and SDPinfoLen is not derived
        /// from it.
        /// </summary>
        public byte SDPinfoLen;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 127)]
        public string SDPinfo;
        public uint NomHorizontalResolutionDisplay;
        public uint NomVerticalResolutionDisplay;
    }
}
