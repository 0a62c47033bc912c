/*
 * Reflects part of an image across a line placed at a percentage of its width, or of its height
 * when the vertical switch is on. It can also crop the result to the original part plus its
 * reflection. SetParam supplies eighteen presets, and Apply writes the mirrored pixels directly
 * into a locked copy of the source before passing it to ApplyBrush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using FotoviewLibrary;

namespace PopArtLibrary
{
	public class Mirror : Filter
	{
		public override void Init()
		{
			effectType = EffectType.Mirror;

			info.Initialize(effectType
				, false, false, true
				, new IntParameter(LanguageItem.Position, 50, 0, 100, LanguageItem.Position2, "%")
				, new BoolParameter(LanguageItem.VerticalMirror, false, LanguageItem.Orientation)
				, new BoolParameter(LanguageItem.Trim, true, LanguageItem.Optimize)
				);
		}

		public override IFilter Clone()
		{
			return Clone(new Mirror());
		}

		public override int GetParamCount()
		{
			return 18;
		}

		public override int GetParamMainIndex()
		{
			return 4;
		}

		/// <summary>
		/// Indexes 0..8 give horizontal mirrors at 10..90 percent, and 9..17 give the same
		/// positions vertically. Main index 4 is the horizontal 50 percent preset.
		/// </summary>
		public override void SetParam(int index)
		{
			if (index < 9)
			{
				info.Int1 = 10 + 10 * index;
				info.Bool1 = false;
			}
			else
			{
				info.Int1 = 10 + 10 * (index - 9);
				info.Bool1 = true;
			}
		}

		public override string GetParamName(int language, int index)
		{
			SetParam(index);
			return info.TextInt1Bool1(language, 1, 1);
		}

		public Mirror()
		{
			Init();
		}

		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			Bitmap img = (Bitmap)srcImg.Clone();
			int w = img.Width;
			int h = img.Height;
			// mirrorPos is a pixel column or row: a width of 200 at 30 percent gives 60.
			int mirrorPos = ((info.Bool1) ? h : w) * info.Int1 / 100;

			BitmapData bmData = Utility.LockBits(img, w, h);
			// Pixels are stepped 4 bytes at a time, and scanline is the row padding skipped after
			// each row.
			int scanline = bmData.Stride - w * 4;
			byte* p = (byte*)bmData.Scan0.ToPointer(), pMirror;
			byte* pTo = p;
			int x, y;

			if (info.Bool1)
			{
				for (y = 0; y < h; ++y)
				{
					for (x = 0; x < w; ++x, pTo += 4)
					{
						if (y > mirrorPos)
						{
							// Each row past mirrorPos copies row 2*mirrorPos - y, and negative
							// results wrap from the bottom: with h = 100 and mirrorPos = 30, row
							// 70 reads row 90. Only the three color bytes change; alpha is left as
							// it was.
							int yMirror = mirrorPos - (y - mirrorPos);
							if (yMirror < 0)
							{
								yMirror = h + yMirror;
							}

							pMirror = p + bmData.Stride * yMirror + 4 * x;
							pTo[2] = pMirror[2];
							pTo[1] = pMirror[1];
							pTo[0] = pMirror[0];
						}
					}
					pTo += scanline;
				}
			}
			else
			{
				for (y = 0; y < h; ++y)
				{
					for (x = 0; x < w; ++x, pTo += 4)
					{
						if (x > mirrorPos)
						{
							int xMirror = mirrorPos - (x - mirrorPos);
							if (xMirror < 0)
							{
								xMirror = w + xMirror;
							}

							pMirror = p + bmData.Stride * y + 4 * xMirror;
							pTo[2] = pMirror[2];
							pTo[1] = pMirror[1];
							pTo[0] = pMirror[0];
						}
					}
					pTo += scanline;
				}
			}

			Utility.UnlockBits(img, bmData);


			// Trimming happens only below 50 percent and keeps 2*mirrorPos pixels: the original
			// part plus one reflection. For example, 200 wide at 30 percent keeps 120.
			if (info.Bool2 && info.Int1 < 50)
			{
				Bitmap trimmedImg;
				if (!info.Bool1)
				{
					trimmedImg = MyImage.Clone(img, new Rectangle(0, 0, 2 * mirrorPos, h));
				}
				else
				{
					trimmedImg = MyImage.Clone(img, new Rectangle(0, 0, w, 2 * mirrorPos));
				}
				Bitmap imgTemp = trimmedImg;
				Utility.DisposeImage(ref img);
				img = imgTemp;
			}
			return ApplyBrush(srcImg, img);
		}
	}
}
