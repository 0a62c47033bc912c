//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;
using ColorSpace;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Turns every colour Int1 degrees round the colour wheel (-180..180); saturation, lightness
	/// and alpha stay.
	/// </summary>
	public class Hue : Filter
	{
		//===========================================================================================
		public Hue()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Hue;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Angle, 0, -180, 180, LanguageItem.DescHue, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Hue());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int hue = info.Int1;
			// The clone is changed in place, and srcImg stays as it was for ApplyBrush.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			// One RGB holder serves every pixel, and HSL2RGB fills it each time before its bytes
			// are copied back.
			RGB rgb = new RGB(0, 0, 0);
			for (int y = 0; y < height; y++)
			{
				// Rows start at Scan0 plus y strides, p steps 4 bytes a pixel, and the alpha byte
				// is never touched.
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					HSL hsl = ColorSpaceConverter.RGB2HSL(p[RGB.R], p[RGB.G], p[RGB.B]);
					// Only H changes while S and L go back as they came, so a turn of 120 makes
					// pure red at H 0 into the green at H 120, with the same saturation and
					// lightness.
					hsl.H += hue;
					ColorSpaceConverter.HSL2RGB(hsl, rgb);
					p[RGB.R] = rgb.Red;
					p[RGB.G] = rgb.Green;
					p[RGB.B] = rgb.Blue;
				}
			}
			// The bits are unlocked before ApplyBrush reads dstImg.
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
