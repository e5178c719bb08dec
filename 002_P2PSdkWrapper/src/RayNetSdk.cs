/*
 * Declares the camera network library's entry points for P/Invoke. After library-wide init, an
 * open call fills in a session handle, and every later call takes that handle: live video, listen
 * and talk audio, PTZ, image flip, SD-card record search, playback and download. Several results
 * do not come back from the call that requests them. The caller polls EventNotify, GetVideoData,
 * Get_Search_Data, Get_Download_Data or Get_RecordStatus until data arrives. String arguments are
 * marshaled with the default ANSI character set because no CharSet is given.
 */
using System;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// 摄像机网络库映射: 打开设备, 实时视频, 音频, 云台, 录像检索回放和下载。
    /// Calls return 1 on success.
    /// </summary>
    public class RayNetSdk
    {
        /// <summary>
        /// Library-wide start and stop; unlike the calls below, these take no session handle.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Init();
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_DeInit();

        /// <summary>
        /// 通过DDNS打开摄像机, handle 收到会话句柄。结果要等 EventNotify 的事件。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_OpenCameraByDDNS(ref int handle, string serverUrl, string uid, int type, uint channel);
        /// <summary>
        /// V2 adds a user name and password. The Distribute variant also takes them, but it puts
        /// channel before type and declares channel as int rather than uint, so the arguments must
        /// follow each signature exactly.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_OpenCameraByDDNSV2(ref int handle, string serverUrl, string uid, string userName, string password, int type, uint channel);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_OpenCameraByDistribute(ref int handle, string serverUrl, string uid, string userName, string password, int channel, int type);
        /// <summary>
        /// Takes the handle that one of the open calls filled in.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_CloseCamera(int handle);

        /// <summary>
        /// 取下一个事件: 0 会话断开, 3 设备连接失败, 5 正常应答, 23 录像回放数据。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_EventNotify(int handle);

        /// <summary>
        /// codeStream is sent as an unsigned code whose meaning is defined by the native library.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Start_Real_Play(int handle, uint codeStream);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Stop_Real_Play(int handle);

        /// <summary>
        /// 取一块视频数据到 data (至少 204800 字节), 返回长度, 没有数据时返回 0。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_GetVideoData(int handle, IntPtr data);
        /// <summary>
        /// Unlike GetVideoData, the buffer length is passed in, and data must point at that many
        /// bytes of unmanaged memory.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_GetAudioData(int handle, int length, IntPtr data);

        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_StartListen(int handle);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_StopListen(int handle);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_StartVoice(int handle);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_StopVoice(int handle);
        /// <summary>
        /// data points at unmanaged audio bytes, and length is passed as a uint next to it.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_SendVoiceData(int handle, IntPtr data, uint length);

        /// <summary>
        /// command and speed are unsigned codes passed through unchanged.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_PTZ_Ctrl_Standard(int handle, uint command, uint speed);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_PTZ_Ctrl_Preset(int handle, int index, int set);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_PTZ_Ctrl_Zoom(int handle, int zoomOut);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_SetImgFlip(int handle, int imgFlip);

        /// <summary>
        /// 检索SD卡录像, 时间为 yyyyMMddHHmmss; 结果由 Get_Search_Data 取得。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Search(int handle, int type, string startTime, string endTime, ushort index, ushort count);

        /// <summary>
        /// 录像列表 JSON ({"Size":n,"Array":[{"Path","Size","Time"}]}), length 收到它的长度, 还没有结果时为 0。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string COM_AVD_DEV_Get_Search_Data(int handle, ref int length);

        /// <summary>
        /// Playback data is then reported through EventNotify as event 23, according to the event
        /// list above.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Start_Play_Record(int handle, string path);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Stop_Play_Record(int handle);
        /// <summary>
        /// percent is unsigned, so a negative position cannot be passed.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Seek_Play_Record(int handle, uint percent);
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Get_Timestamp(int handle);
        /// <summary>
        /// Returns a uint rather than the int status that most calls return.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint COM_AVD_DEV_Get_Record_Len(int handle);

        /// <summary>
        /// downloadHandle is filled in by reference; Get_Download_Data and Stop_Download need it
        /// together with the session handle.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Start_Download(int handle, string path, int type, ref uint downloadHandle);

        /// <summary>
        /// 取一块下载数据 (至多 1400 字节), 返回长度; 0 为暂无数据, -1 为下载完成。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Get_Download_Data(int handle, uint downloadHandle, IntPtr data);
        /// <summary>
        /// Needs both the session handle and the download handle from Start_Download.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_Stop_Download(int handle, uint downloadHandle);

        /// <summary>
        /// Only sends the query; the JSON answer is read afterwards by polling Get_RecordStatus.
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int COM_AVD_DEV_RecordStatus_Query(int handle);

        /// <summary>
        /// 录像状态 JSON (record_flag, storage_flag), 查询结果未到时为 null。
        /// </summary>
        [DllImport("RayNetSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string COM_AVD_DEV_Get_RecordStatus(int handle);
    }
}
