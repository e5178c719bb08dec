/*
 * Flags enum in which every member owns one distinct bit, so a set of formats fits in one value
 * and can be tested with bitwise AND.
 */
using System;

namespace GarriTor.Devices
{
	/// <summary>
	/// Combining members works by OR, so 44M16 | 44S16 gives 0x00C00.
	/// </summary>
	[Flags]
	public enum WaveFormats
	{
		WaveFormat_96S16 = 0x80000,
		WaveFormat_96M16 = 0x40000,
		WaveFormat_96S08 = 0x20000,
		WaveFormat_96M08 = 0x10000,
		WaveFormat_48S16 = 0x08000,
		WaveFormat_48M16 = 0x04000,
		WaveFormat_48S08 = 0x02000,
		WaveFormat_48M08 = 0x01000,
		WaveFormat_44S16 = 0x00800,
		WaveFormat_44M16 = 0x00400,
		WaveFormat_44S08 = 0x00200,
		WaveFormat_44M08 = 0x00100,
		WaveFormat_2S16 = 0x00080,
		WaveFormat_2M16 = 0x00040,
		WaveFormat_2S08 = 0x00020,
		WaveFormat_2M08 = 0x00010,
		WaveFormat_1S16 = 0x00008,
		WaveFormat_1M16 = 0x00004,
		WaveFormat_1S08 = 0x00002,
		WaveFormat_1M08 = 0x00001
	}
}
