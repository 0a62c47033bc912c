//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;
using ColorSpace;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Hue, saturation and lightness: Int1 turns the hue by that many degrees; Int2 scales the
	/// saturation by that percent (-100 gives grey); Int3 moves the lightness that percent of
	/// the way to white (plus) or black (minus). Alpha stays.
	/// </summary>
	public class HSLCorrection : Filter
	{
		//===========================================================================================
		public HSLCorrection()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.HSLCorrection;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Angle, 0, -360, 360, LanguageItem.DescHue, ""),
				new IntParameter(LanguageItem.SATURATION, 0, -100, 100, LanguageItem.SATURATION_LEVEL, "%"),
				new IntParameter(LanguageItem.LIGHT, 0, -100, 100, LanguageItem.LBL_LUMINANCE, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new HSLCorrection());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int hue = info.Int1;
			// Int2 of -100..100 becomes a saturation factor of 0..2, where -100 gives 0, which is
			// grey. Int3 becomes a fraction from -1 to 1 of the way to white or black.
			double saturation = 1 + info.Int2 / 100.0, light = info.Int3 / 100.0;
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			// One RGB object is made before the loops, and HSL2RGB fills it again for each pixel.
			RGB rgb = new RGB(0, 0, 0);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					HSL hsl = ColorSpaceConverter.RGB2HSL(p[RGB.R], p[RGB.G], p[RGB.B]);
					hsl.H += hue;
					hsl.S *= saturation;
					// A plus value moves L that share of the gap up to 1, and a minus value moves
					// it that share of the way down to 0. L 0.4 with light 0.5 gives 0.7, and with
					// light -0.5 gives 0.2, so light 1 or -1 gives pure white or black.
					hsl.L += light >= 0 ? (1 - hsl.L) * light : hsl.L * light;
					ColorSpaceConverter.HSL2RGB(hsl, rgb);
					// Only the three colour bytes are written back, and the alpha byte keeps its
					// value.
					p[RGB.R] = rgb.Red;
					p[RGB.G] = rgb.Green;
					p[RGB.B] = rgb.Blue;
				}
			}
			// The bits are unlocked before ApplyBrush, so the changed pixels are in dstImg when it
			// is handed on.
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
