//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Blurs along the rays from the centre of the image: each pixel becomes the mean of the
	/// points on its ray from (1 - s) to (1 + s) times its distance, s being info.Int1 / 400
	/// (so 100 spreads it over a quarter of the distance either way). The centre stays sharp.
	/// </summary>
	public class RadialBlur : Filter
	{
		//===========================================================================================
		public RadialBlur()
		{
			Init();
		}
		//===========================================================================================
		public RadialBlur(int amount)
		{
			Init();
			info.Int1 = amount;
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.RadialBlur;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Strength, 20, 0, 100, LanguageItem.Percent, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new RadialBlur());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			return ApplyBrush(srcImg, Passes(srcImg, info.Int1 / 400.0, Pass));
		}
		//===========================================================================================
		// Each pass averages every pixel with the points half the remaining spread before and
		// after it on its path (its ray here, its circle in SpinBlur), so p passes give the mean of
		// 2^p points spread evenly; there are as many as the longest smear has pixels.
		internal static Bitmap Passes(Bitmap srcImg, double spread, Func<Bitmap, double, Bitmap> pass)
		{
			int w = srcImg.Width, h = srcImg.Height;
			Bitmap dstImg = MyImage.Clone(srcImg);
			int passes = 0;
			while (passes < 10 && (1 << passes) < spread * Math.Sqrt(w * w + h * h)) passes++;
			for (int i = 0; i < passes; i++)
			{
				Bitmap tmpImg = pass(dstImg, spread / (2 << i));
				Utility.DisposeImage(ref dstImg);
				dstImg = tmpImg;
			}
			return dstImg;
		}
		//===========================================================================================
		// The mean of the points at (1 - d) and (1 + d) times each pixel's offset from the centre.
		static unsafe Bitmap Pass(Bitmap srcImg, double d)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double cx = (w - 1) / 2.0, cy = (h - 1) / 2.0;
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				int y1 = Utility.Clamp((int)Math.Round(cy + (y - cy) * (1 - d)), 0, h - 1);
				int y2 = Utility.Clamp((int)Math.Round(cy + (y - cy) * (1 + d)), 0, h - 1);
				for (int x = 0; x < w; x++, dst += 4)
				{
					int x1 = Utility.Clamp((int)Math.Round(cx + (x - cx) * (1 - d)), 0, w - 1);
					int x2 = Utility.Clamp((int)Math.Round(cx + (x - cx) * (1 + d)), 0, w - 1);
					byte* p = src + y1 * srcData.Stride + x1 * 4, q = src + y2 * srcData.Stride + x2 * 4;
					// Half the pixels round up, half down, so repeated passes do not drift.
					int round = (x ^ y) & 1;
					for (int c = 0; c < 4; c++) dst[c] = (byte)((p[c] + q[c] + round) / 2);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return dstImg;
		}
	}
}
