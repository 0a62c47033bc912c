//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A grey relief lit from the top left: the 3x3 emboss kernel (-1 -1 0 / -1 0 1 / 0 1 1) over
	/// the luminance, info.Int1 percent of it added to mid-grey, so flat areas come out 128 and
	/// edges light or dark by the way they face; alpha stays.
	/// </summary>
	public class Emboss : Filter
	{
		/// <summary>
		/// Row by row, weight n sits at row offset n / 3 - 1 and column offset n % 3 - 1, so the
		/// upper-left neighbours count -1 and the lower-right +1; the weights add up to zero, so
		/// any flat area sums to 0.
		/// </summary>
		static readonly int[] kernel = { -1, -1, 0, -1, 0, 1, 0, 1, 1 };

		//===========================================================================================
		public Emboss()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Emboss;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Strength, 100, 0, 500, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Emboss());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			double amount = info.Int1 / 100.0;
			// The luminance is gathered in a pass of its own because the second pass overwrites
			// the pixels in place; reading neighbours from the bitmap there would pick up values
			// already embossed.
			int[] grey = new int[width * height];
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0, i = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4, i++) grey[i] = GrayscaleBT709.GetGrayscaleBT709(p[RGB.R], p[RGB.G], p[RGB.B]);
			}
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < width; x++, p += 4)
				{
					int sum = 0;
					for (int n = 0; n < 9; n++)
						sum += kernel[n] * grey[Utility.Clamp(y + n / 3 - 1, 0, height - 1) * width + Utility.Clamp(x + n % 3 - 1, 0, width - 1)];
					// 128 is mid-grey and the extra 0.5 rounds. For example, if the row below is
					// 100 brighter than the rest, sum = 2 * 100 = 200; at Int1 50 this gives 128.5
					// + 100 = 228. Only R, G and B are written.
					p[RGB.R] = p[RGB.G] = p[RGB.B] = Utility.ClampToByte(128.5 + sum * amount);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
