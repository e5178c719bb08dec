/*
 * Tests the native video pieces: Mp4Encoder turning Annex B H.264 buffers into MP4 samples, the
 * hi_h264api decoder on a live chunk from a camera opened through RayNetSdk, and the YV12 to RGB
 * conversion with the bitmap helper. The helpers at the top build Annex B buffers from hand-made
 * units and search written files for expected byte runs. The live decoder test needs a camera
 * reachable through the DDNS address it names.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using GarriTor.ColorSpace;
using GarriTor.Tools;
using P2PSdkWrapper;
using Xunit;
using File = System.IO.File;

namespace PrireRex.Tests.P2PSdk
{
    public class P2PSdkTests
    {
        static readonly byte[] Sps = { 0x67, 0x42, 0xC0, 0x1E, 0xDA, 0x05, 0x07, 0xE4 };
        static readonly byte[] Pps = { 0x68, 0xCE, 0x3C, 0x80 };

        /// <summary>
        /// Builds a unit from the given header byte followed by length bytes 0x80, 0x81 and so on.
        /// Every payload byte has its top bit set, so no run of zeros inside can look like a start
        /// code.
        /// </summary>
        static byte[] Slice(byte header, int length)
        {
            return new[] { header }.Concat(Enumerable.Range(0, length).Select(i => (byte)(0x80 | i))).ToArray();
        }

        /// <summary>
        /// Prefixes each unit with the four-byte start code 0, 0, 0, 1 and joins them in order.
        /// </summary>
        static byte[] AnnexB(params byte[][] nalUnits)
        {
            return nalUnits.SelectMany(n => new byte[] { 0, 0, 0, 1 }.Concat(n)).ToArray();
        }

        static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Returns the offset of the first occurrence of part in data, or -1.
        /// </summary>
        static int IndexOf(byte[] data, byte[] part)
        {
            for (int i = 0; i + part.Length <= data.Length; i++)
                if (data.Skip(i).Take(part.Length).SequenceEqual(part))
                    return i;
            return -1;
        }

        [Fact]
        public void Mp4Encoder_RecordsEachPictureOfAnAnnexBBuffer()
        {
            byte[] idr = Slice(0x65, 40), p = Slice(0x41, 20);
            byte[] buffer = AnnexB(Sps, Pps, idr, p);
            string file = TempFile(".mp4");
            var encoder = new Mp4Encoder();
            IntPtr mp4 = encoder.CreateMp4File(file, 320, 240, 90000, 25);
            Assert.NotEqual(IntPtr.Zero, mp4);
            // The return value is the number of bytes taken, here the whole buffer.
            Assert.Equal(buffer.Length, encoder.WriteH264Data(mp4, buffer));
            // Zero bytes before a start code and after the last unit are padding of the stream.
            byte[] padded = new byte[] { 0 }.Concat(AnnexB(Slice(0x41, 24))).Concat(new byte[] { 0, 0 }).ToArray();
            // The one zero before the start code and the two after the unit must be consumed too,
            // so the count again equals the buffer length.
            Assert.Equal(padded.Length, encoder.WriteH264Data(mp4, padded));
            encoder.CloseMp4File(mp4);

            byte[] written = File.ReadAllBytes(file);
            // Each picture is one sample with a 4-byte length in place of its start code.
            Assert.True(IndexOf(written, new byte[] { 0, 0, 0, 41 }.Concat(idr).ToArray()) > 0);
            Assert.True(IndexOf(written, new byte[] { 0, 0, 0, 21 }.Concat(p).ToArray()) > 0);
            Assert.True(IndexOf(written, new byte[] { 0, 0, 0, 27 }.Concat(Slice(0x41, 24)).ToArray()) > 0);
            // The parameter sets describe the track (avcC) instead of being samples.
            Assert.True(IndexOf(written, new byte[] { 0, 8 }.Concat(Sps).ToArray()) > IndexOf(written, System.Text.Encoding.ASCII.GetBytes("avcC")));
            Assert.Equal(-1, IndexOf(written, new byte[] { 0, 0, 0, 8 }.Concat(Sps).ToArray()));
        }

        [Fact]
        public void Mp4Encoder_DropsPicturesBeforeTheFirstSps()
        {
            string file = TempFile(".mp4");
            var encoder = new Mp4Encoder();
            IntPtr mp4 = encoder.CreateMp4File(file, 320, 240);
            // A slice ahead of any SPS is dropped and the call returns 0, although the SPS and PPS
            // follow in the same buffer.
            Assert.Equal(0, encoder.WriteH264Data(mp4, AnnexB(Slice(0x41, 20), Sps, Pps)));
            // Four zero bytes hold no start code and give -1.
            Assert.Equal(-1, encoder.WriteH264Data(mp4, new byte[4]));
            encoder.CloseMp4File(mp4);
            Assert.Equal(-1, IndexOf(File.ReadAllBytes(file), Slice(0x41, 20)));
        }

        /// <summary>
        /// Live video as VideoPlayer's decoder type 1 shows it: a chunk from the camera, the hi_h264api
        /// decoder, then YV12 to RGB and a bitmap.
        /// </summary>
        [Fact]
        public void HiDecoder_ShowsTheCameraStream()
        {
            byte[] chunk = TakeCameraChunk();
            var attr = new hi_h264api.hiH264_DEC_ATTR_S { uPicWidthInMB = 120, uPicHeightInMB = 80, uBufNum = 8, uWorkMode = 0x10 };
            IntPtr decoder = hi_h264api.Hi264DecCreate(ref attr);
            IntPtr data = Marshal.AllocHGlobal(chunk.Length);
            try
            {
                Marshal.Copy(chunk, 0, data, chunk.Length);
                var frame = new hi_h264api.hiH264_DEC_FRAME_S();
                Assert.Equal(0, hi_h264api.Hi264DecFrame(decoder, data, (uint)chunk.Length, 0, ref frame, 1));
                // The decoder is expected to report a 320x240 picture with luma stride 320, chroma
                // stride 160 and no error flag.
                Assert.Equal(new uint[] { 320, 240, 320, 160, 0 }, new[] { frame.uWidth, frame.uHeight, frame.uYStride, frame.uUVStride, frame.bError });

                // The buffer holds 320*240 luma bytes plus two chroma planes of a quarter size
                // each, 115200 bytes in all. YV12 puts V before U, so V goes at 76800 and U at
                // 320*300 = 96000, each taking 320*60 = 19200 bytes.
                byte[] yv12 = new byte[320 * 240 * 3 / 2];
                Marshal.Copy(frame.pY, yv12, 0, 320 * 240);
                Marshal.Copy(frame.pV, yv12, 320 * 240, 320 * 60);
                Marshal.Copy(frame.pU, yv12, 320 * 300, 320 * 60);
                ArraySegment<byte> rgb = ColorSpaceConversion.YV12ToRGB(new ArraySegment<byte>(yv12), 320, 240);
                using (Bitmap bmp = Visuals.ByteArrayToBitmap_RGB24(320, 240, rgb.Array))
                    Assert.Equal(new Size(320, 240), bmp.Size);
                // With no data and a last argument of 0 there is no further picture, and the call
                // returns -1.
                Assert.Equal(-1, hi_h264api.Hi264DecFrame(decoder, IntPtr.Zero, 0, 0, ref frame, 0));
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                hi_h264api.Hi264DecDestroy(decoder);
            }
        }

        /// <summary>
        /// A 4x2 YV12 frame: the left 2x2 block red, the right one blue.
        /// </summary>
        [Fact]
        public void YV12ToRGB_ConvertsEachChromaBlock()
        {
            // Eight luma bytes cover the 4x2 pixels, then come one V and one U byte per 2x2 block,
            // the first of each for the left block and the second for the right.
            byte[] yv12 = { 81, 81, 41, 41, 81, 81, 41, 41, /* V */ 240, 110, /* U */ 90, 240 };
            byte[] rgb = ColorSpaceConversion.YV12ToRGB(new ArraySegment<byte>(yv12), 4, 2).Array;
            using (Bitmap bmp = Visuals.ByteArrayToBitmap_RGB24(4, 2, rgb))
            {
                // Pixel (1,1) lies in the left block and (3,0) in the right one.
                Color red = bmp.GetPixel(1, 1), blue = bmp.GetPixel(3, 0);
                Assert.True(red.R > 250 && red.G < 5 && red.B < 5, red.ToString());
                Assert.True(blue.B > 250 && blue.R < 5 && blue.G < 5, blue.ToString());
            }
        }

        /// <summary>
        /// The first chunk of a camera's live stream, which starts with its SPS.
        /// </summary>
        static byte[] TakeCameraChunk()
        {
            RayNetSdk.COM_AVD_DEV_Init();
            int handle = 0;
            // 1 means success both for opening the camera and for starting live play.
            Assert.Equal(1, RayNetSdk.COM_AVD_DEV_OpenCameraByDDNSV2(ref handle, "http://ddns.example", "CAM-0002", "admin", "admin", 1, 0));
            IntPtr data = Marshal.AllocHGlobal(204800);
            try
            {
                Assert.Equal(1, RayNetSdk.COM_AVD_DEV_Start_Real_Play(handle, 0));
                int length = 0;
                // Polls up to 50 times with 10 ms pauses, about half a second, until the SDK hands
                // over a chunk into the 204800-byte buffer.
                for (int i = 0; i < 50 && length <= 0; i++, Thread.Sleep(10))
                    length = RayNetSdk.COM_AVD_DEV_GetVideoData(handle, data);
                byte[] chunk = new byte[length];
                Marshal.Copy(data, chunk, 0, length);
                return chunk;
            }
            finally
            {
                Marshal.FreeHGlobal(data);
                RayNetSdk.COM_AVD_DEV_CloseCamera(handle);
            }
        }
    }
}
