using System;
using DVS;
namespace Dvs.Comm
{
    [Serializable]
    public enum CSS_T_SEC_INFO_KIND
    { 
        SECINFO__NOTHING,
        SECINFO__INIT,      /* initializing cdb     u.compressed:CSS_T_SEC_INFO_COMPR */
        SECINFO__OCID,      /* request cdb          u.compressed:CSS_T_SEC_INFO_COMPR */
        SECINFO__DELETE,    /* delete cdb           u.compressed:CSS_T_SEC_INFO_COMPR */
        SECINFO__DONT_CARE
    }

    public enum DVS_T_DB_Repl_State
    {
        OK,
        FAILED,
        IDLE,
        FILE_TRANSFER_IN_PROGRESS,
        DB_WRITE_IN_PROGRESS,
        OFFLINE
    }

    public enum DVS_T_DB_Repl_Error
    {
        OK,
        SEND_ALREADY_IN_PROGRESS,
        ERROR_CREATING_FILE,
        ERROR_WRITING_FILE,
        RESTORE_ALREADY_IN_PROGRESS,
        ERROR_NO_FILE,
        ERROR_READING_FILE,
        ERROR_OPENING_FILE,
        ERROR_OPENING_DB,
        ERROR_READING_DB_INFO,
        ERROR_WRONG_DB_INFO,
        ERROR_SQL_WRITING_DB,
        ERROR_DATA_WRITING_DB,
        ERROR_INCONSISTENT_CONFIG,
        ERROR_VERSION_CHECK
    }

    [Serializable]
    public enum DVS_T_Cmd_Control_Action
    {
        CMD_CONTROL_ACTION_START,    
        CMD_CONTROL_ACTION_STOP,    
        CMD_CONTROL_ACTION_EXIT,    
    }
    [Serializable]
    public enum DVS_T_Cmd_Reply_Status
    {
        CMD_REPLY_STATUS_INPROGRESS, 
        CMD_REPLY_STATUS_OK, 
        CMD_REPLY_STATUS_FAILED
    }
    public enum DVS_T_ConnectionType
    {
        SERVER = 1,
        CLIENT
    }
    public enum DVS_T_ArcPath_State : int
    {
        ARCPATH_UNDEF = 0,
        ARCPATH_UNAVAIL = 1,
        ARCPATH_EMPTY = 2,
        ARCPATH_NORMAL = 3
    }
    public enum DVS_T_ArcBroker_Status_Type : ushort
    {
        ARCBROKER_STATUS_UPDATE,
        ARCBROKER_STATUS_ACK,
        ARCBROKER_STATUS_SYNC,
        ARCBROKER_STATUS_REQUEST,
    }
    public enum DVS_T_ArcSeg_Stat_LOD : int
    {
        ARCSEGSTAT_ALL = 0, /* complete */
        ARCSEGSTAT_DAY = 1,
        ARCSEGSTAT_HOUR = 2
    }

    [Serializable]
	public enum ACS_ET_Key_Status: int
	{
		ACS_KS_E_Unknown = 0,
		ACS_KS_E_Lost,
		ACS_KS_E_Free,
		ACS_KS_E_Used,
		ACS_KS_E_NotActivated,
		ACS_KS_E_NotActivatedNotValid,
		ACS_KS_E_NotValid,
		ACS_KS_E_Future1, /* for future use; may be used afterwards */
		ACS_KS_E_Future2, /* for future use; may be used afterwards */
		ACS_KS_E_Future3, /* for future use; may be used afterwards */
		ACS_KS_E_Future4, /* for future use; may be used afterwards */
		ACS_KS_E_Future5, /* for future use; may be used afterwards */
		ACS_KS_E_Future6 /* for future use; may be used afterwards */
	}
    public enum ACS_ET_Owner_Type : int
    {
        ACS_OT_E_Employee = 0,
        ACS_OT_E_Visitor,
        ACS_OT_E_Visitor_temp,
        ACS_OT_E_Cleaner,
        ACS_OT_E_Guard,
        ACS_OT_E_ExtEmployee,
        ACS_OT_E_KeyNumber, /* no owner-specific data */
        ACS_OT_E_Vehicle,
        ACS_OT_E_Future5, /* for future use; may be used afterwards */
        ACS_OT_E_Future6, /* for future use; may be used afterwards */
        ACS_OT_E_Future7, /* for future use; may be used afterwards */
        ACS_OT_E_Upper_Value
    }

    public enum DVS_T_EncType : int
    {
        ENCODERTYPE_UNKNOWN = 0,
        ENCODERTYPE_RECORDER,
        ENCODERTYPE_AVC,
        ENCODERTYPE_AXIS,
        ENCODERTYPE_ACTI, /* based on AXIS */
        ENCODERTYPE_INDIGO, /* based on AXIS V3.x */
        ENCODERTYPE_SUBHI, /* subhi connected to NTP RTSP */
        ENCODERTYPE_LAST
    }
}

namespace DVS
{
    public enum DVS_T_Update_Type : int
    {
        DVS_UPDATED_ALARM_IN,
        DVS_UPDATED_ALARM_OUT,
        DVS_UPDATED_ARCHIVE,
        DVS_UPDATED_ARCHIVE_SEG,
        DVS_UPDATED_CALENDAR,
        DVS_UPDATED_CAMERA,
        DVS_UPDATED_CAMERA_GRP,
        DVS_UPDATED_CENTRAL,
        DVS_UPDATED_FPSSET,
        DVS_UPDATED_HI,
        DVS_UPDATED_MDSET,
        DVS_UPDATED_RECORDER,
        DVS_UPDATED_RECORDER_CHAN,
        DVS_UPDATED_TIMETABLE,
        DVS_UPDATED_TRIGGER,
        DVS_UPDATED_CAMTRACE,
        DVS_UPDATED_AUDIOSOURCE,
        DVS_UPDATED_LANDEVICE, //instead of TCP in Java
        DVS_UPDATED_AUDIOINPUT,
        DVS_UPDATED_DOME,
        DVS_UPDATED_DOME_PREPOS,
        DVS_UPDATED_TIMETRIGGER,
        DVS_UPDATED_CONFIG4,
        DVS_UPDATED_OBJECT,
        DVS_UPDATED_DESCRIPTION,
        DVS_UPDATED_AUTH,
        DVS_UPDATED_OBJ_PROPS,
        DVS_UPDATED_OPC,
        DVS_UPDATED_ENCODING,
        DVS_UPDATED_ANY
    }
}
