/*
 * Keeps the original color only where a pixel lies close to a chosen accent color, and turns
 * everything else gray. A grayscale copy is made first. Both bitmaps are then locked and walked in
 * step, and matching pixels in the copy get the source's blue, green and red bytes. The result
 * then goes through ApplyBrush.
 */
using System.Drawing;
using FotoviewLibrary;
using ColorSpace;
using System.Drawing.Imaging;

namespace PopArtLibrary
{
	public class ColorAccent : Filter
	{
		public override void Init()
		{
			effectType = EffectType.ColorAccent;
			info.Initialize(effectType, true, false, true,
			                new IntParameter(LanguageItem.Intensity, 100, 0, 255, LanguageItem.ColorDifference),
			                new ColorParameter(LanguageItem.Color1, Color.Red, LanguageItem.ColorAccent_info));
		}

		public override IFilter Clone()
		{
			return Clone(new ColorAccent());
		}

		private Grayscale filter = new Grayscale();
		public ColorAccent()
		{
			Init();
		}

		public unsafe override Bitmap Apply(Bitmap srcImg)
		{
			int width = srcImg.Width;
			int height = srcImg.Height;
			int diff = info.Int1;

			Bitmap dstImg = filter.Apply(srcImg);

			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			BitmapData srcData = Utility.LockBits(srcImg, width, height, ImageLockMode.ReadOnly);
			int scanLine = srcData.Stride - width * 4;

			byte* srcP = (byte*)srcData.Scan0.ToPointer();
			byte* dstP = (byte*)dstData.Scan0.ToPointer();

			for (int y = 0; y < height; ++y)
			{
				for (int x = 0; x < width; ++x)
				{
					// Bytes are read as blue, green, red, so offset 2 is red. Every channel must
					// lie within Int1 of the accent color. With a red accent and Int1 of 100, a
					// pixel with red 200, green 80 and blue 30 keeps its color, while one with red
					// 140 stays gray.
					if (*(srcP + 2) >= info.Color1.R - diff)
					{
						if (*(srcP + 2) <= info.Color1.R + diff)
						{
							if (*(srcP + 1) >= info.Color1.G - diff)
							{
								if (*(srcP + 1) <= info.Color1.G + diff)
								{
									if (*srcP >= info.Color1.B - diff)
									{
										if (*srcP <= info.Color1.B + diff)
										{
											*(dstP + 2) = *(srcP + 2);
											*(dstP + 1) = *(srcP + 1);
											*dstP = *srcP;
										}
									}
								}
							}
						}
					}

					srcP += 4;
					dstP += 4;
				}

				srcP += scanLine;
				dstP += scanLine;
			}

			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
