//===========================================================================================
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Grey by luminance (BT.709 weights); alpha stays. info.Opacity is how far the grey is laid
	/// over the colours, so Grayscale(20) takes a fifth of the colour away.
	/// </summary>
	public class Grayscale : Filter
	{
		//===========================================================================================
		public Grayscale()
		{
			Init();
		}
		//===========================================================================================
		public Grayscale(int percent)
		{
			// Init runs before the percent is set, so info.Initialize goes first and the opacity
			// written on the next line is the one that stays.
			Init();
			info.Opacity = percent;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Grayscale;
			info.Initialize(effectType, false, false, true);
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Grayscale());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			// The work is done on a clone, so srcImg stays unchanged and ApplyBrush gets both the
			// original and the grey copy.
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				// Each row starts at Scan0 plus y strides, since a row can be padded past width
				// times 4 bytes; p then steps 4 bytes a pixel and writes only the three colour
				// bytes, so alpha stays.
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				// For pure red (255, 0, 0) the BT.709 red weight of 0.2126 gives a grey of about
				// 54, and that value goes into all three channels.
				for (int x = 0; x < width; x++, p += 4)
					p[RGB.R] = p[RGB.G] = p[RGB.B] = (byte)GrayscaleBT709.GetGrayscaleBT709(p[RGB.R], p[RGB.G], p[RGB.B]);
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
