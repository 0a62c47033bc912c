//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The filters built on the difference between the image and its blur (radius info.Int2):
	/// UnsharpMask adds info.Int1 percent of it to each channel where it exceeds the threshold
	/// info.Int3; SharpenLight adds it to the lightness only, so no colour fringes appear; Glow
	/// lays the blur over the image as light (screen) by info.Int1 percent; ExtractEdge_Sharp
	/// draws the lightness difference, times info.Int1 / 4, in info.Color1 on info.Color2.
	/// </summary>
	public class UnsharpMask : Filter
	{
		//===========================================================================================
		public UnsharpMask(EffectType effectType)
		{
			// effectType must be set before Init, because Init chooses the parameter set by it.
			// Clone passes it on so that the copy has the same layout.
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			// Glow and ExtractEdge_Sharp declare no threshold parameter, and Int3 is not used by
			// their branches in Apply. The remaining types default to 50% and radius 3 for
			// SharpenLight, or 100% and radius 6 otherwise.
			if (effectType == EffectType.Glow)
				info.Initialize(effectType, false, false, true,
					new IntParameter(LanguageItem.Amount, 50, 0, 100, LanguageItem.Glow_Smart, "%"),
					new IntParameter(LanguageItem.Radius, 20, 1, 200, LanguageItem.IDE_HELP_radius, "px"));
			else if (effectType == EffectType.ExtractEdge_Sharp)
				info.Initialize(effectType, false, false, true,
					new IntParameter(LanguageItem.Edge_strength, 20, 1, 100, LanguageItem.Edges),
					new IntParameter(LanguageItem.Radius, 6, 1, 200, LanguageItem.IDE_HELP_radius, "px"),
					new ColorParameter(LanguageItem.Edge_Color, Color.White, LanguageItem.Color1Description),
					new ColorParameter(LanguageItem.BackgroundColor, Color.Black, LanguageItem.BackgroundColorDescription));
			else
				info.Initialize(effectType, false, false, true,
					new IntParameter(LanguageItem.Amount, effectType == EffectType.SharpenLight ? 50 : 100, 0, 500, LanguageItem.SHARPNESS, "%"),
					new IntParameter(LanguageItem.Radius, effectType == EffectType.SharpenLight ? 3 : 6, 1, 200, LanguageItem.IDE_HELP_radius, "px"),
					new IntParameter(LanguageItem.Threshold, 0, 0, 255, LanguageItem.IDE_HELP_threshold, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new UnsharpMask(effectType));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// The blur gets ten times the radius setting. This class owns blurImg and disposes it
			// once the loop is done.
			Bitmap blurImg = new GaussianBlur(10 * info.Int2).Apply(srcImg);
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData blurData = Utility.LockBits(blurImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			int amount = info.Int1, threshold = info.Int3;
			Color edge = info.Color1, back = info.Color2;
			for (int y = 0; y < h; y++)
			{
				byte* src = (byte*)srcData.Scan0 + y * srcData.Stride;
				byte* blur = (byte*)blurData.Scan0 + y * blurData.Stride;
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, src += 4, blur += 4, dst += 4)
				{
					if (effectType == EffectType.Glow)
					{
						for (int c = 0; c < 3; c++)
						{
							// Screen is never darker than src, so the blend by amount stays within
							// 0..255. For example, src 100, blur 200: 255 - 155 * 55 / 255 = 222,
							// and amount 50 gives 100 + 122 * 50 / 100 = 161.
							int screen = 255 - (255 - src[c]) * (255 - blur[c]) / 255;
							dst[c] = (byte)(src[c] + (screen - src[c]) * amount / 100);
						}
					}
					else if (effectType == EffectType.ExtractEdge_Sharp)
					{
						int d = Math.Abs(GrayscaleBT709.GetGrayscaleBT709(src[2], src[1], src[0]) - GrayscaleBT709.GetGrayscaleBT709(blur[2], blur[1], blur[0]));
						// The difference is scaled and capped at 255. For example, d = 10 and
						// amount = 20 give t = 50, about a fifth of the way from the background
						// colour to the edge colour.
						int t = Math.Min(255, d * amount / 4);
						// The blend can step downwards when the edge colour is darker than the
						// background; the result always lies between the two colours, so the byte
						// cast keeps it.
						dst[2] = (byte)(back.R + (edge.R - back.R) * t / 255);
						dst[1] = (byte)(back.G + (edge.G - back.G) * t / 255);
						dst[0] = (byte)(back.B + (edge.B - back.B) * t / 255);
					}
					else if (effectType == EffectType.SharpenLight)
					{
						int d = GrayscaleBT709.GetGrayscaleBT709(src[2], src[1], src[0]) - GrayscaleBT709.GetGrayscaleBT709(blur[2], blur[1], blur[0]);
						// The same lightness difference is added to every channel, so the channels
						// move together. Below the threshold the pixel is copied unchanged.
						if (Math.Abs(d) < threshold) d = 0;
						for (int c = 0; c < 3; c++) dst[c] = Utility.ClampToByte(src[c] + d * amount / 100);
					}
					else
					{
						for (int c = 0; c < 3; c++)
						{
							int d = src[c] - blur[c];
							// Per channel: src 150, blur 130 and amount 100 give 170. With
							// threshold 25 the difference of 20 is ignored and 150 stays.
							dst[c] = Math.Abs(d) < threshold ? src[c] : Utility.ClampToByte(src[c] + d * amount / 100);
						}
					}
					// Alpha is copied unchanged in every mode; only the colour channels are
					// filtered.
					dst[3] = src[3];
				}
			}
			// All three bitmaps are unlocked before blurImg is disposed and before ApplyBrush
			// reads srcImg again.
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(blurImg, blurData);
			Utility.UnlockBits(srcImg, srcData);
			Utility.DisposeImage(ref blurImg);

			return ApplyBrush(srcImg, dstImg);
		}
	}
}
