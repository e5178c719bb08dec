/*
 * Writes JPEG or H.264 video into an MP4 file through the libmp4v2 bindings. CreateMp4File must
 * come first: it opens the file and resets the per-file fields that the writers share.
 * WriteJpegData, Write264Metadata and WriteH264Data each add the single video track lazily on
 * first use, then append samples or parameter sets to it. Each sample's duration is the wall-clock
 * time since the previous write call, converted to timescale ticks. ReadOneNaluFromBuf splits
 * H.264 buffers at four-byte start codes: SPS and PPS units become track parameter sets, and other
 * units become length-prefixed samples. CloseMp4File finishes the file.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace P2PSdkWrapper
{
    /// <summary>
    /// mp4文件类
    /// </summary>
    public class Mp4Encoder
    {
        /// <summary>
        /// These settings are copied from CreateMp4File and only take effect when the video track
        /// is added.
        /// </summary>
        private Int32 _width;
        private Int32 _height;
        private Int32 _frameRate;
        private Int32 _timeScale;
        /// <summary>
        /// A value of 0 means no track exists yet. Each writer adds the track when it sees 0 and
        /// fails if it is still 0 afterwards.
        /// </summary>
        private UInt32 _videoTrackId;
        /// <summary>
        /// DateTime.MinValue marks that no write has happened since CreateMp4File, so the next
        /// write gets a zero duration.
        /// </summary>
        private DateTime _previousFrameReceived;

        /// <summary>
        /// 生成mp4文件
        /// 需要先调用此方法, 成功返回mp4文件句柄
        /// 失败返回IntPtr.Zero
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="timeScale"></param>
        /// <param name="frameRate">5~25</param>
        public IntPtr CreateMp4File(string fileName, Int32 width, Int32 height, Int32 timeScale = 90000, Int32 frameRate = 25)
        {
            if (String.IsNullOrEmpty(fileName))
            {
                return (IntPtr.Zero);
            }
            // The native call takes a raw pointer. The name is therefore encoded as UTF-8 into an
            // array one byte longer, and that last byte stays 0 as the terminator.
            var fileArray = Encoding.UTF8.GetBytes(fileName);
            var file = new byte[fileArray.Length + 1];
            Array.Copy(fileArray, 0, file, 0, fileArray.Length);
            IntPtr fileIntPtr = Marshal.AllocHGlobal(file.Length);
            Marshal.Copy(file, 0, fileIntPtr, file.Length);
            IntPtr mp4 = MP4V2.MP4Create(fileIntPtr, 0);
            Marshal.FreeHGlobal(fileIntPtr);

            if (mp4 == IntPtr.Zero)
            {
                return (IntPtr.Zero);
            }
            // Fields are reset only after a successful create, so a failed call leaves the
            // previous file's state in place.
            _previousFrameReceived = DateTime.MinValue;
            this._width = width;
            this._height = height;
            this._frameRate = frameRate;
            this._timeScale = timeScale;
            _videoTrackId = 0;

            MP4V2.MP4SetTimeScale(mp4, (uint)timeScale);

            return (mp4);
        }
        /// <summary>
        /// 增加mjpeg到文件
        /// </summary>
        /// <param name="mp4File"></param>
        /// <param name="data"></param>
        public bool WriteJpegData(IntPtr mp4File, byte[] data)
        {
            // The clock is advanced before the handle and data checks, so even rejected calls move
            // it. The first call after CreateMp4File measures zero elapsed time.
            if (_previousFrameReceived == DateTime.MinValue)
                _previousFrameReceived = DateTime.Now;
            TimeSpan timeInterval = DateTime.Now.Subtract(_previousFrameReceived);
            _previousFrameReceived = DateTime.Now;
            if (mp4File == IntPtr.Zero)
            {
                return false;
            }

            // Buffers shorter than 8 bytes are rejected without touching the file.
            if (data == null || data.Length < 8)
            {
                return false;
            }

            if (_videoTrackId == 0)
            {
                // The default sample duration is timeScale / frameRate in integer division; for
                // example, 90000 / 25 = 3600 ticks. A frameRate of 0 throws DivideByZeroException
                // here.
                _videoTrackId = MP4V2.MP4AddVideoTrack(mp4File, (uint)_timeScale,
                    (uint)(_timeScale / _frameRate), (ushort)_width, (ushort)_height,
                    MP4V2.MP4_JPEG_VIDEO_TYPE);

                MP4V2.MP4SetVideoProfileLevel(mp4File, 1);
            }

            if (_videoTrackId == 0)
            {
                return false;
            }

            IntPtr intPtrFrame = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, intPtrFrame, data.Length);
            // The duration is elapsed ms × (timeScale / 1000), where the factor is
            // integer-divided. With 90000 the factor is 90, so a 40 ms gap becomes 3600 ticks; any
            // timescale below 1000 makes every duration 0. Each JPEG sample is marked as a sync
            // sample.
            if (!MP4V2.MP4WriteSample(mp4File, _videoTrackId, intPtrFrame,
                (uint)data.Length, (ulong)(timeInterval.TotalMilliseconds * (_timeScale / 1000)), 0, true))
            {
                // The unmanaged copy is freed on both the failure and success paths.
                Marshal.FreeHGlobal(intPtrFrame);

                return false;
            }

            Marshal.FreeHGlobal(intPtrFrame);

            return true;
        }

        /// <summary>
        /// 写入最开始基础的一个包数据，提取264 meta元数据
        /// </summary>
        /// <param name="mp4File"></param>
        /// <param name="metaData"></param>
        public bool Write264Metadata(IntPtr mp4File, H264Metadata metaData)
        {
            // The SPS must be at least 4 bytes, because bytes 1–3 become the profile,
            // compatibility and level arguments. Length-size argument 3 selects the four-byte
            // prefixes that WriteH264Data builds.
            if (_videoTrackId == 0)
            {
                _videoTrackId = MP4V2.MP4AddH264VideoTrack(mp4File, (uint)_timeScale,
             (uint)(_timeScale / _frameRate), (ushort)_width, (ushort)_height, metaData.Sps[1], metaData.Sps[2], metaData.Sps[3], 3);
                MP4V2.MP4SetVideoProfileLevel(mp4File, 1);
            }
            if (_videoTrackId == 0)
            {
                return false;
            }

            // The copies use SpsLen and PpsLen, not the array lengths, so a length larger than its
            // array makes Marshal.Copy throw.
            IntPtr intPtrSps = Marshal.AllocHGlobal(metaData.SpsLen);
            Marshal.Copy(metaData.Sps, 0, intPtrSps, metaData.SpsLen);
            MP4V2.MP4AddH264SequenceParameterSet(mp4File,
                _videoTrackId, intPtrSps, (UInt16)(metaData.SpsLen));
            Marshal.FreeHGlobal(intPtrSps);

            IntPtr intPtrPps = Marshal.AllocHGlobal(metaData.PpsLen);
            Marshal.Copy(metaData.Pps, 0, intPtrPps, metaData.PpsLen);
            MP4V2.MP4AddH264PictureParameterSet(mp4File,
                _videoTrackId, intPtrPps, (UInt16)(metaData.PpsLen));
            Marshal.FreeHGlobal(intPtrPps);

            return true;
        }
        /// <summary>
        /// 增加h264到文件 返回 是写入的实际的长度 去掉264meta部分
        /// </summary>
        /// <param name="mp4File"></param>
        /// <param name="data"></param>
        public int WriteH264Data(IntPtr mp4File, byte[] data)
        {
            // Returns -1 for a zero handle or a buffer under 8 bytes. Returns 0 when a needed
            // track is missing or a sample write fails, abandoning the rest of the buffer.
            // Otherwise it returns the bytes consumed up to the end of the last NAL unit found.
            if (_previousFrameReceived == DateTime.MinValue)
                _previousFrameReceived = DateTime.Now;
            TimeSpan timeInterval = DateTime.Now.Subtract(_previousFrameReceived);
            _previousFrameReceived = DateTime.Now;
            if (mp4File == IntPtr.Zero)
            {
                return (-1);
            }

            if (data == null || data.Length < 8)
            {
                return (-1);
            }


            // One unit object is reused, and ReadOneNaluFromBuf overwrites it on every call.
            H264NaluUnit nalu = new H264NaluUnit();
            Int32 offset = 0;
            Int32 nluSize = 0;
            nluSize = ReadOneNaluFromBuf(data, offset, nalu);
            while (nluSize > 0)
            {
                // Type 7 is an SPS. The first one creates the track from its bytes 1–3. Later SPS
                // units are still added as extra parameter sets.
                if (nalu.Type == 7)
                {

                    if (_videoTrackId == 0)
                    {
                        _videoTrackId = MP4V2.MP4AddH264VideoTrack(mp4File, (uint)_timeScale,
                            (uint)(_timeScale / _frameRate), (ushort)_width, (ushort)_height, nalu.Data[1], nalu.Data[2], nalu.Data[3], 3);
                        MP4V2.MP4SetVideoProfileLevel(mp4File, 1);
                    }
                    if (_videoTrackId == 0)
                    {
                        return (0);
                    }
                    IntPtr intPtrSps = Marshal.AllocHGlobal(nalu.Size);
                    Marshal.Copy(nalu.Data, 0, intPtrSps, nalu.Size);
                    MP4V2.MP4AddH264SequenceParameterSet(mp4File,
                        _videoTrackId, intPtrSps, (UInt16)(nalu.Size));
                    Marshal.FreeHGlobal(intPtrSps);
                }
                else if (nalu.Type == 8)
                {
                    // A PPS that arrives before any SPS has created the track ends the call with
                    // 0.
                    if (_videoTrackId == 0)
                    {
                        return (0);
                    }
                    IntPtr intPtrPps = Marshal.AllocHGlobal(nalu.Size);
                    Marshal.Copy(nalu.Data, 0, intPtrPps, nalu.Size);
                    MP4V2.MP4AddH264PictureParameterSet(mp4File,
                        _videoTrackId, intPtrPps, (UInt16)(nalu.Size));
                    Marshal.FreeHGlobal(intPtrPps);
                }
                else
                {
                    // Every other unit type is written as a sample and needs an existing track.
                    if (_videoTrackId == 0)
                    {
                        return (0);
                    }
                    // The start code is replaced by a big-endian four-byte length. For example,
                    // Size 0x1234 gives the prefix 00 00 12 34.
                    byte[] frame = new byte[nalu.Size + 4];
                    frame[0] = (byte)(nalu.Size >> 24);
                    frame[1] = (byte)(nalu.Size >> 16);
                    frame[2] = (byte)(nalu.Size >> 8);
                    frame[3] = (byte)(nalu.Size & 0xff);
                    Array.Copy(nalu.Data, 0, frame, 4, nalu.Size);
                    IntPtr intPtrFrame = Marshal.AllocHGlobal(frame.Length);
                    Marshal.Copy(frame, 0, intPtrFrame, frame.Length);
                    // Only type 5 units (IDR slices) are flagged as sync samples.
                    if (!MP4V2.MP4WriteSample(mp4File, _videoTrackId,
                        intPtrFrame, (uint)frame.Length, (ulong)(timeInterval.TotalMilliseconds * (_timeScale / 1000)), 0, nalu.Type == 5))
                    {
                        Marshal.FreeHGlobal(intPtrFrame);
                        return (0);
                    }

                    Marshal.FreeHGlobal(intPtrFrame);
                    // Later units of the same buffer belong to the same frame and add no time.
                    timeInterval = TimeSpan.Zero;
                }
                // ReadOneNaluFromBuf's result covers any skipped leading bytes, the start code and
                // the payload. Summing these results lands offset on the next start code.
                offset += nluSize;
                nluSize = ReadOneNaluFromBuf(data, offset, nalu);
            }
            return (offset);
        }

        /// <summary>
        /// Scans from offSet for the next 00 00 00 01 start code; three-byte start codes are not
        /// recognised. The payload after it, up to the next start code or the buffer end, is copied
        /// into `nalu`. For example, with 00 00 00 01 67 AA BB 00 00 00 01 68 CC and offSet 0, Size
        /// is 3 (67 AA BB), Type is 7 and the return value is 7. A second call at offSet 7 gives
        /// Size 2, Type 8 and returns 6.
        /// </summary>
        public int ReadOneNaluFromBuf(byte[] buffer, int offSet, H264NaluUnit nalu)
        {
            int i = offSet;
            while (i < buffer.Length)
            {
                if (i + 3 < buffer.Length && buffer[i] == 0x00 && buffer[i + 1] == 0x00 && buffer[i + 2] == 0x00 && buffer[i + 3] == 0x01)
                {
                    i += 4;
                    int pos = i;
                    while (pos < buffer.Length)
                    {
                        if (pos + 3 < buffer.Length && buffer[pos] == 0x00 && buffer[pos + 1] == 0x00 && buffer[pos + 2] == 0x00 && buffer[pos + 3] == 0x01)
                        {
                            // The position steps past the following start code, so the payload end
                            // is pos - 4. Without a following start code the scan stops at
                            // buffer.Length.
                            pos += 4;
                            break;
                        }
                        pos++;
                    }
                    if (pos == buffer.Length)
                    {
                        nalu.Size = pos - i;
                    }
                    else
                    {
                        nalu.Size = (pos - 4) - i;
                    }

                    // The NAL type is the low five bits of the first payload byte; for example,
                    // 0x67 & 0x1f = 7.
                    nalu.Type = buffer[i] & 0x1f;
                    nalu.Data = new byte[nalu.Size];
                    Array.Copy(buffer, i, nalu.Data, 0, nalu.Size);

                    return nalu.Size + i - offSet;
                }
                i++;
            }
            // Returning 0 when no start code follows offSet is what ends both callers' loops.
            return (0);
        }

        /// <summary>
        /// Fills `metaData` from the SPS and PPS units in `data`, keeping the last one of each
        /// type. Returns true only when both were seen; other unit types are skipped.
        /// </summary>
        public bool PraseMetadata(byte[] data, H264Metadata metaData)
        {
            if (data == null || data.Length < 4)
            {
                return (false);
            }

            if (metaData == null)
            {
                metaData = new H264Metadata();
            }

            H264NaluUnit nalu = new H264NaluUnit();
            Int32 offset = 0;
            bool isSps = false; bool isPps = false;
            Int32 nluSize = 0;
            nluSize = ReadOneNaluFromBuf(data, offset, nalu);
            while (nluSize > 0)
            {
                if (nalu.Type == 7)
                {
                    metaData.Sps = new byte[nalu.Size];
                    Array.Copy(nalu.Data, metaData.Sps, nalu.Size);
                    metaData.SpsLen = nalu.Size;
                    isSps = true;
                }
                else if (nalu.Type == 8)
                {
                    metaData.Pps = new byte[nalu.Size];
                    Array.Copy(nalu.Data, metaData.Pps, nalu.Size);
                    metaData.PpsLen = nalu.Size;
                    isPps = true;
                }
                offset += nluSize;
                nluSize = ReadOneNaluFromBuf(data, offset, nalu);
            }
            if (isPps && isSps)
            {
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        /// <param name="mp4File"></param>
        public void CloseMp4File(IntPtr mp4File)
        {
            // Flags of 0 leave MP4_CLOSE_DO_NOT_COMPUTE_BITRATE clear.
            if (mp4File != IntPtr.Zero)
            {
                MP4V2.MP4Close(mp4File, 0);
                mp4File = IntPtr.Zero;
            }
        }
    }
}
