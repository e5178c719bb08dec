/*
 * Enumerates AAC stream formats and profiles; profiles start at one.
 */
using System.Text;

namespace GarriTor.Encoder
{
	public enum AACFormats
	{
		ADTS = 0,
		ADIF
	}

	public enum AACProfiles
	{
		MAIN = 1,
		LC = 2,
		SRS = 3,
		LTP = 4
	}
}
