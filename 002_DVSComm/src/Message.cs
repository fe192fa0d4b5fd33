/*
 * Defines a message-handler delegate, numeric enums for device data, event types and message
 * formats, and byte-packed structs for an event identifier and message header data. The enums take
 * implicit values from zero in declaration order. The structs use sequential layout with no
 * padding. Together, member order and field order fix the binary form these types take when
 * marshalled.
 */
using System;
using System.Runtime.InteropServices;

using log4net;

namespace Dvs.Comm
{
    /// <summary>
    /// A handler takes one LSS_T_Message and returns a bool whose meaning is left to the code that
    /// invokes it.
    /// </summary>
    public delegate bool HandleMessageDelegate(LSS_T_Message Msg);

    /// <summary>
    /// Values run from 0 in declaration order: DDATFRM__EMPTY is 0 and DDATFRM__NUMBER_32 is 7,
    /// while DDATFRM__NUMBER_8 is 9, after NUMBER_64, so the numbers do not follow data size.
    /// </summary>
    public enum LSS_T_Device_Data_Format {
        DDATFRM__EMPTY,
        DDATFRM__ANY,
        DDATFRM__COORD,
        DDATFRM__DIRECTION,
        DDATFRM__DLM,
        DDATFRM__EVENT_LINE,
        DDATFRM__NUMBER_16,
        DDATFRM__NUMBER_32,
        DDATFRM__NUMBER_64,
        DDATFRM__NUMBER_8,
        DDATFRM__PAIR,
        DDATFRM__PRIMARY_EP,
        DDATFRM__REAL,
        DDATFRM__ROUTING,
        DDATFRM__STRING,
        DDATFRM__VIRTUAL,
        DDATFRM__ZONE,
        DDATFRM__COMPOUND,
        /// <summary>
        /// DDATFRM__FUTURE_1 (18) holds its slot like any other member; removing it would shift
        /// every later value down by one.
        /// </summary>
        DDATFRM__FUTURE_1,
        DDATFRM__CONNEXION,
        DDATFRM__0B_ANNEX,
        DDATFRM__1B_ANNEX,
        DDATFRM__1C_ANNEX,
        DDATFRM__60_ANNEX,
        DDATFRM__A9_ANNEX,
        DDATFRM__DDD,
        DDATFRM__61_ANNEX,
        DDATFRM__AEM_ANNEX,
        DDATFRM__70_ANNEX,
        DDATFRM__E2_ANNEX,
        DDATFRM__E2_ANNEX_BIG,
    };

