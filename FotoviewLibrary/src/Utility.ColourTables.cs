//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The helpers of the colour filters that work through tables.
	/// </summary>
	public static partial class Utility
	{
		//===========================================================================================
		/// <summary>
		/// A 32 bpp copy of srcImg with each colour channel passed through its table (indexed by
		/// the old value); alpha stays.
		/// </summary>
		internal static unsafe Bitmap MapChannels(Bitmap srcImg, byte[] red, byte[] green, byte[] blue)
		{
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					p[RGB.R] = red[p[RGB.R]];
					p[RGB.G] = green[p[RGB.G]];
					p[RGB.B] = blue[p[RGB.B]];
				}
			}
			UnlockBits(dstImg, dstData);
			return dstImg;
		}
		//===========================================================================================
		/// <summary>
		/// The table of the function over 0..255, clamped to bytes.
		/// </summary>
		internal static byte[] Table(System.Func<int, double> f)
		{
			byte[] table = new byte[256];
			for (int i = 0; i < 256; i++) table[i] = ClampToByte(f(i) + 0.5);
			return table;
		}
		//===========================================================================================
		/// <summary>
		/// Moves a channel value percent (-100..100) of the way to 255 (plus) or to 0 (minus).
		/// </summary>
		internal static double Toward(double value, int percent)
		{
			return percent >= 0 ? value + (255 - value) * percent / 100.0 : value + value * percent / 100.0;
		}
	}
}
