/*
 * Noise attenuation levels from None (zero) to Automatic (five).
 */
namespace GarriTor.Wave
{
	public enum NoiseAttenuationLevel
	{
		None = 0,
		Low,
		MediumLow,
		Normal,
		High,
		Automatic
	}
}
