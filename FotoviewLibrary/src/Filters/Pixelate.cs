//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Square cells of Int1 pixels from the top left corner, each of one colour: the mean of the
	/// cell with Bool1 (blend colours), else the colour at its centre. Cells cut by the right or
	/// bottom edge cover what is left.
	/// </summary>
	public class Pixelate : Filter
	{
		//===========================================================================================
		public Pixelate()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Pixelate;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.BlockSize, 10, 2, 200, LanguageItem.BlockSizeHint, "px"),
				new BoolParameter(LanguageItem.blendColors, true, LanguageItem.blendColors));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Pixelate());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// The cell is at least 1 pixel, so the loops below always advance.
			int size = Math.Max(1, info.Int1);
			bool mean = info.Bool1;
			// The work is done in place on a clone: each cell is read completely before it is
			// filled, and cells do not overlap.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			byte* scan0 = (byte*)dstData.Scan0;
			int stride = dstData.Stride;
			long* sum = stackalloc long[4];
			byte* m = stackalloc byte[4];
			for (int y0 = 0; y0 < height; y0 += size)
				for (int x0 = 0; x0 < width; x0 += size)
				{
					// Cells at the right and bottom are clipped. For a width of 25 and a size of
					// 10, the cells run 0..10, 10..20 and 20..25, the last one 5 wide.
					int x1 = Math.Min(width, x0 + size), y1 = Math.Min(height, y0 + size);
					byte* cell;
					if (mean)
					{
						for (int c = 0; c < 4; c++) sum[c] = 0;
						for (int y = y0; y < y1; y++)
							for (byte* p = scan0 + y * stride + x0 * 4, end = p + (x1 - x0) * 4; p < end; p += 4)
								for (int c = 0; c < 4; c++) sum[c] += p[c];
						long n = (long)(x1 - x0) * (y1 - y0);
						// Adding n / 2 rounds the mean of each channel to the nearest value.
						for (int c = 0; c < 4; c++) m[c] = (byte)((sum[c] + n / 2) / n);
						cell = m;
					}
					else cell = scan0 + (y0 + y1) / 2 * stride + (x0 + x1) / 2 * 4;
					// The pixel is copied as a single 4-byte value before the fill begins, so
					// overwriting the centre pixel in the unblended case cannot change the colour
					// used.
					uint colour = *(uint*)cell;
					for (int y = y0; y < y1; y++)
						for (uint* p = (uint*)(scan0 + y * stride) + x0, end = p + (x1 - x0); p < end; p++) *p = colour;
				}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
