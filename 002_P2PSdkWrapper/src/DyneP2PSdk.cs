/*
 * Declares the managed side of a native peer-to-peer camera library. It has P/Invoke entry points
 * into DYNEP2PAPI.dll, two callback delegate types, numeric codes, and fixed-layout structs that
 * mirror native message payloads. P2PAPI_CreateInstance returns an integer handle through its ref
 * argument, and every per-connection call then takes that handle as its first argument. Messages
 * travel as a type code plus a raw pointer and a length, so the structs are moved to and from
 * unmanaged memory with Marshal. Each struct's field order, types and SizeConst values set its
 * native layout, so none can change unless the native side changes too.
 */
namespace P2PSdkWrapper
{
     using System.Runtime.InteropServices;

    public class DyneP2PSdk
    {
        /// <summary>
        /// No CharSet is given, so svr is marshalled as a null-terminated ANSI string. Every import
        /// here uses Cdecl, so the caller cleans the stack, and each signature has to match the
        /// native export exactly or the stack is corrupted.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_InitialWithServer(string svr);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Initial();

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DeInitial();

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_GetAPIVersion();

        /// <summary>
        /// The native side writes the new handle into the caller's variable through this ref
        /// argument. That leaves the int return for a status, alongside the ERROR_P2PAPI_ codes
        /// below.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CreateInstance(ref int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyInstance(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyAllInstance();

