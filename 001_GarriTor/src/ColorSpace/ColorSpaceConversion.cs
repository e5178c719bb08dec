using System;

namespace GarriTor.ColorSpace
{
	public static class ColorSpaceConversion
	{
		/// <summary>
		/// Converts a YV12 picture (the Y plane, then the V and the U plane at half width and half
		/// height) to RGB24 with the BT.601 video-range formulas. The result holds three bytes a pixel,
		/// row after row with no padding, in the byte order of PixelFormat.Format24bppRgb (blue, green,
		/// red), and starts at offset 0 of its array.
		/// </summary>
		public static ArraySegment<byte> YV12ToRGB(ArraySegment<byte> yv12, int width, int height)
		{
			byte[] src = yv12.Array;
			int lumaStart = yv12.Offset;
			int chromaWidth = width / 2;
			int vStart = lumaStart + width * height;
			int uStart = vStart + chromaWidth * (height / 2);
			byte[] rgb = new byte[width * height * 3];
			int o = 0;
			for (int row = 0; row < height; row++)
			{
				int chromaRow = (row / 2) * chromaWidth;
				for (int col = 0; col < width; col++)
				{
					int c = 298 * (src[lumaStart + row * width + col] - 16) + 128;
					int d = src[uStart + chromaRow + col / 2] - 128;
					int e = src[vStart + chromaRow + col / 2] - 128;
					rgb[o++] = Clip((c + 516 * d) >> 8);
					rgb[o++] = Clip((c - 100 * d - 208 * e) >> 8);
					rgb[o++] = Clip((c + 409 * e) >> 8);
				}
			}
			return new ArraySegment<byte>(rgb);
		}

		private static byte Clip(int value)
		{
			return (byte)(value < 0 ? 0 : value > 255 ? 255 : value);
		}
	}
}
