using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace P2PSdkWrapper
{
    public class MiscP2PSdk
    {
        /* error code from p2p api */
        public const int ERROR_P2PAPI_OK = (0);
        /// <summary>
        /// All failures are negative, so checking for a result below zero catches every listed
        /// error, and also any the native side adds.
        /// </summary>
        public const int ERROR_P2PAPI_NOT_INITIALIZED = (-1);
        public const int ERROR_P2PAPI_INVALID_HANDLE = (-2);
        public const int ERROR_P2PAPI_HANDLE_EXHAUST = (-3);
        public const int ERROR_P2PAPI_INVALID_PARAM = (-4);
        /// <summary>
        /// Initialise, create an instance, connect, then start the streams; calling them out of
        /// this order yields this code.
        /// </summary>
        public const int ERROR_P2PAPI_WRONG_CALL_ORDER = (-5);
        public const int ERROR_P2PAPI_P2P_NOT_CONNECTED = (-6);


        /* message type for P2PAPI_SendMessage and pnMsgType for AV message callaback */
        public const int MSG_TYPE_P2P_STATUS = (0); // pMsg -> DWORD (0:Connect Time out, 1:Invalid ID, 2:Connect Success, 3:Disconnected, 4:Connect failed)
        public const int MSG_TYPE_P2P_MODE = (1); // pMsg -> DWORD (0:P2P Relay, 1:P2P connected)
        public const int MSG_TYPE_GET_CAMERA_PARAMS = (2); // pMsg->tag_STRU_CAMERA_PARAMS, nMsgLen = sizeof(tag_STRU_CAMERA_PARAMS)
        public const int MSG_TYPE_DECODER_CONTROL = (3); // pMsg -> DWORD, 0: Disable decoder, 1: Enable decoder
        public const int MSG_TYPE_GET_PARAMS = (4); // pMsg -> P2P_STDU_PARAMS, nMsgLen = sizeof(P2P_STDU_PARAMS)
        public const int MSG_TYPE_SNAPSHOT = (5); // pMsg -> JPG image data, nMsgLen = data size.
        public const int MSG_TYPE_CAMERA_CONTROL = (6); // pMsg -> tag_STRU_CAMERA_CONTROL, nMsgLen = sizeof(tag_STRU_CAMERA_CONTROL)
        public const int MSG_TYPE_SET_NETWORK = (7); // pMsg -> tag_STRU_NETWORK_PARAMS, nMsgLen = sizeof(tag_STRU_NETWORK_PARAMS)
        public const int MSG_TYPE_REBOOT_DEVICE = (8);
        public const int MSG_TYPE_RESTORE_FACTORY = (9);
        public const int MSG_TYPE_SET_USER = (10); // pMsg -> tag_STRU_USER_INFO, nMsgLen = sizeof(tag_STRU_USER_INFO)
        public const int MSG_TYPE_SET_WIFI = (11); // pMsg -> tag_STRU_WIFI_PARAMS, nMsgLen = sizeof(tag_STRU_WIFI_PARAMS)
        public const int MSG_TYPE_SET_DATETIME = (12); // pMsg -> tag_STRU_DATETIME_PARAMS, nMsgLen = sizeof(tag_STRU_DATETIME_PARAMS)
        public const int MSG_TYPE_GET_STATUS = (13); // pMsg -> tag_STRU_CAMERA_STATUS, nMsgLen = sizeof(tag_STRU_CAMERA_STATUS)
        public const int MSG_TYPE_GET_PTZ_PARAMS = (14); // pMsg -> tag_STRU_PTZ_PARAMS, nMsgLen = sizeof(tag_STRU_PTZ_PARAMS)
        public const int MSG_TYPE_SET_DDNS = (15); // pMsg -> tag_STRU_DDNS_PARAMS, nMsgLen = sizeof(tag_STRU_DDNS_PARAMS)
        public const int MSG_TYPE_SET_MAIL = (16); // pMsg -> tag_STRU_MAIL_PARAMS, nMsgLen = sizeof(tag_STRU_MAIL_PARAMS)
        public const int MSG_TYPE_SET_FTP = (17); // pMsg -> tag_STRU_FTP_PARAMS, nMsgLen = sizeof(tag_STRU_FTP_PARAMS)
        public const int MSG_TYPE_SET_ALARM = (18); // pMsg -> tag_STRU_ALARM_PARAMS, nMsgLen = sizeof(tag_STRU_ALARM_PARAMS)
        public const int MSG_TYPE_SET_PTZ = (19); // pMsg -> tag_STRU_PTZ_PARAMS, nMsgLen = sizeof(tag_STRU_PTZ_PARAMS)
        public const int MSG_TYPE_WIFI_SCAN = (20); // pMsg -> tag_STRU_WIFI_SEARCH_RESULT, nMsgLen = sizeof(tag_STRU_WIFI_SEARCH_RESULT)
        public const int MSG_TYPE_GET_ALARM_LOG = (21); // pMsg -> tag_STRU_ALARM_HEAD + tag_STRU_ALARM_LOG, nMsgLen = sizeof(tag_STRU_ALARM_HEAD)+tag_STRU_ALARM_HEAD.nCount*sizeof(tag_STRU_ALARM_LOG)
        public const int MSG_TYPE_GET_RECORD = (22); // pMsg -> int, SD card status, 0:none, 1: error, 2:ready
        public const int MSG_TYPE_GET_RECORD_FILE = (23); // pMsg -> tag_STRU_RECORD_FILE_LIST, nMsgLen = sizeof(tag_STRU_RECORD_FILE_LIST), pMsg[4] = PageIndex
        public const int MSG_TYPE_SET_PPPOE = (24); // pMsg -> tag_STRU_PPPOE_PARAMS, nMsgLen = sizeof(tag_STRU_PPPOE_PARAMS)
        public const int MSG_TYPE_SET_UPNP = (25); // pMsg -> tag_STRU_UPNP_PARAMS, nMsgLen = sizeof(tag_STRU_UPNP_PARAMS)
        public const int MSG_TYPE_DEL_RECORD_FILE = (26); // pMsg -> filename(256 bytes), nMsgLen = filename length;
        public const int MSG_TYPE_SET_MEDIA = (27); // pMsg -> tag_STRU_MEIDIA_PARAMS, nMsgLen = sizeof(tag_STRU_MEIDIA_PARAMS)
        public const int MSG_TYPE_SET_RECORD_SCH = (28); // pMsg -> tag_STRU_SD_RECORD_PARAM, nMsgLen = sizeof(tag_STRU_SD_RECORD_PARAM), for record schedule
        public const int MSG_TYPE_CLEAR_ALARM_LOG = (29); // pMsg -> none
        public const int MSG_TYPE_WIFI_PARAMS = (31); // pMsg -> tag_STRU_WIFI_PARAMS, nMsgLen = sizeof(tag_STRU_WIFI_PARAMS)
        public const int MSG_TYPE_MAIL_PARAMS = (32); // pMsg -> tag_STRU_MAIL_PARAMS, nMsgLen = sizeof(tag_STRU_MAIL_PARAMS)
        public const int MSG_TYPE_FTP_PARAMS = (33); // pMsg -> tag_STRU_FTP_PARAMS, nMsgLen = sizeof(tag_STRU_FTP_PARAMS)
        public const int MSG_TYPE_NETWORK_PARAMS = (34); // pMsg -> tag_STRU_NETWORK_PARAMS, nMsgLen = sizeof(tag_STRU_NETWORK_PARAMS)
        public const int MSG_TYPE_USER_INFO = (35); // pMsg -> tag_STRU_USER_INFO, nMsgLen = sizeof(tag_STRU_USER_INFO)
        public const int MSG_TYPE_DDNS_PARAMS = (36); // pMsg -> tag_STRU_DDNS_PARAMS, nMsgLen = sizeof(tag_STRU_DDNS_PARAMS)
        public const int MSG_TYPE_DATETIME_PARAMS = (37); // pMsg -> tag_STRU_DATETIME_PARAMS, nMsgLen = sizeof(tag_STRU_DATETIME_PARAMS)
        public const int MSG_TYPE_ALARM_PARAMS = (38); // pMsg -> tag_STRU_ALARM_PARAMS, nMsgLen = sizeof(tag_STRU_ALARM_PARAMS)
        public const int MSG_TYPE_SET_DEVNAME = (39); // pMsg -> char[128], nMsgLen = devname length
        public const int MSG_TYPE_ALARM_NOTIFY = (40); // pMsg -> none, alarm occurred, need to call MSG_TYPE_GET_ALARM_LOG to get alarm log
        public const int MSG_TYPE_PLAY_BACK_START = (41); // pMsg -> tag_STRU_PLAY_BACK_PARAM, nMsgLen = sizeof(tag_STRU_PLAY_BACK_PARAM)
        /// <summary>
        /// Message types 42 to 47 and 30 are not defined here, so the numbering is not contiguous.
        /// </summary>
        public const int MSG_TYPE_PLAY_BACK_STOP = (48); // pMsg -> none
        public const int MSG_TYPE_FORMAT_SDCARD = (49); // pMsg -> none


        /* alarm type */
        public const int ALARM_MOTION = (1);
        public const int ALARM_IO = (2); // no IO support


        /* P2P status */
        public const int P2P_STATUS_CONNECT_TIME_OUT = (0);
        public const int P2P_STATUS_INVALID_ID = (1);
        public const int P2P_STATUS_CONNECT_SUCCESS = (2);
        public const int P2P_STATUS_DISCONNECTED = (3);
        public const int P2P_STATUS_CONNECT_FAIlED = (4);
        public const int P2P_STATUS_CONNECTING = (5);
        public const int P2P_STATUS_DEVICE_NOT_ON_LINE = (6);
        public const int P2P_STATUS_INVALID_USER_PWD = (7);


        /* P2P mode */
        public const int P2P_MODE_P2P_RELAY = (0);
        public const int P2P_MODE_P2P_CONNECTED = (1);


        /* PTZ command  */
        public const int CMD_PTZ_UP = (0);
        public const int CMD_PTZ_UP_STOP = (1);
        public const int CMD_PTZ_DOWN = (2);
        public const int CMD_PTZ_DOWN_STOP = (3);
        public const int CMD_PTZ_LEFT = (4);
        public const int CMD_PTZ_LEFT_STOP = (5);
        public const int CMD_PTZ_RIGHT = (6);
        public const int CMD_PTZ_RIGHT_STOP = (7);
        /// <summary>
        /// These codes continue from 25 because values 8 to 24 are not defined here. Do not compute
        /// a direction code by arithmetic across this gap.
        /// </summary>
        public const int CMD_PTZ_CENTER = (25);
        public const int CMD_PTZ_UP_DOWN = (26);
        public const int CMD_PTZ_UP_DOWN_STOP = (27);
        public const int CMD_PTZ_LEFT_RIGHT = (28);
        public const int CMD_PTZ_LEFT_RIGHT_STOP = (29);

        /// <summary>
        /// Each preset n has a SET code of 30 + 2n and a RUN code of 31 + 2n; preset 5 gives 40 and
        /// 41, and preset 0xF gives 60 and 61.
        /// </summary>
        public const int CMD_PTZ_PREFAB_BIT_SET0 = (30);
        public const int CMD_PTZ_PREFAB_BIT_SET1 = (32);
        public const int CMD_PTZ_PREFAB_BIT_SET2 = (34);
        public const int CMD_PTZ_PREFAB_BIT_SET3 = (36);
        public const int CMD_PTZ_PREFAB_BIT_SET4 = (38);
        public const int CMD_PTZ_PREFAB_BIT_SET5 = (40);
        public const int CMD_PTZ_PREFAB_BIT_SET6 = (42);
        public const int CMD_PTZ_PREFAB_BIT_SET7 = (44);
        public const int CMD_PTZ_PREFAB_BIT_SET8 = (46);
        public const int CMD_PTZ_PREFAB_BIT_SET9 = (48);
        public const int CMD_PTZ_PREFAB_BIT_SETA = (50);
        public const int CMD_PTZ_PREFAB_BIT_SETB = (52);
        public const int CMD_PTZ_PREFAB_BIT_SETC = (54);
        public const int CMD_PTZ_PREFAB_BIT_SETD = (56);
        public const int CMD_PTZ_PREFAB_BIT_SETE = (58);
        public const int CMD_PTZ_PREFAB_BIT_SETF = (60);

        public const int CMD_PTZ_PREFAB_BIT_RUN0 = (31);
        public const int CMD_PTZ_PREFAB_BIT_RUN1 = (33);
        public const int CMD_PTZ_PREFAB_BIT_RUN2 = (35);
        public const int CMD_PTZ_PREFAB_BIT_RUN3 = (37);
        public const int CMD_PTZ_PREFAB_BIT_RUN4 = (39);
        public const int CMD_PTZ_PREFAB_BIT_RUN5 = (41);
        public const int CMD_PTZ_PREFAB_BIT_RUN6 = (43);
        public const int CMD_PTZ_PREFAB_BIT_RUN7 = (45);
        public const int CMD_PTZ_PREFAB_BIT_RUN8 = (47);
        public const int CMD_PTZ_PREFAB_BIT_RUN9 = (49);
        public const int CMD_PTZ_PREFAB_BIT_RUNA = (51);
        public const int CMD_PTZ_PREFAB_BIT_RUNB = (53);
        public const int CMD_PTZ_PREFAB_BIT_RUNC = (55);
        public const int CMD_PTZ_PREFAB_BIT_RUND = (57);
        public const int CMD_PTZ_PREFAB_BIT_RUNE = (59);
        public const int CMD_PTZ_PREFAB_BIT_RUNF = (61);
        

        /// <summary>
        /// Read this header with Marshal.PtrToStructure; as a class with sequential layout it is a
        /// reference type, so each call allocates a new object. Its fields add up to 32 bytes:
        /// 4+1+1+2+4+4+4+1+1+2+8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class tag_AV_HEAD
        {
            /// <summary>
            /// Compare this value against the four marker bytes read from the buffer, not against a
            /// string, because the field holds them as one little-endian uint.
            /// </summary>
            public uint startcode;		// it must be "$$WF"
            public byte type;				//0: Video,  1: Audio,   2: Talk
            public byte streamid;
            public UInt16 militime;
            public uint sectime;					// no use
            public uint frameno;
            /// <summary>
            /// This field gives the length of the payload that follows the 32-byte header, so a
            /// frame occupies 32 + len bytes in the buffer.
            /// </summary>
            public uint len;
            public byte version;        // no use, must be 1
            public byte sessid;			// no use, must be 1
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public byte[] other;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] other1;

        } ;

        /// <summary>
        /// This struct has no StructLayout attribute, but C# structs default to sequential layout.
        /// It is 33 ints, or 132 bytes, and the native side checks nMsgLen against this size.
        /// </summary>
        public struct tag_STRU_ALARM_PARAMS
        {
            public int motion_armed; // motion record area mask value, 0-100
            public int motion_sensitivity; // motion record sensitivity, 0(none), 1(low), 2(normal), 3(high)
            public int input_armed; // enable IO input
            public int ioin_level; // 0(low), 1(high)
            public int iolinkage; //  no use
            public int ioout_level; // no use
            public int alarmpresetsit; // no use
            public int mail; // mail enable(1) or disable(0)
            public int snapshot; // snapshot enable(1)  or disable(0)
            public int record; // video record enable(1)  or disable(0)
            public int upload_interval; // (Unit: second), Since P2PAPI 1.0.4 and firmware 4.2.5.1, should be 0
            public int schedule_enable; // schedule enable(1)  or disable(0)
            /// <summary>
            /// Each day's schedule spans its _0 and _1 words, and _2 is unused. The per-day order
            /// from Sunday to Saturday must stay as declared, because the layout is positional.
            /// </summary>
            public int schedule_sun_0; // Sun. 0~11  bit
            public int schedule_sun_1; // Sun. 12~24 bit
            public int schedule_sun_2; // no use
            public int schedule_mon_0;
            public int schedule_mon_1;
            public int schedule_mon_2;
            public int schedule_tue_0;
            public int schedule_tue_1;
            public int schedule_tue_2;
            public int schedule_wed_0;
            public int schedule_wed_1;
            public int schedule_wed_2;
            public int schedule_thu_0;
            public int schedule_thu_1;
            public int schedule_thu_2;
            public int schedule_fri_0;
            public int schedule_fri_1;
            public int schedule_fri_2;
            public int schedule_sat_0;
            public int schedule_sat_1;
            public int schedule_sat_2;
        } ;

        /// <summary>
        /// These are two ints, 8 bytes, sent with MSG_TYPE_CAMERA_CONTROL.
        /// </summary>
        public struct tag_STRU_CAMERA_CONTROL
        {
            public int param;// refer to camera_control.cgi of the camera technical specification document
            public int value;// refer to camera_control.cgi of the camera technical specification document
        };

        /// <summary>
        /// The native library stores this delegate, so the caller must keep a reference to it, for
        /// example in a field, for as long as the handle can call back. Otherwise the garbage
        /// collector may collect it, and a later callback would jump into freed code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void AVDataCallback (int nHandle, int bVideo, IntPtr pData, int len, IntPtr pParam);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Initial ();
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_InitialWithServer (String svr);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DeInitial ();
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_GetAPIVersion ();
        /// <summary>
        /// The new handle is written back through nHandle. Use it only when the return value is
        /// ERROR_P2PAPI_OK.
        /// </summary>
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CreateInstance (ref int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyInstance (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyAllInstance ();
        /// <summary>
        /// Without a CharSet setting, these strings are marshalled as ANSI char*, so characters
        /// outside the system code page may not survive.
        /// </summary>
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Connect (int nHandle, String uid, String user, String pwd);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Close (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CloseAll ();
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartVideo (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopVideo (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartAudio (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopAudio (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartTalk (int nHandle);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopTalk (int nHandle);
        /// <summary>
        /// The caller must keep pData valid for len bytes for the duration of this call.
        /// </summary>
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_TalkData (int nHandle, IntPtr pData, int len);
        /// <summary>
        /// The caller owns msg. It must point to at least len bytes laid out as the struct named
        /// for type; for structs, allocate with Marshal.AllocHGlobal(Marshal.SizeOf(...)) and free
        /// after the call.
        /// </summary>
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SendMessage (int nHandle, int type, IntPtr msg, int len);

        /// <summary>
        /// The same lifetime rule applies here: the delegate passed to P2PAPI_SetMessageCallBack
        /// must stay referenced until the handle is closed or destroyed.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void MessageCallback (int nHandle, int type, IntPtr msg, int len, IntPtr pParam);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetAVDataCallBack (int nHandle, AVDataCallback AVCallback, IntPtr pParam);
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetMessageCallBack (int nHandle, MessageCallback MsgCallback, IntPtr pParam);
        /// <summary>
        /// Playback frames arrive through their own callback, with the same signature and lifetime
        /// rules as live AV data.
        /// </summary>
        [DllImport("MISCP2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetPlaybackAVDataCallBack (int nHandle, AVDataCallback AVCallback, IntPtr pParam);

        /// <summary>
        /// These are six ints, 24 bytes, sent with MSG_TYPE_GET_CAMERA_PARAMS.
        /// </summary>
        public struct tag_STRU_CAMERA_PARAMS
        {
            public int resolution; // resolution, firmware 4.x : 0(qqvga or master stream of nvr) 1(qvga or sub1 stream of nvr) 2(vga or sub2 stream of nvr)
            // 3(qqvga or sub3 stream of nvr), firmware 2.x : 0(vga), 1(qvga), 2(qqvga)
            public int brightness; // brightness, 0~255 for IP camera, 0~510 for NVR
            public int contrast; // contrast, 0~6
            public int hue; // no use
            public int saturation; // no use
            public int flip; // 0 : normal, 1 : flip vertical, 2 : flip horizontal, 3: flip vertical & horizontal
        };

        /// <summary>
        /// Each ByValTStr field is a fixed char array of SizeConst bytes including the terminator,
        /// so a string keeps at most SizeConst - 1 characters and longer text is cut off. The
        /// struct totals 248 bytes.
        /// </summary>
        public struct tag_STRU_CAMERA_STATUS
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32)]
            public String sysver; // firmware version, ex. "4.2.17.27"
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 96)]
            public String devname; // device name
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String devid; // device uid
            public int alarmstatus; // motion alarm(bit0) and io alarm(bit1)
            public int sdcardstatus; // SD card status, 0: none, 1 : error, 2 : ok
            /// <summary>
            /// This is a signed int of bytes, so a size above int.MaxValue cannot be represented
            /// here.
            /// </summary>
            public int sdcardtotalsize; // SD card total size bytes
            public int sdcardremainsize; // SD card free size bytes
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String mac; // LAN mac
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String wifimac; // WI-FI mac
            public int dns_status; // DDNS status, 0: disable, 1: update success, 2 : offline, 3 : update fail
            public int upnp_status; // upnp status, 0: disabled, 1: enabled, 2 : upnp success, 3 : upnp fail
        }

        /// <summary>
        /// The ints and the 64-byte server name total 76 bytes.
        /// </summary>
        public struct tag_STRU_DATETIME_PARAMS
        {
            /// <summary>
            /// This is a signed 32-bit count of seconds; 0 is reserved to select NTP instead of a
            /// fixed time.
            /// </summary>
            public int now; // set current time, 0 : use ntp, now : number of seconds elapsed since midnight (00:00:00), January 1, 1970, UTC, Ex. 1343527130
            public int tz; // time zone
            public int ntp_enable; // NTP enable(1) or disable(0)
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ntp_svr; // NTP server, Ex : then.mem.gov.tw
        };

        /// <summary>
        /// This struct totals 272 bytes: one int, four 64-byte strings, then three ints.
        /// </summary>
        public struct tag_STRU_DDNS_PARAMS
        {
            public int service; // 0:AutoNAT way 1:Customize ; 1:oray.net ; 2:twdyndns.org ; 3:no-ip.com ; 4:v6.oray.net ; 5:v6.twdyndns.org ; 6:v6.no-ip.com
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user; // DDNS user name, only for 1:oray.net, 2:twdyndns.org, 3:no-ip.com
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd; // DDNS password, only for 1:oray.net, 2:twdyndns.org, 3:no-ip.com
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String host; // DDNS host, ex. camera.example
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String proxy_svr; // DDNS proxy server
            public int ddns_mode; // DDNS mode, 0:default gateway, 1:specified DDNS, 2:Private HTTP proxy server
            public int proxy_port; // DDNS proxy port
            public int ddns_status; // DDNS status, 0: disable, 1: update success, 2 : offline, 3 : update fail
        }

        /// <summary>
        /// The four strings take 64+64+64+128 bytes and three ints follow, 332 bytes in all.
        /// </summary>
        public struct tag_STRU_FTP_PARAMS
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String svr_ftp; // FTP server domain name, ex.ftp://ftp.yourdomain/
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user; // FTP user name
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd; // FTP user password
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String dir; // FTP remote folder ex."pic" No "/" symbol at the end. Need to set permission to 777
            public int port; // FTP port
            public int mode; // FTP mode  0:port  1:pasv
            public int upload_interval; // (Unit: second) Since P2PAPI 1.0.4 and firmware 4.2.5.1, should be 0
        }


        /// <summary>
        /// This struct is 8 bytes. For MSG_TYPE_GET_RECORD_FILE the page index is the int at byte
        /// offset 4 of the message.
        /// </summary>
        public struct tag_STRU_GET_RECORD_FILE_PARAM
        {
            public int PageIndex; // Page index, start from 0
            public int PageSize; // no use (7*20)
        }

        /// <summary>
        /// Eight 64-byte strings plus port and ssl make 520 bytes.
        /// </summary>
        public struct tag_STRU_MAIL_PARAMS
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String svr; // SMTP server domain name, ex.smtp.google.com
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user; // SMTP user name
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd; // SMTP user password
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String sender; // mail sender
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver1; // mail receiver 1
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver2; // mail receiver 2
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver3; // mail receiver 3
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver4; // mail receiver 4
            public int port; // SMTP port
            public int ssl; // SMTP needs SSL
        } ;

        /// <summary>
        /// Five 64-byte strings plus three ints make 332 bytes.
        /// </summary>
        public struct tag_STRU_NETWORK_PARAMS
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ipaddr; // IP address
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String netmask; // subnet mask
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String gateway; // gateway address
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String dns1; // DNS server1
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String dns2; // DNS server2
            public int dhcp; // DHCP enable(1) or disable(0)
            public int port; // web server port
            public int rtspport; // rtsp service port
        }

        /// <summary>
        /// These are a 128-byte name plus an int, 132 bytes; a name with 128 or more characters is
        /// cut to 127.
        /// </summary>
        public struct tag_STRU_PLAY_BACK_PARAM
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String filename; // file name
            public int pos; // File position, -1(continue playing), value(jump to the position)
        }

        /// <summary>
        /// These are ten ints, 40 bytes, shared by MSG_TYPE_GET_PTZ_PARAMS and MSG_TYPE_SET_PTZ.
        /// </summary>
        public struct tag_STRU_PTZ_PARAMS
        {
            public int led_mode; // 0(off), 1(auto), 2(on)
            public int ptz_center_onstart; // ptz_center after boot, 1(enable), 0(disable)
            public int ptz_run_times; // Patrol times
            public int ptz_patrol_rate; // simultaneous down and up Speed (rate : 0~10)
            public int ptz_patrol_up_rate; // continuous uo Speed (rate : 0~10)
            public int ptz_patrol_down_rate; // continuous down Speed (rate : 0~10)
            public int ptz_patrol_left_rate; // continuous left Speed (rate : 0~10)
            public int ptz_patrol_right_rate; // continuous right Speed (rate : 0~10)
            public int disable_preset; // disable preset(0), Enable preset(1) - IO Out LO and preset 0, Enable preset(2) - IO Out LO and preset 1, Enable preset(3) - IO Out LO and preset 2, Enable preset(4) - IO Out LO and preset 3
            public int ptz_preset; // memory preset number.
        }

        /// <summary>
        /// A single scan entry is 204 bytes: 64+64, one int, 32+32, then two ints.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ssid; // AP name
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String mac; // AP mac
            public int security; // Security option support( 0: OFF,1: WEP,  2:WPA, 3: WPA2)
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dbm0; // signal strength
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dbm1; // signal strength
            public int mode; // Network mode (1: Infrastructure)
            public int channel; // Physical channel
        } ;

        /// <summary>
        /// One file entry is a 128-byte name plus an int size, 132 bytes. A size held in a signed
        /// int tops out at int.MaxValue.
        /// </summary>
        public struct tag_STRU_SDCARD_RECORD_FILE
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String szFileName;
            public int nFileSize;
        } ;


        /// <summary>
        /// This struct has 28 ints, 112 bytes in all. Its schedule words follow the same per-day
        /// _0/_1/_2 pattern as the alarm parameters.
        /// </summary>
        public struct tag_STRU_SD_RECORD_PARAM
        {
            public int record_cover_enable; // record cover
            public int record_timer; //record time length, 0 : up to 50 minutes per file, 1 : 5 minutes per file, 2 : 15 minutes per file
            public int record_size; // record file size, 0(firmware>=3: 2000MB, firmware<3 : 512KB), 1(firmware>=3 : 1000MB, firmware<3 : 640KB), 2(firmware >=3 : 200MB, firmware<3 : 768KB)
            public int record_time_enable; // schedule record enable(1) or disable(0)
            public int record_schedule_sun_0; // Sun. 0~11  bit
            public int record_schedule_sun_1; // Sun. 12~24 bit
            public int record_schedule_sun_2; // no use
            public int record_schedule_mon_0;
            public int record_schedule_mon_1;
            public int record_schedule_mon_2;
            public int record_schedule_tue_0;
            public int record_schedule_tue_1;
            public int record_schedule_tue_2;
            public int record_schedule_wed_0;
            public int record_schedule_wed_1;
            public int record_schedule_wed_2;
            public int record_schedule_thu_0;
            public int record_schedule_thu_1;
            public int record_schedule_thu_2;
            public int record_schedule_fri_0;
            public int record_schedule_fri_1;
            public int record_schedule_fri_2;
            public int record_schedule_sat_0;
            public int record_schedule_sat_1;
            public int record_schedule_sat_2;
            public int record_sd_status;
            public int sdtotal;
            public int sdfree;
        }

        /// <summary>
        /// This is a class so that PtrToStructure can fill the fixed 128-entry array inline. Only
        /// the first nCount entries carry data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class tag_STRU_RECORD_FILE_LIST
        {
            public int nCount; // record file count
            public int nRecordCount; // SDCard record all file count
            public int nPageCount; // total Page count
            public int nPageIndex; // PageIndex getting from 
            public int nPageSize; // PageSize getting from
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128, ArraySubType = UnmanagedType.Struct)]
            public DyneP2PSdk.tag_STRU_SDCARD_RECORD_FILE[] recordFile;
        }

        public const int MAX_RECORD_FILE_COUNT = 100;

        /// <summary>
        /// Six 64-byte strings make 384 bytes. The field order pairs each user with the password
        /// that follows it.
        /// </summary>
        public struct tag_STRU_USER_INFO
        {
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user1; // user/pwd 1 -> username/password is admin/password
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd1;
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user2; // user/pwd 2
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd2;
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user3; // user/pwd 3
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd3;
        };

        /// <summary>
        /// The layout is int, 128-byte ssid, six ints, four 128-byte keys, four ints, then the
        /// 128-byte passphrase, 812 bytes in all.
        /// </summary>
        public struct tag_STRU_WIFI_PARAMS
        {
            public int enable; // enable wifi mode
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String ssid; // AP name
            public int channel; // Channel
            public int mode; // Network mode
            public int authtype; // auth type
            public int encrypt; // Encrypt Type , Encrypt Type for
            // Authentication=OPEN => (0, WEP Disable), (1, 64-bit WEP ), (2, 128-bit WEP)
            // Authentication=SHARED => (1, 64-bit WEP), (2, 128-bit WEP).
            // Authentication=WPA-PSK/WPA2-PSK => (2, TKIP), (3, AES)
            public int keyformat; // Key Format
            public int defkey; // Default WEP Key 
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key1; // WEP Key 1, HEX coded
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key2; // WEP Key 2, HEX coded
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key3; // WEP Key 3, HEX coded
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key4; // WEP Key 4, HEX coded
            public int key1_bits; // WEP Key 1 Bits,   // (64, WEP 64 Cipher), (128, WEP 128 Cipher), (0/others,  Disable)
            public int key2_bits; // WEP Key 2 Bits
            public int key3_bits; // WEP Key 3 Bits
            public int key4_bits; // WEP Key 4 Bits
            [MarshalAs( UnmanagedType.ByValTStr, SizeConst = 128)]
            public String wpa_psk; // Password for WPA (8~63 bytes)
        };

        /// <summary>
        /// Read only the first nResultCount of the 50 fixed slots, since the remaining slots are
        /// padding.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT_LIST
        {
            public int nResultCount; // refer to IPC_WiFiSearch of the camera technical specification document
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.Struct)]
            public DyneP2PSdk.tag_STRU_WIFI_SEARCH_RESULT[] wifi;
        } ;
    }
}
