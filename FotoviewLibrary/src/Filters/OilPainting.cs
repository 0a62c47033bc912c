//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Oil painting: the lightness is split into info.Int2 levels, and each pixel takes the mean
	/// colour of the level that is most frequent within info.Int1 pixels around it, so areas
	/// flatten into brush strokes while edges stay.
	/// </summary>
	public class OilPainting : Filter
	{
		//===========================================================================================
		public OilPainting()
		{
			Init();
		}
		//===========================================================================================
		public OilPainting(int radius, int levels)
		{
			Init();
			info.Int1 = radius;
			// As with the parameters, Int1 is the radius and Int2 the number of levels.
			info.Int2 = levels;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.OilPainting;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.BrushSize, 3, 1, 10, LanguageItem.BrushSizeHint, "px"),
				new IntParameter(LanguageItem.LEVELS, 20, 2, 255, LanguageItem.Smoothness, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new OilPainting());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height, r = info.Int1, levels = info.Int2;
			// The four tables are indexed by level, so each holds one slot per level and is reused
			// for every pixel.
			int[] count = new int[levels], sumR = new int[levels], sumG = new int[levels], sumB = new int[levels];

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			// The level of every pixel.
			byte[] level = new byte[w * h];
			for (int y = 0; y < h; y++)
			{
				byte* p = src + y * srcData.Stride;
				for (int x = 0; x < w; x++, p += 4)
					level[y * w + x] = (byte)(GrayscaleBT709.GetGrayscaleBT709(p[2], p[1], p[0]) * levels / 256);
			}
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					// The tables are rebuilt for each pixel's window, so they must be cleared
					// first.
					Array.Clear(count, 0, levels);
					Array.Clear(sumR, 0, levels);
					Array.Clear(sumG, 0, levels);
					Array.Clear(sumB, 0, levels);
					int best = 0;
					// The window is clipped at the picture's edges rather than repeated, so corner
					// pixels count fewer neighbours: with r = 3 a corner sees 4×4 = 16 pixels, not
					// 49.
					for (int j = Math.Max(0, y - r); j <= Math.Min(h - 1, y + r); j++)
					{
						byte* p = src + j * srcData.Stride;
						for (int i = Math.Max(0, x - r); i <= Math.Min(w - 1, x + r); i++)
						{
							int l = level[j * w + i];
							count[l]++;
							sumB[l] += p[i * 4];
							sumG[l] += p[i * 4 + 1];
							sumR[l] += p[i * 4 + 2];
							// Only a strictly larger count replaces the best level, so on a tie
							// the level that got there first stays. Since best starts at 0 and the
							// first pixel gives its level a count of at least 1, count[best] is
							// never zero at the divisions below.
							if (count[l] > count[best]) best = l;
						}
					}
					// Integer division truncates the mean, for instance 599 / 4 = 149.
					dst[0] = (byte)(sumB[best] / count[best]);
					dst[1] = (byte)(sumG[best] / count[best]);
					dst[2] = (byte)(sumR[best] / count[best]);
					// Alpha is not averaged; it stays the centre pixel's own.
					dst[3] = src[y * srcData.Stride + x * 4 + 3];
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
