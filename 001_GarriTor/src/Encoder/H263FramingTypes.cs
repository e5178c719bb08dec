using System.Text;

namespace GarriTor.Encoder
{
	/// <summary>
	/// Lists the two H.263 RTP framing variants, valued zero and one.
	/// </summary>
	public enum H263FramingTypes
	{
		RFC_2190 = 0,
		RFC_2429,
	}
}
