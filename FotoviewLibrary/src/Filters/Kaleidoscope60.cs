//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// A kaleidoscope of 60 degree mirrors: a triangle of the picture is mirrored six times round
	/// the centre into a hexagon that spans the whole image (flat top and bottom), so copies of
	/// the result tile in columns 3/4 of its width apart, every other one half its height lower.
	/// Int1 pans the triangle across the picture (0..100 %), along the height with Bool1; Bool2
	/// fades the pattern out towards the rim; outside the hexagon the image is transparent with
	/// Bool3, else Color1.
	/// </summary>
	public class Kaleidoscope60 : Filter
	{
		static readonly double ROOT3 = Math.Sqrt(3);

		//===========================================================================================
		public Kaleidoscope60()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Kaleidoscope60;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.GridCenter, 50, 0, 100, LanguageItem.Mirror, "%"), null, null, null,
				new BoolParameter(LanguageItem.UTILS_VERTICAL, false, LanguageItem.UTILS_UL),
				new BoolParameter(LanguageItem.Fade, false, LanguageItem.Smooth),
				new BoolParameter(LanguageItem.Transparent, false, LanguageItem.TilePattern),
				new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.Parts));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Kaleidoscope60());
		}
		//===========================================================================================
		/// <summary>
		/// The hexagon for a seamless tiling: without the fade, so the copies meet edge to edge.
		/// </summary>
		public Bitmap ApplySeamlessTile(Bitmap srcImg)
		{
			info.Bool2 = false;
			return Apply(srcImg);
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			double rx = w / 2.0, ry = h / 2.0;
			// The triangle's tip in the picture: the triangle is rx wide and ry high, its tip at
			// the lower left, and Int1 moves it across the room left for it.
			double pan = info.Int1 / 100.0;
			double tipX = info.Bool1 ? w / 4.0 : pan * (w - rx);
			double tipY = info.Bool1 ? ry + pan * (h - ry) : h * 3 / 4.0;

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			Color back = info.Color1;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					// u, v: the point in a regular hexagon of radius 1, v pointing up.
					double u = (x + 0.5 - rx) / rx, v = (ry - y - 0.5) / ry * ROOT3 / 2;
					double r = Math.Sqrt(u * u + v * v);
					double a = Math.Atan2(v, u) * 180 / Math.PI;
					a = ((a % 120) + 120) % 120;
					if (a > 60) a = 120 - a;
					a *= Math.PI / 180;
					double sx = tipX + r * Math.Cos(a) * rx - 0.5;
					double sy = tipY - r * Math.Sin(a) * ry * 2 / ROOT3 - 0.5;
					Filter.ClampBilinear(w, h, sx, sy, dst, src, srcData.Stride);

					// How far inside the hexagon the pixel lies, in pixels, for a smooth rim.
					double inside = Math.Min(ry - Math.Abs(y + 0.5 - ry), (ROOT3 - ROOT3 * Math.Abs(u) - Math.Abs(v)) / 2 * rx);
					double cover = Utility.Clamp(inside + 0.5, 0, 1);
					if (info.Bool2) cover *= Utility.Clamp((1 - r) / 0.3, 0, 1);
					if (info.Bool3)
					{
						dst[3] = (byte)(dst[3] * cover + 0.5);
						continue;
					}
					dst[0] = (byte)(dst[0] * cover + back.B * (1 - cover) + 0.5);
					dst[1] = (byte)(dst[1] * cover + back.G * (1 - cover) + 0.5);
					dst[2] = (byte)(dst[2] * cover + back.R * (1 - cover) + 0.5);
					dst[3] = (byte)(dst[3] * cover + back.A * (1 - cover) + 0.5);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
