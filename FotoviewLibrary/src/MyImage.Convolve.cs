//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	public static partial class MyImage
	{
		//===========================================================================================
		/// <summary>
		/// A new image: each colour channel of srcImg convolved with the 3x3 kernel k1 (row by
		/// row); with k2 as well the result is the length of the two responses (a gradient), with
		/// magnitude alone the absolute response. Edge pixels repeat outward; the alpha stays.
		/// </summary>
		internal static unsafe Bitmap Convolve3x3(Bitmap srcImg, float[] k1, float[] k2, bool magnitude, bool invert)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Bitmap dstImg = NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			byte** p = stackalloc byte*[9];
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					int left = Math.Max(x - 1, 0) * 4, right = Math.Min(x + 1, w - 1) * 4;
					for (int j = 0; j < 3; j++)
					{
						byte* row = src + Utility.Clamp(y + j - 1, 0, h - 1) * srcData.Stride;
						p[j * 3] = row + left;
						p[j * 3 + 1] = row + x * 4;
						p[j * 3 + 2] = row + right;
					}
					for (int c = 0; c < 3; c++)
					{
						float s1 = 0, s2 = 0;
						for (int n = 0; n < 9; n++)
						{
							s1 += k1[n] * p[n][c];
							if (k2 != null) s2 += k2[n] * p[n][c];
						}
						double v = magnitude ? Math.Sqrt(s1 * s1 + s2 * s2) : s1;
						dst[c] = Utility.ClampToByte(invert ? 255.5 - v : v + 0.5);
					}
					dst[3] = p[4][3];
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return dstImg;
		}
	}
}