        /// <summary>
        /// uid, user and pwd each go across as separate ANSI char pointers. A null string is passed
        /// as a null pointer, not as an empty string.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Connect(int nHandle, string uid, string user, string pwd);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Close(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CloseAll();

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartVideo(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopVideo(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartAudio(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopAudio(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartTalk(int nHandle);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopTalk(int nHandle);

        /// <summary>
        /// pData is a raw address, so a managed byte array must be pinned or copied into unmanaged
        /// memory, and kept valid for the whole call.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_TalkData(int nHandle,System.IntPtr pData, int len);

        /// <summary>
        /// To send one of the structs below, allocate Marshal.SizeOf of it with AllocHGlobal, copy
        /// it in with StructureToPtr, and pass that size as len. Free the block afterwards. For
        /// example, tag_STRU_CAMERA_CONTROL is two ints, so len is 8.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SendMessage(int nHandle, int type, System.IntPtr msg, int len);
        
        /// <summary>
        /// The delegate is turned into a native function pointer. The caller must keep a reference
        /// to it for as long as native code may call it, or the garbage collector can reclaim it.
        /// The same delegate type serves the playback setter below.
        /// </summary>
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetAVDataCallBack(int nHandle, AVDataCallback AVCallback, System.IntPtr pParam);

        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetMessageCallBack(int nHandle, MessageCallback MsgCallback, System.IntPtr pParam);
        
        [DllImport("DYNEP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetPlaybackAVDataCallBack(int nHandle, AVDataCallback AVCallback, System.IntPtr pParam);

        /// <summary>
        /// Zero means success here, and each other listed code is negative. So a result below zero
        /// covers every listed failure.
        /// </summary>
        public const int ERROR_P2PAPI_OK = 0;
        public const int ERROR_P2PAPI_NOT_INITIALIZED = -1;
        public const int ERROR_P2PAPI_INVALID_HANDLE = -2;
        public const int ERROR_P2PAPI_HANDLE_EXHAUST = -3;
        public const int ERROR_P2PAPI_INVALID_PARAM = -4;
        public const int ERROR_P2PAPI_WRONG_CALL_ORDER = -5;
        public const int ERROR_P2PAPI_P2P_NOT_CONNECTED = -6;

        /// <summary>
        /// Native code calls back through this with only an address in pData. Reading the data
        /// needs Marshal.Copy into a managed buffer, with len bounding the read. The Cdecl mark
        /// keeps the generated pointer's convention the same as the imports'.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void AVDataCallback(
            int nHandle,
            int bVideo,
            System.IntPtr pData,
            int len,
            System.IntPtr pParam);

        /// <summary>
        /// msg is a raw pointer of len bytes that can be read with Marshal.PtrToStructure into the
        /// struct matching type. len should be at least that struct's Marshal.SizeOf, for example
        /// 248 for tag_STRU_CAMERA_STATUS.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void MessageCallback(
            int nHandle,
            int type,
            System.IntPtr msg,
            int len,
            System.IntPtr pParam);

		/// <summary>
		/// The layout is sequential with no padding needed: 4+1+1+2+4+4+4+1+1 bytes reach 22, and
		/// the two byte arrays add 2 and 8, for 32 bytes in all.
		/// </summary>
		public struct tag_AV_HEAD
		{ 
			public uint startcode;
			public byte type;
			public byte streamid;
            public ushort militime;
			public uint sectime;
			public uint frameno;
			public uint len;
			public byte version;
			public byte sessid;
            /// <summary>
            /// When this struct is marshalled to native memory, other and other1 must be allocated
            /// with exactly 2 and 8 elements. PtrToStructure creates them at those sizes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] other;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] other1;
		} 

		/// <summary>
		/// These are the values for the type argument of P2PAPI_SendMessage and MessageCallback.
		/// None of the listed constants uses 30 or 42 through 47.
		/// </summary>
		public const int MSG_TYPE_P2P_STATUS	= 0;
		public const int MSG_TYPE_P2P_MODE = 1;
		public const int MSG_TYPE_GET_CAMERA_PARAMS = 2;
		public const int MSG_TYPE_DECODER_CONTROL	= 3;
		public const int MSG_TYPE_GET_PARAMS = 4;
		public const int MSG_TYPE_SNAPSHOT = 5;
		public const int MSG_TYPE_CAMERA_CONTROL = 6;
		public const int MSG_TYPE_SET_NETWORK = 7;
		public const int MSG_TYPE_REBOOT_DEVICE = 8;
		public const int MSG_TYPE_RESTORE_FACTORY = 9;
		public const int MSG_TYPE_SET_USER = 10;
		public const int MSG_TYPE_SET_WIFI = 11;
		public const int MSG_TYPE_SET_DATETIME = 12;
		public const int MSG_TYPE_GET_STATUS = 13;
		public const int MSG_TYPE_GET_PTZ_PARAMS = 14;
		public const int MSG_TYPE_SET_DDNS = 15;
		public const int MSG_TYPE_SET_MAIL = 16;
		public const int MSG_TYPE_SET_FTP = 17;
		public const int MSG_TYPE_SET_ALARM = 18;
		public const int MSG_TYPE_SET_PTZ = 19;
		public const int MSG_TYPE_WIFI_SCAN = 20;
		public const int MSG_TYPE_GET_ALARM_LOG = 21;
		public const int MSG_TYPE_GET_RECORD = 22;
		public const int MSG_TYPE_GET_RECORD_FILE = 23;
		public const int MSG_TYPE_SET_PPPOE = 24;
		public const int MSG_TYPE_SET_UPNP = 25;
		public const int MSG_TYPE_DEL_RECORD_FILE = 26;
		public const int MSG_TYPE_SET_MEDIA = 27;
		public const int MSG_TYPE_SET_RECORD_SCH = 28;
		public const int MSG_TYPE_CLEAR_ALARM_LOG = 29;
		public const int MSG_TYPE_WIFI_PARAMS = 31;
		public const int MSG_TYPE_MAIL_PARAMS = 32;
		public const int MSG_TYPE_FTP_PARAMS = 33;
		public const int MSG_TYPE_NETWORK_PARAMS = 34;
		public const int MSG_TYPE_USER_INFO = 35;
		public const int MSG_TYPE_DDNS_PARAMS = 36;
		public const int MSG_TYPE_DATETIME_PARAMS = 37;
		public const int MSG_TYPE_ALARM_PARAMS = 38;
		public const int MSG_TYPE_SET_DEVNAME = 39;
		public const int MSG_TYPE_ALARM_NOTIFY = 40;
		public const int MSG_TYPE_PLAY_BACK_START = 41;
		public const int MSG_TYPE_PLAY_BACK_STOP = 48;
		public const int MSG_TYPE_FORMAT_SDCARD = 49;

		/// <summary>
		/// Six ints, 24 bytes.
		/// </summary>
		public struct tag_STRU_CAMERA_PARAMS
		{           // MSG_TYPE_GET_CAMERA_PARAMS/MSG_TYPE_CAMERA_CONTROL
			public int resolution;
            public int brightness;
			public int contrast;
			public int hue;
			public int saturation;
			public int flip;
		};

		public struct tag_STRU_CAMERA_CONTROL
		{
			public int param;
			public int value;
		};

		/// <summary>
		/// Four ints, then three slots for each weekday from Sunday to Saturday (21 ints), then
		/// three more, for 28 ints or 112 bytes. Reordering the day fields changes what the native
		/// side reads.
		/// </summary>
		public struct tag_STRU_SD_RECORD_PARAM
		{       // MSG_TYPE_GET_RECORD/MSG_TYPE_SET_RECORD_SCH
			public int record_cover_enable;
			public int record_timer;
			public int record_size;
			public int record_time_enable;
			public int record_schedule_sun_0;		// [0-23]
			public int record_schedule_sun_1;		// [0-23]
			public int record_schedule_sun_2;		// [0-23]

			public int record_schedule_mon_0;		// [0-23]
			public int record_schedule_mon_1;		// [0-23]
			public int record_schedule_mon_2;		// [0-23]

			public int record_schedule_tue_0;		// [0-23]
			public int record_schedule_tue_1;		// [0-23]
			public int record_schedule_tue_2;		// [0-23]

			public int record_schedule_wed_0;		// [0-23]
			public int record_schedule_wed_1;		// [0-23]
			public int record_schedule_wed_2;		// [0-23]
			
			public int record_schedule_thu_0;		// [0-23]
			public int record_schedule_thu_1;		// [0-23]
			public int record_schedule_thu_2;		// [0-23]
	
			public int record_schedule_fri_0;		// [0-23]
			public int record_schedule_fri_1;		// [0-23]
			public int record_schedule_fri_2;		// [0-23]
	
			public int record_schedule_sat_0;		// [0-23]
			public int record_schedule_sat_1;		// [0-23]
			public int record_schedule_sat_2;		// [0-23]

			public int record_sd_status;
			public int sdtotal;
			public int sdfree;
		};

		/// <summary>
		/// Each ByValTStr field is an inline fixed ANSI buffer of SizeConst bytes, and strings that
		/// do not fit are cut short. The total is 32+96+32+16+32+32+8 = 248 bytes.
		/// </summary>
		public struct tag_STRU_CAMERA_STATUS
		{            // MSG_TYPE_GET_STATUS
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string sysver;
            /// <summary>
            /// devname stays raw bytes rather than a string, so the caller picks how to decode it.
            /// It must hold 96 elements before StructureToPtr.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public byte[] devname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string devid;
            public int alarmstatus;
			public int sdcardstatus;
			public int sdcardtotalsize;
			public int sdcardremainsize;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string mac;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
            public string wifimac;
			public int dns_status;
			public int upnp_status;
		};

		/// <summary>
		/// Three ints then a 64-byte buffer, 76 bytes.
		/// </summary>
		public struct tag_STRU_DATETIME_PARAMS
		{
			public int now;
			public int tz;
			public int ntp_enable;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string ntp_svr;
		};

		/// <summary>
		/// One int, four 64-byte buffers and three ints, 272 bytes.
		/// </summary>
		public struct tag_STRU_DDNS_PARAMS
		{
			public int service;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string user;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string pwd;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string host;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string proxy_svr;
			public int ddns_mode;
			public int proxy_port;
			public int ddns_status;
		};

		/// <summary>
		/// Three 64-byte buffers, a 128-byte dir and three ints, 332 bytes.
		/// </summary>
		public struct tag_STRU_FTP_PARAMS
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string svr_ftp;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string user;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string pwd;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string dir;
			public int port;
			public int mode;
			public int upload_interval;
		};

		/// <summary>
		/// Eight 64-byte buffers and two ints, 520 bytes.
		/// </summary>
		public struct tag_STRU_MAIL_PARAMS
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string svr;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string user;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string pwd;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string sender;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string receiver1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string receiver2;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string receiver3;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
			public string receiver4;
			public int port;
			public int ssl;
		};

		/// <summary>
		/// 4 + 128 + 24 + 4×128 + 16 + 128 = 812 bytes. All string buffers here are 128 bytes,
		/// unlike most other structs.
		/// </summary>
		public struct tag_STRU_WIFI_PARAMS
		{       // MSG_TYPE_SET_WIFI, MSG_TYPE_WIFI_PARAMS
			public int enable;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
            public string ssid;						// SSID
			public int channel;
			public int mode;
			public int authtype;
			public int encrypt;
			public int keyformat;
			public int defkey;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
            public string  key1;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)] 
            public string key2;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
            public string  key3;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
            public string key4;
			public int key1_bits;
			public int key2_bits;
			public int key3_bits;
			public int key4_bits;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
            public string wpa_psk;
		};

