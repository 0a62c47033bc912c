//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Each colour channel becomes the median of its square neighbourhood, info.Int1 pixels
	/// every way (the edges repeat outward); alpha stays. Specks smaller than half the square
	/// go, edges stay sharp.
	/// </summary>
	public class Median : Filter
	{
		//===========================================================================================
		public Median()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Median;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Radius, 2, 1, 50, LanguageItem.IDE_HELP_radius, "px"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Median());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height, r = info.Int1, half = (2 * r + 1) * (2 * r + 1) / 2;
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			// The histograms of the three channels over the square; along a row each step right
			// adds the column coming in and takes away the one going out.
			int[] hist = new int[3 * 256];
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				Array.Clear(hist, 0, hist.Length);
				for (int i = -r; i <= r; i++) AddColumn(hist, src, srcData.Stride, Math.Max(i, 0), y, r, h, 1);
				for (int x = 0; x < w; x++, dst += 4)
				{
					if (x > 0)
					{
						AddColumn(hist, src, srcData.Stride, Math.Min(x + r, w - 1), y, r, h, 1);
						AddColumn(hist, src, srcData.Stride, Math.Max(x - r - 1, 0), y, r, h, -1);
					}
					for (int c = 0; c < 3; c++)
					{
						int v = 0, n = hist[c * 256];
						while (n <= half) n += hist[c * 256 + ++v];
						dst[c] = (byte)v;
					}
					dst[3] = src[y * srcData.Stride + x * 4 + 3];
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		// Adds (sign 1) or takes away (-1) the pixels of column x from row y - r to y + r.
		static unsafe void AddColumn(int[] hist, byte* src, int stride, int x, int y, int r, int h, int sign)
		{
			for (int j = y - r; j <= y + r; j++)
			{
				byte* p = src + Utility.Clamp(j, 0, h - 1) * stride + x * 4;
				for (int c = 0; c < 3; c++) hist[c * 256 + p[c]] += sign;
			}
		}
	}
}
