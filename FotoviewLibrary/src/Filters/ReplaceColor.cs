//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Pixels within the tolerance (Int1, per channel) of Color1 take Color2; with Bool1
	/// (transparent) they are cleared as well.
	/// </summary>
	public class ReplaceColor : Filter
	{
		//===========================================================================================
		public ReplaceColor()
		{
			Init();
		}
		//===========================================================================================
		public ReplaceColor(Color oldColor, Color newColor, int tolerance, bool transparent)
		{
			Init();
			info.Color1 = oldColor;
			info.Color2 = newColor;
			info.Int1 = tolerance;
			info.Bool1 = transparent;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.ReplaceColor;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.ColorDifference, 0, 0, 255, LanguageItem.ColorDifference, ""),
				new BoolParameter(LanguageItem.Transparent, false, LanguageItem.TransparencyHint), (BoolParameter)null,
				new ColorParameter(LanguageItem.Color, Color.White, LanguageItem.Color1),
				new ColorParameter(LanguageItem.FillColor, Color.Black, LanguageItem.Color2));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new ReplaceColor());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			Color oldColor = info.Color1, newColor = info.Color2;
			int tolerance = info.Int1;
			bool transparent = info.Bool1;
			// The copy is changed in place; srcImg stays as it was for ApplyBrush.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				// Rows start Stride bytes apart and each pixel takes 4 bytes.
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					// Each channel is tested on its own, so the match is a box, not a distance.
					// With an old colour of 200, 200, 200 and tolerance 10, the pixel 210, 190,
					// 205 matches but 211, 200, 200 does not. Alpha plays no part, and tolerance 0
					// matches the exact RGB only.
					if (Math.Abs(p[RGB.R] - oldColor.R) > tolerance || Math.Abs(p[RGB.G] - oldColor.G) > tolerance || Math.Abs(p[RGB.B] - oldColor.B) > tolerance) continue;
					// Only RGB is copied from newColor; its alpha is not used, and the pixel keeps
					// its own unless transparent is set.
					p[RGB.R] = newColor.R;
					p[RGB.G] = newColor.G;
					p[RGB.B] = newColor.B;
					// RGB still takes newColor, so only alpha is zeroed.
					if (transparent) p[RGB.A] = 0;
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
