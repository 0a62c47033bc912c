//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Scatters Int1 small, tilted copies of the picture over a cloudy sky, the small (far)
	/// ones first. Bool1 shows them as negatives, Bool2 gives each a white border and Bool3 a
	/// soft shadow. With exportLayers (not in a preview) every copy is also handed over as a
	/// layer.
	/// </summary>
	public class PhotosInTheSky : Filter
	{
		/// <summary>
		/// One Clouds filter is kept per instance and reused on each call; its Int1 is set anew
		/// every time before it is applied.
		/// </summary>
		Clouds clouds = new Clouds(EffectType.Clouds);

		//===========================================================================================
		public PhotosInTheSky()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.PhotosInTheSky;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.eDensity, 20, 1, 100, LanguageItem.eNumber, ""), null, null, null,
				new BoolParameter(LanguageItem.eInvertColors, false, LanguageItem.eNegativeImage),
				new BoolParameter(LanguageItem.BORDER, true, LanguageItem.Photo),
				new BoolParameter(LanguageItem.DropShadow, true, LanguageItem.ShadowEffect), null);
			info.HasLayers = true;
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new PhotosInTheSky());
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg)
		{
			return Apply(srcImg, LanguageType.eDefaultLanguage);
		}
		//===========================================================================================
		public override Bitmap Apply(Bitmap srcImg, LanguageType language)
		{
			int w = srcImg.Width, h = srcImg.Height, count = Math.Max(1, info.Int1);
			// The clouds' Int1 is half the longer side, but at least 100: 800×600 gives 400, and
			// 150×120 gives 100.
			clouds.info.Int1 = Math.Max(100, Math.Max(w, h) / 2);
			Bitmap dstImg = clouds.Apply(srcImg);

			// The copies are drawn from this clone, so the negative can be made without touching
			// srcImg.
			Bitmap photo = MyImage.Clone(srcImg);
			if (info.Bool1)
			{
				using (Graphics pg = Graphics.FromImage(photo))
				using (ImageAttributes invert = new ImageAttributes())
				{
					// SourceCopy lets the inverted pixels replace the clone's pixels instead of
					// blending over them.
					pg.CompositingMode = CompositingMode.SourceCopy;
					// The matrix scales each colour by -1 and the last row adds 1, so each channel
					// c on the 0..1 scale becomes 1 − c (red 0.2 becomes 0.8). Alpha is kept as it
					// is.
					invert.SetColorMatrix(new ColorMatrix(new[] { new[] { -1f, 0, 0, 0, 0 }, new[] { 0, -1f, 0, 0, 0 }, new[] { 0, 0, -1f, 0, 0 }, new[] { 0, 0, 0, 1f, 0 }, new[] { 1f, 1, 1, 0, 1 } }));
					pg.DrawImage(srcImg, new Rectangle(0, 0, w, h), 0, 0, w, h, GraphicsUnit.Pixel, invert);
				}
			}
			// The copies share about half the sky: their average side follows from that area.
			double side = Math.Sqrt(w * h / 2.0 / count);
			double[] scale = new double[count];
			// Each scale is 0.5 to 1.5 times side over the longer picture side, about 0.07 to 0.21
			// in that example. Sorting it ascending means the small ones are drawn first and the
			// large ones end up on top.
			for (int i = 0; i < count; i++) scale[i] = (0.5 + rand.NextDouble()) * side / Math.Max(w, h);
			Array.Sort(scale);

			layerInfo.Clear();
			// Layers are collected only when the filter has layers, export is asked for and this
			// is not a preview; otherwise each copy is thrown away once drawn.
			bool layers = info.HasLayers && exportLayers && !isPreview;
			using (Graphics g = Graphics.FromImage(dstImg))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				for (int i = 0; i < count; i++)
				{
					// A copy is at least 2 pixels each way, even when the scale is tiny.
					int pw = Math.Max(2, (int)(w * scale[i])), ph = Math.Max(2, (int)(h * scale[i]));
					// The border is a twentieth of the copy's shorter side, at least 1 pixel. It
					// shows because the copy's bitmap is created with white, which the photo does
					// not cover.
					int border = info.Bool2 ? Math.Max(1, Math.Min(pw, ph) / 20) : 0;
					Bitmap copy = MyImage.NewImage(srcImg, pw + 2 * border, ph + 2 * border, Color.White);
					using (Graphics cg = Graphics.FromImage(copy))
					{
						cg.InterpolationMode = InterpolationMode.HighQualityBicubic;
						cg.DrawImage(photo, new Rectangle(border, border, pw, ph), 0, 0, w, h, GraphicsUnit.Pixel);
					}
					// x and y place the copy's top left corner; this range puts its centre from
					// about 0 to about w (and h), so copies may hang over the edge.
					int x = Utility.Rand(rand, -copy.Width / 2, w - copy.Width / 2);
					int y = Utility.Rand(rand, -copy.Height / 2, h - copy.Height / 2);
					float angle = Utility.Rand(rand, -30, 31);
					PointF center = new PointF(x + copy.Width / 2f, y + copy.Height / 2f);
					using (Matrix m = new Matrix())
					{
						// The rotation turns about the copy's centre and applies to both shadow
						// and copy, so they turn together.
						m.RotateAt(angle, center);
						g.Transform = m;
						if (info.Bool3)
						{
							// There are three translucent rectangles offset by d/2, d and 3d/2, so
							// the shadow darkens where they overlap. A copy 150 pixels wide gives
							// d = 5 and offsets of 2.5, 5 and 7.5.
							float d = Math.Max(1, copy.Width / 30f);
							using (SolidBrush shadow = new SolidBrush(Color.FromArgb(60, 0, 0, 0)))
								for (int k = 1; k <= 3; k++) g.FillRectangle(shadow, x + d * k / 2, y + d * k / 2, copy.Width, copy.Height);
						}
						g.DrawImage(copy, x, y, copy.Width, copy.Height);
						// The transform is reset so the next copy's rotation does not build on
						// this one.
						g.ResetTransform();
					}
					// When layers are exported, the copy is handed to layerInfo and kept alive
					// there; otherwise it is disposed here.
					if (layers) layerInfo.Add(new LayerInfo(copy, LP.Name((int)language, effectType) + " " + (i + 1), x, y, angle));
					else copy.Dispose();
				}
			}
			photo.Dispose();
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
