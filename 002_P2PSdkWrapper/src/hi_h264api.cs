/*
 * Binds the native H264 decoder library hi_h264api.dll. A decoder is created from an attribute
 * struct. Stream bytes are then fed through Hi264DecFrame, which writes frame descriptions whose
 * plane pointers point into native memory. Finally the decoder is released with the handle
 * Hi264DecCreate returned. The structs use sequential layout so that their fields line up with the
 * native definitions in order.
 */
using System;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// 海思H264解码库映射: 解出YUV420平面图像。
    /// </summary>
    public class hi_h264api
    {
        /// <summary>
        /// 解码器属性
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct hiH264_DEC_ATTR_S
        {
            public uint uPictureFormat;
            public uint uStreamInType;
            public uint uPicWidthInMB;
            public uint uPicHeightInMB;
            public uint uBufNum;
            public uint uWorkMode;
        }

        /// <summary>
        /// 解出的一帧: Y, U, V 三个平面和它们的行宽, bError 不为 0 时图像不可用
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct hiH264_DEC_FRAME_S
        {
            /// <summary>
            /// Addresses of the three planes in native memory; a plane's rows are a stride apart,
            /// and that stride can be larger than the pixel width.
            /// </summary>
            public IntPtr pY;
            public IntPtr pU;
            public IntPtr pV;
            public uint uWidth;
            public uint uHeight;
            /// <summary>
            /// Distance in bytes between rows of the Y plane; uUVStride gives the same for the U
            /// and V planes.
            /// </summary>
            public uint uYStride;
            public uint uUVStride;
            public uint bError;
        }

        /// <summary>
        /// decAttr is passed as a pointer to the struct, and the returned handle is what
        /// Hi264DecFrame and Hi264DecDestroy take.
        /// </summary>
        [DllImport("hi_h264api.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Hi264DecCreate(ref hiH264_DEC_ATTR_S decAttr);

        /// <summary>
        /// 送一段码流解码 (flags 1), 或不送码流取出余下的帧 (stream 为 IntPtr.Zero, flags 0)。
        /// 返回 0 时 decFrame 为一帧图像, -1 为没有图像。
        /// </summary>
        [DllImport("hi_h264api.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Hi264DecFrame(IntPtr decHandle, IntPtr stream, uint streamLength, ulong pts, ref hiH264_DEC_FRAME_S decFrame, uint flags);

        /// <summary>
        /// Takes the handle from Hi264DecCreate.
        /// </summary>
        [DllImport("hi_h264api.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Hi264DecDestroy(IntPtr decHandle);
    }
}
