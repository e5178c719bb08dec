using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GarriTor.Tools
{
	public static class Visuals
	{
		/// <summary>
		/// Makes a 24-bit bitmap from RGB24 data: three bytes a pixel in the byte order of
		/// PixelFormat.Format24bppRgb, rows with no padding.
		/// </summary>
		public static Bitmap ByteArrayToBitmap_RGB24(int width, int height, byte[] data)
		{
			Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
			try
			{
				for (int row = 0; row < height; row++)
				{
					Marshal.Copy(data, row * width * 3, bits.Scan0 + row * bits.Stride, width * 3);
				}
			}
			finally
			{
				bitmap.UnlockBits(bits);
			}
			return bitmap;
		}
	}
}
