/*
 * Maps the native H264Play library through P/Invoke with the Cdecl convention so that managed code
 * can decode an H264 stream and draw it into a window, save a picture, or record data. Every
 * function takes the port number that H264_PLAY_GetPort fills in, so that number is the state
 * shared by all calls for one stream. Each call returns a bool that the marshaler converts from
 * the native return value.
 */
using System;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// H264播放库映射: 端口解码后画到窗口, 抓图和录像。
    /// </summary>
    public class H264Play
    {
        /// <summary>
        /// 一包H264码流
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct STDH264_PACKET_INFO
        {
            public int nPacketType;
            /// <summary>
            /// Holds only an address, so the packet bytes must stay allocated and unmoved until
            /// H264_PLAY_InputStdH264Data returns.
            /// </summary>
            public IntPtr pPacketBuffer;
            /// <summary>
            /// Number of bytes at pPacketBuffer.
            /// </summary>
            public uint dwPacketSize;
            public uint dwFrameRate;
        }

        /// <summary>
        /// port is filled in by reference, and every other call takes it by value.
        /// </summary>
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_GetPort(ref int port);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_FreePort(int port);

        /// <summary>
        /// mode 0 为实时流方式
        /// </summary>
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_SetStreamOpenMode(int port, int mode);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_OpenStream(int port, byte fileHead, int headSize, int bufPoolSize);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_CloseStream(int port);

        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_Play(int port, IntPtr hWnd);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_Stop(int port);
        /// <summary>
        /// packet is passed by reference, so the native side gets a pointer to the struct, laid out
        /// sequentially in field order.
        /// </summary>
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_InputStdH264Data(int port, ref STDH264_PACKET_INFO packet);

        /// <summary>
        /// 抓图存到 fileName, type 1 为JPG
        /// </summary>
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_CatchPic(int port, string fileName, int type);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_StartDataRecord(int port, string fileName, int type);
        [DllImport("H264Play.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool H264_PLAY_StopDataRecord(int port);
    }
}
