//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Canvas texture: a plain weave of threads Int1 pixels wide, each thread shaded from Color2
	/// on its crest to Color1 at its sides and where it dips under the crossing thread, with a
	/// little fibre noise. The shading is laid over the image as the difference from Color2, so
	/// an image filled with Color2 becomes the canvas itself.
	/// </summary>
	public class Canvas : Filter
	{
		//===========================================================================================
		public Canvas()
		{
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			effectType = EffectType.Canvas;
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Size, 4, 2, 40, LanguageItem.Size, "px"), (IntParameter)null,
				new ColorParameter(LanguageItem.Shade, Color.FromArgb(200, 190, 170), LanguageItem.Color1),
				new ColorParameter(LanguageItem.Highlight, Color.White, LanguageItem.Color2));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Canvas());
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int size = Math.Max(2, info.Int1);
			Color shade = info.Color1, light = info.Color2;
			int dr = light.R - shade.R, dg = light.G - shade.G, db = light.B - shade.B;
			Bitmap dstImg = MyImage.Clone(srcImg);
			int width = dstImg.Width, height = dstImg.Height;
			// Fibre noise: each row of a horizontal thread and each column of a vertical one is a
			// little darker or lighter.
			double[] rows = new double[height], columns = new double[width];
			for (int y = 0; y < height; y++) rows[y] = 0.8 + 0.2 * rand.NextDouble();
			for (int x = 0; x < width; x++) columns[x] = 0.8 + 0.2 * rand.NextDouble();
			double[] across = new double[size], along = new double[size];
			for (int i = 0; i < size; i++)
			{
				across[i] = Math.Sin(Math.PI * (i + 0.5) / size);
				along[i] = 0.7 + 0.3 * across[i];
			}
			BitmapData dstData = Utility.LockBits(dstImg, width, height);
			for (int y = 0; y < height; y++)
			{
				byte* p = (byte*)dstData.Scan0 + y * dstData.Stride;
				int j = y / size, v = y % size;
				for (int x = 0; x < width; x++, p += 4)
				{
					int i = x / size, u = x % size;
					// On the even cells the horizontal thread lies on top, on the odd ones the
					// vertical thread.
					double w = ((i + j) & 1) == 0 ? across[v] * along[u] * rows[y] : across[u] * along[v] * columns[x];
					p[RGB.R] = Utility.ClampToByte(p[RGB.R] - dr * (1 - w));
					p[RGB.G] = Utility.ClampToByte(p[RGB.G] - dg * (1 - w));
					p[RGB.B] = Utility.ClampToByte(p[RGB.B] - db * (1 - w));
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
	}
}
