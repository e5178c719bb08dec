/*
 * Chooses the mirroring axis, with Both valued two.
 */
namespace GarriTor.Imaging
{
	public enum MirrorAxis
	{
		Horizontal = 0,
		Vertical,
		Both
	}
}
