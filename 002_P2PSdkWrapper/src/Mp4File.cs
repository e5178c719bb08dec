/*
 * Holds the plain data that moves between the H.264 parsing and writing code. H264Metadata carries
 * an SPS and a PPS, each with its own length field. H264NaluUnit holds one parsed NAL unit: its
 * type, size and a copy of its payload.
 */
using System;

namespace P2PSdkWrapper
{
    /// <summary>
    /// 264元信息
    /// </summary>
    public class H264Metadata
    {
        /// <summary>
        /// The length fields are stored apart from the arrays and are never checked against them.
        /// Write264Metadata copies exactly SpsLen and PpsLen bytes.
        /// </summary>
        private int _spsLen;
        private byte[] _sps;
        private int _ppsLen;
        private byte[] _pps;
        public int SpsLen
        {
            get
            {
                return _spsLen;
            }
            set
            {
                _spsLen = value;
            }
        }
        public byte[] Sps
        {
            get
            {
                return _sps;
            }
            set
            {
                _sps = value;
            }
        }
        public int PpsLen
        {
            get
            {
                return _ppsLen;
            }
            set
            {
                _ppsLen = value;
            }
        }
        public byte[] Pps
        {
            get
            {
                return _pps;
            }
            set
            {
                _pps = value;
            }
        }
    }

    /// <summary>
    /// 264单个nalu消息
    /// </summary>
    public class H264NaluUnit
    {
        /// <summary>
        /// ReadOneNaluFromBuf sets Type from the low five bits of the header byte and makes Data
        /// exactly Size bytes long. It overwrites all three on each call.
        /// </summary>
        private int _type;
        private int _size;
        private byte[] _data;
        public int Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        public int Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        public byte[] Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
    }
}
