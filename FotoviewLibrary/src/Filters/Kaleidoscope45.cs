//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A kaleidoscope of 45 degree mirrors: a right triangle of the picture is mirrored eight
	/// times round the centre into a square that spans the whole image, as Kaleidoscope60 makes
	/// its hexagon of six. Int1 pans the triangle across the picture (0..100 %).
	/// </summary>
	public class Kaleidoscope45 : Filter
	{
		//===========================================================================================
		public Kaleidoscope45()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Kaleidoscope45;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.GridCenter, 50, 0, 100, LanguageItem.Mirror, "%"));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Kaleidoscope45());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double rx = w / 2.0, ry = h / 2.0;
			// The triangle's tip in the picture: the triangle is rx wide and ry high, its right
			// angle at the lower right, and Int1 moves it across the room left for it.
			double tipX = info.Int1 / 100.0 * (w - rx), tipY = h * 3 / 4.0;

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					// u, v: the point in a square of half side 1, folded by the mirrors along the
					// axes and the diagonals into the eighth 0 <= v <= u.
					double u = Math.Abs(x + 0.5 - rx) / rx, v = Math.Abs(ry - y - 0.5) / ry;
					if (v > u)
					{
						double t = u;
						u = v;
						v = t;
					}
					Filter.ClampBilinear(w, h, tipX + u * rx - 0.5, tipY - v * ry - 0.5, dst, src, srcData.Stride);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
