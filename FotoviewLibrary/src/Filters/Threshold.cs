//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Two tones: pixels whose luminance lies below the level (Int1) take Color1, the others
	/// Color2. Transparent (Bool1) clears the Color2 side instead; Bool2 keeps the source's alpha
	/// on the coloured pixels (else they are opaque); Bool3 swaps the sides. Unless Bool4
	/// (regard as exact value) is set, the level is taken relative to the image, as the level
	/// for an image of mean luminance 128.
	/// </summary>
	public class Threshold : Filter
	{
		//===========================================================================================
		public Threshold()
		{
			Init();
		}
		//===========================================================================================
		public Threshold(int level)
		{
			Init();
			// The other settings keep the Init defaults: black below the level on white above,
			// opaque, not reversed, and an exact level.
			info.Int1 = level;
		}
		//===========================================================================================
		public Threshold(int level, Color color1, Color color2, bool transparent, bool keepAlpha, bool reverse = false, bool exact = true)
		{
			// The optional exact flag defaults to true, matching the Init default, so callers get
			// an absolute level unless they ask for otherwise.
			Init();
			info.Int1 = level;
			info.Color1 = color1;
			info.Color2 = color2;
			info.Bool1 = transparent;
			info.Bool2 = keepAlpha;
			info.Bool3 = reverse;
			info.Bool4 = exact;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Threshold;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Threshold, 128, 0, 255, LanguageItem.Level, ""), null, null, null,
				new BoolParameter(LanguageItem.Transparent, false, LanguageItem.TransparencyHint),
				new BoolParameter(LanguageItem.ALPHA, false, LanguageItem.Transparency),
				new BoolParameter(LanguageItem.ReverseColors, false, LanguageItem.ReverseColorsDescription),
				new BoolParameter(LanguageItem.RegardAsExactValue, true, LanguageItem.RegardAsExactValueDescription),
				new ColorParameter(LanguageItem.ForegroundColor, Color.Black, LanguageItem.Color1),
				new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.Color2), null, null, null, null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Threshold());
		}
		//===========================================================================================
		public bool Transparent
		{
			get { return info.Bool1; }
			set { info.Bool1 = value; }
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int level = info.Int1;
			// In relative mode the level scales with the image's mean luminance divided by 128,
			// rounded. For example, Int1 = 100 on an image of mean luminance 200 gives 100 * 200 /
			// 128 + 0.5 = 156.75, which becomes 156. The level can exceed 255 here (Int1 255 on a
			// white image gives 510), and then every pixel lies below it.
			if (!info.Bool4)
			{
				double[] mean = MyGraphics.Mean(srcImg);
				level = (int)(level * GrayscaleBT709.GetGrayscaleBT709((byte)mean[0], (byte)mean[1], (byte)mean[2]) / 128.0 + 0.5);
			}
			// The work is done in place on a copy, so srcImg stays unchanged for ApplyBrush.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			bool transparent = info.Bool1, keepAlpha = info.Bool2, reverse = info.Bool3;
			Color color1 = info.Color1, color2 = info.Color2;
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					// The test is strictly less than, so a pixel exactly at the level goes to the
					// Color2 side, and level 0 puts every pixel there. Comparing with reverse by
					// != swaps the two sides. The luminance is read here, before the colour
					// channels are overwritten below.
					bool first = (GrayscaleBT709.GetGrayscaleBT709(p[RGB.R], p[RGB.G], p[RGB.B]) < level) != reverse;
					Color c = first ? color1 : color2;
					// The second side with Transparent set gets alpha 0. Otherwise the colour's
					// alpha is used, scaled by the source alpha when keepAlpha is set. For
					// example, c.A = 255 and a source alpha of 128 give 128 with keepAlpha and 255
					// without it.
					p[RGB.A] = (byte)(!first && transparent ? 0 : c.A * (keepAlpha ? p[RGB.A] : 255) / 255);
					p[RGB.R] = c.R;
					p[RGB.G] = c.G;
					p[RGB.B] = c.B;
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
