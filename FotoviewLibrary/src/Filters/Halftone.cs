//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Halftone: a screen of dots in info.Color1 on info.Color2, one per cell of info.Int1 pixels
	/// (info.Bool2: per 1000 pixels of image width), turned by info.Int2 degrees. Each dot covers
	/// as much of its cell as the image is dark there, up to the whole cell for black. info.List1
	/// picks the shape: square, circle or diamond. With two images the first gives the tones;
	/// info.Bool1 lets the second darken them as well, and the two numbers shift the screen.
	/// </summary>
	public class Halftone : Filter
	{
		//===========================================================================================
		public Halftone()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Halftone;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.GridSize, 10, 1, 1000, LanguageItem.Pixels, "px"),
				new IntParameter(LanguageItem.Angle, 45, 0, 360, LanguageItem.Degrees, ""),
				new BoolParameter(LanguageItem.Crease, false, LanguageItem.CreaseText),
				new BoolParameter(LanguageItem.UseWidth, false, LanguageItem.TechnoWidthText),
				new ColorParameter(LanguageItem.ForeColor, Color.Black, LanguageItem.Foreground),
				new ColorParameter(LanguageItem.BackColor, Color.White, LanguageItem.BackgroundDescription),
				new ListParameter(LanguageItem.Shape, 1, LanguageItem.Dot, "", false, LanguageItem.Square, LanguageItem.Circular, LanguageItem.Diamond));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Halftone());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			return ApplyBrush(srcImg, Dots(srcImg, null, 0, 0));
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg1, Bitmap srcImg2, int x, int y)
		{
			return Dots(srcImg1, info.Bool1 ? srcImg2 : null, x, y);
		}
		//===========================================================================================
		unsafe Bitmap Dots(Bitmap toneImg, Bitmap darkenImg, int x0, int y0)
		{
			int w = toneImg.Width, h = toneImg.Height;
			// The summed darkness (0..255 a pixel) of the rectangle above and left of each point.
			long[] sum = new long[(w + 1) * (h + 1)];
			BitmapData toneData = Utility.LockBits(toneImg, w, h, ImageLockMode.ReadOnly);
			int w2 = darkenImg == null ? 0 : Math.Min(w, darkenImg.Width), h2 = darkenImg == null ? 0 : Math.Min(h, darkenImg.Height);
			BitmapData darkenData = darkenImg == null ? null : Utility.LockBits(darkenImg, w2, h2, ImageLockMode.ReadOnly);
			for (int y = 0; y < h; y++)
			{
				byte* p = (byte*)toneData.Scan0 + y * toneData.Stride;
				byte* q = darkenData == null || y >= h2 ? null : (byte*)darkenData.Scan0 + y * darkenData.Stride;
				long row = 0;
				for (int x = 0; x < w; x++, p += 4)
				{
					int tone = GrayscaleBT709.GetGrayscaleBT709(p[2], p[1], p[0]);
					if (q != null && x < w2) tone = tone * GrayscaleBT709.GetGrayscaleBT709(q[x * 4 + 2], q[x * 4 + 1], q[x * 4]) / 255;
					row += 255 - tone;
					sum[(y + 1) * (w + 1) + x + 1] = sum[y * (w + 1) + x + 1] + row;
				}
			}
			Utility.UnlockBits(darkenImg, darkenData);
			Utility.UnlockBits(toneImg, toneData);

			float cell = Math.Max(1f, info.Bool2 ? info.Int1 * w / 1000f : info.Int1);
			double angle = info.Int2 * Math.PI / 180, cos = Math.Cos(angle), sin = Math.Sin(angle);
			float cx = w / 2f, cy = h / 2f;
			int n = (int)Math.Ceiling(Math.Sqrt(w * w + h * h) / 2 / cell) + 1;

			Bitmap dstImg = MyImage.NewImage(toneImg, info.Color2);
			using (Graphics g = Graphics.FromImage(dstImg))
			using (SolidBrush brush = new SolidBrush(info.Color1))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TranslateTransform(cx, cy);
				g.RotateTransform(info.Int2);
				for (int j = -n; j < n; j++)
					for (int i = -n; i < n; i++)
					{
						// The cell centre on the screen and in the image.
						float u = (i + 0.5f) * cell + x0, v = (j + 0.5f) * cell + y0;
						double px = cx + u * cos - v * sin, py = cy + u * sin + v * cos;
						int left = Math.Max(0, (int)(px - cell / 2)), top = Math.Max(0, (int)(py - cell / 2));
						int right = Math.Min(w, (int)(px + cell / 2) + 1), bottom = Math.Min(h, (int)(py + cell / 2) + 1);
						if (right <= left || bottom <= top) continue;
						long dark = sum[bottom * (w + 1) + right] - sum[top * (w + 1) + right] - sum[bottom * (w + 1) + left] + sum[top * (w + 1) + left];
						double t = dark / (255.0 * (right - left) * (bottom - top));
						if (t <= 0) continue;
						// Square side, or circle and diamond diameter, for a covered share t.
						float s = (float)(cell * Math.Sqrt(t) * (info.List1 == 0 ? 1 : Math.Sqrt(2)));
						if (info.List1 == 0) g.FillRectangle(brush, u - s / 2, v - s / 2, s, s);
						else if (info.List1 == 1) g.FillEllipse(brush, u - s / 2, v - s / 2, s, s);
						else g.FillPolygon(brush, new[] { new PointF(u, v - s / 2), new PointF(u + s / 2, v), new PointF(u, v + s / 2), new PointF(u - s / 2, v) });
					}
			}
			return dstImg;
		}
	}
}
