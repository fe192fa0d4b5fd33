/*
 * Declares the shared vocabulary used by the communication layer: the callback signatures for
 * session preparation and session-state changes, the enums for session, node, return-code,
 * container, appendix, process and system states, and two small structs that carry a security
 * OCID. No enum here has flags semantics, and apart from LSS_T_System_State their numeric values
 * come only from declaration order.
 */
using System;
using System.Runtime.InteropServices;

using log4net;
using log4net.Appender;
using log4net.Filter;
using log4net.Layout;

namespace Dvs.Comm
{
	public delegate void PrepareSessionDelegate();
	/// <summary>
	/// Session-state callbacks receive the process ID and unit together with the connection type
	/// and state, so a handler can tell which peer connection changed.
	/// </summary>
	public delegate void SessionStateDelegate(LSS_T_Process_ID ID, int Unit, DVS_T_ConnectionType Typ, DVS_T_SessionState State);
	#region Constant Comm
	/// <summary>
	/// With no explicit values, these are 0, 1 and 2 in the order written.
	/// </summary>
	public enum T_SessionState
	{
		SESSION_ONLINE,
		SESSION_OFFLINE,
		SESSION_TERMINATING
	};

	[Serializable]
	public enum T_NodeState
	{
		NODE_OFFLINE,
		NODE_INIT,
		NODE_SYNC,
		NODE_SHADOW,
		NODE_MASTER,
		/// <summary>
		/// NODE_LAST is 5, equal to the number of members declared before it.
		/// </summary>
		NODE_LAST
	}

	/// <summary>
	/// HANDLE_OK is 0, so a default-initialised T_ReturnCode field reads as HANDLE_OK.
	/// </summary>
	public enum T_ReturnCode
	{
		HANDLE_OK,
		IGNORED,
		UNHANDLED,
		HANDLE_FAILED
	};

	/// <summary>
	/// The tags run 0 to 4 in order, so DVS_CNTN_MSG_APPENDIX is 4.
	/// </summary>
	[Serializable]
	public enum T_ContainerTag
	{
		DVS_CNTN_FRAME			  ,
		DVS_CNTN_MSG			  ,
		DVS_CNTN_MSG_WITH_FRAME	  ,
		DVS_CNTN_MSG_XML		  ,
		DVS_CNTN_MSG_APPENDIX	  
	};

	[Serializable]
	public enum T_AppendixTag
	{
		/// <summary>
		/// The explicit 0 matches the implicit default, and DVS_APDX_REDU_MCAST follows as 1.
		/// </summary>
		DVS_APDX_USER = 0,
		DVS_APDX_REDU_MCAST,
	};

	[Serializable]
	public enum LSS_T_Process_ID
	{
		/// <summary>
		/// Every member below is numbered implicitly from 0, so inserting or removing one shifts
		/// the value of each member after it, for example PRC_ACCOMPLICE is 1 and PRC_VOICE is 112.
		/// </summary>
		PRC_Unspecified,
			PRC_ACCOMPLICE,
			PRC_ACS,
			PRC_ACS_DB,
			PRC_ARCSRV,
			PRC_CP,
			PRC_DB,
			PRC_DEMON_ABI,
			PRC_DEMON_BLP,
			PRC_DEMON_BPA,
			PRC_DEMON_CSP,
			PRC_DEMON_DST,
			PRC_DEMON_MCN,
			PRC_DEMON_MCS,
			PRC_DEMON_MS3,
			PRC_DEMON_SEC,
			PRC_DEMON_SMR,
			PRC_DEMON_SMS,
			PRC_DEMON_ZZK,
			PRC_DLS,
			PRC_DTH,
			PRC_EVALUATE,
			PRC_EVAL_RDML,
			PRC_FUTURE_1,
			PRC_FUTURE_2,
			PRC_FUTURE_3,
			PRC_FUTURE_4,
			PRC_HIL_GR,
			PRC_HIL_V,
			PRC_HIL_X,
			PRC_HIS_0D,
			PRC_HIS_0E,
			PRC_HIS_1A,
			PRC_HIS_2A,
			PRC_HIS_30,
			PRC_HIS_4A,
			PRC_HIS_50,
			PRC_HIS_AB,
			PRC_HIS_AC,
			PRC_HIS_AD,
			PRC_HIS_BA,
			PRC_HIS_BC,
			PRC_HIS_BD,
			PRC_HIS_CA,
			PRC_HIS_CD,
			PRC_HIS_CE,
			PRC_HIS_DC,
			PRC_HIS_DEMON_ABI,
			PRC_HIS_DEMON_BLP,
			PRC_HIS_DEMON_BPA,
			PRC_HIS_DEMON_CSP,
			PRC_HIS_DEMON_DST,
			PRC_HIS_DEMON_ZZK,
			PRC_HIS_EA,
			PRC_ICON,
			PRC_LSS,
			PRC_MIMIC,
			PRC_PLOTTER,
			PRC_PLOTTERCLI,
			PRC_PMG,
			PRC_PRINTER,
			PRC_RECPLAY,
			PRC_SCRIPT,
			PRC_SPONSOR,
			PRC_SSD_00,
			PRC_SSD_0B,
			PRC_SSD_0C,
			PRC_SSD_0D,
			PRC_SSD_0E,
			PRC_SSD_0F,
			PRC_SSD_1A,
			PRC_SSD_1B,
			PRC_SSD_1C,
			PRC_SSD_20,
			PRC_SSD_2A,
			PRC_SSD_2B,
			PRC_SSD_2C,
			PRC_SSD_30,
			PRC_SSD_4A,
			PRC_SSD_50,
			PRC_SSD_60,
			PRC_SSD_A9,
			PRC_SSD_AA,
			PRC_SSD_AB,
			PRC_SSD_AC,
			PRC_SSD_AD,
			PRC_SSD_BA,
			PRC_SSD_BC,
			PRC_SSD_BD,
			PRC_SSD_BE,
			PRC_SSD_CA,
			PRC_SSD_CD,
			PRC_SSD_CE,
			PRC_SSD_DB,
			PRC_SSD_DC,
			PRC_SSD_DD,
			PRC_SSD_DE,
			PRC_SSD_EA,
			PRC_SSD_F0,
			PRC_SSD_F1,
			PRC_SSD_F2,
			PRC_SSD_F3,
			PRC_SSD_F4,
			PRC_SSD_F5,
			PRC_SSD_F6,
			PRC_SSD_FD,
			PRC_SSD_FF,
			PRC_TEST_1,
			PRC_TEST_2,
			PRC_TEST_3,
			PRC_TEST_4,
			PRC_TEST_5,
			PRC_VOICE,

