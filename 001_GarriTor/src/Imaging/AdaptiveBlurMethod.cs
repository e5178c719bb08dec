/*
 * Enumerates four adaptive blur methods, valued zero to three.
 */
namespace GarriTor.Imaging
{
	public enum AdaptiveBlurMethod
	{
		Method0 = 0,
		Method1,
		Method2,
		Method3
	}
}
