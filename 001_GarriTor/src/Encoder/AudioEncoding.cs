/*
 * Enums for bitrate mode, rate control and stereo mode, each numbered from zero.
 */
using System.Text;

namespace GarriTor.Encoder
{
	public enum BitrateModes
	{
		CONSTANT_BITRATE = 0,
		VARIABLE_BITRATE
	}

	public enum RateControlTypes
	{
		CONSTANT_QUALITY = 0,
		CONSTANT_BITRATE
	}

	public enum StereoModes
	{
		MONO = 0,
		LEFT_RIGHT_STEREO,
		JOINT_STEREO,
		MID_SIDE_STEREO
	}
}
