//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Pins the picture's corners onto the four points (BasicDistort's convention) with a
	/// perspective mapping. Around the picture the image is transparent with Bool1, else Color1.
	/// </summary>
	public class CornerPin : BasicDistort
	{
		//===========================================================================================
		public CornerPin()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.CornerPin;
			info.Initialize(effectType, false, false, true, null, null,
				new BoolParameter(LanguageItem.Transparent, false, LanguageItem.TransparencyHint), null, null, null, null, null,
				new ColorParameter(LanguageItem.BackgroundColor, Color.White, LanguageItem.Background), null, new PointF[4, 1]);
			InitPoints();
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new CornerPin());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// The mapping of the unit square onto the corners (0, 0), (1, 0), (1, 1), (0, 1), and
			// its inverse, which takes a target pixel back to the picture.
			PointF p0 = CalculatePoint(info.points, 0, w, h), p1 = CalculatePoint(info.points, 1, w, h);
			PointF p2 = CalculatePoint(info.points, 3, w, h), p3 = CalculatePoint(info.points, 2, w, h);
			double sx = p0.X - p1.X + p2.X - p3.X, sy = p0.Y - p1.Y + p2.Y - p3.Y;
			double g = 0, k = 0;
			if (Math.Abs(sx) > 1e-9 || Math.Abs(sy) > 1e-9)
			{
				double dx1 = p1.X - p2.X, dx2 = p3.X - p2.X, dy1 = p1.Y - p2.Y, dy2 = p3.Y - p2.Y;
				double den = dx1 * dy2 - dx2 * dy1;
				if (Math.Abs(den) < 1e-9) den = 1e-9;
				g = (sx * dy2 - dx2 * sy) / den;
				k = (dx1 * sy - sx * dy1) / den;
			}
			double a = p1.X - p0.X + g * p1.X, b = p3.X - p0.X + k * p3.X, c = p0.X;
			double d = p1.Y - p0.Y + g * p1.Y, e = p3.Y - p0.Y + k * p3.Y, f = p0.Y;
			double A = e - f * k, B = c * k - b, C = b * f - c * e;
			double D = f * g - d, E = a - c * g, F = c * d - a * f;
			double G = d * k - e * g, H = b * g - a * k, I = a * e - b * d;
			// The sign of the denominator at the picture's centre; points with the other sign lie
			// beyond the horizon of the mapping.
			double q = g / 2 + k / 2 + 1;
			double sign = Math.Sign(G * (a / 2 + b / 2 + c) / q + H * (d / 2 + e / 2 + f) / q + I);

			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData srcData = Utility.LockBits(srcImg, w, h, ImageLockMode.ReadOnly);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			byte* src = (byte*)srcData.Scan0;
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double px = x + 0.5, py = y + 0.5;
					double den = G * px + H * py + I;
					double u = -2, v = -2;
					if (den * sign > 1e-12)
					{
						u = (A * px + B * py + C) / den * w - 0.5;
						v = (D * px + E * py + F) / den * h - 0.5;
					}
					Put(dst, src, srcData.Stride, w, h, u, v, info.Bool1, info.Color1);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			Utility.UnlockBits(srcImg, srcData);
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		/// <summary>
		/// Writes to dst the bilinear sample of src at (x, y), its edge smoothed over one pixel,
		/// laid over the background colour, or over nothing when transparent.
		/// </summary>
		internal static unsafe void Put(byte* dst, byte* src, int stride, int w, int h, double x, double y, bool transparent, Color back)
		{
			double cover = Utility.Clamp(x + 1, 0, 1) * Utility.Clamp(w - x, 0, 1) * Utility.Clamp(y + 1, 0, 1) * Utility.Clamp(h - y, 0, 1);
			if (cover > 0) Filter.ClampBilinear(w, h, x, y, dst, src, stride);
			else *(int*)dst = 0;
			double alpha = cover * dst[3] / 255;
			if (transparent)
			{
				dst[3] = (byte)(alpha * 255 + 0.5);
				return;
			}
			double backAlpha = back.A / 255.0 * (1 - alpha), all = alpha + backAlpha;
			if (all <= 0)
			{
				*(int*)dst = 0;
				return;
			}
			dst[0] = (byte)((dst[0] * alpha + back.B * backAlpha) / all + 0.5);
			dst[1] = (byte)((dst[1] * alpha + back.G * backAlpha) / all + 0.5);
			dst[2] = (byte)((dst[2] * alpha + back.R * backAlpha) / all + 0.5);
			dst[3] = (byte)(all * 255 + 0.5);
		}
	}
}