			/// <summary>
			/// Counting on from PRC_VOICE, PRC_DVS_CAP is 113 and PRC_SMS2_XENON_FUTURE10 at the
			/// end is 154.
			/// </summary>
			PRC_DVS_CAP,
			PRC_DVS_REC,
			PRC_DVS_ARC,
			PRC_DVS_HI,
			PRC_DVS_CENTRAL,
			PRC_DVS_EVAL,
			PRC_DVS_POLICY,
			PRC_DVS_TMS,
			PRC_DVS_HTTP,
			PRC_DVS_EM,
			PRC_DVS_ARCBROKER,
			PRC_DVS_DARC,
			PRC_DVS_RCXML,
			PRC_DVS_CUBE,
			PRC_DVS_CU,
			PRC_DVS_UPNP,
			PRC_DVS_RTSP,
			PRC_DVS_UMTRANSCODER,
			PRC_DVS_SSDHOST,
			PRC_DVS_OPC,
			PRC_DVS_TIMER,
			PRC_DVS_AEM,
			PRC_DVS_STATECACHE,
			PRC_DVS_DB,
			PRC_DVS_DBHI,
			PRC_DVS_DHSX,
			PRC_DVS_MSGRNDR,
			PRC_DVS_RELAY,
			PRC_SMS2_POLICY,
			PRC_SMS2_XENON_QUERY,
			PRC_SMS2_XENON_ALARM,
			PRC_SMS2_XENON_PREEVENT,
			PRC_SMS2_XENON_FUTURE1,
			PRC_SMS2_XENON_FUTURE2,
			PRC_SMS2_XENON_FUTURE3,
			PRC_SMS2_XENON_FUTURE4,
			PRC_SMS2_XENON_FUTURE5,
			PRC_SMS2_XENON_FUTURE6,
			PRC_SMS2_XENON_FUTURE7,
			PRC_SMS2_XENON_FUTURE8,
			PRC_SMS2_XENON_FUTURE9,
			PRC_SMS2_XENON_FUTURE10,

	};

	[Serializable]
	public enum LSS_T_System_State
	{
		/// <summary>
		/// Each state carries an explicit value from 0 to 24, so reordering these lines does not
		/// change any number.
		/// </summary>
		LSS_STAT_Unknown                   = 0,

		LSS_STAT_Local_Idle                = 1,

		LSS_STAT_Local_Master              = 2,

		LSS_STAT_Local_Standby             = 3,

		LSS_STAT_CAS_Idle                  = 4,

		LSS_STAT_CAS_Master                = 5,

		LSS_STAT_CAS_Standby               = 6,

		LSS_STAT_Pot_CAS_Idle              = 7,

		LSS_STAT_Pot_CAS_Master            = 8,

		LSS_STAT_Pot_CAS_Standby           = 9,

		LSS_STAT_Rem_Idle                  = 10,

		LSS_STAT_Rem_Master                = 11,

		LSS_STAT_Rem_Standby               = 12,

		LSS_STAT_Pot_Rem_Idle              = 13,

		LSS_STAT_Pot_Rem_Master            = 14,

		LSS_STAT_Pot_Rem_Standby            = 15,

		LSS_STAT_Init                      = 16,

		LSS_STAT_Startup                   = 17,

		LSS_STAT_Configure                 = 18,

		LSS_STAT_Shadow                    = 19,

		LSS_STAT_Master                    = 20,

		LSS_STAT_Finish                    = 21,

		LSS_STAT_Down                      = 22,

		LSS_STAT_New                       = 23,

		LSS_STAT_Broken                    = 24,
	}

	#endregion

	#region Comm Structure
	[Serializable]
	[StructLayout(LayoutKind.Explicit)]
	public struct _U_SEC_INFO
	{
		/// <summary>
		/// Explicit layout puts this member at byte offset 0. Any further member given offset 0
		/// would share the same bytes in union fashion.
		/// </summary>
		[FieldOffset(0)]
		public SECINFO_OCID _SECINFO__OCID;
	};

	[Serializable]
	[StructLayout(LayoutKind.Sequential)]
	public struct SECINFO_OCID
	{
		/// <summary>
		/// As the only field in a sequential struct, this uint makes SECINFO_OCID four bytes long.
		/// </summary>
		public uint OCID;
	};
	#endregion
}
