using System;

namespace GarriTor.Decoder
{
	/// <summary>
	/// Stand-in for the GarriTor media library's H.264 decoder. A codec is not rebuilt: Init reads the
	/// picture size from the sequence parameter set of an Annex-B chunk, and Decode gives, for each chunk
	/// that holds a coded picture (NAL unit type 1 or 5), a plain grey RGB24 picture of that size in the
	/// layout Visuals.ByteArrayToBitmap_RGB24 takes.
	/// </summary>
	public class H264Decoder : VideoDecoderBase
	{
		private int _bit;
		private byte[] _sps;

		public override bool Init(byte[] data)
		{
			foreach (int start in NalStarts(data))
			{
				if ((data[start] & 0x1f) == 7)
				{
					_sps = data;
					_bit = (start + 1) * 8;
					return ReadSize();
				}
			}
			return false;
		}

		public override byte[] Decode(byte[] data)
		{
			if (InputWidth == 0 || InputHeight == 0)
				return null;
			foreach (int start in NalStarts(data))
			{
				int type = data[start] & 0x1f;
				if (type == 1 || type == 5)
				{
					byte[] rgb = new byte[InputWidth * InputHeight * 3];
					for (int i = 0; i < rgb.Length; i++)
						rgb[i] = 128;
					return rgb;
				}
			}
			return null;
		}

		/// <summary>
		/// Offsets of the NAL unit headers that follow each 00 00 01 start code.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<int> NalStarts(byte[] data)
		{
			for (int i = 0; data != null && i + 3 < data.Length; i++)
			{
				if (data[i] == 0 && data[i + 1] == 0 && data[i + 2] == 1)
					yield return i + 3;
			}
		}

		private bool ReadSize()
		{
			int profile = (int)Bits(8);
			Bits(16);
			Ue();
			if (profile == 100 || profile == 110 || profile == 122 || profile == 244 || profile == 44 ||
				profile == 83 || profile == 86 || profile == 118 || profile == 128)
			{
				if (Ue() == 3)
					Bits(1);
				Ue();
				Ue();
				Bits(1);
				if (Bits(1) == 1)
					return false;
			}
			Ue();
			uint pocType = Ue();
			if (pocType == 0)
			{
				Ue();
			}
			else if (pocType == 1)
			{
				Bits(1);
				Ue();
				Ue();
				for (uint n = Ue(); n > 0; n--)
					Ue();
			}
			Ue();
			Bits(1);
			uint widthInMbs = Ue() + 1;
			uint heightInMapUnits = Ue() + 1;
			uint frameMbsOnly = Bits(1);
			InputWidth = (int)widthInMbs * 16;
			InputHeight = (int)(heightInMapUnits * 16 * (2 - frameMbsOnly));
			return true;
		}

		private uint Bits(int count)
		{
			uint value = 0;
			for (; count > 0; count--, _bit++)
			{
				int bit = _bit / 8 < _sps.Length ? (_sps[_bit / 8] >> (7 - _bit % 8)) & 1 : 0;
				value = (value << 1) | (uint)bit;
			}
			return value;
		}

		private uint Ue()
		{
			int zeros = 0;
			while (Bits(1) == 0 && zeros < 32)
				zeros++;
			return ((1u << zeros) - 1) + Bits(zeros);
		}
	}
}