		/// <summary>
		/// Ten ints, 40 bytes.
		/// </summary>
		public struct tag_STRU_PTZ_PARAMS
		{            // MSG_TYPE_GET_PTZ_PARAMS/MSG_TYPE_SET_PTZ
			public int led_mode;
			public int ptz_center_onstart;
			public int ptz_run_times;
			public int ptz_patrol_rate;
			public int ptz_patrol_up_rate;
			public int ptz_patrol_down_rate;
			public int ptz_patrol_left_rate;
			public int ptz_patrol_right_rate;
			public int disable_preset;
			public int ptz_preset;
        };

		/// <summary>
		/// Twelve ints, then three slots for each weekday, for 33 ints or 132 bytes.
		/// </summary>
		public struct tag_STRU_ALARM_PARAMS
		{         // MSG_TYPE_ALARM_PARAMS/MSG_TYPE_SET_ALARM
			public int motion_armed;
			public int motion_sensitivity;
			public int input_armed;
			public int ioin_level;
			public int iolinkage;
			public int ioout_level;
			public int alarmpresetsit;
			public int mail;
			public int snapshot;
			public int record;
			public int upload_interval;
			public int schedule_enable;
			public int schedule_sun_0;			// [0-23]
			public int schedule_sun_1;			// [0-23]
			public int schedule_sun_2;			// [0-23]

