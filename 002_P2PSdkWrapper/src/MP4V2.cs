/*
 * Declares P/Invoke bindings to the native libmp4v2 library, plus the numeric codes and flag bits
 * that its calls take. Every import uses the Cdecl calling convention. Each `bool` result is
 * marshalled as a single byte to match a C `bool`. Mp4Encoder is the caller in this code: it
 * creates a file, sets its timescale, adds a track, writes samples and then closes the handle.
 */
using System;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// MP4V2库映射
    /// </summary>
    public class MP4V2
    {
        #region ExternMethondDeclare

        #region Header Constants

        /// <summary>
        /// Video type codes are passed as the `videoType` byte of MP4AddVideoTrack.
        /// MP4_MPEG2_VIDEO_TYPE is an alias for the main-profile value rather than a code of its
        /// own.
        /// </summary>
        public const int MP4_INVALID_VIDEO_TYPE = 0x00;
        public const int MP4_MPEG1_VIDEO_TYPE = 0x6A;
        public const int MP4_MPEG2_SIMPLE_VIDEO_TYPE = 0x60;
        public const int MP4_MPEG2_MAIN_VIDEO_TYPE = 0x61;
        public const int MP4_MPEG2_SNR_VIDEO_TYPE = 0x62;
        public const int MP4_MPEG2_SPATIAL_VIDEO_TYPE = 0x63;
        public const int MP4_MPEG2_HIGH_VIDEO_TYPE = 0x64;
        public const int MP4_MPEG2_442_VIDEO_TYPE = 0x65;
        public const int MP4_MPEG2_VIDEO_TYPE = MP4_MPEG2_MAIN_VIDEO_TYPE;
        public const int MP4_MPEG4_VIDEO_TYPE = 0x20;
        public const int MP4_JPEG_VIDEO_TYPE = 0x6C;
        public const int MP4_PRIVATE_VIDEO_TYPE = 0xD0;
        public const int MP4_YUV12_VIDEO_TYPE = 0xF0;
        public const int MP4_H263_VIDEO_TYPE = 0xF2;
        public const int MP4_H261_VIDEO_TYPE = 0xF3;

        /// <summary>
        /// Audio type codes are passed as the `audioType` byte of MP4AddAudioTrack. The MP3 name
        /// aliases the MPEG-2 audio value, and the generic AAC name aliases the AAC main value.
        /// </summary>
        public const int MP4_INVALID_AUDIO_TYPE = 0x00;
        public const int MP4_MPEG1_AUDIO_TYPE = 0x6B;
        public const int MP4_MPEG2_AUDIO_TYPE = 0x69;
        public const int MP4_MP3_AUDIO_TYPE = MP4_MPEG2_AUDIO_TYPE;
        public const int MP4_MPEG2_AAC_MAIN_AUDIO_TYPE = 0x66;
        public const int MP4_MPEG2_AAC_LC_AUDIO_TYPE = 0x67;
        public const int MP4_MPEG2_AAC_SSR_AUDIO_TYPE = 0x68;
        public const int MP4_MPEG2_AAC_AUDIO_TYPE = MP4_MPEG2_AAC_MAIN_AUDIO_TYPE;
        public const int MP4_MPEG4_AUDIO_TYPE = 0x40;
        public const int MP4_PRIVATE_AUDIO_TYPE = 0xC0;
        public const int MP4_PCM16_LITTLE_ENDIAN_AUDIO_TYPE = 0xE0;
        public const int MP4_VORBIS_AUDIO_TYPE = 0xE1;
        public const int MP4_AC3_AUDIO_TYPE = 0xE2;
        public const int MP4_ALAW_AUDIO_TYPE = 0xE3;
        public const int MP4_ULAW_AUDIO_TYPE = 0xE4;
        public const int MP4_G723_AUDIO_TYPE = 0xE5;
        public const int MP4_PCM16_BIG_ENDIAN_AUDIO_TYPE = 0xE6;

        #endregion

        #region Create Flags

        /// <summary>
        /// These bits are OR-ed into the `flags` argument of MP4Create or MP4CreateEx. Mp4Encoder
        /// passes 0, so neither option is set.
        /// </summary>
        public const int MP4_CREATE_64BIT_DATA = 0x01;
        public const int MP4_CREATE_64BIT_TIME = 0x02; // use 64bit timestamps, durations and data offsets

        #endregion

        #region Close Flags

        /// <summary>
        /// This bit goes in the `flags` argument of MP4Close. Mp4Encoder passes 0, which leaves the
        /// bit clear.
        /// </summary>
        public const int MP4_CLOSE_DO_NOT_COMPUTE_BITRATE = 0x00000001;

        #endregion

        #region DLL Imports

        /// <summary>
        /// The file name is a raw pointer, so the caller must supply a zero-terminated byte buffer
        /// that stays valid for the call. The returned handle is IntPtr.Zero on failure; otherwise
        /// it is the handle every other call takes.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MP4Create(IntPtr fileName, uint flags);

        /// <summary>
        /// Here the name is marshalled as an ANSI LPStr instead of a raw pointer. Brand data is
        /// passed as pointers.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr MP4CreateEx([In, MarshalAs(UnmanagedType.LPStr)] string fileName,
            uint flags, int add_ftyp, int add_iods, IntPtr majorBrand, uint minorVersion,
            ref IntPtr compatibleBrands, uint compatibleBrandsCount);

        /// <summary>
        /// Returns a one-byte boolean.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MP4SetTimeScale(IntPtr hFile, uint value);

        /// <summary>
        /// The three profile bytes come straight from the SPS. `sampleLenFieldSizeMinusOne` = 3
        /// means each sample carries a four-byte length prefix. The returned track id is 0 on
        /// failure.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint MP4AddH264VideoTrack(IntPtr hFile, uint timeScale, ulong sampleDuration,
            ushort width, ushort height, byte AVCProfileIndication,
            byte profile_compat, byte AVCLevelIndication, byte sampleLenFieldSizeMinusOne);

        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint MP4AddVideoTrack(IntPtr hFile, uint timeScale, ulong sampleDuration,
             ushort width, ushort height, byte videoType);

        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void MP4SetVideoProfileLevel(IntPtr hFile, byte value);

        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint MP4AddAudioTrack(IntPtr hFile, uint timeScale, ulong sampleDuration, byte audioType);

        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void MP4SetAudioProfileLevel(IntPtr hFile, byte value);

        /// <summary>
        /// `duration` and `renderingOffset` are in timescale units. `isSyncSample` is marshalled as
        /// one byte like the return value. The sample bytes are read from the unmanaged pointer
        /// `pBytes`.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool MP4WriteSample(IntPtr hFile, uint trackId, IntPtr pBytes, uint numBytes,
            ulong duration, ulong renderingOffset, [MarshalAs(UnmanagedType.I1)] bool isSyncSample);

        /// <summary>
        /// After this call the handle must not be used again.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void MP4Close(IntPtr hFile, uint flags);

        /// <summary>
        /// The SPS and PPS bytes are passed by pointer with 16-bit lengths, so a longer unit would
        /// be truncated by the caller's cast.
        /// </summary>
        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void MP4AddH264SequenceParameterSet(IntPtr hFile,
            uint trackId, IntPtr pSequence, ushort sequenceLen);

        [DllImport("libmp4v2.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern void MP4AddH264PictureParameterSet(IntPtr hFile,
            uint trackId, IntPtr pPict, ushort pictLen);
        #endregion
        #endregion
    }
}
