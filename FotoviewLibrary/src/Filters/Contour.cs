//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Outlines: the Canny edges of the image drawn info.Int1 pixels wide in info.Color2 on
	/// info.Color1. info.Int2 is the sensitivity in percent: 0 draws nothing, 100 every faint
	/// edge.
	/// </summary>
	public class Contour : Filter
	{
		//===========================================================================================
		public Contour()
		{
			// Init alone gives the defaults: 2 px lines, 50 % sensitivity, and black on white.
			Init();
		}
		//===========================================================================================
		public Contour(int width, int sensitivity, Color background, Color color)
		{
			Init();
			info.Int1 = width;
			info.Int2 = sensitivity;
			info.Color1 = background;
			info.Color2 = color;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Contour;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.LINE_WIDTH, 2, 1, 20, LanguageItem.ParamThickness, "px"),
				new IntParameter(LanguageItem.Edge_strength, 50, 0, 100, LanguageItem.Edges, "%"),
				new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.BackgroundColorDescription),
				new ColorParameter(LanguageItem.LineColor, Color.Black, LanguageItem.outlineColor));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Contour());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// dstImg starts as a picture made from info.Color1. A sensitivity of 0 or less returns
			// it straight away, without running Canny.
			Bitmap dstImg = MyImage.NewImage(srcImg, info.Color1);
			if (info.Int2 <= 0) return ApplyBrush(srcImg, dstImg);

			Canny canny = new Canny();
			// Sensitivity becomes the Canny threshold, so a higher sensitivity gives a lower
			// threshold. For example, 100 gives 1, 50 gives 11, and 1 gives 99 / 5 + 1 = 20.
			canny.info.Int1 = (100 - info.Int2) / 5 + 1;
			Bitmap edgeImg = canny.Apply(srcImg);

			// Every edge point stamps a disc of the line width.
			int r = info.Int1 / 2;
			// r is half the width rounded down: widths 2 and 3 both give 1, and width 1 gives 0, a
			// single pixel.
			bool odd = info.Int1 % 2 == 1;
			// ToArgb packs 0xAARRGGBB. Written as one uint, this lays down the B, G, R, A byte
			// order that the other code reads.
			uint color = (uint)info.Color2.ToArgb();
			BitmapData edgeData = Utility.LockBits(edgeImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.ReadWrite);
			for (int y = 0; y < h; y++)
			{
				byte* edge = (byte*)edgeData.Scan0 + y * edgeData.Stride;
				for (int x = 0; x < w; x++)
				{
					// Only byte 0 of each edge pixel is tested. Canny writes either opaque white
					// or opaque black, so 0 means no edge.
					if (edge[x * 4] == 0) continue;
					for (int j = -r; j <= r; j++)
					{
						int yy = y + j;
						if (yy < 0 || yy >= h) continue;
						uint* dst = (uint*)((byte*)dstData.Scan0 + yy * dstData.Stride);
						for (int i = -r; i <= r; i++)
						{
							int xx = x + i;
							// An even width leaves out the last row and column of the odd disc.
							if (xx < 0 || xx >= w || (!odd && (i == r || j == r)) || i * i + j * j > r * r + r) continue;
							dst[xx] = color;
						}
					}
				}
			}
			// Both bitmaps are unlocked before the edge image is disposed and before the result
			// goes to ApplyBrush.
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(edgeImg, edgeData);
			Utility.DisposeImage(ref edgeImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
