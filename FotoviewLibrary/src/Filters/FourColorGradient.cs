//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Fills the picture with a gradient between four corner colours: Color1 top left, Color2
	/// top right, Color3 bottom left and Color4 bottom right.
	/// </summary>
	public class FourColorGradient : Filter
	{
		//===========================================================================================
		public FourColorGradient(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			// These colours are the defaults until info is changed; the leading nulls leave the
			// other parameter slots empty.
			info.Initialize(effectType, false, false, true, null, null, null, null, null, null, null,
				new ColorParameter(LanguageItem.L_gradientcolor1, Color.FromArgb(255, 0, 102), LanguageItem.L_color1),
				new ColorParameter(LanguageItem.L_gradientcolor2, Color.FromArgb(255, 204, 0), LanguageItem.L_color2),
				new ColorParameter(LanguageItem.L_gradientcolor3, Color.FromArgb(0, 153, 255), LanguageItem.L_color3),
				new ColorParameter(LanguageItem.L_gradientcolor4, Color.FromArgb(102, 0, 204), LanguageItem.L_color4), null);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new FourColorGradient(effectType));
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Color[] c = { info.Color1, info.Color2, info.Color3, info.Color4 };
			// Nothing of the source is read below except its size, so the bitmap can be locked
			// write-only; every pixel is written.
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				// fy runs from exactly 0 on the top row to exactly 1 on the bottom one. A one-row
				// image would divide by zero, so there fy stays 0 and only the two top colours
				// show; fx is handled the same way for one column.
				double fy = h > 1 ? y / (h - 1.0) : 0;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double fx = w > 1 ? x / (w - 1.0) : 0;
					// These bilinear weights always add up to 1, so each channel is a weighted
					// mean of the four corners and stays within 0 to 255 without clamping. For
					// example, the centre of a 3x3 image has fx = fy = 0.5, so each weight is 0.25
					// and red with the defaults is (255 + 255 + 0 + 102) / 4 = 153.
					double w0 = (1 - fx) * (1 - fy), w1 = fx * (1 - fy), w2 = (1 - fx) * fy, w3 = fx * fy;
					// The bytes are stored as blue, green, red and alpha; adding 0.5 before the
					// cast rounds to the nearest value.
					dst[0] = (byte)(c[0].B * w0 + c[1].B * w1 + c[2].B * w2 + c[3].B * w3 + 0.5);
					dst[1] = (byte)(c[0].G * w0 + c[1].G * w1 + c[2].G * w2 + c[3].G * w3 + 0.5);
					dst[2] = (byte)(c[0].R * w0 + c[1].R * w1 + c[2].R * w2 + c[3].R * w3 + 0.5);
					// Alpha is blended the same way, so translucent corner colours fade across the
					// picture.
					dst[3] = (byte)(c[0].A * w0 + c[1].A * w1 + c[2].A * w2 + c[3].A * w3 + 0.5);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
