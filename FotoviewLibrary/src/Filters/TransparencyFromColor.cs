//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Clears the pixels within the tolerance (Int1, per channel) of Color1, so the colour
	/// becomes see-through. With Bool1 (smooth edges) the opacity comes back gradually over a
	/// second tolerance beyond the first. With Bool2 the colour is taken from the image itself:
	/// its mean colour, so the ground of a texture goes and its marks stay.
	/// </summary>
	public class TransparencyFromColor : Filter
	{
		//===========================================================================================
		public TransparencyFromColor()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.TransparencyFromColor;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.ColorDifference, 32, 0, 255, LanguageItem.ColorDifference, ""),
				new BoolParameter(LanguageItem.SmoothEdges, true, LanguageItem.SmoothEdgesDescription),
				new BoolParameter(LanguageItem.Background, false, LanguageItem.BackgroundDescription),
				new ColorParameter(LanguageItem.Transparent, Color.White, LanguageItem.Color), (ColorParameter)null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new TransparencyFromColor());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int r0 = info.Color1.R, g0 = info.Color1.G, b0 = info.Color1.B;
			if (info.Bool2)
			{
				double[] mean = MyGraphics.Mean(srcImg);
				r0 = (int)(mean[0] + 0.5);
				g0 = (int)(mean[1] + 0.5);
				b0 = (int)(mean[2] + 0.5);
			}
			int tolerance = info.Int1;
			bool smooth = info.Bool1;
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					int d = Math.Max(Math.Abs(p[RGB.R] - r0), Math.Max(Math.Abs(p[RGB.G] - g0), Math.Abs(p[RGB.B] - b0)));
					if (d <= tolerance) p[RGB.A] = 0;
					else if (smooth && d <= 2 * tolerance) p[RGB.A] = (byte)(p[RGB.A] * (d - tolerance) / (tolerance + 1));
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
