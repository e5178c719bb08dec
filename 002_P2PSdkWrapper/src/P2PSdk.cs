/*
 * Declares the managed side of the native P2PAPI.dll peer-to-peer camera library: numeric codes,
 * marshalling structs, extern entry points and callback delegate types, all as members of one
 * class. A session begins with P2PAPI_Initial or P2PAPI_InitialWithServer. P2PAPI_CreateInstance
 * then writes an int handle through its ref parameter, and every per-connection function takes
 * that handle. Requests go out through P2PAPI_SendMessage as a MSG_TYPE code plus a pointer and
 * length for one of the structs. Replies and events come back through MessageCallback with the
 * same kind of code, pointer and length, and media arrives through AVDataCallback.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// Holds only constants, nested struct types and static externs, so it keeps no state of its
    /// own between calls.
    /// </summary>
    public class P2PSdk
    {
        /// <summary>
        /// Result codes returned by the P2PAPI functions: zero means success and the negative
        /// values name each failure, so callers compare a return value against these rather than
        /// testing its sign alone.
        /// </summary>
        public const int ERROR_P2PAPI_OK = 0;
        public const int ERROR_P2PAPI_NOT_INITIALIZED = -1;
        public const int ERROR_P2PAPI_INVALID_HANDLE = -2;
        public const int ERROR_P2PAPI_HANDLE_EXHAUST = -3;
        public const int ERROR_P2PAPI_INVALID_PARAM = -4;
        public const int ERROR_P2PAPI_WRONG_CALL_ORDER = -5;
        public const int ERROR_P2PAPI_P2P_NOT_CONNECTED = -6;

        // Message Types List
        public const int MSG_TYPE_P2P_STATUS = 0;
        /// <summary>
        /// Values passed as the type argument of P2PAPI_SendMessage and compared with the type
        /// received in MessageCallback. 30 and 42 through 47 are not assigned here, so the numbers
        /// are not a contiguous range and must not be renumbered.
        /// </summary>
        public const int MSG_TYPE_P2P_MODE = 1;
        public const int MSG_TYPE_GET_CAMERA_PARAMS = 2;
        public const int MSG_TYPE_DECODER_CONTROL = 3;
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
        /// <summary>
        /// Alarm kinds named for the alarm notification message; they reuse small integers that
        /// also appear in other groups, so they only have meaning alongside MSG_TYPE_ALARM_NOTIFY.
        /// </summary>
        public const int MSG_TYPE_ALARM_NOTIFY = 40;
        public const int MSG_TYPE_PLAY_BACK_START = 41;
        public const int MSG_TYPE_PLAY_BACK_STOP = 48;
        public const int MSG_TYPE_FORMAT_SDCARD = 49;

        // ALARM_NOTIFY
        public const int ALARM_MOTION = 1;
        public const int ALARM_IO = 2;

        // P2P STATUS LIST
        public const int P2P_STATUS_CONNECT_TIME_OUT = 0;
        public const int P2P_STATUS_INVALID_ID = 1;
        public const int P2P_STATUS_CONNECT_SUCCESS = 2;
        public const int P2P_STATUS_DISCONNECTED = 3;
        public const int P2P_STATUS_CONNECT_FAIlED = 4;
        public const int P2P_STATUS_CONNECTING = 5;
        public const int P2P_STATUS_DEVICE_NOT_ON_LINE = 6;
        public const int P2P_STATUS_INVALID_USER_PWD = 7;

        /// <summary>
        /// Codes named for MSG_TYPE_P2P_MODE, telling a relayed path (0) apart from a direct one
        /// (1).
        /// </summary>
        public const int P2P_MODE_P2P_RELAY = 0;
        public const int P2P_MODE_P2P_CONNECTED = 1;

        //CMD TYPE LIST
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
        /// Preset slot n (hex digit 0 to F) is stored with 30 + 2n. Slot 5 gives 40 and slot F (15)
        /// gives 60.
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

        /// <summary>
        /// Recalling preset slot n uses 31 + 2n, one above its set code. Slot 5 gives 41 and slot F
        /// gives 61, so the set and run codes interleave from 30 to 61.
        /// </summary>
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
        /// Used as the SizeConst of tag_STRU_RECORD_FILE_LIST.recordFile, so changing it changes
        /// that struct's marshalled size and its match with the native buffer.
        /// </summary>
        public const int MAX_RECORD_FILE_COUNT = 100;

        /// <summary>
        /// C# structs use sequential layout by default, so the field order here is the native
        /// memory order. Natural alignment leaves no padding: startcode 0–3, type 4, streamid 5,
        /// militime 6–7, sectime 8–11, frameno 12–15, len 16–19, version 20, sessid 21, other
        /// 22–23, other1 24–31, giving a 32-byte block.
        /// </summary>
        public struct tag_AV_HEAD
        {
            public UInt32 startcode;
            public Byte type;
            public Byte streamid;
            public UInt16 militime;
            public UInt32 sectime;
            public UInt32 frameno;
            public UInt32 len;
            public Byte version;
            public Byte sessid;
            /// <summary>
            /// The two ByValArray fields are stored inline, so they count 2 and 8 bytes toward the
            /// struct size rather than the size of an array reference.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public Byte[] other;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public Byte[] other1;
        };

        /// <summary>
        /// 33 Int32 fields make 132 bytes: 12 settings followed by three schedule words per day,
        /// Sunday through Saturday. Adding or reordering a field shifts every later offset the
        /// native side reads.
        /// </summary>
        public struct tag_STRU_ALARM_PARAMS {
            public Int32 motion_armed;
            public Int32 motion_sensitivity;
            public Int32 input_armed;
            public Int32 ioin_level;
            public Int32 iolinkage;
            public Int32 ioout_level;
            public Int32 alarmpresetsit;
            public Int32 mail;
            public Int32 snapshot;
            public Int32 record;
            public Int32 upload_interval;
            public Int32 schedule_enable;
            public Int32 schedule_sun_0;
            public Int32 schedule_sun_1;
            public Int32 schedule_sun_2;
            public Int32 schedule_mon_0;
            public Int32 schedule_mon_1;
            public Int32 schedule_mon_2;
            public Int32 schedule_tue_0;
            public Int32 schedule_tue_1;
            public Int32 schedule_tue_2;
            public Int32 schedule_wed_0;
            public Int32 schedule_wed_1;
            public Int32 schedule_wed_2;
            public Int32 schedule_thu_0;
            public Int32 schedule_thu_1;
            public Int32 schedule_thu_2;
            public Int32 schedule_fri_0;
            public Int32 schedule_fri_1;
            public Int32 schedule_fri_2;
            public Int32 schedule_sat_0;
            public Int32 schedule_sat_1;
            public Int32 schedule_sat_2;
        };

        /// <summary>
        /// A param/value pair of two Int32s, 8 bytes.
        /// </summary>
        public struct tag_STRU_CAMERA_CONTROL
        {
            public Int32 param;
            public Int32 value;
        };

        /// <summary>
        /// Six Int32 image settings, 24 bytes.
        /// </summary>
        public struct tag_STRU_CAMERA_PARAMS
        {
            public Int32 resolution;
            public Int32 brightness;
            public Int32 contrast;
            public Int32 hue;
            public Int32 saturation;
            public Int32 flip;
        };

        /// <summary>
        /// ByValTStr strings are stored inline as fixed char buffers, ANSI by default, so each
        /// 32-character field takes 32 bytes and keeps at most 31 characters plus the terminator.
        /// Totals: 32 + 96 + 32 = 160, then four Int32s reach 176, two MAC strings reach 240, and
        /// two Int32s end at 248 bytes.
        /// </summary>
        public struct tag_STRU_CAMERA_STATUS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String sysver;
            /// <summary>
            /// devname is raw bytes rather than a marshalled string, so the caller chooses how to
            /// decode it and where its text ends.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
            public Byte[] devname;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String devid;
            public Int32 alarmstatus;
            public Int32 sdcardstatus;
            public Int32 sdcardtotalsize;
            public Int32 sdcardremainsize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String mac;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String wifimac;
            public Int32 dns_status;
            public Int32 upnp_status;
        };

        /// <summary>
        /// Three Int32s followed by a 64-byte inline server name, 76 bytes.
        /// </summary>
        public struct tag_STRU_DATETIME_PARAMS
        {
            public Int32 now;
            public Int32 tz;
            public Int32 ntp_enable;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ntp_svr;
        };

        /// <summary>
        /// One Int32, four 64-byte strings (offsets 4–259) and three Int32s, 272 bytes in total.
        /// </summary>
        public struct tag_STRU_DDNS_PARAMS
        {
            public Int32 service;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String host;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String proxy_svr;
            public Int32 ddns_mode;
            public Int32 proxy_port;
            public Int32 ddns_status;
        };

        /// <summary>
        /// The 128-byte dir buffer is twice the size of the other strings. Four strings total 320
        /// bytes, then three Int32s make 332.
        /// </summary>
        public struct tag_STRU_FTP_PARAMS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String svr_ftp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String dir;
            public Int32 port;
            public Int32 mode;
            public Int32 upload_interval;
        };

        /// <summary>
        /// Two Int32 bounds for a record-file query, 8 bytes.
        /// </summary>
        public struct tag_STRU_GET_RECORD_FILE_PARAM
        {
            public Int32 startdate;
            public Int32 enddate;
        };

        /// <summary>
        /// Eight 64-byte strings (512 bytes), then port and ssl, 520 bytes. Text longer than 63
        /// characters is cut to fit when marshalled.
        /// </summary>
        public struct tag_STRU_MAIL_PARAMS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String svr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String sender;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String receiver4;
            public Int32 port;
            public Int32 ssl;
        };

        /// <summary>
        /// Five 64-byte address strings (320 bytes), then three Int32s, 332 bytes.
        /// </summary>
        public struct tag_STRU_NETWORK_PARAMS
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ipaddr;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String netmask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String gateway;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String dns1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String dns2;
            public Int32 dhcp;
            public Int32 port;
            public Int32 rtspport;
        };

        /// <summary>
        /// A 128-byte file name followed by an Int32 position, 132 bytes.
        /// </summary>
        public struct tag_STRU_PLAY_BACK_PARAM
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String filename;
            public Int32 pos;
        };

        /// <summary>
        /// Ten Int32 settings, 40 bytes.
        /// </summary>
        public struct tag_STRU_PTZ_PARAMS
        {
            public Int32 led_mode;
            public Int32 ptz_center_onstart;
            public Int32 ptz_run_times;
            public Int32 ptz_patrol_rate;
            public Int32 ptz_patrol_up_rate;
            public Int32 ptz_patrol_down_rate;
            public Int32 ptz_patrol_left_rate;
            public Int32 ptz_patrol_right_rate;
            public Int32 disable_preset;
            public Int32 ptz_preset;
        };

        /// <summary>
        /// 28 Int32s, 112 bytes: four recording settings, three schedule words for each day Sunday
        /// through Saturday, then three card fields.
        /// </summary>
        public struct tag_STRU_SD_RECORD_PARAM
        {
            public Int32 record_cover_enable;
            public Int32 record_timer;
            public Int32 record_size;
            public Int32 record_time_enable;
            public Int32 record_schedule_sun_0;
            public Int32 record_schedule_sun_1;
            public Int32 record_schedule_sun_2;
            public Int32 record_schedule_mon_0;
            public Int32 record_schedule_mon_1;
            public Int32 record_schedule_mon_2;
            public Int32 record_schedule_tue_0;
            public Int32 record_schedule_tue_1;
            public Int32 record_schedule_tue_2;
            public Int32 record_schedule_wed_0;
            public Int32 record_schedule_wed_1;
            public Int32 record_schedule_wed_2;
            public Int32 record_schedule_thu_0;
            public Int32 record_schedule_thu_1;
            public Int32 record_schedule_thu_2;
            public Int32 record_schedule_fri_0;
            public Int32 record_schedule_fri_1;
            public Int32 record_schedule_fri_2;
            public Int32 record_schedule_sat_0;
            public Int32 record_schedule_sat_1;
            public Int32 record_schedule_sat_2;
            public Int32 record_sd_status;
            public Int32 sdtotal;
            public Int32 sdfree;
        };

        /// <summary>
        /// One 132-byte entry: a 128-byte name buffer followed by the Int32 size.
        /// </summary>
        public struct tag_STRU_SDCARD_RECORD_FILE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String szFileName;
            public Int32 nFileSize;
        };

        /// <summary>
        /// The entries are embedded inline, so the struct is 4 + 100 × 132 = 13204 bytes. After
        /// marshalling, the array holds 100 elements whatever nCount says, so nCount is the bound
        /// for reading entries.
        /// </summary>
        public struct tag_STRU_RECORD_FILE_LIST
        {
            public Int32 nCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_RECORD_FILE_COUNT, ArraySubType = UnmanagedType.Struct)]
            public tag_STRU_SDCARD_RECORD_FILE[] recordFile;
        };

        /// <summary>
        /// Three user/password pairs of 64-byte buffers, 384 bytes.
        /// </summary>
        public struct tag_STRU_USER_INFO
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String user3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String pwd3;
        };

        /// <summary>
        /// Int32 and 128-byte string fields interleave, so their order matters: enable 0–3, ssid
        /// 4–131, six Int32s 132–155, four keys 156–667, four bit counts 668–683 and wpa_psk
        /// 684–811, 812 bytes.
        /// </summary>
        public struct tag_STRU_WIFI_PARAMS
        {
            public Int32 enable;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String ssid;
            public Int32 channel;
            public Int32 mode;
            public Int32 authtype;
            public Int32 encrypt;
            public Int32 keyformat;
            public Int32 defkey;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key2;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key3;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String key4;
            public Int32 key1_bits;
            public Int32 key2_bits;
            public Int32 key3_bits;
            public Int32 key4_bits;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String wpa_psk;
        };

        /// <summary>
        /// 64 + 64 + 4 + 32 + 32 + 4 + 4 = 204 bytes per result.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String ssid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public String mac;
            public Int32 security;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dbm0;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String dbm1;
            public Int32 mode;
            public Int32 channel;
        };

        /// <summary>
        /// Holds 50 results inline, 4 + 50 × 204 = 10204 bytes. The 50 is a literal here rather
        /// than a named constant like MAX_RECORD_FILE_COUNT.
        /// </summary>
        public struct tag_STRU_WIFI_SEARCH_RESULT_LIST
        {
            public int nResultCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50, ArraySubType = UnmanagedType.Struct)]
            public tag_STRU_WIFI_SEARCH_RESULT[] wifi;
        };
        
        // P2PAPI extern functions
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_InitialWithServer(String svr);
        /// <summary>
        /// Every import names Cdecl so the caller-cleans stack convention matches the DLL exports.
        /// String parameters use the default DllImport marshalling, passed as ANSI char pointers.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Initial();
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DeInitial();
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_GetAPIVersion();
        /// <summary>
        /// The handle comes back through the ref parameter, not through the return value, which is
        /// a result code. Initialize the variable before the call, because ref requires it.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CreateInstance(ref int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyInstance(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_DestroyAllInstance();
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Connect(int nHandle, String uid, String user, String pwd);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_Close(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_CloseAll();
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartVideo(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopVideo(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartAudio(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopAudio(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StartTalk(int nHandle);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_StopTalk(int nHandle);
        /// <summary>
        /// pData must point to unmanaged or pinned memory holding at least len bytes, because only
        /// the address crosses the boundary.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_TalkData(int nHandle,IntPtr pData, int len);
        /// <summary>
        /// A caller typically fills msg by allocating Marshal.SizeOf of the struct that matches
        /// type, copying the struct in with Marshal.StructureToPtr, and passing that size as len.
        /// The buffer then has to be freed by the caller.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SendMessage(int nHandle, int type, IntPtr msg, int len);
        /// <summary>
        /// The marshaller builds a native function pointer from the delegate, but the native
        /// library does not keep the delegate alive. Store the delegate in a field for as long as
        /// callbacks can arrive, or the garbage collector may reclaim it.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetAVDataCallBack(int nHandle, AVDataCallback AVCallback, IntPtr pParam);
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetMessageCallBack(int nHandle, MessageCallback MsgCallback, IntPtr pParam);
        /// <summary>
        /// Takes the same AVDataCallback shape as live video, so one handler can serve both if it
        /// tells the streams apart by the registration it came through.
        /// </summary>
        [DllImport("P2PAPI.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int P2PAPI_SetPlaybackAVDataCallBack(int nHandle, AVDataCallback AVCallback, IntPtr pParam);

        /// <summary>
        /// bVideo is passed as an Int32 flag rather than a bool. pData and len describe a native
        /// buffer, so copy the data out with Marshal.Copy before keeping it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void AVDataCallback(Int32 nHandle, Int32 bVideo, IntPtr pData, Int32 len, IntPtr pParam);

        /// <summary>
        /// type carries one of the MSG_TYPE values, and msg/len can be turned back into the
        /// matching struct with Marshal.PtrToStructure.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void MessageCallback(int nHandle, int type, IntPtr msg, int len, IntPtr pParam);		
    }
}
