/*
 * Enumerates H.264 encoder settings; several use explicit, gapped values, so pass members rather
 * than ordinal positions.
 */
using System.Text;

namespace GarriTor.Encoder
{
	public enum H264MotionEstimation
	{
		Full = 0,
		Log = 2,
		Orthogonal = 5,
		TreeBased = 6
	}

	public enum H264RateControlType
	{
		/// <summary>
		/// Numbering starts at one, so zero matches no member.
		/// </summary>
		ConstantBitrate = 1,
		ConstantQuality = 2,
		ConstantBitrateSlice = 4,
		ConstantQualitySlice = 5
	}

	public enum H264Speed
	{
		HIGH_SPEED = 0,
		MEDIUM_HIGH,
		MEDIUM_LOW,
		LOW_SPEED,
	}

	public enum H264Deblocking
	{
		Enabled = 0,
		Disabled = 1,
		Enabled_local = 2
	}

	public enum H264TransformAdaptivity
	{
		Transform_4x4 = 0,
		Transform_8x8
	}
}
