//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Blurs along the circles round the centre of the image: each pixel becomes the mean of the
	/// points on its circle from info.Int1 / 2 degrees before it to as many after it, so the
	/// smear grows with the distance from the centre and the centre stays sharp.
	/// </summary>
	public class SpinBlur : Filter
	{
		//===========================================================================================
		public SpinBlur()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.SpinBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Angle, 10, 0, 360, LanguageItem.Degrees, ""));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new SpinBlur());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			// RadialBlur's passes, each along the circles: Int1 / 2 degrees either way.
			return ApplyBrush(srcImg, RadialBlur.Passes(srcImg, info.Int1 * Math.PI / 360, Pass));
		}
		//===========================================================================================
		// The mean of the points turned by -d and +d radians round the centre from each pixel.
		static unsafe Bitmap Pass(Bitmap srcImg, double d)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double cx = (w - 1) / 2.0, cy = (h - 1) / 2.0;
			double cos = Math.Cos(d), sin = Math.Sin(d);
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			// The two points, sampled bilinearly: rounded to whole pixels, the arcs come out in steps.
			byte* p = stackalloc byte[8];
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				double dy = y - cy;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double dx = x - cx;
					Filter.ClampBilinear(w, h, cx + dx * cos + dy * sin, cy - dx * sin + dy * cos, p, src, srcData.Stride);
					Filter.ClampBilinear(w, h, cx + dx * cos - dy * sin, cy + dx * sin + dy * cos, p + 4, src, srcData.Stride);
					// Half the pixels round up, half down, so repeated passes do not drift.
					int round = (x ^ y) & 1;
					for (int c = 0; c < 4; c++) dst[c] = (byte)((p[c] + p[c + 4] + round) / 2);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return dstImg;
		}
	}
}