			public int schedule_mon_0;			// [0-23]
			public int schedule_mon_1;			// [0-23]
			public int schedule_mon_2;			// [0-23]

			public int schedule_tue_0;			// [0-23]
			public int schedule_tue_1;			// [0-23]
			public int schedule_tue_2;			// [0-23]

			public int schedule_wed_0;			// [0-23]
			public int schedule_wed_1;			// [0-23]
			public int schedule_wed_2;			// [0-23]
	
			public int schedule_thu_0;			// [0-23]
			public int schedule_thu_1;			// [0-23]
			public int schedule_thu_2;			// [0-23]
	
			public int schedule_fri_0;			// [0-23]
			public int schedule_fri_1;			// [0-23]
			public int schedule_fri_2;			// [0-23]

			public int schedule_sat_0;			// [0-23]
			public int schedule_sat_1;			// [0-23]
			public int schedule_sat_2;			// [0-23]
		};

        /// <summary>
        /// The two alarm values are 1 and 2.
        /// </summary>
        public const int ALARM_MOTION = 1;
        public const int ALARM_IO = 2;

        /// <summary>
        /// Success here is 2, not 0. So, unlike ERROR_P2PAPI_OK, a zero status means a connect
        /// time-out.
        /// </summary>
        public const int P2P_STATUS_CONNECT_TIME_OUT = 0;
        public const int P2P_STATUS_INVALID_ID = 1;
        public const int P2P_STATUS_CONNECT_SUCCESS = 2;
        public const int P2P_STATUS_DISCONNECTED = 3;
        public const int P2P_STATUS_CONNECT_FAIlED = 4;
        public const int P2P_STATUS_CONNECTING = 5;
        public const int P2P_STATUS_DEVICE_NOT_ON_LINE = 6;
        public const int P2P_STATUS_INVALID_USER_PWD = 7;

