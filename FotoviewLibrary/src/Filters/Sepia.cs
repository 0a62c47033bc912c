//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// The brown tone of old prints: each pixel is mixed anew from its channels with the usual
	/// sepia weights; alpha stays.
	/// </summary>
	public class Sepia : Filter
	{
		//===========================================================================================
		public Sepia()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Sepia;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Sepia());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// The filter works in place on a copy, leaving srcImg for ApplyBrush.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					// All three channels are read before any is written, because each new channel
					// is mixed from the old r, g and b.
					int r = p[RGB.R], g = p[RGB.G], b = p[RGB.B];
					// The weights for red sum to 1.351 and those for green to 1.203, so light
					// pixels overshoot and are capped at 255. Blue's weights sum to 0.937, so
					// white comes out with blue near 239: a warm tint.
					p[RGB.R] = Utility.ClampToByte(0.393 * r + 0.769 * g + 0.189 * b);
					p[RGB.G] = Utility.ClampToByte(0.349 * r + 0.686 * g + 0.168 * b);
					p[RGB.B] = Utility.ClampToByte(0.272 * r + 0.534 * g + 0.131 * b);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