    /// <summary>
    /// Pack = 1 removes alignment padding, so DateTime starts directly after the 4-byte Seqnr, at
    /// offset 4 as the field comments note.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LSS_T_Event_ID {
        public uint Seqnr;          /* 00 */
        public LSS_T_Binary_DateTime DateTime;    /* 04 */
    }



    /// <summary>
    /// The trailing comments give each member's implicit value, and they must be kept in step if
    /// members are added or moved.
    /// </summary>
    public enum LSS_T_Event_Type {
        LSS_EVENT_Unknown,      /* 00 */
        LSS_EVENT_Downlink,     /* 01 */
        LSS_EVENT_Info,         /* 02 */
        LSS_EVENT_Request,      /* 03 */
        LSS_EVENT_Alarm,        /* 04 */
        LSS_EVENT_Test_Alarm,   /* 05 */
        LSS_EVENT_Ack_Alarm,    /* 06 */
        LSS_EVENT_Urgent,       /* 07 */
        LSS_EVENT_Undef_Status, /* 08 */
        LSS_EVENT_Inhibit,      /* 09 */
        LSS_EVENT_Off,          /* 10 */
        LSS_EVENT_Other,        /* 11 */
        LSS_EVENT_Failure,      /* 12 */
        LSS_EVENT_Failure_P,    /* 13 */
        LSS_EVENT_Auto_Downlink,/* 14 */
        LSS_EVENT_Control       /* 15 */
    }


    /// <summary>
    /// Pack = 1 places Sec_Info right after the 4-byte Language, at offset 4, and Message_Format,
    /// an int-backed enum taking 4 bytes, immediately after Sec_Info with no padding.
    /// </summary>
    [System.Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct LSS_T_Message_Data {
        public int Language;
        public CSS_T_SEC_INFO Sec_Info;
        public LSS_T_Message_Format Message_Format;   
    }

    /// <summary>
    /// As with the other enums, MSGFRM__EMPTY is 0 and each member is one more than the one before
    /// it, so MSGFRM__DEVICE is 5; appending new members after MSGFRM__SHUTDOWN keeps the existing
    /// numbers unchanged.
    /// </summary>
    [Serializable]
    public enum LSS_T_Message_Format
    {
        MSGFRM__EMPTY,
        MSGFRM__AUDIT,
        MSGFRM__CLOCK,
        MSGFRM__CONNECT,
        MSGFRM__DEFCON,
        MSGFRM__DEVICE,
        MSGFRM__REGISTERED_EVENT,
        MSGFRM__EVAL,
        MSGFRM__EVAL_HISTORY,
        MSGFRM__EVENT_ID,
        MSGFRM__GROUP_COUNTS,
        MSGFRM__GROUP_DATA,
        MSGFRM__GUARDROUND,
        MSGFRM__GUARDROUND_SWITCH,
        MSGFRM__GUARDROUND_TIME,
        MSGFRM__INFORM_USER,
        MSGFRM__LOGIN,
        MSGFRM__MOUSE_INPUT,
        MSGFRM__NUMBER_8,
        MSGFRM__PLOT,
        MSGFRM__PROCESS,
        MSGFRM__STRING,
        MSGFRM__STATE,
        MSGFRM__UNFORMATTED,
        MSGFRM__USRTXT,
        MSGFRM__ACS_USERTEXT,
        MSGFRM__ANTI_PASSBACK,
        MSGFRM__AREA,
        MSGFRM__DOOR,
        MSGFRM__GROUP_ACCESS,
        MSGFRM__HOLIDAY,
        MSGFRM__KEY,
        MSGFRM__KEY_OWNER,
        MSGFRM__KEYREADER,
        MSGFRM__SCHEDULE,
        MSGFRM__STRING_PATTERN,
        MSGFRM__TIME_ATTENDANCE,
        MSGFRM__TIMETABLE,
        MSGFRM__TIMETABLE_SPEC,
        MSGFRM__FUTURE_1,
        MSGFRM__ROLLCALL,
        MSGFRM__SYSTIM,
        MSGFRM__DLSTIM,
        MSGFRM__PRINT,
        MSGFRM__VALUE,
        MSGFRM__DSET_CHANGE,
        MSGFRM__KEYREADER_PARAMS,
        MSGFRM__ANNOTATE,
        MSGFRM__DH,
        MSGFRM__CSP,
        MSGFRM__DEPARTMENT,
        MSGFRM__ABI,
        MSGFRM__SS_STRUC,
        MSGFRM__ACSDB_INTERNAL,
        MSGFRM__UNSTRUCTURED,
        MSGFRM__UNSTRUCTURED_UNSIGNED,
        MSGFRM__GR_PICTURE,
        MSGFRM__OBJECT_ID,
        MSGFRM__KEY_WITH_OWNER,
        MSGFRM__STATELIST,
        MSGFRM__ACSEVAL_ACCESS,
        MSGFRM__SHORT_KEY_OWNER,
        MSGFRM__EVAL_HISTORY_1B,
        MSGFRM__EVAL_HISTORY_0B,
        MSGFRM__OCID,
        MSGFRM__USER_OCID,
        MSGFRM__OWNER_TYPES,
        MSGFRM__ADC,
        MSGFRM__ADDRESS,
        MSGFRM__PARTY,
        MSGFRM__ETERNAL,
        MSGFRM__CSP_REMOTE,
        MSGFRM__REMOTE_SITE,
        MSGFRM__REMOTE_SITE_SUBSYSTEM,
        MSGFRM__DVS_INTERNAL,
        MSGFRM__COUNTRY_CODES,
        MSGFRM__MS3,
        MSGFRM__FIELD_DEFINITION,
        MSGFRM__OWNER_ATTR,
        MSGFRM__VEHICLE,
        MSGFRM__KEY_WITH_VEHICLE,
        MSGFRM__KEY_STATUS,
        MSGFRM__VIP,
        MSGFRM__VISITOR_KEY_CONTACT,
        MSGFRM__F3003_HISTORY,
        MSGFRM__EVAL_HISTORY_F3003,
        MSGFRM__SMR_INTERNAL,
        MSGFRM__PANEL_LINES,
        MSGFRM__AUD_ADDR,
        MSGFRM__AUD_AUTH,
        MSGFRM__AUD_ACS1,
        MSGFRM__SINGLE_OWNER_ATTR,
        MSGFRM__AUD_ACS,
        MSGFRM__FILE,
        MSGFRM__PICT_ELEMENT,
        MSGFRM__MODEM_CALLBACK,
        MSGFRM__AUTO_EVAL,
        MSGFRM__OWNER_CONTACT,
        MSGFRM__TCP,
        MSGFRM__PING,
        MSGFRM__0D_STACK,
        MSGFRM__DST,
        MSGFRM__DIGIFON,
        MSGFRM__PLS,
        MSGFRM__HIGRP,
        MSGFRM__ACSEVAL_KEYS,
        MSGFRM__ZONE,
        MSGFRM__ZONE_TREE,
        MSGFRM__DEFAULT_ZONE,
        MSGFRM__LIC_HW,
        MSGFRM__LIC_FEATURE,
        MSGFRM__BINARY,
        MSGFRM__SHUTDOWN
    }
}