        /// <summary>
        /// 0 and 1 are the only mode values listed.
        /// </summary>
        public const int P2P_MODE_P2P_RELAY = 0;
        public const int P2P_MODE_P2P_CONNECTED = 1;

        /// <summary>
        /// For 0 to 7 and 26 to 29, each movement code is followed by its stop code at one higher.
        /// For example, CMD_PTZ_LEFT is 4 and CMD_PTZ_LEFT_STOP is 5.
        /// </summary>
        public const int CMD_PTZ_UP = 0;
        public const int CMD_PTZ_UP_STOP = 1;
        public const int CMD_PTZ_DOWN = 2;
        public const int CMD_PTZ_DOWN_STOP = 3;
        public const int CMD_PTZ_LEFT = 4;
        public const int CMD_PTZ_LEFT_STOP = 5;
        public const int CMD_PTZ_RIGHT = 6;
        public const int CMD_PTZ_RIGHT_STOP = 7;
        public const int CMD_PTZ_CENTER = 25;
        public const int CMD_PTZ_UP_DOWN = 26;
        public const int CMD_PTZ_UP_DOWN_STOP = 27;
        public const int CMD_PTZ_LEFT_RIGHT = 28;
        public const int CMD_PTZ_LEFT_RIGHT_STOP = 29;
        /// <summary>
        /// For the hex digit n, SETn is 30 + 2n and RUNn is 31 + 2n. For example, n = 5 gives SET5
        /// = 40 and RUN5 = 41, and n = F (15) gives 60 and 61.
        /// </summary>
        public const int CMD_PTZ_PREFAB_BIT_SET0 = 30;
        public const int CMD_PTZ_PREFAB_BIT_SET1 = 32;
        public const int CMD_PTZ_PREFAB_BIT_SET2 = 34;
        public const int CMD_PTZ_PREFAB_BIT_SET3 = 36;
        public const int CMD_PTZ_PREFAB_BIT_SET4 = 38;
        public const int CMD_PTZ_PREFAB_BIT_SET5 = 40;
        public const int CMD_PTZ_PREFAB_BIT_SET6 = 42;
        public const int CMD_PTZ_PREFAB_BIT_SET7 = 44;
        public const int CMD_PTZ_PREFAB_BIT_SET8 = 46;
        public const int CMD_PTZ_PREFAB_BIT_SET9 = 48;
        public const int CMD_PTZ_PREFAB_BIT_SETA = 50;
        public const int CMD_PTZ_PREFAB_BIT_SETB = 52;
        public const int CMD_PTZ_PREFAB_BIT_SETC = 54;
        public const int CMD_PTZ_PREFAB_BIT_SETD = 56;
        public const int CMD_PTZ_PREFAB_BIT_SETE = 58;
        public const int CMD_PTZ_PREFAB_BIT_SETF = 60;
        public const int CMD_PTZ_PREFAB_BIT_RUN0 = 31;
        public const int CMD_PTZ_PREFAB_BIT_RUN1 = 33;
        public const int CMD_PTZ_PREFAB_BIT_RUN2 = 35;
        public const int CMD_PTZ_PREFAB_BIT_RUN3 = 37;
        public const int CMD_PTZ_PREFAB_BIT_RUN4 = 39;
        public const int CMD_PTZ_PREFAB_BIT_RUN5 = 41;
        public const int CMD_PTZ_PREFAB_BIT_RUN6 = 43;
        public const int CMD_PTZ_PREFAB_BIT_RUN7 = 45;
        public const int CMD_PTZ_PREFAB_BIT_RUN8 = 47;
        public const int CMD_PTZ_PREFAB_BIT_RUN9 = 49;
        public const int CMD_PTZ_PREFAB_BIT_RUNA = 51;
        public const int CMD_PTZ_PREFAB_BIT_RUNB = 53;
        public const int CMD_PTZ_PREFAB_BIT_RUNC = 55;
        public const int CMD_PTZ_PREFAB_BIT_RUND = 57;
        public const int CMD_PTZ_PREFAB_BIT_RUNE = 59;
        public const int CMD_PTZ_PREFAB_BIT_RUNF = 61;

