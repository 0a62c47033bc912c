//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;
using ColorSpace;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Inverts the lightness and keeps hue and saturation: HSL's L becomes 1 - L, so white turns
	/// black, black white, and pure colours stay as they are; alpha stays.
	/// </summary>
	public class InvertLuminance : Filter
	{
		//===========================================================================================
		public InvertLuminance()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.InvertLuminance;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new InvertLuminance());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// The clone takes the changes, so srcImg stays whole for ApplyBrush.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			// One RGB holder is reused for every pixel, and HSL2RGB fills it before the three
			// bytes are copied back.
			RGB rgb = new RGB(0, 0, 0);
			for (int y = 0; y < height; y++)
			{
				// Rows start at Scan0 plus y strides, p steps 4 bytes a pixel, and only the colour
				// bytes are rewritten, so alpha stays.
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					HSL hsl = ColorSpaceConverter.RGB2HSL(p[RGB.R], p[RGB.G], p[RGB.B]);
					// L 0.25 becomes 0.75 and the reverse, so applying this twice gives the colour
					// back up to rounding. Pure colours at L 0.5 and mid grey stay about where
					// they are.
					hsl.L = 1 - hsl.L;
					ColorSpaceConverter.HSL2RGB(hsl, rgb);
					p[RGB.R] = rgb.Red;
					p[RGB.G] = rgb.Green;
					p[RGB.B] = rgb.Blue;
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
