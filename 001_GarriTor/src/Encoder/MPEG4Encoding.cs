/*
 * MPEG-4 rate control and motion accuracy settings, with explicit, non-contiguous values.
 */
using System;
using System.Text;

namespace GarriTor.Encoder
{
	public enum MPEG4RateControlType
	{
		ConstantQuality =  0,
		ConstantBitrate = 2,
	};

	public enum MPEG4MotionEstimationAccuracy
	{
		Full = 1,
		Half = 2,
		Quarter = 4,
	}
}