        /// <summary>
        /// 64+64+4+32+32+4+4 = 204 bytes, with every int landing on a 4-byte boundary.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ssid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string mac;
            public int security;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dbm0;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dbm1;
            public int mode;
            public int channel;
        };

        /// <summary>
        /// The wifi array always marshals 50 inline slots, whatever nResultCount holds, so the
        /// native block is 4 + 50×204 = 10204 bytes.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT_LIST
        {
            public int nResultCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.Struct)]
            public tag_STRU_WIFI_SEARCH_RESULT[] wifi;
        };

        /// <summary>
        /// Also used as the SizeConst of recordFile below, so changing it changes the size of
        /// tag_STRU_RECORD_FILE_LIST.
        /// </summary>
        public const int MAX_RECORD_FILE_COUNT = 100;

        /// <summary>
        /// A 128-byte name plus one int, 132 bytes.
        /// </summary>
        public struct tag_STRU_SDCARD_RECORD_FILE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string szFileName;

            public int nFileSize;
        };

        /// <summary>
        /// Two ints, 8 bytes.
        /// </summary>
        public struct tag_STRU_GET_RECORD_FILE_PARAM
        {
            public int startdate;
            public int enddate;
        };

        /// <summary>
        /// Always 100 inline entries, so the native block is 4 + 100×132 = 13204 bytes. When sent
        /// to native code, recordFile must hold exactly that many elements.
        /// </summary>
        public struct tag_STRU_RECORD_FILE_LIST	// MSG_TYPE_GET_RECORD_FILE/MSG_TYPE_DEL_RECORD_FILE
        {
            public int nCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_RECORD_FILE_COUNT, ArraySubType = UnmanagedType.Struct)]
            public tag_STRU_SDCARD_RECORD_FILE[] recordFile;
        };

        /// <summary>
        /// Six 64-byte buffers, 384 bytes.
        /// </summary>
        public struct tag_STRU_USER_INFO
        {// MSG_TYPE_SET_USER/MSG_TYPE_USER_INFO
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string user1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string pwd1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string user2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string pwd2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string user3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string pwd3;
        };

        /// <summary>
        /// Five 64-byte buffers and three ints, 332 bytes.
        /// </summary>
        public struct tag_STRU_NETWORK_PARAMS
        {// MSG_TYPE_SET_NETWORK/MSG_TYPE_NETWORK_PARAMS
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ipaddr;				// IP
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string netmask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string gateway;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string dns1;					// DNS1
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string dns2;					// DNS2
            public int dhcp;
            public int port;
            public int rtspport;
        };

        /// <summary>
        /// A 128-byte name plus one int, 132 bytes.
        /// </summary>
        public struct tag_STRU_PLAY_BACK_PARAM
        {// MSG_TYPE_PLAY_BACK_START
          [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string filename;
            public int pos;
        };
    }
}
