/*
 * The payload views of the 1036 bytes of message data (DataStorage) and the small types they
 * are made of. Each is read and written with Marshal.PtrToStructure/StructureToPtr by
 * LSS_T_Message_Data_DATA; every DVS payload starts with its DVS_T_Message_Type.
 */
namespace Dvs.Comm
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack = 1 removes padding, so this struct is exactly its 8-byte value in the buffer.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LSS_T_Binary_DateTime
    {
        public UInt64 Value;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_TimeB
    {
        /// <summary>
        /// With Pack = 1 these four fields take 4 + 2 + 2 + 2 = 10 bytes.
        /// </summary>
        public Int32 Time;
        public UInt16 Millitm;
        public Int16 Timezone;
        public Int16 Dstflag;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct T_PlatformTime
    {
        /// <summary>
        /// T_PlatformTime is just this 8-byte value under another name.
        /// </summary>
        public LSS_T_Binary_DateTime Time;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DVS_T_CssCode
    {
        /// <summary>
        /// The order here is Party, System, Unit, Device, Device_Set; LSS_T_DEVICE holds Device_Set
        /// before Device, so copies between the two must go by name, not by position.
        /// </summary>
        public Int32 Party;
        public Int32 System;
        public Int32 Unit;
        public Int32 Device;
        public Int32 Device_Set;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LSS_T_Device_Data
    {
        /// <summary>
        /// Both annexes sit back to back with no padding, so their sizes decide this struct's size.
        /// </summary>
        public _DDATFRM__60_ANNEX _60_ANNEX;
        public _DDATFRM__AEM_ANNEX _AEM_ANNEX;
    }

    /// <summary>
    /// A class, not a struct, so Marshal.PtrToStructure can fill an existing instance; its eight
    /// Int32 fields take 32 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_DEVICE
    {
        public Int32 Party;
        public Int32 System;
        public Int32 Unit;
        public Int32 Device_Set;
        public Int32 Device;
        public Int32 fs_set;
        public Int32 Func;
        public Int32 Status;
    }

    /// <summary>
    /// No fields, so it carries no values from the payload.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_CONNECT
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class LSS_T_LIC_FEATURE
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class binary
    {
        /// <summary>
        /// ByValArray stores the array inline as 1036 bytes; initData allocates exactly that length
        /// for a new instance that will be written.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1036)]
        public byte[] Data;

        public void initData()
        {
            Data = new byte[1036];
        }
    }

    /// <summary>The same raw view of the payload, under the name of the SSD internal messages.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class ssdInternal : binary
    {
    }

    /// <summary>The part every DVS payload starts with.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_INTERNAL
    {
        /// <summary>
        /// With sequential layout a base class's fields come first, so MessageType sits at offset 0
        /// in every derived view.
        /// </summary>
        public DVS_T_Message_Type MessageType;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Schedule : DVS_T_INTERNAL
    {
        /// <summary>
        /// Follows MessageType; if that type takes 4 bytes, the two together fill the 1036-byte
        /// payload.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1032)]
        public byte[] Data;

        public void initData()
        {
            Data = new byte[1032];
        }
    }

    /// <summary>
    /// Like the other empty views below, only MessageType is read or written; the remaining payload
    /// bytes are not mapped.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_EmAscii : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_CamControl : DVS_T_INTERNAL
    {
    }

    /// <summary>
    /// The four Transmit views share one layout; the C# type is the reader's choice, and only the
    /// MessageType value tells which one the bytes hold.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Transmit_Request : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Transmit_Command : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Transmit_Response : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Transmit_Reply : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_InitSmsComm : DVS_T_INTERNAL
    {
    }

    /// <summary>
    /// Frame request, response, confirm, delete and stop likewise differ only by type name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Frame_Request : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Frame_Response : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Frame_Confirm : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Frame_Delete : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Frame_Stop : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Error_Data : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_ArcSeg_Stat : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Subscription : DVS_T_INTERNAL
    {
    }

    /// <summary>
    /// The replication and database views carry no fields beyond MessageType either.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_DB_Repl_Request : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_DB_Repl_Response : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_DB_Version : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Db_Updated : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_EventLine : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_ArchiveAction : DVS_T_INTERNAL
    {
    }

    /// <summary>
    /// ArchiveAction2 has the same layout as ArchiveAction.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_ArchiveAction2 : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Cmd_Control : DVS_T_INTERNAL
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Cmd_Reply : DVS_T_INTERNAL
    {
    }

    /// <summary>
    /// Marshalling this view copies only the MessageType field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public class DVS_T_Hi : DVS_T_INTERNAL
    {
    }
}
