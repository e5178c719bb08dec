/*
 * Binds the decoder library loaded from the relative path FFMpeg\RayDecSdk.dll. DV264_DEC_Init
 * returns a uint handle that every other call takes. Frames go in through DV264_DEC_InputData,
 * decoded images come back through YUVDataCallBack, and capture and recording take file names as
 * raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    public class RayDecSdk
    {
        /// <summary>
        /// Positive error codes, unlike the negative codes of P2PSdk.
        /// </summary>
        public const int RAY_DECODE_ERROR_UNKNOW = 1;
        public const int RAY_DECODE_ERROR_INVALID_HADLE = 2;
        public const int RAY_DECODE_ERROR_INVALID_FRAME = 3;
        public const int RAY_DECODE_ERROR_BUFFER_FULL = 4;

        /// <summary>
        /// Relative paths are resolved by the native DLL loader's search, typically from the
        /// application directory.
        /// </summary>
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_Init(IntPtr hPlayWnd, IntPtr camName);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_Release(uint handle);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_SetYUVCallBack(uint handle, YUVDataCallBack pFunc, IntPtr dwContext);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_InputData(uint handle, IntPtr pData, uint dwSize, byte dataType);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr DV264_DEC_GetVersion(uint handle);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_Capture(uint handle, IntPtr pFileName);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_StartRecord(uint handle, IntPtr pFileName, int type);
        [DllImport("FFMpeg\\RayDecSdk.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint DV264_DEC_StopRecord(uint handle);

        /// <summary>
        /// Declared StdCall while the imports are Cdecl, so the calling conventions differ. Keep
        /// the delegate referenced while it is registered.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void YUVDataCallBack(uint dwHandle, IntPtr pImgData, uint dwSize, uint dwWidth, uint dwHeight, IntPtr dwContext);
    }
}
