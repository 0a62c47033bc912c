//===========================================================================================
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace FotoviewLibrary
{
	//===========================================================================================
	/// <summary>
	/// Renders a cloudy sky the size of the picture: a sky running from Color1 at the top to
	/// Color2 at the bottom, with clouds of Color3 made of fractal noise. Int1 is the size of the
	/// largest cloud structures in pixels and Int2 the percentage of sky they cover. Every run
	/// makes new clouds.
	/// </summary>
	public class Clouds : Filter
	{
		//===========================================================================================
		public Clouds(EffectType effectType)
		{
			this.effectType = effectType;
			Init();
		}
		//===========================================================================================
		public override void Init()
		{
			info.Initialize(effectType, false, false, true,
				new IntParameter(LanguageItem.Size, 250, 2, 2000, LanguageItem.Pixels, "px"),
				new IntParameter(LanguageItem.Density, 50, 0, 100, LanguageItem.Percent, "%"), null, null,
				null, null, null,
				new ColorParameter(LanguageItem.eCloudsBackground, Color.FromArgb(57, 93, 158), LanguageItem.eColor1),
				new ColorParameter(LanguageItem.eCenter, Color.FromArgb(103, 173, 240), LanguageItem.eColor2),
				new ColorParameter(LanguageItem.eColor, Color.FromArgb(235, 245, 250), LanguageItem.eColor3));
		}
		//===========================================================================================
		public override IFilter Clone()
		{
			return base.Clone(new Clouds(effectType));
		}
		//===========================================================================================
		public Color Color3
		{
			get { return info.Color3; }
			set { info.Color3 = value; }
		}
		//===========================================================================================
		public override unsafe Bitmap Apply(Bitmap srcImg)
		{
			int w = srcImg.Width, h = srcImg.Height;
			// A random lattice of gradients, laid over the picture in octaves: each octave half the
			// size and half the weight of the one before, down to two pixels.
			int[] perm = new int[512];
			for (int i = 0; i < 256; i++) perm[i] = i;
			for (int i = 255; i > 0; i--)
			{
				int j = rand.Next(i + 1), t = perm[i];
				perm[i] = perm[j];
				perm[j] = t;
			}
			for (int i = 0; i < 256; i++) perm[256 + i] = perm[i];
			double size = Math.Max(2, info.Int1);
			float[] noise = new float[w * h];
			float min = float.MaxValue, max = float.MinValue;
			for (int y = 0; y < h; y++)
			{
				for (int x = 0; x < w; x++)
				{
					double sum = 0, weight = 1, scale = size;
					for (int octave = 0; octave < 8 && scale >= 2; octave++, weight /= 2, scale /= 2)
						sum += weight * Noise(perm, x / scale + octave * 17.3, y / scale + octave * 31.7);
					float n = (float)sum;
					noise[y * w + x] = n;
					if (n < min) min = n;
					if (n > max) max = n;
				}
			}

			// The noise, spread over 0..1, is cloud above the level the cover leaves free, fading
			// in over the next fifth.
			double level = 1 - info.Int2 / 100.0, range = Math.Max(1e-6, max - min);
			Color c1 = info.Color1, c2 = info.Color2, c3 = info.Color3;
			Bitmap dstImg = MyImage.NewImage(srcImg, w, h);
			BitmapData dstData = Utility.LockBits(dstImg, w, h, ImageLockMode.WriteOnly);
			for (int y = 0; y < h; y++)
			{
				byte* dst = (byte*)dstData.Scan0 + y * dstData.Stride;
				double f = h > 1 ? y / (h - 1.0) : 0;
				double skyB = c1.B + (c2.B - c1.B) * f, skyG = c1.G + (c2.G - c1.G) * f, skyR = c1.R + (c2.R - c1.R) * f, skyA = c1.A + (c2.A - c1.A) * f;
				for (int x = 0; x < w; x++, dst += 4)
				{
					double n = (noise[y * w + x] - min) / range;
					double a = Utility.Clamp((n - level) / 0.2, 0, 1);
					a = a * a * (3 - 2 * a);
					dst[0] = (byte)(skyB + (c3.B - skyB) * a + 0.5);
					dst[1] = (byte)(skyG + (c3.G - skyG) * a + 0.5);
					dst[2] = (byte)(skyR + (c3.R - skyR) * a + 0.5);
					dst[3] = (byte)(skyA + (c3.A - skyA) * a + 0.5);
				}
			}
			Utility.UnlockBits(dstImg, dstData);
			return ApplyBrush(srcImg, dstImg);
		}
		//===========================================================================================
		// Gradient noise at x, y (lattice spacing 1), about -0.7..0.7.
		static double Noise(int[] perm, double x, double y)
		{
			int xi = (int)Math.Floor(x), yi = (int)Math.Floor(y);
			double fx = x - xi, fy = y - yi;
			xi &= 255;
			yi &= 255;
			double u = fx * fx * fx * (fx * (fx * 6 - 15) + 10), v = fy * fy * fy * (fy * (fy * 6 - 15) + 10);
			double n00 = Grad(perm[perm[xi] + yi], fx, fy), n10 = Grad(perm[perm[xi + 1] + yi], fx - 1, fy);
			double n01 = Grad(perm[perm[xi] + yi + 1], fx, fy - 1), n11 = Grad(perm[perm[xi + 1] + yi + 1], fx - 1, fy - 1);
			double top = n00 + (n10 - n00) * u, bottom = n01 + (n11 - n01) * u;
			return top + (bottom - top) * v;
		}
		//===========================================================================================
		static double Grad(int hash, double x, double y)
		{
			switch (hash & 7)
			{
				case 0: return x + y;
				case 1: return x - y;
				case 2: return -x + y;
				case 3: return -x - y;
				case 4: return x;
				case 5: return -x;
				case 6: return y;
				default: return -y;
			}
		}
	}
}
